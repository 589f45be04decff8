/*
 * Wraps an Oracle database command for the entity layer so that parameter names longer than 30
 * characters are shortened for each execution and restored afterwards, and so that some schema
 * queries are rerouted. Each Execute method truncates names, runs the inner command and restores
 * the names in a finally block. For readers, CreateReader counts occurrences of a marker string in
 * the command text to choose between appending an ORDER BY, rewriting a table schema query or
 * building an in-memory routine result. The reader it returns is wrapped in TypedDataReader, which
 * reads each column with a getter chosen from a per-column type tag.
 */
namespace JallaRel.Oracle.Entity {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Data.Common;
	using System.Collections;
	using System.Data;

	internal partial class OracleCommandAdapter : JallaRel.Common.Entity.EntityCommandBase {
			private class CommandResult : JallaRel.Common.Entity.EntityCommandBase.EntityCommand, ICloneable {
			#region Constructors

			public CommandResult(DbCommand command, List<string> columnTypes)
				: base(command, columnTypes) {
				// CreateReader counts occurrences of this marker in CommandText to decide which
				// schema query, if any, it is dealing with.
				magic = "{BFD32F32-EEE4-4826-9725-C489B0EE1ACC}";
			}

			#endregion Constructors

			#region Methods

			/// <summary>
			/// Cuts every parameter name over 30 characters to its first 30 and records truncated
			/// name to original name. Returns null when no name needed cutting. Dictionary.Add
			/// throws ArgumentException if two long names share the same first 30 characters.
			/// </summary>
			Dictionary<string, string> TruncateParameterNames() {
				Dictionary<string, string> dictionary = null;

				foreach (DbParameter parameter in Parameters) {
					if (parameter.ParameterName.Length > 30) {
						if (dictionary == null) {
							dictionary = new Dictionary<string, string>();
						}

						string newParameterName = parameter.ParameterName.Substring(0, 30);
						dictionary.Add(newParameterName, parameter.ParameterName);
						parameter.ParameterName = newParameterName;
					}
				}

				return dictionary;
			}

			/// <summary>
			/// Looks each parameter up by its truncated name and puts the original name back, then
			/// clears the map. A null or empty map does nothing.
			/// </summary>
			void RestoreParameterNames(Dictionary<string, string> dictionary) {
				if (dictionary != null && dictionary.Count > 0) {
					foreach (string newParameterName in dictionary.Keys) {
						string oldParameterName = dictionary[newParameterName];
						Parameters[newParameterName].ParameterName = oldParameterName;
					}

					dictionary.Clear();
				}
			}

			/// <summary>
			/// Applies only when all six tagged identifiers appear in CommandText, otherwise
			/// returns null so the caller runs the command unchanged.
			/// </summary>
			DbDataReader ReadTableSchema() {
				ArrayList tableIdentifiers =
					new ArrayList(new string[] {
						"STables {C996CB0C-E37A-4f55-88AD-181F1989094D}",
						"STableColumns {4D35D67E-B0EE-45e6-BA55-3238B93342FB}",
						"SViewColumns {02C89419-DB97-4abb-9F1A-6B313FAE7866}",
						"SConstraints {B3F70AEA-8CC8-4da8-8008-2FFF4B9C1461}",
						"SConstraintColumns {F2DCFD5C-8B38-4e6c-92A5-34493F5A9237}",
						"SViewConstraintColumns {5AA2F6A5-AA81-4724-8593-55D34067FFEC}",
					});

				bool isMatch = true;

				foreach (string tableIdentifier in tableIdentifiers) {
					if (!CommandText.Contains(tableIdentifier)) {
						isMatch = false;
						break;
					}
				}

				if (!isMatch) {
					return null;
				}

				int start = this.CommandText.IndexOf("TableQuery");

				if (start < 0) {
					return null;
				}

				start = start + "TableQuery".Length;

				int end = this.CommandText.IndexOf("ORDER BY 2, 3, 4, 6", start);

				if (end < 0) {
					return null;
				}

				end = end + "ORDER BY 2, 3, 4, 6".Length;

				if (end < start) {
					return null;
				}

				// The slice from just after "TableQuery" through the end of "ORDER BY 2, 3, 4, 6"
				// becomes a format string whose {0} is filled below.
				string commandText = this.CommandText.Substring(start, end - start);
				start = this.CommandText.LastIndexOf("WHERE");

				if (start < 0) {
					return null;
				}

				// The filler is the text after the last WHERE, ending two characters before the
				// last ')' that comes ahead of "Project6".
				start = start + "WHERE".Length;
				end = this.CommandText.IndexOf("Project6", start);

				if (end < 0) {
					return null;
				}

				if (end < start) {
					return null;
				}

				end = this.CommandText.Substring(start, end - start).LastIndexOf(")") - 1;

				if (end < 0) {
					return null;
				}

				string tableNamesWhereExp = this.CommandText.Substring(start, end);

				string old = this.CommandText;

				// On success the rewritten CommandText stays in place. On failure the old text is
				// restored and null is returned, so CreateReader executes the original query.
				try {
					this.CommandText = string.Format(commandText, tableNamesWhereExp);
					return InnerCommand.ExecuteReader(CommandBehavior.Default);
				} catch {
					this.CommandText = old;
					return null;
				}
			}

