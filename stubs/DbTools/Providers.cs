// Stand-in for the database tools add-in, which can't be had here: its record of one database
// provider (m, with what the provider tells the tools) and the reader (qk) through which the tools
// get at a component's SQL, connection and parameters.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace JallaRel.DbTools
{
    /// <summary>The add-in's record of one database provider, known by its factory.</summary>
    public class m
    {
        readonly DbToolsProvider provider;

        public m(DbProviderFactory factory)
        {
            provider = new DbToolsProvider(factory);
        }

        public DbToolsProvider a()
        {
            return provider;
        }
    }

    /// <summary>What the tools ask a provider: whether a component is its own, and how it names a procedure.</summary>
    public class DbToolsProvider
    {
        readonly DbProviderFactory factory;

        public DbToolsProvider(DbProviderFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>True for a component of the provider's own assembly.</summary>
        public bool b(Component component)
        {
            return component.GetType().Assembly == factory.GetType().Assembly;
        }

        /// <summary>A procedure name as the tools list it: each dotted part upper-cased, quoted parts as written.</summary>
        public string a(string name)
        {
            string[] parts = name.Trim().Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].StartsWith("\"") ? parts[i].Trim('"') : parts[i].ToUpperInvariant();
            return string.Join(".", parts);
        }
    }

    /// <summary>Reads and writes a component's SQL, connection and parameter types for the tools.</summary>
    public class qk
    {
        static readonly qk instance = new qk();

        public static qk a()
        {
            return instance;
        }

        /// <summary>The command behind a component: the component itself, or a data adapter's select command.</summary>
        static IDbCommand Command(IComponent component)
        {
            IDbCommand command = component as IDbCommand;
            return command != null ? command : ((IDbDataAdapter)component).SelectCommand;
        }

        public string c(IComponent component)
        {
            return Command(component).CommandText;
        }

        public void a(IComponent component, string sql)
        {
            Command(component).CommandText = sql;
        }

        public string a(IComponent component)
        {
            IDbConnection connection = Command(component).Connection;
            return connection != null ? connection.ConnectionString : null;
        }

        public void a(IDataParameter parameter, DbType type)
        {
            parameter.DbType = type;
        }

        public DbType a(IDataParameter parameter)
        {
            return parameter.DbType;
        }

        /// <summary>The statement as it runs on the command's connection: a procedure as the block that calls it with the command's parameters.</summary>
        public string a(IDbCommand command)
        {
            if (command.CommandType != CommandType.StoredProcedure)
                return command.CommandText;
            string[] arguments = new string[command.Parameters.Count];
            for (int i = 0; i < arguments.Length; i++)
                arguments[i] = ":" + ((IDataParameter)command.Parameters[i]).ParameterName;
            return "BEGIN " + command.CommandText + "(" + string.Join(", ", arguments) + "); END;";
        }
    }
}
