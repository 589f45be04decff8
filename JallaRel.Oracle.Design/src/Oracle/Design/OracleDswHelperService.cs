/*
 * Supplies the shared data-set wizard with Oracle-specific types, component names and factories by
 * overriding the abstract members of DbDswHelperService, so the wizard can create connections,
 * commands, adapters, builders and data sets without knowing the provider. It also answers schema
 * questions: GetSchema sends "Procedures" and "Functions" to a query built by BuildInfoSql over
 * sys.all_arguments, reorders IndexColumns restrictions and reshapes ForeignKeyColumns results.
 * GenerateUpdateCommands fills in missing insert, update and delete commands through an
 * OracleCommandBuilder. The nested DataAdapterWizardForm binds the adapter editor to a running
 * wizard, naming new commands uniquely and registering them in its container, while
 * OracleDataAdapterEditorForm gives the shared editor form its Oracle builder, commands and
 * layout.
 */
using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.Common.Design.DataSetWizard;
using JallaRel.Common.Design.WizardBase;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Data.Common;
using System.Collections;
using System.Globalization;
using JallaRel.Oracle.Design;

namespace JallaRel.Oracle.Design
{
	public class OracleDswHelperService : DbDswHelperService
	{
		#region Properties

		public override string ProviderName
		{
			// ToString returns this same value, so the display text and the provider name stay
			// identical.
			get { return "OraDirect .NET"; }
		}

		public override Type ConnectionType
		{
			get { return typeof(OracleConnection); }
		}

		public override Type DataAdapterType
		{
			get { return typeof(OracleDataAdapter); }
		}

		public override Type CommandBuilderType
		{
			get { return typeof(OracleCommandBuilder); }
		}

		public override string CommandName
		{
			get { return "oracleCommand"; }
		}

		public override string DataAdapterName
		{
			get { return "oracleDataAdapter"; }
		}

		public override string CommandBuilderName
		{
			get { return "oracleCommandBuilder"; }
		}

		public override string ConnectionName
		{
			get { return "oracleConnection"; }
		}

		public override string HelpPrefix
		{
			get { return "ms-help://JallaRel.Oracle/OraDirect/DataSetWizard.html#step"; }
		}

		public override string AssemblyName
		{
			get { return "JallaRel.Oracle"; }
		}

		public override string GeneratorName
		{
			get { return "OracleDataSetGenerator"; }
		}

		public override string ProviderPrefix
		{
			get { return "Oracle"; }
		}

		public override string DbToolsProviderGuid
		{
			// Taken from the OracleDbToolsProviderHelper singleton rather than repeated here, so
			// both places report one GUID.
			get { return OracleDbToolsProviderHelper.Instance.DbToolsProviderGuid; }
		}

		public override Type DataSetType
		{
			get { return typeof(OracleDataSet); }
		}
        #endregion

		#region Methods

		public override string ToString()
		{
			return ProviderName;
		}

		public override bool IsFatalException(Exception ex)
		{
			// Only an OracleException can be judged fatal; any other exception type, including a
			// null argument, yields false.
			if (!(ex is OracleException))
				return false;
			return OracleUtils.IsFatalError((OracleException)ex);
		}

		public override bool ShowViews(IDbConnection connection)
		{
			// Always true whatever the connection; ShowProcedures returns this same result, so
			// views and procedures are switched together.
			return true;
		}

        public override void ParseName(string fullName, string defaultDatabase, out string database, out string name)
        {
            // When the parsed schema part is null or empty, the caller's default schema is used
            // instead.
            OracleSchemaReader.ParseFullName(fullName, out database, out name);
            if (database == null || database.Length == 0)
                database = defaultDatabase; 
        }

        public override bool IsDbCurrent(IDbConnection connection, string database)
		{
			// The database argument is compared with the connection's user id, ignoring case with
			// invariant rules, so "scott" and "SCOTT" count as the current schema.
			return String.Compare(((Oracle.OracleConnection)connection).UserId, database, true, CultureInfo.InvariantCulture) == 0;
		}

		public override bool ShowProcedures(IDbConnection connection)
		{
			return ShowViews(connection);
		}

		public override Type ProviderFactoryType
		{
			get { return (typeof(OracleProviderFactory)); }
		}

		public override string ProviderGuid
		{
			get { return OracleConnectionHelper.ProviderGuid; }
		}

		public override ConnectionHelperService CreateConnectionHelper(IServiceProvider serviceProvider, IIdeProject project)
		{
			return new OracleConnectionHelper(serviceProvider, project);
        }

