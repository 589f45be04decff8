/*
 * Asks the Oracle DDEX object factory for four Visual Studio data objects, then opens a connection
 * through its connection support with no password in the connection string. Open runs the
 * support's Open while Dialogs watches for the Connect form and types each password into it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using JallaRel.Oracle.Vs.DDEX;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Example
{
    /// <summary>Plays Visual Studio's data tools: asks the provider's object factory for its objects and opens a connection through them.</summary>
    public static class DdexJob
    {
        /// <summary>
        /// Opens through the connection support with the prompt check; when the Connect form comes up,
        /// types each password in turn and clicks Connect, printing each message.
        /// </summary>
        public static bool Open(TextWriter output, DataConnectionSupport support, params string[] passwords)
        {
            // Assigned only from inside the show action, once support.Open returns.
            bool opened = false;
            Dialogs.CloseWhenOpen(() => opened = support.Open(true), form =>
            {
                foreach (string password in passwords)
                {
                    ConnectionDesignJob.Type(form, "edPassword", password);
                    string message = ConnectionDesignJob.ClickAndReadMessage(form, "btConnect");
                    // A null message means no message box came up, so the form's DialogResult is
                    // printed instead.
                    output.WriteLine("  password '" + password + "': " + (message ?? "form closed with " + form.DialogResult));
                    // Once the form has a result it is closing, so later passwords are not typed.
                    if (form.DialogResult != DialogResult.None)
                        break;
                }
            });
            output.WriteLine("  Open returned " + opened + ", connection string " + support.ConnectionString);
            return opened;
        }

        [Job("ddex")]
        public static void Run(TextWriter output)
        {
            Program.CreateDatabase();
            DataProviderObjectFactory factory = new OracleProviderObjectFactory();
            foreach (Type type in new Type[] { typeof(DataConnectionUIControl), typeof(DataConnectionProperties), typeof(DataConnectionSupport), typeof(DataProviderObjectFactory) })
            {
                object created = factory.CreateObject(type);
                // A null result prints as none, so types the factory does not create still show
                // up.
                output.WriteLine(type.Name + ": " + (created == null ? "none" : created.GetType().FullName));
            }

            DataConnectionSupport support = (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport));
            support.ConnectionString = "User Id=" + Program.User + ";Server=" + Program.Service;
            output.WriteLine("Open " + support.ConnectionString + " (no password), the Connect form asks:");
            Open(output, support, "wrong", Program.Password);
            // The cast reaches the underlying provider connection to print its state.
            output.WriteLine("  connection " + ((AdoDotNetConnectionSupport)support).ProviderObject.State);
            support.Close();
        }
    }
}
