/*
 * Checks the download dialog's per-user flag and the dialog's Help link into the IDE. The flag
 * lives under a test-only HKEY_CURRENT_USER key, which each test deletes before and after it runs.
 * Each registry name given to these helpers is one string, split at its last backslash into a
 * subkey and a value name.
 */
using System.IO;
using EnvDTE;
using JallaRel.Common.Design;
using JallaRel.Example;
using Microsoft.Win32;
using Xunit;

namespace JallaRel.Tests
{
    public class DownloadTests
    {
        const string Root = @"Software\JallaRel\Tests";

        [Fact]
        public void DialogOpensUntilDoNotShowIsTickedAndHelpGoesToTheIde()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
            DTE dte = new DTE();
            Microsoft.VisualStudio.Help.Interop.Help help = new Microsoft.VisualStudio.Help.Interop.Help();
            dte.SetObject("Help", help);
            StringWriter output = new StringWriter();
            // The first Show opens the dialog and returns True, sends the help topic to the DTE's
            // Help object, and stores 1 in the Download value.
            Assert.True(DownloadJob.Show(output, Root + @"\Download", null, true, dte));
            Assert.Contains("dialog result: No", output.ToString());
            Assert.Equal(new[] { "ms-help://JallaRel.DbTools/download.htm" }, help.Topics.ToArray());
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(Root).GetValue("Download"));
            // With 1 now stored in the flag, a second Show returns False.
            Assert.False(DownloadJob.Show(output, Root + @"\Download", null, false, null));
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
        }

        [Fact]
        public void KeyNameSplitsAtTheLastBackslashIntoKeyAndValueName()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
            // A value that does not exist reads as false and is created with 0 under subkey A.
            Assert.False(DownloadDialog.ReadUserFlag(Root + @"\A\Page"));
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(Root + @"\A").GetValue("Page"));
            Registry.CurrentUser.OpenSubKey(Root + @"\A", true).SetValue("Page", 5);
            // Any nonzero value, here 5, reads as true.
            Assert.True(DownloadDialog.ReadUserFlag(Root + @"\A\Page"));
            // An empty name finds no machine key.
            Assert.False(DownloadDialog.MachineKeyExists(""));
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
        }
    }
}
