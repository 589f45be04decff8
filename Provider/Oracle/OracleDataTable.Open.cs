namespace JallaRel.Oracle
{
    public partial class OracleDataTable
    {
        public OracleDataTable(OracleCommand selectCommand, OracleConnection connection)
        {
            SelectCommand = selectCommand;
            Connection = connection;
        }

        /// <summary>Whether Open reads every row of the select command at once.</summary>
        public bool FetchAll { get; set; }

        /// <summary>Loads the rows of the select command.</summary>
        public void Open()
        {
            Fill();
        }
    }
}
