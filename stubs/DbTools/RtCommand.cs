// Stand-in for the database tools add-in, which can't be had here: the SQL source a tool works on
// (RtCommand), its parameters, and the add-in's record of a provider (m) and its component
// reader (qk), with the members the design assembly's SQL sources call.
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;

namespace JallaRel.DbTools
{
    /// <summary>A component's SQL as the add-in's tools read and write it; one registered a component.</summary>
    public abstract class RtCommand
    {
        static readonly ConditionalWeakTable<object, RtCommand> registered = new ConditionalWeakTable<object, RtCommand>();

        protected IComponent m_sqlSource;
        protected m m_provider;

        protected RtCommand(IComponent sqlSource, m provider)
        {
            m_sqlSource = sqlSource;
            m_provider = provider;
        }

        /// <summary>The source registered for the component, or null.</summary>
        public static RtCommand a(object sqlSource)
        {
            RtCommand source;
            return registered.TryGetValue(sqlSource, out source) ? source : null;
        }

        /// <summary>Registers the source for the component.</summary>
        public static void a(object sqlSource, RtCommand source)
        {
            registered.Remove(sqlSource);
            registered.Add(sqlSource, source);
        }

        public abstract string SqlStatement { get; set; }

        public abstract string ConnectionString { get; }

        public abstract int ParameterCount { get; set; }

        public abstract void SetParameter(int index, CommandParameterInfo parameter);

        public abstract void GetParameter(int index, out CommandParameterInfo parameter);
    }

    public enum ParameterType
    {
        Input,
        InputOutput,
        Output,
        ReturnValue
    }

    /// <summary>One parameter of a SQL source as the tools show it.</summary>
    public class CommandParameterInfo
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public DbType DataType { get; set; }
        public ParameterType ParameterType { get; set; }
    }
}