			/// <summary>
			/// Applies only when all four tagged identifiers appear. It reads every row into memory
			/// and returns a reader over a converted copy, so the behavior flags passed to
			/// CreateReader are not used on this path.
			/// </summary>
			DbDataReader ReadRoutineSchema() {
				ArrayList tableIdentifiers =
					new ArrayList(new string[] {
						"SFunctions {18745F30-3BD4-4634-BECA-2AB086E94CBF}",
						"SFunctionParameters {EE0BB03D-BAD4-4a14-80A9-54E25996D5B5}",
						"SProcedureParameters {E21FF9A3-01B6-4e55-8EE6-C7DA75906698}",
						"SProcedures {DCD84126-8BC2-4d7d-8E0B-25B9C21BE43E}"
					});

				bool isMatch = true;

				foreach (string tableIdentifier in tableIdentifiers) {
					if (!CommandText.Contains(tableIdentifier)) {
						isMatch = false;
						break;
					}
				}

				if (!isMatch) {
					return null;
				}

				// These column ordinals are retyped to bool in the result table.
				ArrayList toBoolFields = new ArrayList(new int[] { 0, 4, 5, 6, 7 });

				OracleDataTable dataTable = new OracleDataTable((OracleCommand)InnerCommand, (OracleConnection)Connection);
				dataTable.FetchAll = true;
				dataTable.Open();
				OracleDataTable resultTable = (OracleDataTable)dataTable.Clone();

				foreach (int index in toBoolFields) {
					resultTable.Columns[index].DataType = typeof(bool);
				}

				foreach (DataRow row in dataTable.Rows) {
					DataRow resultRow = resultTable.NewRow();

					for (int i = 0; i < row.ItemArray.Length; i++) {
						object value = row.ItemArray[i];

						if (toBoolFields.Contains(i)) {
							// DBNull becomes false, and any other value is unboxed as decimal and
							// is true when nonzero.
							resultRow[i] = (value != DBNull.Value && (decimal)value != 0);
						}
						else {
							resultRow[i] = value;
						}
					}

					resultTable.Rows.Add(resultRow);
				}

				return new DataTableReader(resultTable);
			}

			/// <summary>
			/// Only when both the function and procedure identifiers are present and the text has
			/// no "order by" in any letter case, it appends ordering by columns 3 and 4. The change
			/// persists on CommandText.
			/// </summary>
			void AppendOrderBy() {
				if (CommandText.Contains("SFunctions {18745F30-3BD4-4634-BECA-2AB086E94CBF}")
					&& CommandText.Contains("SProcedures {DCD84126-8BC2-4d7d-8E0B-25B9C21BE43E}")) {
					int index = CommandText.ToLowerInvariant().IndexOf("order by");

					if (index < 0) {
						CommandText += " order by 3, 4 ";
					}
				}
			}

			protected override JallaRel.Common.Entity.EntityCommandBase.EntityCommand.EntityDataReader CreateReader(CommandBehavior behavior) {
				int index = 0;
				int count = 0;

				// The search starts at index + 1, so the first pass looks from position 1. The
				// final miss returning -1 also increments count, which the decrement below
				// removes. Two markers give count 1, 2, 3 and then 2.
				while (index > -1) {
					index = CommandText.IndexOf(magic, index + 1);
					count++;
				}

				count--;
				DbDataReader reader = null;

				if (count > 0) {
					if (count == 2) {
						AppendOrderBy();
					}

					if (count == 8) {
						reader = ReadTableSchema();
					}

					if (count == 6) {
						reader = ReadRoutineSchema();
					}
				}

				// Whenever no schema path produced a reader, the inner command runs with the
				// caller's behavior, and either result gets the typed wrapper.
				return new TypedDataReader(reader != null ? reader : InnerCommand.ExecuteReader(behavior), ColumnTypes);
			}

			protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
				// Restore runs whether execution returns normally or throws, so the parameters get
				// their full names back.
				Dictionary<string, string> dictionary = TruncateParameterNames();
				try {
					return CreateReader(behavior);
				} finally {
					RestoreParameterNames(dictionary);
				}
			}

			/// <summary>
			/// Uses the same truncate-run-restore pattern as the reader path.
			/// </summary>
			public override int ExecuteNonQuery() {
				Dictionary<string, string> dictionary = TruncateParameterNames();
				try {
					return InnerCommand.ExecuteNonQuery();
				} finally {
					RestoreParameterNames(dictionary);
				}
			}

			public override object ExecuteScalar() {
				Dictionary<string, string> dictionary = TruncateParameterNames();
				try {
					return InnerCommand.ExecuteScalar();
				} finally {
					RestoreParameterNames(dictionary);
				}
			}

			/// <summary>
			/// Returns null when the inner command is not ICloneable. Otherwise it wraps a clone of
			/// the inner command and passes the same ColumnTypes list to the constructor.
			/// </summary>
			public override object Clone() {
				ICloneable clonable = this.InnerCommand as ICloneable;

				if (clonable != null) {
					return new CommandResult((DbCommand)clonable.Clone(), ColumnTypes);
				}
				else {
					return null;
				}
			}

			/// <summary>
			/// The explicit interface member forwards to the public Clone.
			/// </summary>
			object ICloneable.Clone() {
				return this.Clone();
			}

			#endregion Methods

			private class TypedDataReader : JallaRel.Common.Entity.EntityCommandBase.EntityCommand.EntityDataReader {
				public TypedDataReader(DbDataReader reader, List<string> columnTypes)
					: base(reader, columnTypes) {
				}

				#region DbDataReader members

				/// <summary>
				/// Delegates to the base unchanged.
				/// </summary>
				public override int GetValues(object[] values) {
					return base.GetValues(values);
				}

				protected override object ReadTypedValue(int ordinal) {
					if (this.ColumnTypes != null && ordinal < this.ColumnTypes.Count) {
						// The ColumnTypes entry for an ordinal picks the getter. Ordinals beyond the
						// ColumnTypes list, or unknown tags, fall back to GetValue. With "int", a
						// decimal value is cast, so a fractional part is truncated (3.9 gives 3).
						switch (this.ColumnTypes[ordinal]) {
							case "decimal":
								return InnerReader.GetDecimal(ordinal);
							case "int":
								if (InnerReader.GetFieldType(ordinal) != typeof(decimal)) {
									return InnerReader.GetInt32(ordinal);
								}

								return (int)InnerReader.GetDecimal(ordinal);
							case "double":
								if (InnerReader.GetFieldType(ordinal) != typeof(decimal)) {
									return InnerReader.GetDouble(ordinal);
								}

								return (double)InnerReader.GetDecimal(ordinal);
							// Both boolean tags read the value as decimal, so nonzero gives true.
							// The BINARY_FLOAT and BINARY_DOUBLE tags also return decimal rather
							// than float or double.
							case "boolean":
							case "bool":
								return InnerReader.GetDecimal(ordinal) != 0;
							case "BINARY_FLOAT":
								return InnerReader.GetDecimal(ordinal);
							case "BINARY_DOUBLE":
								return InnerReader.GetDecimal(ordinal);
							case "CHAR":
							case "NCHAR":
							case "VARCHAR2":
							case "NVARCHAR2":
							case "CLOB":
							case "NCLOB":
								return InnerReader.GetString(ordinal);
							case "BLOB":
								return InnerReader.GetValue(ordinal);
							// DATE and TIMESTAMP come back as DateTime, and both INTERVAL kinds
							// are returned as strings.
							case "DATE":
							case "TIMESTAMP":
								return InnerReader.GetDateTime(ordinal);
							case "INTERVAL YEAR TO MONTH":
							case "INTERVAL DAY TO SECOND":
								return InnerReader.GetString(ordinal);
							default:
								break;
						}
					}

					return InnerReader.GetValue(ordinal);
				}

				#endregion DbDataReader members
			}
		}
	}
}
