/*
 * Five RtCommand subclasses that expose different SQL-bearing objects through one shape:
 * SqlStatement, ConnectionString, ParameterCount and indexed parameter get and set. The wrapped
 * object reaches the base constructor and is read back through m_sqlSource. ScriptSqlSource,
 * ComponentSqlSource and CommandSqlSource each create their wrapper through the same Create
 * pattern. Create first asks the one-argument RtCommand.a for an existing wrapper. Only when that
 * returns null does it build one and pass it to the two-argument RtCommand.a. ProcedureSqlSource
 * and ConnectedCommandSqlSource skip that lookup and build a new instance on every Create.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Common;
using System.Drawing.Design;
using System.Runtime.Remoting.Messaging;
using System.Web.UI.Design.WebControls;
using System.Windows.Forms;
using JallaRel.Common;
using JallaRel.Common.Design;
using JallaRel.DbTools;

namespace JallaRel.Common.Design
{
  public partial class DatabaseTools
  {
    private partial class SqlSourceFactory
    {
      #region Script source
      /// <summary>
      /// Wraps a DbScript; it has no parameters, so SetParameter ignores its input, GetParameter
      /// throws for every index, and the ParameterCount setter does nothing.
      /// </summary>
      private class ScriptSqlSource : RtCommand
      {
        private ScriptSqlSource(DbScript script, m provider) : base(script, provider)
        {
        }

        public override void SetParameter(int index, CommandParameterInfo parameter)
        {
        }

        public override void GetParameter(int index, out CommandParameterInfo parameter)
        {
          throw new IndexOutOfRangeException();
        }

        public static RtCommand Create(DbScript script, m provider)
        {
          if (script == null)
            throw new ArgumentNullException("script");

          // A wrapper is built and registered only when this lookup returns null.
          RtCommand rtsource = RtCommand.a(script);
          if (rtsource == null)
          {
            rtsource = new ScriptSqlSource(script, provider);
            RtCommand.a(script, rtsource);
          }
          return rtsource;
        }

        private DbScript Script
        {
          get
          {
            return (DbScript)m_sqlSource;
          }
        }

        public override string SqlStatement
        {
          get
          {
            return Script.ScriptText;
          }
          set
          {
            Script.ScriptText = value;
          }
        }

        /// <summary>
        /// Returns null when the script has no connection, rather than throwing.
        /// </summary>
        public override string ConnectionString
        {
          get
          {
            if (Script.Connection != null)
              return Script.Connection.ConnectionString;
            else
              return null;
          }
        }

        public override int ParameterCount
        {
          get
          {
            return 0;
          }
          set
          {
          }
        }
      }
      #endregion

      #region Component source
      /// <summary>
      /// Wraps a plain Component whose SQL text and connection string are read and written through
      /// qk.a() calls, not through typed properties. Like the script wrapper, it has no parameters.
      /// </summary>
      private class ComponentSqlSource : RtCommand
      {
        private ComponentSqlSource(System.ComponentModel.Component dump, m provider) : base(dump, provider)
        {
        }

        public override void SetParameter(int index, CommandParameterInfo parameter)
        {
        }

        public override void GetParameter(int index, out CommandParameterInfo parameter)
        {
          throw new IndexOutOfRangeException();
        }

        public static RtCommand Create(System.ComponentModel.Component dump, m provider)
        {
          if (dump == null)
            throw new ArgumentNullException("dump");

          // The component must pass provider.a().b; any that does not is rejected with
          // ArgumentException before any wrapper is looked up or built.
          if (!provider.a().b(dump))
            throw new ArgumentException("dump");

          RtCommand rtsource = RtCommand.a(dump);
          if (rtsource == null)
          {
            rtsource = new ComponentSqlSource(dump, provider);
            RtCommand.a(dump, rtsource);
          }
          return rtsource;
        }

        public override string SqlStatement
        {
          get
          {
            return qk.a().c(m_sqlSource);
          }
          set
          {
            qk.a().a(m_sqlSource, value);
          }
        }

        public override string ConnectionString
        {
          get
          {
            return qk.a().a(m_sqlSource);
          }
        }

        public override int ParameterCount
        {
          get
          {
            return 0;
          }
          set
          {
          }
        }
      }
      #endregion

      #region Runtime command wrapper
      /// <summary>
      /// Wraps an IDbCommand and maps its Parameters collection to CommandParameterInfo values. The
      /// constructor is protected so ConnectedCommandSqlSource can reuse this behaviour.
      /// </summary>
      private class CommandSqlSource : RtCommand
      {
        protected CommandSqlSource(IDbCommand command, m provider) : base((IComponent)command, provider)
        {
        }

        private IDbCommand Command
        {
          get
          {
            return (IDbCommand)m_sqlSource;
          }
        }

        /// <summary>
        /// Copies name, value and data type onto the existing parameter at index, so ParameterCount
        /// must already cover that index. Each ParameterType maps to the ParameterDirection of the
        /// same name. A value outside the four cases leaves the direction as it was.
        /// </summary>
        public override void SetParameter(int index, CommandParameterInfo parameter)
        {
          IDataParameter prm = (IDataParameter)Command.Parameters[index];
          prm.ParameterName = parameter.Name;
          prm.Value = parameter.Value;
          qk.a().a(prm, parameter.DataType);

          switch(parameter.ParameterType)
          {
            case ParameterType.Input:
              prm.Direction = ParameterDirection.Input;
              break;
            case ParameterType.InputOutput:
              prm.Direction = ParameterDirection.InputOutput;
              break;
            case ParameterType.Output:
              prm.Direction = ParameterDirection.Output;
              break;
            case ParameterType.ReturnValue:
              prm.Direction = ParameterDirection.ReturnValue;
              break;
          }
        }

        /// <summary>
        /// Reverse of SetParameter. A direction outside the four cases leaves ParameterType at the
        /// default of a new CommandParameterInfo.
        /// </summary>
        public override void GetParameter(int index, out CommandParameterInfo parameter)
        {
          IDataParameter prm = (IDataParameter)Command.Parameters[index];
          parameter = new CommandParameterInfo();
          parameter.Name = prm.ParameterName;
          parameter.Value = prm.Value;
          parameter.DataType = qk.a().a(prm);

          switch(prm.Direction)
          {
            case ParameterDirection.Input:
              parameter.ParameterType = ParameterType.Input;
              break;
            case ParameterDirection.Output:
              parameter.ParameterType = ParameterType.Output;
              break;
            case ParameterDirection.InputOutput:
              parameter.ParameterType = ParameterType.InputOutput;
              break;
            case ParameterDirection.ReturnValue:
              parameter.ParameterType = ParameterType.ReturnValue;
              break;
          }
        }

        public static RtCommand Create(IDbCommand command, m provider)
        {
          if (command == null)
            throw new ArgumentNullException("command");

          RtCommand rtsource = RtCommand.a(command);
          if (rtsource == null)
          {
            rtsource = new CommandSqlSource(command, provider);
            RtCommand.a(command, rtsource);
          }
          return rtsource;
        }

        public override string SqlStatement
        {
          get
          {
            return Command.CommandText;
          }
          set
          {
            Command.CommandText = value;
          }
        }

        public override string ConnectionString
        {
          get
          {
            if(Command.Connection != null)
              return Command.Connection.ConnectionString;
            else
              return null;
          }
        }

        public override int ParameterCount
        {
          get
          {
            return Command.Parameters.Count;
          }
          // Discards every existing parameter and adds value blank ones from CreateParameter. For
          // example, setting 3 on a command with 5 parameters leaves 3 new, empty ones, and 0 or a
          // negative value leaves the collection empty.
          set
          {
            Command.Parameters.Clear();
            for(int i = 0; i < value; i ++)
            {
              Command.Parameters.Add(Command.CreateParameter());
            }
          }
        }
      }
      #endregion

      #region Preview Command connections
      /// <summary>
      /// Read-only view of a procedure call: every setter throws NotSupportedException, while
      /// parameters and the connection string are still readable from the command.
      /// </summary>
      private class ProcedureSqlSource : RtCommand
      {
        private ProcedureSqlSource(IDbCommand command, m provider, bool compile) : base((IComponent)command, provider)
        {
          // Runs after the base constructor has stored the command, so Command is available here.
          // The text is fixed once. With compile true it reads "compile:Procedure,Function:"
          // followed by the result of provider.a().a(CommandText); with compile false the
          // "compile:" prefix is absent.
          m_sqlStatement = (compile ? "compile:" : "") + "Procedure,Function:" + provider.a().a(Command.CommandText);
        }

        private IDbCommand Command
        {
          get { return (IDbCommand) m_sqlSource; }
        }

        public override void SetParameter(int index, CommandParameterInfo parameter)
        {
          throw new NotSupportedException("This action is not allowed while debugging.");
        }

        public override void GetParameter(int index, out CommandParameterInfo parameter)
        {
          IDataParameter prm = (IDataParameter)Command.Parameters[index];
          parameter = new CommandParameterInfo();
          parameter.Name = prm.ParameterName;
          parameter.Value = prm.Value;
          parameter.DataType = qk.a().a(prm);

          switch(prm.Direction)
          {
            case ParameterDirection.Input:
              parameter.ParameterType = ParameterType.Input;
              break;
            case ParameterDirection.Output:
              parameter.ParameterType = ParameterType.Output;
              break;
            case ParameterDirection.InputOutput:
              parameter.ParameterType = ParameterType.InputOutput;
              break;
            case ParameterDirection.ReturnValue:
              parameter.ParameterType = ParameterType.ReturnValue;
              break;
          }
        }

        public static RtCommand Create(IDbCommand command, m provider, bool compile)
        {
          if (command == null)
            throw new ArgumentNullException("command");

          return new ProcedureSqlSource(command, provider, compile);
        }

        public override string SqlStatement
        {
          get
          {
            return m_sqlStatement;
          }
          set
          {
            throw new NotSupportedException("This action is not allowed while debugging.");
          }
        }

        public override string ConnectionString
        {
          get
          {
            if (Command.Connection != null)
              return Command.Connection.ConnectionString;
            else
              return null;
          }
        }

        public override int ParameterCount
        {
          get
          {
            return Command.Parameters.Count;
          }
          set
          {
            throw new NotSupportedException("This action is not allowed while debugging.");
          }
        }

        /// <summary>
        /// Set only in the constructor and returned unchanged by SqlStatement.
        /// </summary>
        private string m_sqlStatement;
      }

      /// <summary>
      /// Command wrapper whose SqlStatement is produced from the live command through qk.a().a
      /// rather than read from CommandText; writes still go to CommandText.
      /// </summary>
      private class ConnectedCommandSqlSource : CommandSqlSource
      {
        private ConnectedCommandSqlSource(IDbCommand command, m provider) : base(command, provider)
        {
        }

        public static RtCommand Create(IDbCommand command, m provider)
        {
          if (command == null)
            throw new ArgumentNullException("command");
          return new ConnectedCommandSqlSource(command, provider);
        }

        public override string SqlStatement
        {
          get
          {
            IDbCommand command = (IDbCommand)m_sqlSource;
            // A closed connection is opened before the call and is not closed again here, so it
            // stays open afterwards.
            if (command.Connection != null && command.Connection.State == ConnectionState.Closed)
              command.Connection.Open();
            return qk.a().a(command);
          }
          set
          {
            base.SqlStatement = value;
          }
        }
      }
      #endregion
    }
  }
}