        public override bool CompareConnectionStrings(string connString1, string connString2)
        {
            // Both whole strings are lowercased, so keys and values alike are compared without
            // case: "User Id=Scott" and "user id=SCOTT" match.
            OracleConnectionStringBuilder sb1 = new OracleConnectionStringBuilder(connString1.ToLower());
            OracleConnectionStringBuilder sb2 = new OracleConnectionStringBuilder(connString2.ToLower());
            // Blanking both passwords makes strings that differ only in password compare as equal.
            sb1.Password = string.Empty;
            sb2.Password = string.Empty;
            return sb1.EquivalentTo(sb2);
        }

        public override string InvariantProviderName
       {
          get { return "JallaRel.Oracle"; }
        }

        public override void GenerateUpdateCommands(IDbDataAdapter adapter, JallaRel.Common.RefreshRowMode refreshRowMode)
        {
            OracleCommandBuilder builder = new OracleCommandBuilder((OracleDataAdapter)adapter);
            builder.RefreshMode = refreshRowMode;
            // Quoted makes the builder wrap identifiers in double quotes in the SQL it generates.
            builder.Quoted = true;

            // Only commands still null are generated, so commands already set on the adapter are
            // kept; a failure in one empty catch leaves that command null while the remaining ones
            // are still attempted.
            if (adapter.InsertCommand == null)
                try { adapter.InsertCommand = builder.GetInsertCommand(true); }
                catch { }
            if (adapter.UpdateCommand == null)
                try { adapter.UpdateCommand = builder.GetUpdateCommand(true); }
                catch { }
            if (adapter.DeleteCommand == null)
                try { adapter.DeleteCommand = builder.GetDeleteCommand(true); }
                catch { }
		}
		#endregion
        
        #region IDataSetWizardHelper Members

        public override Component CreateConnection()
        {
        	return new OracleConnection();
        }

        public override IDbCommand CreateCommand(string commandText, IDbConnection connection)
        {
            // The casts here and in the factories below need Oracle objects; an IDbConnection from
            // another provider throws InvalidCastException.
            return new OracleCommand(commandText, (OracleConnection)connection);
        }

        public override IComponent CreateDataAdapter(IDbCommand selectCommand)
        {
        	return new OracleDataAdapter((OracleCommand)selectCommand);
        }


        public override JallaRel.Common.DbCommandBuilder CreateCommandBuilder(IDbDataAdapter adapter)
        {
        	return new OracleCommandBuilder((OracleDataAdapter)adapter);
        }

        public override DataSet CreateDataSet()
        {
        	return new OracleDataSet();
        }

        public override DataTable CreateDataTable()
        {
        	return new OracleDataTable();
        }

        /// <summary>
        /// Does nothing for this provider; adapters are used as created.
        /// </summary>
        public override void PrepareAdapters(IDbDataAdapter[] adapters)
        {
        }

        /// <summary>
        /// Does nothing for this provider; the data set is used as created.
        /// </summary>
        public override void PrepareDataSet(DataSet dataSet)
        {
        }

        public override DataAdapterEditorForm CreateDataAdapterEditorForm(JallaRel.Common.Design.DataSetWizard.DataSetWizard wizard, string tableName, bool hideUpdate)
        {
            DataAdapterWizardForm adapterEditorForm = new DataAdapterWizardForm(wizard, tableName, hideUpdate);
            // Handing over the designer host lets the form's naming and container lookups see
            // components already on the design surface.
            adapterEditorForm.DesignerHost = wizard.DesignerHost;
            return adapterEditorForm;
        }

        public override ConnectionEditorForm CreateConnectionEditorForm()
        {
            return new OracleConnectionEditorForm(null);
        }

