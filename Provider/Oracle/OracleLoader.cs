/*
 * Describes the rows an OracleLoader takes as a collection of columns, each with a name, an Oracle
 * type and a size. CreateColumns builds that collection from the ALL_TAB_COLUMNS dictionary view
 * for TableName, so Connection must be open before it runs. The type converter lets the forms
 * designer write each column back as a call of its three-argument constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;

namespace JallaRel.Oracle
{
    /// <summary>Loads rows into an Oracle table; its columns describe the rows it takes.</summary>
    [Designer("JallaRel.Oracle.Design.OracleLoaderDesigner, JallaRel.Oracle.Design")]
    [DesignerSerializer("JallaRel.Oracle.Design.OracleLoaderSerializer, JallaRel.Oracle.Design", typeof(CodeDomSerializer))]
    public partial class OracleLoader : Component
    {
        /// <summary>
        /// Readonly and exposed without a setter, so CreateColumns clears and refills this one
        /// instance; the designer's Content serialization adds items to it rather than assigning a
        /// new collection.
        /// </summary>
        readonly OracleLoaderColumnCollection columns = new OracleLoaderColumnCollection();

        public OracleConnection Connection { get; set; }

        [Editor("JallaRel.Oracle.Design.OracleLoaderTableNameEditor, JallaRel.Oracle.Design", typeof(UITypeEditor))]
        public string TableName { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OracleLoaderColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>Replaces the columns with those of TableName as the dictionary lists them; the connection must be open.</summary>
        public void CreateColumns()
        {
            string owner, name;
            // A null TableName is parsed as empty text. "scott.emp" gives owner SCOTT and name
            // EMP, while "emp" gives a null owner.
            OracleSchemaReader.ParseFullName(TableName ?? "", out owner, out name);
            // NVL(:owner, USER) makes a missing owner mean the connected user's schema, and ORDER
            // BY COLUMN_ID keeps the table's own column order.
            OracleCommand command = new OracleCommand("SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH FROM ALL_TAB_COLUMNS " +
                "WHERE OWNER = NVL(:owner, USER) AND TABLE_NAME = :name ORDER BY COLUMN_ID", Connection);
            // A missing owner is bound as DBNull.Value, a SQL NULL, which NVL then replaces with
            // USER.
            command.Parameters.Add("owner", owner == null ? (object)DBNull.Value : owner);
            command.Parameters.Add("name", name);
            // Because the collection is cleared before the query runs, a failed or empty lookup
            // leaves no columns behind rather than the previous ones.
            columns.Clear();
            // OracleCommandBuilder.TypeOfName maps the dictionary's type name, and a NULL
            // DATA_LENGTH becomes size 0.
            using (OracleDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    columns.Add(new OracleLoaderColumn(reader.GetString(0), OracleCommandBuilder.TypeOfName(reader.GetString(1)),
                        reader.IsDBNull(2) ? 0 : reader.GetInt32(2)));
            // If the dictionary returns no rows, this throws an OracleException with a
            // missing-table message, and Columns stays empty.
            if (columns.Count == 0)
                throw new OracleException(942, "table or view does not exist");
        }
    }

    public class OracleLoaderColumnCollection : Collection<OracleLoaderColumn>
    {
    }

    /// <summary>A column of the loader's rows.</summary>
    [TypeConverter(typeof(OracleLoaderColumnConverter))]
    public class OracleLoaderColumn
    {
        /// <summary>
        /// The designer's generated code calls this constructor through the converter's
        /// InstanceDescriptor, so its parameters must stay string, OracleDbType and int, in that
        /// order.
        /// </summary>
        public OracleLoaderColumn(string name, OracleDbType oracleDbType, int size)
        {
            Name = name;
            OracleDbType = oracleDbType;
            Size = size;
        }

        public string Name { get; set; }

        public OracleDbType OracleDbType { get; set; }

        public int Size { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Lets the forms designer write a column as a call of its constructor.</summary>
    public class OracleLoaderColumnConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // The designer's code serializer asks for InstanceDescriptor to emit a constructor
            // call; every other target type goes to the base converter.
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            OracleLoaderColumn column = value as OracleLoaderColumn;
            // GetConstructor finds the public (string, OracleDbType, int) constructor, and the
            // argument array must list Name, OracleDbType and Size in that same order.
            if (column != null && destinationType == typeof(InstanceDescriptor))
                return new InstanceDescriptor(typeof(OracleLoaderColumn).GetConstructor(new[] { typeof(string), typeof(OracleDbType), typeof(int) }),
                    new object[] { column.Name, column.OracleDbType, column.Size });
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
