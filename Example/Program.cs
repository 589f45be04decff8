using System;
using System.Collections.Generic;
using System.Reflection;
using JallaRel.Oracle;
using JallaRel.OracleServerStandIn;

namespace JallaRel.Example
{
    /// <summary>Plays each host's part: one command a job, listed by running with no command.</summary>
    public static partial class Program
    {
        public const string Service = "ORCL";
        public const string User = "SCOTT";
        public const string Password = "tiger";

        [STAThread]
        public static int Main(string[] args)
        {
            SortedDictionary<string, MethodInfo> jobs = new SortedDictionary<string, MethodInfo>();
            foreach (Type type in typeof(Program).Assembly.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    foreach (JobAttribute job in method.GetCustomAttributes(typeof(JobAttribute), false))
                        jobs[job.Name] = method;
            string name = string.Join(" ", args);
            if (!jobs.ContainsKey(name))
            {
                Console.WriteLine("Commands: " + string.Join(", ", jobs.Keys));
                return name.Length == 0 ? 0 : 1;
            }
            jobs[name].Invoke(null, new object[] { Console.Out });
            return 0;
        }

        /// <summary>A fresh stand-in service with one user, and a connection string for that user.</summary>
        public static string CreateDatabase()
        {
            OracleServer.CreateService(Service);
            OracleServer.CreateUser(Service, User, Password);
            return "User Id=" + User + ";Password=" + Password + ";Server=" + Service;
        }

        public static void Execute(OracleConnection connection, params string[] statements)
        {
            foreach (string sql in statements)
                new OracleCommand(sql, connection).ExecuteNonQuery();
        }
    }
}

namespace JallaRel.Example
{
    /// <summary>Marks a public static method taking a TextWriter as the example command of that name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JobAttribute : Attribute
    {
        public JobAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
