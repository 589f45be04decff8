using System;
using System.IO;
using System.Reflection;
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

        public static Control Find(Control form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        /// <summary>Types into the named field as a user would: the field gets the focus, then the text.</summary>
        public static void Type(ContainerControl form, string field, string text)
        {
            form.ActiveControl = Find(form, field);
            form.ActiveControl.Text = text;
        }

        /// <summary>Clicks the button and reads the message box it opens, if any; returns its text, or null.</summary>
        public static string ClickAndReadMessage(Control form, string button)
        {
            string message = null;
            Dialogs.CloseWhenOpen(() => ((Button)Find(form, button)).PerformClick(), box =>
                message = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            return message;
        }

        /// <summary>
        /// Plays the user at the Connect dialog: each attempt, "user/password@server" or in Direct mode
        /// "user/password@host:port/sid", is typed in and Connect clicked while the dialog stays open;
        /// prints each message and where the focus went.
        /// </summary>
        public static DialogResult Connect(TextWriter output, OracleConnection connection, params string[] attempts)
        {
            DialogResult result = DialogResult.None;
            using (ConnectDialog dialog = new ConnectDialog(connection))
                Dialogs.CloseWhenOpen(() => result = dialog.ShowDialog(), form =>
                {
                    foreach (string attempt in attempts)
                    {
                        string[] parts = attempt.Split('/', '@');
                        ((CheckBox)Find(form, "cbDirect")).Checked = parts.Length > 3;
                        Type(form, "edUsername", parts[0]);
                        Type(form, "edPassword", parts[1]);
                        Type(form, "edServer", parts[2].Split(':')[0]);
                        if (parts.Length > 3)
                        {
                            ((NumericUpDown)Find(form, "edPort")).Value = int.Parse(parts[2].Split(':')[1]);
                            Type(form, "edSid", parts[3]);
                        }
                        string message = ClickAndReadMessage(form, "btConnect");
                        output.WriteLine("  " + attempt + ": " + (message == null ? "connected" :
                            message + " (focus on " + form.ActiveControl.Name + ")"));
                        if (form.DialogResult != DialogResult.None)
                            break;
                    }
                });
            output.WriteLine("  closed with " + result + ", connection string " + connection.ConnectionString);
            return result;
        }

        [Job("designer connection")]
        public static void Run(TextWriter output)
        {
            Program.CreateDatabase();
            OracleConnection connection = new OracleConnection("User Id=" + Program.User + ";Server=" + Program.Service);
            output.WriteLine("Connect dialog on " + connection.ConnectionString + ":");
            Connect(output, connection, "SCOTT/wrong@ORCL", "SCOTT/tiger@ORCL");
            output.WriteLine("  connection " + connection.State);
            connection.Close();
        }
    }
}
