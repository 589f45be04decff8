using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using JallaRel.Oracle;
using Microsoft.CSharp;

namespace JallaRel.Example
{
    /// <summary>
    /// Plays the forms designer for the provider's other components (loader, alerter, script, data
    /// table, package, command builder, monitor) and the DataSet wizard that uses the DataSet
    /// wizard helper service.
    /// </summary>
    public static class ComponentsDesignJob
    {
        /// <summary>
        /// What the components work on: DEPT and EMP (a foreign key to DEPT, an index), a table whose
        /// name needs quotes, two packages (one INVALID) and procedures and functions returning
        /// cursors, standalone and packaged, in the dictionary.
        /// </summary>
        public static void CreateObjects(OracleConnection connection)
        {
            Program.Execute(connection,
                "CREATE TABLE DEPT (DEPTNO NUMBER(2) PRIMARY KEY, DNAME VARCHAR2(14))",
                "CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10) NOT NULL, DEPTNO NUMBER(2) REFERENCES DEPT (DEPTNO))",
                "CREATE INDEX EMP_ENAME ON EMP (ENAME)",
                "CREATE TABLE \"Bonus List\" (\"Name\" VARCHAR2(10))",
                "INSERT INTO DEPT VALUES (10, 'ACCOUNTING')",
                "INSERT INTO EMP VALUES (7782, 'CLARK', 10)",
                "INSERT INTO EMP VALUES (7839, 'KING', 10)",
                "INSERT INTO ALL_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE, STATUS) VALUES ('SCOTT', 'EMP_PKG', 'PACKAGE', 'VALID')",
                "INSERT INTO ALL_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE, STATUS) VALUES ('SCOTT', 'OLD_PKG', 'PACKAGE', 'INVALID')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'GET_EMPS', 'CUR', 1, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_CURSOR', NULL, 0, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, PACKAGE_NAME, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_PKG', 'LIST_EMPS', 'CUR', 1, 1, 'REF CURSOR', 'OUT')",
                "INSERT INTO SYS.ALL_ARGUMENTS (OWNER, PACKAGE_NAME, OBJECT_NAME, ARGUMENT_NAME, POSITION, SEQUENCE, DATA_TYPE, IN_OUT) VALUES ('SCOTT', 'EMP_PKG', 'OPEN_EMPS', NULL, 0, 1, 'REF CURSOR', 'OUT')");
        }

        /// <summary>The forms designer with a form to put components on.</summary>
        public static IDesignerHost NewDesigner()
        {
            DesignSurface surface = new DesignSurface();
            surface.BeginLoad(typeof(Form));
            return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
        }

        /// <summary>Puts a component on the form as the toolbox does: the host makes it, its designer initializes it as new.</summary>
        public static T Add<T>(IDesignerHost host, string name) where T : IComponent
        {
            T component = (T)host.CreateComponent(typeof(T), name);
            IComponentInitializer initializer = host.GetDesigner(component) as IComponentInitializer;
            if (initializer != null)
                initializer.InitializeNewComponent(null);
            return component;
        }

        public static DesignerVerbCollection Verbs(IDesignerHost host, IComponent component)
        {
            return host.GetDesigner(component).Verbs;
        }

        /// <summary>Runs the verb of that name as the designer's menu does; a dialog it opens gets atDialog, then closes.</summary>
        public static void RunVerb(IDesignerHost host, IComponent component, string verb, Action<Form> atDialog)
        {
            foreach (DesignerVerb item in Verbs(host, component))
                if (item.Text == verb)
                    Dialogs.CloseWhenOpen(() => item.Invoke(), atDialog);
        }

        /// <summary>The text of a message box (Mono's message box form keeps it in a field).</summary>
        public static string MessageText(Form box)
        {
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : ((string)field.GetValue(box)).Replace("\n", " ");
        }

        /// <summary>Writes the component as the forms designer saves it: the statements its serializer makes, in C#.</summary>
        public static string Serialize(IDesignerHost host, IComponent component)
        {
            DesignerSerializationManager manager = new DesignerSerializationManager(host);
            StringWriter code = new StringWriter();
            using (manager.CreateSession())
            {
                ((IDesignerSerializationManager)manager).Context.Push(new RootContext(new CodeThisReferenceExpression(), host.RootComponent));
                CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
                CodeStatementCollection statements = (CodeStatementCollection)serializer.Serialize(manager, component);
                CSharpCodeProvider provider = new CSharpCodeProvider();
                foreach (CodeStatement statement in statements)
                    provider.GenerateCodeFromStatement(statement, code, new CodeGeneratorOptions());
            }
            return code.ToString();
        }

        static void Print(TextWriter output, string title, IEnumerable<string> lines)
        {
            output.WriteLine(title);
            foreach (string line in lines)
                output.WriteLine("  " + line);
        }

        static IEnumerable<string> Lines(string text)
        {
            return text.TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        static string VerbList(IDesignerHost host, IComponent component)
        {
            List<string> verbs = new List<string>();
            foreach (DesignerVerb verb in Verbs(host, component))
                verbs.Add(verb.Text);
            return component.Site.Name + " (" + host.GetDesigner(component).GetType().Name + "): " +
                (verbs.Count == 0 ? "no verbs" : "verbs " + string.Join(", ", verbs));
        }

        /// <summary>Runs the loader's Create Columns verb, answering Yes to its question; returns the message shown, if any.</summary>
        public static string CreateColumns(IDesignerHost host, OracleLoader loader)
        {
            string message = null;
            RunVerb(host, loader, "Create Columns", box =>
            {
                message = MessageText(box);
                box.DialogResult = DialogResult.Yes;
            });
            return message;
        }

        static void Loader(TextWriter output, IDesignerHost host, OracleConnection connection)
        {
            OracleLoader loader = Add<OracleLoader>(host, "oracleLoader1");
            loader.Connection = connection;
            loader.TableName = "EMP";
            output.WriteLine(VerbList(host, loader));
            output.WriteLine("Create Columns on " + loader.TableName + " (no columns yet): " + (CreateColumns(host, loader) ?? "no question"));
            Print(output, "  columns:", Array.ConvertAll(new List<OracleLoaderColumn>(loader.Columns).ToArray(), c => c.Name + " " + c.OracleDbType + " " + c.Size));
            output.WriteLine("Create Columns again: " + CreateColumns(host, loader) + " -> Yes, " + loader.Columns.Count + " columns");
            Print(output, "oracleLoader1 serialized:", Lines(Serialize(host, loader)));
            loader.Connection = null;
            output.WriteLine("Create Columns without a connection: " + CreateColumns(host, loader));
        }

        static void Alerter(TextWriter output, IDesignerHost host, OracleConnection connection)
        {
            OracleAlerter alerter = Add<OracleAlerter>(host, "oracleAlerter1");
            alerter.Connection = connection;
            output.WriteLine(VerbList(host, alerter));
            Print(output, "oracleAlerter1 serialized:", Lines(Serialize(host, alerter)));
        }

        [Job("designer components")]
        public static void Run(TextWriter output)
        {
            string connectionString = Program.CreateDatabase();
            using (OracleConnection setup = new OracleConnection(connectionString))
            {
                setup.Open();
                CreateObjects(setup);
            }
            IDesignerHost host = NewDesigner();
            OracleConnection connection = Add<OracleConnection>(host, "oracleConnection1");
            connection.ConnectionString = connectionString;
            Loader(output, host, connection);
            Alerter(output, host, connection);
        }
    }
}
