/*
 * Reuses the common DbCommandSerializer and only names OracleCommand as the type it serializes.
 */
using System;
using System.CodeDom;
using System.Resources;

using JallaRel.Oracle;
using JallaRel.Common.Design;

namespace JallaRel.Oracle.Design
{
	public class OracleCommandSerializer : DbCommandSerializer
	{
		protected override Type GetSerializedType()
		{
			return typeof(OracleCommand);
		}
	}
}
