/*
 * Checks the licence reminder and the licence dialog, which inspects a Visual Studio solution's
 * projects for licenses.licx problems. Scan opens the dialog through LicenceJob.Show and lets a
 * test act on the open form. It then gathers the findings as lines of the form 'Severity: Project:
 * message'. The last two tests delete their folder first, so projects are built afresh.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using JallaRel.Example;
using JallaRel.Oracle.Design;
using VSLangProj;
using Xunit;

namespace JallaRel.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void ReminderShowsOnceAndAgainAfterItIsClosed()
        {
            using (Form owner = new Form())
            {
                StringWriter output = new StringWriter();
                // With the same owner form, a second call made after the first has returned also
                // gives a result.
                Assert.Equal("YQyW8vlnMrFxjiw1k3A3Bw==", ReminderJob.Show(output, owner, 7, "Jane Roe"));
                Assert.NotNull(ReminderJob.Show(output, owner, 0, null));
            }
        }

        static string Folder(string name)
        {
            // Each test uses its own named subfolder of the temp folder, so tests do not share
            // project files.
            return Path.Combine(Path.GetTempPath(), "jallarel-licence-tests-" + name);
        }

        static string[] Scan(DTE dte, Action<Form> whileOpen)
        {
            string[] findings = null;
            // The callback runs while the dialog is open; whileOpen acts first, so the findings
            // reflect any repair it made.
            LicenceJob.Show(dte, dialog =>
            {
                if (whileOpen != null)
                    whileOpen(dialog);
                findings = LicenceJob.Findings(dialog);
            });
            // findings stays null if Show never calls the callback.
            return findings;
        }

        [Fact]
        public void LicenceDialogReportsTheSolutionAndRepairsTheBuildAction()
        {
            DTE dte = LicenceJob.CreateSolution(Folder("job"));
            // Repairing the Build Action while the dialog is open removes that finding from the
            // list and sets the licx file's BuildAction property to 3.
            string[] findings = Scan(dte, dialog => LicenceJob.Repair(dialog, "Build Action"));
            Assert.Contains("Error: JallaRel.Oracle is not installed or installed not correctly.", findings);
            Assert.Contains("Information: WinApp: The project has correct licenses.licx file.", findings);
            // Only the start of the compiled-module message is compared.
            Assert.Contains(findings, f => f.StartsWith("Error: WinApp: Error in the compiled module: License is not valid in "));
            Assert.Contains("Error: OldApp: Wrong JallaRel.Oracle version in licenses.licx file.", findings);
            Assert.Contains("Information: Library: License is not needed. The library does not have reference to JallaRel.Oracle.", findings);
            Assert.Contains("Warning: WebSite: The web project does not have JallaRel license.", findings);
            Assert.DoesNotContain(findings, f => f.Contains("Build Action"));
            ProjectItem licx = dte.Solution.Projects.Item("OldApp").ProjectItems.Item("Properties").ProjectItems.Item("licenses.licx");
            Assert.Equal(3, licx.Properties.Item("BuildAction").Value);
        }

        [Fact]
        public void LicxLinesAreCheckedForAssemblyVersionCultureTokenAndSpaces()
        {
            string folder = Folder("lines");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            DTE dte = new DTE();
            dte.Solution = new Solution();
            string[] lines = {
                " " + LicenceJob.GoodLine,
                "JallaRel.Oracle.OracleConnection, JallaRel.Data",
                "JallaRel.Oracle.OracleConnection, JallaRel.Oracle, Version=4.70.35.0",
                "JallaRel.Oracle.OracleConnection, JallaRel.Oracle, Version=1.0.0.0, Culture=neutral, PublicKeyToken=09af7300eec23701",
                "JallaRel.Oracle.OracleConnection, JallaRel.Oracle" };
            for (int i = 0; i < lines.Length; i++)
            {
                Project project = LicenceJob.AddProject(dte, folder, "App" + i, 0, ".exe");
                // Only App0 to App3 get a reference to JallaRel.Oracle 4.70.35.0.
                if (i < 4)
                    ((VSProject)project.Object).References.Add(new Reference("JallaRel.Oracle", "4.70.35.0"));
                LicenceJob.AddLicx(project, lines[i], 3);
            }
            string[] findings = Scan(dte, null);
            Assert.Contains("Error: App0: Link to JallaRel.Oracle.OracleConnection must have no leading and trailing spaces in the licenses.licx file.", findings);
            Assert.Contains("Error: App1: Invalid link to JallaRel.Oracle.OracleConnection in licenses.licx file.", findings);
            Assert.Contains("Error: App2: Invalid link to JallaRel.Oracle.OracleConnection in licenses.licx file.", findings);
            // The full name with another version gets only a warning, unlike the malformed links.
            Assert.Contains("Warning: App3: Possibly JallaRel.Oracle version is wrong in licenses.licx file.", findings);
            Assert.Contains(findings, f => f.StartsWith("Error: App4: Project does not have a reference to JallaRel.Oracle. It is recommended"));
            // None of the five counts as correct, not even the good line, because of its leading
            // space.
            Assert.DoesNotContain(findings, f => f.Contains("correct licenses.licx"));
        }

        [Fact]
        public void AFindingRepeatedForOneProjectIsReportedOnce()
        {
            string folder = Folder("twice");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            DTE dte = new DTE();
            dte.Solution = new Solution();
            // The project gets two licx files, each with the same invalid link and BuildAction 1,
            // so every problem occurs twice.
            Project project = LicenceJob.AddProject(dte, folder, "App", 1, ".exe");
            LicenceJob.AddLicx(project, "JallaRel.Oracle.OracleConnection, JallaRel.Data", 1);
            string second = Path.Combine(folder, "App", "licenses.licx");
            File.WriteAllText(second, "JallaRel.Oracle.OracleConnection, JallaRel.Data");
            project.ProjectItems.AddFromFile(second).Properties.Add("BuildAction", 1);
            string[] findings = Scan(dte, null);
            // The number of files is reported, while the invalid link and the build-action finding
            // that repeat appear once each.
            Assert.Contains("Warning: App: Project has 2 licenses.licx files.", findings);
            Assert.Single(findings, f => f.Contains("Invalid link"));
            Assert.Single(findings, f => f.Contains("Build Action"));
        }
    }
}
