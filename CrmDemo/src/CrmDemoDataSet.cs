/*
 * Defines the schema and database commands of a strongly typed table of person contact records,
 * held inside a typed data set built on an Oracle data set base class. InitClass first creates
 * sixteen columns and a unique rule on ContactID. It then builds the select, insert, update and
 * delete commands with their parameters, and finally maps each database column name onto the table
 * column of the same name. Update and delete use optimistic concurrency: they match a row only if
 * every column still holds the value read earlier, so they bind Original row values, while insert
 * and the update's SET list bind Current values.
 */
namespace CrmDemo {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("CrmDemoDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("JallaRel.Common.DataSetGenerator.TypedDataSetGenerator", "4.70.35.0")]
    public partial class CrmDemoDataSet : global::JallaRel.Oracle.OracleDataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("JallaRel.Common.DataSetGenerator.TypedDataSetGenerator", "4.70.35.0")]
        public partial class PersonContactDataTable : global::JallaRel.Oracle.OracleDataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// InitClass works in a fixed order. Columns come first, because the constraint and the
            /// table mapping name columns that must already belong to the table. The four commands
            /// follow, each bound to the Connection value the table holds when this runs, and the
            /// mapping comes last. The one local variable param is replaced with a new instance
            /// before each block, so no parameter object is shared between two commands or two
            /// placeholders.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                // ContactID is typed double, so a whole-number key such as 42 is held as 42.0. The
                // null expression argument makes this a plain stored column rather than a computed
                // one, and MappingType.Element writes it as an XML child element when the data set
                // is serialized.
                this.columnContactID = new global::System.Data.DataColumn("ContactID", typeof(double), null, global::System.Data.MappingType.Element);
                // Columns are added in the same order as the insert's column list and its
                // placeholders :p1 to :p16, though the parameters find their values by the
                // SourceColumn name and not by position.
                base.Columns.Add(this.columnContactID);
                // Title and the other text columns are strings with no maximum length set here, so
                // the table accepts text of any length.
                this.columnTitle = new global::System.Data.DataColumn("Title", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitle);
                // FirstName, MiddleName and LastName are separate columns, and each one is matched
                // on its own in the update and delete WHERE clauses.
                this.columnFirstName = new global::System.Data.DataColumn("FirstName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFirstName);
                this.columnMiddleName = new global::System.Data.DataColumn("MiddleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMiddleName);
                // LastName closes the name group; CompanyID after it is the second of the two
                // numeric columns.
                this.columnLastName = new global::System.Data.DataColumn("LastName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastName);
                // CompanyID is also a double, matching the Double DbType given to p6, CompanyID
                // and both Original_CompanyID parameters below. Changing this column's type means
                // changing all four of those declarations with it.
                this.columnCompanyID = new global::System.Data.DataColumn("CompanyID", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompanyID);
                // HomePhone, MobilePhone, Phone and Fax are free text, so spaces, plus signs or
                // leading zeros in a number are kept as entered.
                this.columnHomePhone = new global::System.Data.DataColumn("HomePhone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHomePhone);
                this.columnMobilePhone = new global::System.Data.DataColumn("MobilePhone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMobilePhone);
                // AddressTitle begins a group of six address columns that runs through Country.
                this.columnAddressTitle = new global::System.Data.DataColumn("AddressTitle", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddressTitle);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnCity = new global::System.Data.DataColumn("City", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCity);
                this.columnRegion = new global::System.Data.DataColumn("Region", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegion);
                // PostalCode is a string and not a number, so codes with letters or leading zeros
                // keep their form.
                this.columnPostalCode = new global::System.Data.DataColumn("PostalCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPostalCode);
                this.columnCountry = new global::System.Data.DataColumn("Country", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountry);
                // Phone is a column of its own, distinct from HomePhone and MobilePhone, and it is
                // bound, compared and mapped separately.
                this.columnPhone = new global::System.Data.DataColumn("Phone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhone);
                // Fax is the sixteenth and last column; every later list in this method also ends
                // with Fax.
                this.columnFax = new global::System.Data.DataColumn("Fax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFax);
                // The constraint is named Constraint1, and the final false argument keeps it from
                // being made the table's primary key, so PrimaryKey is not set by this code. While
                // constraints are enforced, a second row with a ContactID already present in the
                // table raises an exception when it is added or loaded.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnContactID}, false));
                // Flags ContactID itself as unique, the same rule Constraint1 states. Both cover
                // this one column only, so uniqueness applies to ContactID alone and not to any
                // combination such as first and last name.
                this.columnContactID.Unique = true;
                // The select reads every column with select *. The double quotes make the table
                // name a case-sensitive Oracle identifier, so the database table must be named
                // exactly PersonContact. Results reach the typed columns through TableMapping,
                // which matches by column name, not by column order.
                this.SelectCommand = new global::JallaRel.Oracle.OracleCommand("select * from \"PersonContact\"", this.Connection);
                // CommandType.Text means the string is run as an SQL statement and not treated as
                // a stored procedure name.
                this.SelectCommand.CommandType = global::System.Data.CommandType.Text;
                // The insert lists all sixteen columns, ContactID included, so the key value is
                // taken from the row and must be set before saving. Placeholders :p1 to :p16
                // follow the column list. A new column has to be added to the list, to the VALUES
                // clause and to the parameter blocks below, all at once.
                this.InsertCommand = new global::JallaRel.Oracle.OracleCommand("INSERT INTO \"PersonContact\" (\"ContactID\", \"Title\", \"FirstName\", \"MiddleName\", \"LastName\", " +
                        "\"CompanyID\", \"HomePhone\", \"MobilePhone\", \"AddressTitle\", \"Address\", \"City\", \"Re" +
                        "gion\", \"PostalCode\", \"Country\", \"Phone\", \"Fax\") VALUES (:p1, :p2, :p3, :p4, :p5, " +
                        ":p6, :p7, :p8, :p9, :p10, :p11, :p12, :p13, :p14, :p15, :p16)", this.Connection);
                this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
                // p1 sends the row's ContactID as a Double. It reads the Current version, which
                // for a newly added row is the only version the row has.
                global::JallaRel.Oracle.OracleParameter param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p1";
                // Size 0 leaves the length to the value being sent. Every parameter in this method
                // uses the same setting, numeric and text alike.
                param.Size = 0;
                // SourceColumn is the name used to pull this parameter's value out of each row
                // being saved, so it must equal the DataColumn name exactly.
                param.SourceColumn = "ContactID";
                // SourceColumnNullMapping false means the parameter carries the column's value
                // itself and not a null flag. Only the IsNull_ parameters of the update and delete
                // set it to true.
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p2 sends Title. A row whose Title holds DBNull is inserted with a database null
                // in that column.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p2";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p3 sends FirstName, the third column of the insert list. Its ParameterName p3 is
                // what ties it to the :p3 placeholder.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p3";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p4 sends MiddleName from the Current version. It sits between the first and last
                // name, as it does in the column list.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p4";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p5 sends LastName, declared as DbType.String like every other text column, so
                // its value goes to the database as text.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p5";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p6 is the insert's second Double parameter and sends CompanyID with the same
                // numeric type as the column, so a company number of 7 goes out as 7.0.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p6";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p7 sends HomePhone as a String, so a number written with leading zeros keeps
                // them.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p7";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p8 sends MobilePhone. Its place after HomePhone mirrors both the column list and
                // the VALUES clause.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p8";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p9 sends AddressTitle, the first of the address values that run through p14.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p9";
                param.Size = 0;
                param.SourceColumn = "AddressTitle";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p10 sends Address from the row's Current version.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p10";
                param.Size = 0;
                param.SourceColumn = "Address";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p11 sends City, placed after Address as in the statement's column list.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p11";
                param.Size = 0;
                param.SourceColumn = "City";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p12 sends Region, a string like the other address parts.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p12";
                param.Size = 0;
                param.SourceColumn = "Region";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p13 sends PostalCode as a String, keeping letters and leading zeros as entered.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p13";
                param.Size = 0;
                param.SourceColumn = "PostalCode";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p14 sends Country, the last of the address group.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p14";
                param.Size = 0;
                param.SourceColumn = "Country";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p15 sends Phone, which is bound separately from HomePhone and MobilePhone.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p15";
                param.Size = 0;
                param.SourceColumn = "Phone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // p16 sends Fax and closes the list. Sixteen parameters now match the sixteen
                // placeholders one for one, so each placeholder has a bound value.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "p16";
                param.Size = 0;
                param.SourceColumn = "Fax";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.InsertCommand.Parameters.Add(param);
                // The SET list writes all sixteen Current values, ContactID included, so an edited
                // key is written too. The WHERE clause finds the row by its Original values. Each
                // non-key column is tested as (:IsNull_X = 1 AND X IS NULL) OR (X = :Original_X),
                // because X = NULL is never true in SQL. Example: a Title read as null gives
                // IsNull_Title 1, which matches a row whose Title is still null. A Title read as
                // Dr gives 0, so only a Title of Dr matches.
                this.UpdateCommand = new global::JallaRel.Oracle.OracleCommand("UPDATE \"PersonContact\" SET \"ContactID\" = :ContactID, \"Title\" = :Title, \"FirstName\" =" +
                        " :FirstName, \"MiddleName\" = :MiddleName, \"LastName\" = :LastName, \"CompanyID\" = :Com" +
                        "panyID, \"HomePhone\" = :HomePhone, \"MobilePhone\" = :MobilePhone, \"AddressTitle\" = :A" +
                        "ddressTitle, \"Address\" = :Address, \"City\" = :City, \"Region\" = :Region, \"PostalCode\" =" +
                        " :PostalCode, \"Country\" = :Country, \"Phone\" = :Phone, \"Fax\" = :Fax WHERE ((\"ContactID" +
                        "\" = :Original_ContactID) AND ((:IsNull_Title = 1 AND \"Title\" IS NULL) OR (\"Title\" = :Or" +
                        "iginal_Title)) AND ((:IsNull_FirstName = 1 AND \"FirstName\" IS NULL) OR (\"FirstName\" = :O" +
                        "riginal_FirstName)) AND ((:IsNull_MiddleName = 1 AND \"MiddleName\" IS NULL) OR (\"MiddleNa" +
                        "me\" = :Original_MiddleName)) AND ((:IsNull_LastName = 1 AND \"LastName\" IS NULL) OR (\"Las" +
                        "tName\" = :Original_LastName)) AND ((:IsNull_CompanyID = 1 AND \"CompanyID\" IS NULL) OR (" +
                        "\"CompanyID\" = :Original_CompanyID)) AND ((:IsNull_HomePhone = 1 AND \"HomePhone\" IS NULL" +
                        ") OR (\"HomePhone\" = :Original_HomePhone)) AND ((:IsNull_MobilePhone = 1 AND \"MobilePhone" +
                        "\" IS NULL) OR (\"MobilePhone\" = :Original_MobilePhone)) AND ((:IsNull_AddressTitle = 1 AN" +
                        "D \"AddressTitle\" IS NULL) OR (\"AddressTitle\" = :Original_AddressTitle)) AND ((:IsNull_Add" +
                        "ress = 1 AND \"Address\" IS NULL) OR (\"Address\" = :Original_Address)) AND ((:IsNull_City =" +
                        " 1 AND \"City\" IS NULL) OR (\"City\" = :Original_City)) AND ((:IsNull_Region = 1 AND \"Regio" +
                        "n\" IS NULL) OR (\"Region\" = :Original_Region)) AND ((:IsNull_PostalCode = 1 AND \"PostalCod" +
                        "e\" IS NULL) OR (\"PostalCode\" = :Original_PostalCode)) AND ((:IsNull_Country = 1 AND \"Cou" +
                        "ntry\" IS NULL) OR (\"Country\" = :Original_Country)) AND ((:IsNull_Phone = 1 AND \"Phone\" I" +
                        "S NULL) OR (\"Phone\" = :Original_Phone)) AND ((:IsNull_Fax = 1 AND \"Fax\" IS NULL) OR (\"Fax" +
                        "\" = :Original_Fax)))", this.Connection);
                // Forty-seven parameters follow, in the order their placeholders appear. First
                // come sixteen SET values, then Original_ContactID, then an IsNull_ and Original_
                // pair for each of the other fifteen columns.
                this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
                // The SET part starts here. Each of these sixteen parameters takes the row's
                // Current value and is named after its column, to match placeholders such as
                // :ContactID, unlike the p-numbers of the insert.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "ContactID";
                param.Size = 0;
                param.SourceColumn = "ContactID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // Title gets the edited value. If it was not changed, Current equals Original and
                // the column is written back with the same value.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Title";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // FirstName: a row edited from Ann to Anna sends Anna here, while
                // Original_FirstName further down still sends Ann for the WHERE test.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "FirstName";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // MiddleName is written from the Current version, so clearing it in the row writes
                // a database null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "MiddleName";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // LastName is in the SET list, as is every column, whether or not it was changed.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "LastName";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // CompanyID is the only Double in the SET list apart from the key. Moving a
                // contact to another company changes this value and nothing else.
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
                // HomePhone is sent as a String taken from the edited row.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "HomePhone";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // The :MobilePhone placeholder comes right after :HomePhone in the statement, the
                // same order as these parameters.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "MobilePhone";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Current;
                this.UpdateCommand.Parameters.Add(param);
                // AddressTitle begins the last eight SET values, the address and phone columns
                // that end with Fax.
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
                // Address uses the same string for ParameterName and SourceColumn, as every SET
                // parameter here does.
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
                // City is written from the row's Current version.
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
                // Region is written as edited, or as a database null if the row holds DBNull.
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
                // PostalCode is written as a String, so a code read back later keeps its letters
                // or leading zeros.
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
                // Country is the last address column in the SET list.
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
                // Phone is set separately from HomePhone and MobilePhone, so editing one phone
                // column leaves the others' values as they are in the row.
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
                // Fax ends the SET list; the parameters after it serve only the WHERE clause.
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
                // Original_ContactID finds the row by its key as read. A key edited from 5 to 6 is
                // found under 5 and rewritten as 6. The key has no IsNull_ partner, so its test is
                // a plain equality.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_ContactID";
                param.Size = 0;
                param.SourceColumn = "ContactID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_Title is an Int32 flag built from the Original Title. With
                // SourceColumnNullMapping true it stands for whether that value was null, and the
                // WHERE clause needs it to be 1 in that case.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Title";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_Title is compared when the Title read was not null. A Title read as Mr
                // matches only a row that still holds Mr.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Title";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_FirstName: if FirstName was null when read, this flag is 1 and the test
                // passes while the stored value is still null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_FirstName";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_FirstName: if another user changed FirstName from Ann to Anne after
                // this row was read, the test against Ann fails and the update changes no row.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_FirstName";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_MiddleName lets a MiddleName that was null when read count as unchanged,
                // which a plain equality test could not do.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_MiddleName";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_MiddleName holds the MiddleName as read and is used when that value was
                // not null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_MiddleName";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_LastName is the flag half of the LastName test, taken from the Original
                // version.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_LastName";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_LastName is the value half. If the flag is 0, a stored LastName other
                // than the one read makes the whole WHERE clause false.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_LastName";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_CompanyID is 1 for a contact read with no company, so the row still
                // matches while CompanyID stays null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_CompanyID";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_CompanyID is a Double compared by equality. A CompanyID read as 7
                // matches a stored 7.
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
                // IsNull_HomePhone flags a HomePhone that was empty as null when the row was read.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_HomePhone";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_HomePhone is compared as text, so a stored number that differs only in
                // spacing from the one read does not match.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_HomePhone";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_MobilePhone is the null flag for MobilePhone, from the Original version.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_MobilePhone";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // Original_MobilePhone is the MobilePhone as read, for the equality branch of its
                // test.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_MobilePhone";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.UpdateCommand.Parameters.Add(param);
                // IsNull_AddressTitle begins the null-aware tests for the address columns.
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
                // Original_AddressTitle holds the AddressTitle as it was when the row was read.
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
                // IsNull_Address is 1 when the Address read was null.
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
                // Original_Address is compared with the stored Address when that flag is 0.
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
                // IsNull_City flags a City that was null when read.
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
                // Original_City: a City read as Oslo matches only a row whose City is still Oslo.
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
                // IsNull_Region: a Region read as null is matched by Region IS NULL through this
                // flag.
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
                // Original_Region holds the Region as read, for the equality branch.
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
                // IsNull_PostalCode is the flag half of the PostalCode test.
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
                // Original_PostalCode is compared as text against the stored code.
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
                // IsNull_Country flags a Country that was null when read.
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
                // Original_Country holds the Country as read.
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
                // IsNull_Phone is the flag for the general Phone column, tested apart from the
                // other phone columns.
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
                // Original_Phone is the Phone value as read.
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
                // IsNull_Fax is the last null flag of the update.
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
                // Original_Fax is the forty-seventh and last parameter, matching the final
                // placeholder of the WHERE clause.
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
                // The delete removes a row only if every column still equals the values read,
                // using the same null-aware tests as the update's WHERE clause. It has no SET
                // part, so every parameter reads the Original version, which is the only version a
                // deleted row still has.
                this.DeleteCommand = new global::JallaRel.Oracle.OracleCommand("DELETE FROM \"PersonContact\" WHERE ((\"ContactID\" = :Original_ContactID) AND ((:IsN" +
                        "ull_Title = 1 AND \"Title\" IS NULL) OR (\"Title\" = :Original_Title)) AND ((:IsNull_FirstNam" +
                        "e = 1 AND \"FirstName\" IS NULL) OR (\"FirstName\" = :Original_FirstName)) AND ((:IsNull_Middl" +
                        "eName = 1 AND \"MiddleName\" IS NULL) OR (\"MiddleName\" = :Original_MiddleName)) AND ((:IsNu" +
                        "ll_LastName = 1 AND \"LastName\" IS NULL) OR (\"LastName\" = :Original_LastName)) AND ((:IsNu" +
                        "ll_CompanyID = 1 AND \"CompanyID\" IS NULL) OR (\"CompanyID\" = :Original_CompanyID)) AND ((:" +
                        "IsNull_HomePhone = 1 AND \"HomePhone\" IS NULL) OR (\"HomePhone\" = :Original_HomePhone)) AND" +
                        " ((:IsNull_MobilePhone = 1 AND \"MobilePhone\" IS NULL) OR (\"MobilePhone\" = :Original_Mobil" +
                        "ePhone)) AND ((:IsNull_AddressTitle = 1 AND \"AddressTitle\" IS NULL) OR (\"AddressTitle\" = :" +
                        "Original_AddressTitle)) AND ((:IsNull_Address = 1 AND \"Address\" IS NULL) OR (\"Address\" =" +
                        " :Original_Address)) AND ((:IsNull_City = 1 AND \"City\" IS NULL) OR (\"City\" = :Original_Ci" +
                        "ty)) AND ((:IsNull_Region = 1 AND \"Region\" IS NULL) OR (\"Region\" = :Original_Region)) AND " +
                        "((:IsNull_PostalCode = 1 AND \"PostalCode\" IS NULL) OR (\"PostalCode\" = :Original_PostalCo" +
                        "de)) AND ((:IsNull_Country = 1 AND \"Country\" IS NULL) OR (\"Country\" = :Original_Country))" +
                        " AND ((:IsNull_Phone = 1 AND \"Phone\" IS NULL) OR (\"Phone\" = :Original_Phone)) AND ((:IsNu" +
                        "ll_Fax = 1 AND \"Fax\" IS NULL) OR (\"Fax\" = :Original_Fax)))", this.Connection);
                // Thirty-one parameters follow in placeholder order: Original_ContactID, then an
                // IsNull_ and Original_ pair for each column from Title to Fax.
                this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
                // Original_ContactID is the delete's key test, a plain equality on the key as
                // read. A row read with key 5 is deleted only if key 5 still exists.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Double;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_ContactID";
                param.Size = 0;
                param.SourceColumn = "ContactID";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_Title is a fresh parameter object for the delete command, though it
                // mirrors the update's one. It is 1 when the Title read was null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_Title";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_Title: a delete of a row read with Title Mrs does nothing if the stored
                // Title has since become Ms.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_Title";
                param.Size = 0;
                param.SourceColumn = "Title";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_FirstName is the flag half of the FirstName test in the delete.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_FirstName";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_FirstName is the FirstName as read, compared when it was not null.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_FirstName";
                param.Size = 0;
                param.SourceColumn = "FirstName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_MiddleName lets a row read without a MiddleName still be found while it
                // has none.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_MiddleName";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_MiddleName holds the MiddleName as read.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_MiddleName";
                param.Size = 0;
                param.SourceColumn = "MiddleName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_LastName is built from the Original LastName, like every flag of the
                // delete.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_LastName";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_LastName: any change to the stored LastName since it was read stops the
                // delete from matching.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_LastName";
                param.Size = 0;
                param.SourceColumn = "LastName";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_CompanyID is 1 for a contact read without a company.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_CompanyID";
                param.Size = 0;
                param.SourceColumn = "CompanyID";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_CompanyID is compared as a Double, so a CompanyID read as 12 matches a
                // stored 12.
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
                // IsNull_HomePhone is the flag for HomePhone as read.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_HomePhone";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_HomePhone holds the HomePhone text as read.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_HomePhone";
                param.Size = 0;
                param.SourceColumn = "HomePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_MobilePhone is the flag for MobilePhone as read.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.Int32;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "IsNull_MobilePhone";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = true;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // Original_MobilePhone is compared with the stored MobilePhone when the flag is 0.
                param = new global::JallaRel.Oracle.OracleParameter();
                param.DbType = global::System.Data.DbType.String;
                param.Direction = global::System.Data.ParameterDirection.Input;
                param.IsNullable = false;
                param.ParameterName = "Original_MobilePhone";
                param.Size = 0;
                param.SourceColumn = "MobilePhone";
                param.SourceColumnNullMapping = false;
                param.SourceVersion = global::System.Data.DataRowVersion.Original;
                this.DeleteCommand.Parameters.Add(param);
                // IsNull_AddressTitle begins the delete's address tests.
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
                // Original_AddressTitle holds the AddressTitle as read.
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
                // IsNull_Address is 1 when the Address read was null.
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
                // Original_Address is the Address as read, used in the equality branch.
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
                // IsNull_City is the flag half of the City test.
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
                // Original_City: a City changed elsewhere after the read makes the delete match no
                // row.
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
                // IsNull_Region is the flag for Region as read.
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
                // Original_Region holds the Region as read.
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
                // IsNull_PostalCode is the flag for PostalCode as read.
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
                // Original_PostalCode is compared as text with the stored code.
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
                // IsNull_Country is the flag for Country as read.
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
                // Original_Country holds the Country as read.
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
                // IsNull_Phone is the flag for the general Phone column.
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
                // Original_Phone holds the Phone text as read.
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
                // IsNull_Fax is the last null flag of the delete.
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
                // Original_Fax is the thirty-first and last delete parameter, bound to the final
                // placeholder of the statement.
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
                // TableMapping ties the data set table name PersonContact to the source table name
                // SourceTable1. The mapping applies when rows are filled or saved under that
                // source name.
                this.TableMapping.DataSetTable = "PersonContact";
                this.TableMapping.SourceTable = "SourceTable1";
                // Each column mapping pairs a database column name, first, with the table column
                // of the same name, second. If a database column is renamed, its first argument
                // here changes while the table column keeps its name.
                this.TableMapping.ColumnMappings.Add("ContactID", "ContactID");
                this.TableMapping.ColumnMappings.Add("Title", "Title");
                this.TableMapping.ColumnMappings.Add("FirstName", "FirstName");
                this.TableMapping.ColumnMappings.Add("MiddleName", "MiddleName");
                this.TableMapping.ColumnMappings.Add("LastName", "LastName");
                // CompanyID maps straight across like the text columns; the mapping does not take
                // part in the column's double type.
                this.TableMapping.ColumnMappings.Add("CompanyID", "CompanyID");
                this.TableMapping.ColumnMappings.Add("HomePhone", "HomePhone");
                this.TableMapping.ColumnMappings.Add("MobilePhone", "MobilePhone");
                this.TableMapping.ColumnMappings.Add("AddressTitle", "AddressTitle");
                this.TableMapping.ColumnMappings.Add("Address", "Address");
                this.TableMapping.ColumnMappings.Add("City", "City");
                this.TableMapping.ColumnMappings.Add("Region", "Region");
                this.TableMapping.ColumnMappings.Add("PostalCode", "PostalCode");
                this.TableMapping.ColumnMappings.Add("Country", "Country");
                this.TableMapping.ColumnMappings.Add("Phone", "Phone");
                // Fax is the last of sixteen mappings, one for each column created at the top of
                // this method. A new column needs its own mapping line as well.
                this.TableMapping.ColumnMappings.Add("Fax", "Fax");
            }
        }
    }
}
#pragma warning restore 1591
