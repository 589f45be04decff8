namespace CrmDemo {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class CrmDemoDataSet : global::JallaRel.Oracle.OracleDataSet {
        
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("JallaRel.Common.DataSetGenerator.TypedDataSetGenerator", "4.70.35.0")]
        public partial class CompanyDataTable : global::JallaRel.Oracle.OracleDataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCompanyID = new global::System.Data.DataColumn("CompanyID", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompanyID);
                this.columnCompanyName = new global::System.Data.DataColumn("CompanyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompanyName);
                this.columnPrimaryContact = new global::System.Data.DataColumn("PrimaryContact", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrimaryContact);
                this.columnWeb = new global::System.Data.DataColumn("Web", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWeb);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.columnAddressTitle = new global::System.Data.DataColumn("AddressTitle", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddressTitle);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnCity = new global::System.Data.DataColumn("City", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCity);
                this.columnRegion = new global::System.Data.DataColumn("Region", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegion);
                this.columnPostalCode = new global::System.Data.DataColumn("PostalCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPostalCode);
                this.columnCountry = new global::System.Data.DataColumn("Country", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountry);
                this.columnPhone = new global::System.Data.DataColumn("Phone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhone);
                this.columnFax = new global::System.Data.DataColumn("Fax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFax);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCompanyID}, false));
                this.columnCompanyID.Unique = true;
                this.SelectCommand = new global::JallaRel.Oracle.OracleCommand(@"select * from ""Company""", this.Connection);
                this.SelectCommand.CommandType = global::System.Data.CommandType.Text;
                this.InsertCommand = new global::JallaRel.Oracle.OracleCommand("INSERT INTO \"Company\" (\"CompanyID\", \"CompanyName\", \"PrimaryContact\", \"Web" +
                        "\", \"Email\", \"AddressTitle\", \"Address\", \"City\", \"Region\", \"PostalCode\", \"Cou" +
                        "ntry\", \"Phone\", \"Fax\") VALUES (:p1, :p2, :p3, :p4, :p5, :p6, :p7, :p8, :p9, :p1" +
                        "0, :p11, :p12, :p13)", this.Connection);
                this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
                global::JallaRel.Oracle.OracleParameter param;
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p1";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p2";
                param.Size = 0;
                param.SourceColumn = "CompanyName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p3";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p4";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p5";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p6";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p7";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p8";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p9";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p10";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p11";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p12";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p13";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                this.UpdateCommand = new global::JallaRel.Oracle.OracleCommand(@"UPDATE ""Company"" SET ""CompanyID"" = :CompanyID, ""CompanyName"" = :CompanyName, ""PrimaryContact"" = :PrimaryContact, ""Web"" = :Web, ""Email"" = :Email, ""AddressTitle"" = :AddressTitle, ""Address"" = :Address, ""City"" = :City, ""Region"" = :Region, ""PostalCode"" = :PostalCode, ""Country"" = :Country, ""Phone"" = :Phone, ""Fax"" = :Fax WHERE ((""CompanyID"" = :Original_CompanyID) AND (""CompanyName"" = :Original_CompanyName) AND ((:IsNull_PrimaryContact = 1 AND ""PrimaryContact"" IS NULL) OR (""PrimaryContact"" = :Original_PrimaryContact)) AND ((:IsNull_Web = 1 AND ""Web"" IS NULL) OR (""Web"" = :Original_Web)) AND ((:IsNull_Email = 1 AND ""Email"" IS NULL) OR (""Email"" = :Original_Email)) AND ((:IsNull_AddressTitle = 1 AND ""AddressTitle"" IS NULL) OR (""AddressTitle"" = :Original_AddressTitle)) AND ((:IsNull_Address = 1 AND ""Address"" IS NULL) OR (""Address"" = :Original_Address)) AND ((:IsNull_City = 1 AND ""City"" IS NULL) OR (""City"" = :Original_City)) AND ((:IsNull_Region = 1 AND ""Region"" IS NULL) OR (""Region"" = :Original_Region)) AND ((:IsNull_PostalCode = 1 AND ""PostalCode"" IS NULL) OR (""PostalCode"" = :Original_PostalCode)) AND ((:IsNull_Country = 1 AND ""Country"" IS NULL) OR (""Country"" = :Original_Country)) AND ((:IsNull_Phone = 1 AND ""Phone"" IS NULL) OR (""Phone"" = :Original_Phone)) AND ((:IsNull_Fax = 1 AND ""Fax"" IS NULL) OR (""Fax"" = :Original_Fax)))", this.Connection);
                this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "CompanyID";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "CompanyName";
                param.Size = 0;
                param.SourceColumn = "CompanyName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "PrimaryContact";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Web";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Email";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "AddressTitle";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Address";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "City";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Region";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "PostalCode";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Country";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Phone";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Fax";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_CompanyID";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_CompanyName";
                param.Size = 0;
                param.SourceColumn = "CompanyName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_PrimaryContact";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_PrimaryContact";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Web";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Web";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Email";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Email";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_AddressTitle";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_AddressTitle";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Address";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Address";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_City";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_City";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Region";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Region";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_PostalCode";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_PostalCode";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Country";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Country";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Phone";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Phone";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Fax";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Fax";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                this.DeleteCommand = new global::JallaRel.Oracle.OracleCommand(@"DELETE FROM ""Company"" WHERE ((""CompanyID"" = :Original_CompanyID) AND (""CompanyName"" = :Original_CompanyName) AND ((:IsNull_PrimaryContact = 1 AND ""PrimaryContact"" IS NULL) OR (""PrimaryContact"" = :Original_PrimaryContact)) AND ((:IsNull_Web = 1 AND ""Web"" IS NULL) OR (""Web"" = :Original_Web)) AND ((:IsNull_Email = 1 AND ""Email"" IS NULL) OR (""Email"" = :Original_Email)) AND ((:IsNull_AddressTitle = 1 AND ""AddressTitle"" IS NULL) OR (""AddressTitle"" = :Original_AddressTitle)) AND ((:IsNull_Address = 1 AND ""Address"" IS NULL) OR (""Address"" = :Original_Address)) AND ((:IsNull_City = 1 AND ""City"" IS NULL) OR (""City"" = :Original_City)) AND ((:IsNull_Region = 1 AND ""Region"" IS NULL) OR (""Region"" = :Original_Region)) AND ((:IsNull_PostalCode = 1 AND ""PostalCode"" IS NULL) OR (""PostalCode"" = :Original_PostalCode)) AND ((:IsNull_Country = 1 AND ""Country"" IS NULL) OR (""Country"" = :Original_Country)) AND ((:IsNull_Phone = 1 AND ""Phone"" IS NULL) OR (""Phone"" = :Original_Phone)) AND ((:IsNull_Fax = 1 AND ""Fax"" IS NULL) OR (""Fax"" = :Original_Fax)))", this.Connection);
                this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_CompanyID";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_CompanyName";
                param.Size = 0;
                param.SourceColumn = "CompanyName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_PrimaryContact";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_PrimaryContact";
                param.Size = 0;
                param.SourceColumn = "PrimaryContact";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Web";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Web";
                param.Size = 0;
                param.SourceColumn = "Web";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Email";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Email";
                param.Size = 0;
                param.SourceColumn = "Email";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_AddressTitle";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_AddressTitle";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Address";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Address";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_City";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_City";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Region";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Region";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_PostalCode";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_PostalCode";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Country";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Country";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Phone";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Phone";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Fax";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Fax";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                this.TableMapping.DataSetTable = "Company";
                this.TableMapping.SourceTable = "SourceTable1";
                this.TableMapping.ColumnMappings.Add("CompanyID", "CompanyID");
                this.TableMapping.ColumnMappings.Add("CompanyName", "CompanyName");
                this.TableMapping.ColumnMappings.Add("PrimaryContact", "PrimaryContact");
                this.TableMapping.ColumnMappings.Add("Web", "Web");
                this.TableMapping.ColumnMappings.Add("Email", "Email");
                this.TableMapping.ColumnMappings.Add("AddressTitle", "AddressTitle");
                this.TableMapping.ColumnMappings.Add("Address", "Address");
                this.TableMapping.ColumnMappings.Add("City", "City");
                this.TableMapping.ColumnMappings.Add("Region", "Region");
                this.TableMapping.ColumnMappings.Add("PostalCode", "PostalCode");
                this.TableMapping.ColumnMappings.Add("Country", "Country");
                this.TableMapping.ColumnMappings.Add("Phone", "Phone");
                this.TableMapping.ColumnMappings.Add("Fax", "Fax");
            }
        }
    }
}

#pragma warning restore 1591
