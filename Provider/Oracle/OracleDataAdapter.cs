/*
 * Ties the common DbDataAdapter base to Oracle commands. The constructors set the select command,
 * and the four command properties cast the base class's commands to OracleCommand. OnRowUpdating
 * forwards each row update to the public RowUpdating event.
 */
using System.Data.Common;

namespace JallaRel.Oracle
{
    /// <summary>Fills DataSets from and saves them to Oracle through its four commands.</summary>
    public partial class OracleDataAdapter : JallaRel.Common.DbDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
        {
            SelectCommand = new OracleCommand(selectCommandText, connection);
        }

        /// <summary>Raised before each row is saved; the command builder fills its commands here.</summary>
        public event System.EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            // With no handlers attached, rows are saved with whatever commands are already set.
            if (RowUpdating != null)
                RowUpdating(this, value);
        }

        public new OracleCommand SelectCommand
        {
            // The cast throws InvalidCastException if a command of another type was stored through
            // the base class.
            get { return (OracleCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new OracleCommand InsertCommand
        {
            get { return (OracleCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        public new OracleCommand UpdateCommand
        {
            get { return (OracleCommand)base.UpdateCommand; }
            set { base.UpdateCommand = value; }
        }

        public new OracleCommand DeleteCommand
        {
            get { return (OracleCommand)base.DeleteCommand; }
            set { base.DeleteCommand = value; }
        }
    }
}
