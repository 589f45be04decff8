using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JallaRel.Oracle;
using JallaRel.Oracle.Design;
using JallaRel.OracleServerStandIn;
using Microsoft.Win32;

namespace JallaRel.Example
{
    /// <summary>Plays the forms designer and the Oracle client setup for the connection's design-time parts.</summary>
    public static class ConnectionDesignJob
    {
        /// <summary>Installs an Oracle home as the client's installer would: its folder with a tnsnames.ora naming the services, and its registry key.</summary>
        public static void RegisterHome(string name, params string[] services)
        {
            string home = Path.Combine(OracleServer.DataFolder, "homes", name);
            Directory.CreateDirectory(Path.Combine(home, "network", "admin"));
            StringBuilder tnsnames = new StringBuilder("# tnsnames.ora of " + name + "\n");
            foreach (string service in services)
                tnsnames.Append(service + " =\n  (DESCRIPTION =\n    (ADDRESS = (PROTOCOL = TCP)(HOST = localhost)(PORT = 1521))\n" +
                    "    (CONNECT_DATA = (SERVICE_NAME = " + service + "))\n  )\n");
            File.WriteAllText(Path.Combine(home, "network", "admin", "tnsnames.ora"), tnsnames.ToString());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ORACLE\KEY_" + name))
            {
                key.SetValue("ORACLE_HOME", home);
                key.SetValue("ORACLE_HOME_NAME", name);
            }
        }

        public static void UnregisterHome(string name)
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ORACLE\KEY_" + name, false);
        }

        /// <summary>Types into the named field as a user would: the field gets the focus, then the text.</summary>
        public static void Type(ContainerControl form, string field, string text)
        {
            form.ActiveControl = Dialogs.Find<Control>(form, field);
            form.ActiveControl.Text = text;
        }

        /// <summary>Clicks the button and reads the message box it opens, if any; returns its text, or null.</summary>
        public static string ClickAndReadMessage(Control form, string button)
        {
            string message = null;
            Dialogs.CloseWhenOpen(() => Dialogs.Find<Button>(form, button).PerformClick(), box => message = FormsDesigner.MessageOf(box));
            return message;
        }

        /// <summary>
        /// Plays the user at the open Connect dialog: each attempt, "user/password@server" or in Direct
        /// mode "user/password@host:port/sid", is typed in and Connect clicked while the dialog stays
        /// open; prints the servers offered, each message and where the focus went.
        /// </summary>
        public static void TryConnect(TextWriter output, Form form, params string[] attempts)
        {
            ComboBox servers = Dialogs.Find<ComboBox>(form, "edServer");
            output.WriteLine("  servers offered: " + string.Join(", ", servers.Items.Cast<string>()));
            foreach (string attempt in attempts)
            {
                string[] parts = attempt.Split('/', '@');
                Dialogs.Find<CheckBox>(form, "cbDirect").Checked = parts.Length > 3;
                Type(form, "edUsername", parts[0]);
                Type(form, "edPassword", parts[1]);
                Type(form, "edServer", parts[2].Split(':')[0]);
                if (parts.Length > 3)
                {
                    Dialogs.Find<NumericUpDown>(form, "edPort").Value = int.Parse(parts[2].Split(':')[1]);
                    Type(form, "edSid", parts[3]);
                }
                string message = ClickAndReadMessage(form, "btConnect");
                output.WriteLine("  " + attempt + ": " + (message == null ? "connected" :
                    message + " (focus on " + form.ActiveControl.Name + ")"));
                if (form.DialogResult != DialogResult.None)
                    break;
            }
        }

        /// <summary>Opens the Connect dialog on the connection and tries the attempts (TryConnect).</summary>
        public static DialogResult Connect(TextWriter output, OracleConnection connection, params string[] attempts)
        {
            DialogResult result = DialogResult.None;
            using (ConnectDialog dialog = new ConnectDialog(connection))
                Dialogs.CloseWhenOpen(() => result = dialog.ShowDialog(), form => TryConnect(output, form, attempts));
            output.WriteLine("  closed with " + result + ", connection string " + connection.ConnectionString);
            return result;
        }

        /// <summary>
        /// Edits the connection string as the property grid does: in the connection editor, Connect
        /// opens the Connect dialog for the attempts, then the editor closes with the button given.
        /// </summary>
        public static string EditConnectionString(TextWriter output, FormsDesigner designer, OracleConnection connection, string button, params string[] attempts)
        {
            designer.EditProperty(connection, "ConnectionString", editor =>
            {
                output.WriteLine("  " + editor.Text);
                Dialogs.CloseWhenOpen(() => Dialogs.Find<Button>(editor, "btConnect").PerformClick(), form => TryConnect(output, form, attempts));
                Dialogs.Find<Button>(editor, button).PerformClick();
            });
            output.WriteLine("  editor closed with " + button + ", connection string " + connection.ConnectionString);
            return connection.ConnectionString;
        }

        /// <summary>Opens the property's drop-down as the property grid does, prints its list and picks the entry; returns the value set.</summary>
        public static object Pick(TextWriter output, FormsDesigner designer, OracleConnection connection, string property, string entry)
        {
            object value = designer.EditProperty(connection, property, control =>
            {
                ListBox list = (ListBox)control;
                output.WriteLine("  " + property + " list: " + string.Join(", ", list.Items.Cast<string>()));
                list.SelectedItem = entry;
            });
            output.WriteLine("  picked " + (entry ?? "nothing") + ": " + property + " = \"" + value + "\"");
            return value;
        }

        [Job("designer connection")]
        public static void Run(TextWriter output)
        {
            Program.CreateDatabase();
            RegisterHome("ExampleHome", "ORCL", "TEST");
            try
            {
                using (FormsDesigner designer = new FormsDesigner())
                {
                    OracleConnection component = designer.Add<OracleConnection>("oracleConnection1");
                    component.ConnectionString = "User Id=" + Program.User + ";Server=" + Program.Service + ";Home=ExampleHome";
                    output.WriteLine("Connection string editor on oracleConnection1 (" + component.ConnectionString + "), Connect, OK:");
                    EditConnectionString(output, designer, component, "btOK", "SCOTT/wrong@ORCL", "SCOTT/tiger@ORCL");
                    output.WriteLine("  connection " + component.State);
                    output.WriteLine("The same, connected in Direct mode, Cancel:");
                    EditConnectionString(output, designer, component, "btCancel", "SCOTT/tiger@localhost:1521/ORCL");
                    component.Close();

                    output.WriteLine("Home and server drop-downs:");
                    Pick(output, designer, component, "Home", "ExampleHome");
                    Pick(output, designer, component, "Server", "TEST");
                    Pick(output, designer, component, "Home", "(Default)");
                    component.Direct = true;
                    output.WriteLine("  Direct connection:");
                    Pick(output, designer, component, "Server", null);
                }
            }
            finally
            {
                UnregisterHome("ExampleHome");
            }
        }
    }
}
