/*
 * Declares a typed data set on the Oracle data set base with three typed tables, PersonContact,
 * Company and Products, each a nested class holding one DataColumn field per column. The data
 * set's constructor builds and registers the tables through InitClass inside a BeginInit/EndInit
 * bracket, and each table's constructor names itself before running its own initialization the
 * same way. The read-only properties hand out the same table objects that sit in Tables, and each
 * table enumerates as its Rows collection, so a foreach over a table yields its DataRow objects.
 */
namespace CrmDemo {
    
    
    public partial class CrmDemoDataSet : global::JallaRel.Oracle.OracleDataSet {
        
        /// <summary>
        /// Assigned once in InitClass to the same object that is added to base.Tables, so the
        /// PersonContact property and Tables["PersonContact"] reach one table.
        /// </summary>
        private PersonContactDataTable tablePersonContact;
        
        private CompanyDataTable tableCompany;
        
        private ProductsDataTable tableProducts;
        
        /// <summary>
        /// Brackets InitClass with BeginInit and EndInit, so the three tables are added while the
        /// data set is in its initializing state and setup finishes only once all of them are
        /// present.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CrmDemoDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        /// <summary>
        /// There is no setter: Content visibility makes the designer serialize the table's contents
        /// instead of assigning the property, and the debugger attribute lets stepping pass over
        /// these accessors.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PersonContactDataTable PersonContact {
            get {
                return this.tablePersonContact;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CompanyDataTable Company {
            get {
                return this.tableCompany;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ProductsDataTable Products {
            get {
                return this.tableProducts;
            }
        }
        
        /// <summary>
        /// Sets the name first, then creates and adds the tables in PersonContact, Company,
        /// Products order, which is also their index order in Tables (0, 1, 2); the properties only
        /// return these fields, so the fields must be assigned here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "CrmDemoDataSet";
            this.tablePersonContact = new PersonContactDataTable();
            base.Tables.Add(this.tablePersonContact);
            this.tableCompany = new CompanyDataTable();
            base.Tables.Add(this.tableCompany);
            this.tableProducts = new ProductsDataTable();
            base.Tables.Add(this.tableProducts);
        }
        
        public partial class PersonContactDataTable : global::JallaRel.Oracle.OracleDataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Sixteen column fields: name parts, CompanyID, two personal phones, and an address
            /// block with its own Phone and Fax, the same address fields that CompanyDataTable
            /// declares.
            /// </summary>
            private global::System.Data.DataColumn columnContactID;
            
            private global::System.Data.DataColumn columnTitle;
            
            private global::System.Data.DataColumn columnFirstName;
            
            private global::System.Data.DataColumn columnMiddleName;
            
            private global::System.Data.DataColumn columnLastName;
            
            private global::System.Data.DataColumn columnCompanyID;
            
            private global::System.Data.DataColumn columnHomePhone;
            
            private global::System.Data.DataColumn columnMobilePhone;
            
            private global::System.Data.DataColumn columnAddressTitle;
            
            private global::System.Data.DataColumn columnAddress;
            
            private global::System.Data.DataColumn columnCity;
            
            private global::System.Data.DataColumn columnRegion;
            
            private global::System.Data.DataColumn columnPostalCode;
            
            private global::System.Data.DataColumn columnCountry;
            
            private global::System.Data.DataColumn columnPhone;
            
            private global::System.Data.DataColumn columnFax;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PersonContactDataTable() {
                // The name is assigned before BeginInit, so the table is already called
                // PersonContact when InitClass runs and when the data set later adds it to Tables,
                // where a lookup by that name finds it.
                this.TableName = "PersonContact";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            /// <summary>
            /// Returns the Rows enumerator, so foreach over the table yields DataRow items in row
            /// order; being virtual, it can be overridden to enumerate differently.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
        }
        
        public partial class CompanyDataTable : global::JallaRel.Oracle.OracleDataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Thirteen column fields: CompanyID, the company name, PrimaryContact, Web and Email,
            /// then the same address block with Phone and Fax as PersonContactDataTable.
            /// </summary>
            private global::System.Data.DataColumn columnCompanyID;
            
            private global::System.Data.DataColumn columnCompanyName;
            
            private global::System.Data.DataColumn columnPrimaryContact;
            
            private global::System.Data.DataColumn columnWeb;
            
            private global::System.Data.DataColumn columnEmail;
            
            private global::System.Data.DataColumn columnAddressTitle;
            
            private global::System.Data.DataColumn columnAddress;
            
            private global::System.Data.DataColumn columnCity;
            
            private global::System.Data.DataColumn columnRegion;
            
            private global::System.Data.DataColumn columnPostalCode;
            
            private global::System.Data.DataColumn columnCountry;
            
            private global::System.Data.DataColumn columnPhone;
            
            private global::System.Data.DataColumn columnFax;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CompanyDataTable() {
                // Named Company before initialization, which is the name the data set's Tables
                // collection knows it by.
                this.TableName = "Company";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                // Same row enumeration as PersonContactDataTable: foreach yields this table's
                // DataRow objects.
                return this.Rows.GetEnumerator();
            }
        }
        
        public partial class ProductsDataTable : global::JallaRel.Oracle.OracleDataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Eight column fields: ProductID, ProductName, CategoryID, unit name and scale,
            /// InStock, Price and DiscontinuedPrice.
            /// </summary>
            private global::System.Data.DataColumn columnProductID;
            
            private global::System.Data.DataColumn columnProductName;
            
            private global::System.Data.DataColumn columnCategoryID;
            
            private global::System.Data.DataColumn columnUnitName;
            
            private global::System.Data.DataColumn columnUnitScale;
            
            private global::System.Data.DataColumn columnInStock;
            
            private global::System.Data.DataColumn columnPrice;
            
            private global::System.Data.DataColumn columnDiscontinuedPrice;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProductsDataTable() {
                // Named Products before BeginInit and InitClass, as the other two tables are.
                this.TableName = "Products";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
        }

    }
}
