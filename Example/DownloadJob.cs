/*
 * Shows the download dialog, whose "do not show" flag lives under a current-user registry key, and
 * records whether the dialog stayed open long enough to be handled. Run clears the example's
 * registry keys first and last, and registers a Help object on a DTE so the dialog's help button
 * has somewhere to go.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Common.Design;
using Help = Microsoft.VisualStudio.Help.Interop.Help;
using Microsoft.Win32;

namespace JallaRel.Example
{
    /// <summary>Plays the user at the download dialog: with the "do not show" flag off it opens, then not again.</summary>
    public static class DownloadJob
    {
        public const string KeyName = @"Software\JallaRel\Example\DownloadDbTools";

        /// <summary>Shows the dialog; when it opens, asks for help, ticks "do not show" when told to and cancels. Returns whether it opened.</summary>
        public static bool Show(TextWriter output, string keyName, string helpLibrary, bool dontShowAgain, DTE dte)
        {
            // Set only in the callback, so it stays false when the dialog closes before Dialogs
            // finds it open.
            bool opened = false;
            DownloadDialog dialog = new DownloadDialog("http://localhost/dbtools/download", "Database Tools", "Oracle provider",
                keyName, helpLibrary, "ms-help://JallaRel.DbTools/download.htm", dte);
            Dialogs.CloseWhenOpen(() => output.WriteLine("  dialog result: " + dialog.ShowDialog()), form =>
            {
                opened = true;
                output.WriteLine("  opened: " + form.Text);
                Dialogs.Find<Button>(form, "btHelp").PerformClick();
                Dialogs.Find<CheckBox>(form, "cbDontShow").Checked = dontShowAgain;
                // Help is pressed before the flag is set, and No closes the dialog; the flag is
                // then read back from keyName.
                Dialogs.Find<Button>(form, "btNo").PerformClick();
            });
            // Disposed by hand after ShowDialog returns, since the dialog is not in a using block.
            dialog.Dispose();
            output.WriteLine("  flag now: " + DownloadDialog.ReadUserFlag(keyName));
            return opened;
        }

        [Job("download")]
        public static void Run(TextWriter output)
        {
            // The false argument lets the delete pass when the key is absent, so the first Show
            // starts with the flag off.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\JallaRel\Example", false);
            DTE dte = new DTE();
            Help help = new Help();
            dte.SetObject("Help", help);

            output.WriteLine("Flag off: the dialog opens; help is asked for, \"do not show\" ticked, Cancel pressed");
            Show(output, KeyName, null, true, dte);
            // Lists what the Help object recorded from the help button.
            output.WriteLine("  help topics shown: " + string.Join(", ", help.Topics.ToArray()));
            output.WriteLine("Flag on: the dialog closes as it loads");
            Show(output, KeyName, null, false, dte);

            output.WriteLine("Flag off, and the help library's key exists: the dialog closes as it loads");
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\JallaRel\Example", false);
            // The key only needs to exist; Close releases its handle at once.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\JallaRel\Example\HelpLibrary").Close();
            Show(output, KeyName, @"SOFTWARE\JallaRel\Example\HelpLibrary", false, dte);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\JallaRel\Example", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\JallaRel\Example", false);
        }
    }
}