		public override DataTable GetSchema(IDbConnection connection, string collectionName, string[] restrictionValues)
		{
			// Procedures and functions come from BuildInfoSql instead of the connection's schema
			// collections; the first restriction is the owner, "%" matches every name, and a null
			// package applies no package filter, so standalone and packaged subprograms both
			// appear.
			if (collectionName == "Procedures")
			{
				string schema = restrictionValues[0];
				string package = null;
				string name = "%";
				OracleDataAdapter adapter = new OracleDataAdapter(BuildInfoSql(1, schema, package, name), (OracleConnection)connection);
				DataTable table = new DataTable();
				adapter.Fill(table);
				return table;
			}
			if (collectionName == "Functions")
			{
				string schema = restrictionValues[0];
				string package = null;
				string name = "%";
				OracleDataAdapter adapter = new OracleDataAdapter(BuildInfoSql(2, schema, package, name), (OracleConnection)connection);
				DataTable table = new DataTable();
				adapter.Fill(table);
				return table;
			}
			else
			{
				if (collectionName == "IndexColumns")
				{
					// Rearranges three restrictions into four: {"SCOTT", "EMP", "PK_EMP"} becomes
					// {"SCOTT", "PK_EMP", "SCOTT", "EMP"}, so at least three values must be
					// supplied.
					restrictionValues = new string[4] { restrictionValues[0], restrictionValues[2], restrictionValues[0], restrictionValues[1] };
				}
				DataTable t = ((OracleConnection)connection).GetSchema(collectionName, restrictionValues);
				// Only the Constraint and Name columns are kept, copied into a new table under the
				// column names ForeignKey and Name.
				if (collectionName == "ForeignKeyColumns")
				{
					DataTable t2 = new DataTable();
					t2.Columns.Add("ForeignKey", typeof(string));
					t2.Columns.Add("Name", typeof(string));
					foreach (DataRow r in t.Rows)
						t2.Rows.Add(new object[2] { r["Constraint"], r["Name"] });
					t = t2;
				}
				return t;
			}
		}

		// sys.all_arguments
		private static string BuildInfoSql(int flags, string schema, string package, string name)
		{
			// {0} receives the owner/name filter and {1} the HAVING clause; both are repeated in
			// both halves of the UNION, each of which ends in GROUP BY. A sample result: schema
			// SCOTT with name "%" gives " AND OWNER='SCOTT' AND object_name LIKE '%'".
			string query = 
					// procedures
					  "  SELECT OWNER \"Schema\", OBJECT_NAME \"Name\"" +
					  "  FROM sys.all_arguments" +
					  "  WHERE DATA_TYPE='REF CURSOR' AND PACKAGE_NAME IS NULL {0} " +
					"  GROUP BY OWNER, OBJECT_NAME, PACKAGE_NAME, OVERLOAD {1} " +
					"  UNION" +
					// packages
					  "  SELECT OWNER \"Schema\", PACKAGE_NAME || '.' || OBJECT_NAME \"Name\"" +
					  "  FROM sys.all_arguments" +
					  "  WHERE DATA_TYPE='REF CURSOR' AND PACKAGE_NAME IS NOT NULL {0} " +
					"  GROUP BY OWNER, OBJECT_NAME, PACKAGE_NAME, OVERLOAD {1} ";

			// schema owner
			string schemaCriteria = "";
			// A null schema leaves the owner unfiltered; doubling single quotes keeps a name such
			// as O'NEIL a single literal, 'O''NEIL'.
			if (schema != null)
			{
				schemaCriteria = " OWNER='" + schema.Replace("'", "''") + "' ";
			}

			// name pattern
			if (name != null && name.Length > 0)
			{
				if (schemaCriteria != "")
				{
					schemaCriteria += " AND ";
				}
				// The name pattern is uppercased while the schema is used as given.
				schemaCriteria += " object_name LIKE '" + name.Replace("'", "''").ToUpper(System.Globalization.CultureInfo.InvariantCulture) + "' ";
			}

			// The leading AND is needed because each WHERE clause already starts with the REF
			// CURSOR and package conditions.
			if (schemaCriteria != "")
				schemaCriteria = " AND " + schemaCriteria;


			// procedure type
			string procedureTypeCriteria;
			// Bits 1 and 2 pick the kind; neither or both means no filter. Since WHERE keeps only
			// REF CURSOR arguments, MIN(POSITION) is the lowest such position per overload, and
			// position 0 holds a function's return value in sys.all_arguments.
			if ((flags & (1 + 2)) == 0 || (flags & (1 + 2)) == (1 + 2))
				procedureTypeCriteria = "";
			else if ((flags & (1)) != 0)
				procedureTypeCriteria = " MIN(POSITION)=1  ";
			else
				procedureTypeCriteria = " MIN(POSITION)=0  ";


			// package
			if (package != null)
			{
				if (procedureTypeCriteria != "")
					procedureTypeCriteria += " AND ";

				// An empty package string selects standalone subprograms only, while any other
				// value is matched with LIKE.
				if (package == "")
					procedureTypeCriteria += " PACKAGE_NAME IS NULL ";
				else
					procedureTypeCriteria += " PACKAGE_NAME LIKE '" + package.Replace("'", "''") + "' ";
			}

			if (procedureTypeCriteria != "")
				procedureTypeCriteria = " HAVING " + procedureTypeCriteria;

			// With flags 1 and a null package, {1} becomes " HAVING  MIN(POSITION)=1  ", applied
			// after the per-overload GROUP BY in both halves.
			return string.Format(query, schemaCriteria, procedureTypeCriteria);
		}

