#!/usr/bin/env bash
# Builds the example and runs one of its commands (none: lists them), e.g. ./example.sh crmdemo
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export JALLAREL_ORACLE_DATA="${JALLAREL_ORACLE_DATA:-$PWD/bin/oracle-data}"
dotnet build Example/JallaRel.Example.csproj -nologo -v q -clp:ErrorsOnly
exec xvfb-run -a mono bin/JallaRel.Example.exe "$@"
