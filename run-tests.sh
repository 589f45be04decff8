#!/usr/bin/env bash
# Builds every part and runs all tests under Mono (forms under Xvfb); ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/JallaRel.Tests/JallaRel.Tests.csproj -nologo -v q -clp:ErrorsOnly || exit 1
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
rm -f bin/test-results.xml
xvfb-run -a mono "$runner" bin/JallaRel.Tests.dll -noshadow -xml bin/test-results.xml "$@"
status=$?
python3 - <<'PY' || exit 1
import xml.etree.ElementTree as ET
a = ET.parse("bin/test-results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
PY
exit $status