		public override string QuoteName(string name)
		{
			// Each dot-separated part is quoted on its own, so for "a.b", where only b needs
			// quoting, the result is a."b".
			string [] split = name.Split('.');
			string newName = "";

			for (int i=0; i < split.Length; i++)
			{
				if (newName != "")
					newName += ".";

				if (OracleSchemaReader.ShouldBeQuoted(split[i]))
					newName += "\"" + split[i] + "\"";
				else
					newName += split[i];
			}

			return newName;
		}

		public override DataTable ExpandConnectionNode(IDbConnection connection, bool expandAll)
		{
			OracleConnection conn = (OracleConnection)connection;

			string[] restrictions = new string[1];
			// With expandAll, or with an empty user id, "%" lists all users; otherwise only the
			// current user, uppercased, so "scott" looks up "SCOTT".
			restrictions[0] = expandAll ? "%" : ((conn.UserId == string.Empty) ? "%" : conn.UserId.ToUpper(CultureInfo.InvariantCulture));

			return conn.GetSchema("users", restrictions);
		}

		public override void ConvertSelectCommand(IDbCommand command)
		{
			OracleSchemaReader.ConvertSelectCommand((OracleCommand)command);
		}

		public override void DeriveParameters(IDbCommand command)
		{
            // Any failure is replaced by a new exception whose message names the command text.
            try { OracleCommandBuilder.DeriveParameters((OracleCommand)command); }
            catch { throw new Exception(string.Format("Cannot derive parameters for stored procedure {0}", command.CommandText)); }
		}

		public override string RemovePassword(string connectionString)
		{
			// Only the password is blanked; the result is the builder's own rendering, so key
			// order or spacing may differ from the input.
			OracleConnectionStringBuilder sb = new OracleConnectionStringBuilder(connectionString);
			sb.Password = "";
			return sb.ToString();
		}

		#endregion Methods

		/// <summary>
		/// Editor shown from inside the wizard; it takes its connections from the wizard and places
		/// new commands in the wizard's container.
		/// </summary>
		private class DataAdapterWizardForm : OracleDataAdapterEditorForm, IDswConnectionsProvider
		{
			private JallaRel.Common.Design.DataSetWizard.DataSetWizard wizard;
			private string tableName;

			public DataAdapterWizardForm(JallaRel.Common.Design.DataSetWizard.DataSetWizard wizard, string tableName, bool hideUpdate)
				: base(false)
			{
				// The update tabs are hidden here rather than through the base constructor, which
				// is always given false.
				if (hideUpdate)
					HideUpdateTabs();
				// Both fields are set before InitDataAdapter runs, so overrides below that read
				// wizard or tableName find them assigned if reached from it.
				this.wizard = wizard;
				this.tableName = tableName;
				InitDataAdapter();
			}

			public ArrayList GetConnections()
			{
				return DbDswHelperService.GetWizardConnections(wizard);
			}

			public void AddConnection(string name, DesignConnection connection)
			{
				DbDswHelperService.AddWizardConnection(wizard, name, connection);
			}

			protected override IDbCommand CreateEmptyCommand(string text)
			{
				// A connection is attached only when the wizard's data set is a DbDataSet;
				// otherwise the command starts with none.
				IDbConnection connection = wizard.DataSet is DbDataSet ? (IDbConnection)((DbDataSet)wizard.DataSet).Connection : null;
				IDbCommand command = wizard.Provider.CreateCommand(string.Empty, connection);
				string baseName;
				// A non-empty suffix is appended to the command's base component name; otherwise
				// the provider's CommandName is the base, giving "oracleCommand1" for this
				// service.
				if (text != string.Empty)
					baseName = ComponentNameHelper.GetBaseName(command) + text;
				else
					baseName = wizard.Provider.CommandName;

				// Numbering starts at 1 and climbs past every name already taken in the wizard's
				// container or the designer host's. The name must be unique in both before the
				// command is added.
				int index = 1;
				string name = baseName + index;
				ComponentCollection components = wizard.Container.Components;
				while (components[name] != null || (wizard.DesignerHost != null && wizard.DesignerHost.Container.Components[name] != null))
				{
					index++;
					name = baseName + index;
				}
				// The command is added to the wizard's container, even when a designer host exists
				// and was checked for name clashes.
				wizard.Container.Add(command as IComponent, name);
				return command;
			}

			protected override void PreviewAdapter()
			{
				PreviewDataAdapter(wizard.Project);
			}

			protected override bool PickAdapterConnection()
			{
				// Only when a connection is picked are the insert, update and delete commands
				// pointed at the select command's connection, so all four share one connection.
				if (DataAdapterDesigner.PickConnection(localDataAdapter.SelectCommand, false, this))
				{
					localDataAdapter.InsertCommand.Connection = localDataAdapter.SelectCommand.Connection;
					localDataAdapter.UpdateCommand.Connection = localDataAdapter.SelectCommand.Connection;
					localDataAdapter.DeleteCommand.Connection = localDataAdapter.SelectCommand.Connection;
					return true;
				}
				return false;
			}

			protected override void InitializeWithTableName()
			{
				// The caption is saved before Init and then extended, so a caption X with table
				// EMP becomes "X: EMP"; a null or empty table name leaves it as Init left it.
				string text = this.Text;
				Init();
				if (tableName != null && tableName != string.Empty)
					this.Text = text + ": " + tableName;
			}

			protected override IContainer GetDesignContainer()
			{
				// The designer host's container is preferred, and the wizard's own container is
				// used only when there is no host.
				if (wizard.DesignerHost != null)
					return wizard.DesignerHost.Container;
				return wizard.Container;
			}
		}
	}

    /// <summary>
    /// Oracle flavour of the shared adapter editor; each constructor lays out the form and then
    /// binds a new OracleCommandBuilder to the adapter held by the base form.
    /// </summary>
    class OracleDataAdapterEditorForm : DataAdapterEditorForm
    {
        private System.ComponentModel.Container components;

        internal OracleDataAdapterEditorForm(JallaRel.Common.DbDataTable dataTable)
            : base(dataTable)
        {
            InitializeComponent();
            commandBuilder = new OracleCommandBuilder();
            // The cast needs the base form to hold an OracleDataAdapter, which CreateAdapter below
            // supplies.
            commandBuilder.DataAdapter = (OracleDataAdapter)localDataAdapter;
        }

        internal OracleDataAdapterEditorForm(bool hideUpdateTabs)
            : base(hideUpdateTabs)
        {
            InitializeComponent();
            commandBuilder = new OracleCommandBuilder();
            commandBuilder.DataAdapter = (OracleDataAdapter)localDataAdapter;
        }

        public OracleDataAdapterEditorForm() 
            : base()
        {
            InitializeComponent();
            commandBuilder = new OracleCommandBuilder();
			commandBuilder.DataAdapter = (OracleDataAdapter)localDataAdapter;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);

        }

        protected override IDbDataAdapter CreateAdapter()
        {
            return new OracleDataAdapter();
        }

        protected override IDbCommand CreateEmptyCommand(string text)
        {
            // The text argument is ignored here, and the command is neither named nor added to any
            // container.
            return new OracleCommand();
        }

        protected override void DeriveCommandParameters(IDbCommand command)
        {
            OracleCommandBuilder.DeriveParameters((OracleCommand)command);
        }

        protected override CommandEditorForm CreateCommandEditorForm()
        {
            return new OracleCommandEditorForm();
        }

        protected override void CreateFrames()
        {
            selectCommandTextFrame = new CommandTextFrame();
            selectParametersFrame = new ParametersFrame();
        }

        protected override string QuoteIdentifier(string name)
        {
            // Quoting follows the form's checkbox: with it checked, EMP becomes "EMP", otherwise
            // the name is returned unchanged.
            if (chkQuoteNames.Checked)
                return '\"' + name + '\"';
            else
                return name;
        }

        /// <summary>
        /// Resizes the inherited tab control and moves the buttons into a row at y 318 below it;
        /// layout is suspended so the changes apply together.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl.SuspendLayout();
            this.SuspendLayout();
			this.Name = "OracleDataAdapterEditorForm";
			this.Text = "OracleDataAdapter Editor";
            this.MinimumSize = new Size(512, 377);
            tabControl.ItemSize = new Size(42, 18);
            tabControl.Size = new Size(489, 299);
            btPreview.Location = new Point(8, 318);
            btCancel.Location = new Point(416, 318);
            btOK.Location = new Point(336, 318);
            this.AutoScaleBaseSize = new Size(5, 14);
            this.ClientSize = new Size(504, 350);
            tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
