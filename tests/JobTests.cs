/*
 * Each test drives the container-management component through an example host and checks the files
 * it writes, the messages it submits and the project's contents. Dialogs the component opens are
 * answered ahead of time with TestHost.Answer or AnswerImport, registered before the call that
 * shows them. Paths are built from the folder that TestHost.Start hands back. The import tests
 * first call ExportElsewhere and then start a new host, so the import runs against a newly started
 * project and folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.CompareDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using Xunit;
using DialogSettings = torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings;

namespace ContainerManagement.Tests
{
    /// <summary>One test per job, run through the component as the example host starts it.</summary>
    public class JobTests
    {
        /// <summary>
        /// Both fields are replaced when a test starts a new host. Every path below is built from
        /// the current folder, so they must change together.
        /// </summary>
        private ExampleHost.ExampleHost host;
        private string folder;

        /// <summary>
        /// xUnit creates a new instance for each Fact, so every test starts its own host and gets
        /// its own folder through the out parameter.
        /// </summary>
        public JobTests()
        {
            this.host = TestHost.Start(out this.folder);
        }

        /// <summary>
        /// Exports that name no container set are checked against this file.
        /// </summary>
        private string ProjectSet
        {
            get { return Path.Combine(this.folder, "Sample.cts"); }
        }

        private IAtomicSwComponentType SwcA
        {
            // SwcA is looked up again on each access, so after a test replaces the host it
            // resolves in the new project.
            get { return (IAtomicSwComponentType)this.host.Project.Find("/Swcs/SwcA"); }
        }

        [Fact]
        public void StartEnablesTheToolbarButtonAndRegistersThePreferencePage()
        {
            Assert.NotNull(this.host.ContainerManagement);
            Assert.True(this.host.StartContainerManagerCommand.Enabled);
            // Exactly one preference page is expected, since Equal compares the whole sequence of
            // captions.
            Assert.Equal(new[] { "Container Management" }, this.host.Preferences.Captions);
        }

        [Fact]
        public void TheContainerManagerStartsWithTheProjectSetOnceItExists()
        {
            var root = Path.Combine(this.folder, "app");
            var calls = Path.Combine(root, "calls.txt");
            // The script appends its arguments in brackets to calls.txt, one line per start. No
            // arguments give "[]", and "-source X" gives "[-source X]".
            TestHost.WriteScript(Path.Combine(root, "bin", "ContainerManager.exe"), "echo \"[$*]\" >> \"" + calls + "\"");
            // Setting ApplicationRoot to the script's root makes the component start this script
            // as the container manager.
            EnvironmentManager.ApplicationRoot = root;

            this.host.StartContainerManagerCommand.Click();
            // The first start passes no arguments because Sample.cts does not exist yet. The test
            // waits for calls.txt to appear before reading it.
            Assert.Equal("[]\n", TestHost.WaitForFile(calls));

            Assert.True(this.host.ContainerManagement.CreateContainerSetFile(this.ProjectSet));
            this.host.ContainerManagement.StartContainerManager();
            // Once the set file exists, the start passes it with -source, so the file ends with
            // two lines.
            Assert.Equal("[]\n[-source " + this.ProjectSet + "]\n", File.ReadAllText(calls));
        }

        [Fact]
        public void PreferencesShowBrowseAndSaveTheCompareTool()
        {
            // The test host's own executable serves as the compare tool because its product name
            // and file version can be read with FileVersionInfo.
            var tool = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ExampleHost.exe");
            var version = FileVersionInfo.GetVersionInfo(tool);
            // Clearing and saving the path makes the page open with no compare tool.
            DialogSettings.Default.DiffToolPath = string.Empty;
            DialogSettings.Default.Save();

            using (var dialog = this.host.Preferences.CreateDialog("Container Management"))
            {
                dialog.Show();
                // The answer may be offered other forms, so the caption check restricts it to the
                // file dialog. It types the path into the editable combo box and clicks Open.
                TestHost.Answer<Form>(fileDialog =>
                {
                    if (fileDialog.Text == "Select Compare Tool")
                    {
                        fileDialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = tool;
                        fileDialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    }
                });
                // The browse button is the path editor's only Button child. Choosing the file must
                // fill the name field with the tool's ProductName.
                TestHost.Find<ComboBoxEdit>(dialog, "comboBoxEditDiffToolPath").Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(version.ProductName, TestHost.Find<TextEdit>(dialog, "textEditDiffToolName").Text);
                // OK calls CanClose and then Ok on the page, and Ok must persist the path and
                // FileVersion checked below.
                dialog.ButtonOk.PerformClick();
            }

            Assert.Equal(tool, DialogSettings.Default.DiffToolPath);
            Assert.Equal(version.FileVersion, DialogSettings.Default.DiffToolVersion);
            using (var dialog = this.host.Preferences.CreateDialog("Container Management"))
            {
                dialog.Show();
                // A newly opened page shows the saved path.
                Assert.Equal(tool, TestHost.Find<ComboBoxEdit>(dialog, "comboBoxEditDiffToolPath").Text);
                TestHost.Find<ComboBoxEdit>(dialog, "comboBoxEditDiffToolPath").Text = string.Empty;
                // Apply alone must store the cleared path and empty the tool's name and version,
                // without OK.
                dialog.ButtonApply.PerformClick();
                Assert.Equal(string.Empty, DialogSettings.Default.DiffToolName);
                Assert.Equal(string.Empty, DialogSettings.Default.DiffToolVersion);

                // Help writes to standard output, so output is captured in a StringWriter.
                // Afterwards it is pointed back at a new auto-flushing writer on standard output
                // so later output still appears.
                var output = new StringWriter();
                System.Console.SetOut(output);
                dialog.ButtonHelp.PerformClick();
                System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
                Assert.Equal("Help: topic 98.200.3", output.ToString().Trim());
            }
        }

        [Fact]
        public void ExportWritesTheCatalogTheSetEntryAndTheFiles()
        {
            // The dialog is confirmed unchanged with its OK button.
            TestHost.Answer<ExportDialog>(dialog => TestHost.Click(dialog, "buttonOk"));
            Assert.True(this.host.ContainerManagement.ExportContainer(this.SwcA));

            // The container is looked up in the project set by short name, UUID and AUTOSAR path.
            // Its catalog path is relative to the set's folder and uses forward slashes.
            var container = ContainerApiHelpers.FindContainer(this.ProjectSet, "SwcA", this.SwcA.Uuid.ToString(), "/Swcs/SwcA", null);
            Assert.Equal("Autosar/SwcA/SwcA.ctlg", container.CatalogFile);
            var catalog = ContainerFiles.LoadCatalog(Path.Combine(this.folder, container.CatalogFile));
            // The single block lists the component's file first and then the file holding the
            // interface it references; the next assert finds SpeedIf in that file.
            Assert.Equal(new[] { "SwcA.arxml", "Interfaces.arxml" }, catalog.Ablocks.AblockCollection.Single().Files.FileCollection.Select(f => f.Value));
            Assert.Contains("SpeedIf", File.ReadAllText(Path.Combine(this.folder, "Autosar/SwcA/Interfaces.arxml")));
            Assert.True(TestHost.Submitted<ExportSuccessfulMessage>());

            // The behavior and a prototype of the component update the same catalog.
            string[] operations = null;
            TestHost.Answer<ExportDialog>(dialog =>
            {
                // The second column of the export dialog's file list holds each file's operation.
                // Both read "Update" because the first export already wrote the files.
                operations = TestHost.Find<ListView>(dialog, "listViewFiles").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                TestHost.Click(dialog, "buttonOk");
            });
            Assert.True(this.host.ContainerManagement.ExportContainer(this.SwcA.OwnedEntities.OfType<ISwcInternalBehavior>().Single()));
            Assert.Equal(new[] { "Update", "Update" }, operations);
            TestHost.Answer<ExportDialog>(dialog => TestHost.Click(dialog, "buttonOk"));
            Assert.True(this.host.ContainerManagement.ExportContainer((ISwComponentPrototype)this.host.Project.Find("/Compositions/TopComposition/SwcA_Proto")));
            // After three exports the set still holds one container, so exporting the behavior and
            // the prototype reuses SwcA's entry instead of adding new ones.
            Assert.Single(ContainerFiles.LoadContainerSet(this.ProjectSet).Containers);
        }

        [Fact]
        public void ImportIntoAComponentLoadsTheContainerFiles()
        {
            // The returned path is used as the import source once a new host has been started.
            var external = TestHost.ExportElsewhere("SwcA_Behavior", "SwcA_ImportedBehavior");
            this.host = TestHost.Start(out this.folder);

            TestHost.AnswerImport(external);
            Assert.True(this.host.ContainerManagement.ImportContainer(this.SwcA));

            Assert.True(File.Exists(Path.Combine(this.folder, "Autosar/SwcA/SwcA.arxml")));
            // The imported behavior replaces the existing one: the new name is found and the old
            // one is gone.
            Assert.NotNull(this.host.Project.Find("/Swcs/SwcA/SwcA_ImportedBehavior"));
            Assert.Null(this.host.Project.Find("/Swcs/SwcA/SwcA_Behavior"));
            // The component's file reference stays relative to the project, "SwcA.arxml".
            Assert.Equal("SwcA.arxml", this.SwcA.ArFileRef.Value.Uri.ToString());
            Assert.True(TestHost.Submitted<ImportSuccessfulMessage>());
        }

        [Fact]
        public void ImportIntoTheProjectLoadsTheContainerFiles()
        {
            var external = TestHost.ExportElsewhere("SpeedIf", "DistanceIf");
            this.host = TestHost.Start(out this.folder);

            // Cancelling still returns true but submits no success message, so a true result does
            // not mean that anything was imported.
            TestHost.Answer<ImportDialog>(dialog => TestHost.Click(dialog, "buttonCancel"));
            Assert.True(this.host.ContainerManagement.ImportContainer(this.host.Project));
            Assert.False(TestHost.Submitted<ImportSuccessfulMessage>());

            TestHost.AnswerImport(external);
            Assert.True(this.host.ContainerManagement.ImportContainer(this.host.Project));
            Assert.True(TestHost.Submitted<ImportSuccessfulMessage>());

            var imported = (IPackageableElement)this.host.Project.Find("/Interfaces/DistanceIf");
            // The imported interface is placed in the existing Interfaces.arxml rather than in a
            // new file.
            Assert.Equal("Interfaces.arxml", imported.ArFileRef.Value.Uri.ToString());
            // Only the UUID is given as a lookup criterion. The project set must hold a container
            // for SwcA after importing into the project.
            Assert.NotNull(ContainerApiHelpers.FindContainer(this.ProjectSet, null, this.SwcA.Uuid.ToString(), null, null));
        }

        [Fact]
        public void CompareRunsTheToolOnTheContainerFileAndTheProjectContent()
        {
            var first = Path.Combine(this.folder, "first.txt");
            var second = Path.Combine(this.folder, "second.arxml");
            // The tool script writes its first argument to first.txt and copies the file named by
            // its second argument to second.arxml.
            DialogSettings.Default.DiffToolPath = TestHost.WriteScript(Path.Combine(this.folder, "tool", "compare"), "echo \"$1\" > \"" + first + "\"; cp \"$2\" \"" + second + "\"");
            // %1 and %2 are quoted so that paths containing spaces reach the script as single
            // arguments.
            DialogSettings.Default.DiffToolArgumentString = "\"%1\" \"%2\"";
            // The overload with three strings runs the export without the export dialog. Empty
            // strings select the project set, the default catalog and the default version.
            Assert.True(this.host.ContainerManagement.ExportContainer(this.SwcA, string.Empty, string.Empty, string.Empty));

            TestHost.Answer<CompareDialog>(dialog =>
            {
                var files = TestHost.Find<ListView>(dialog, "listViewFiles");
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "SwcA.arxml").Selected = true;
                TestHost.Click(dialog, "buttonCompare");
                // The test waits for the copy before closing the dialog, since the tool's output
                // is checked after CompareContainer returns.
                TestHost.WaitForFile(second);
                TestHost.Click(dialog, "buttonClose");
            });
            Assert.True(this.host.ContainerManagement.CompareContainer(this.SwcA));

            // The first argument is the container's file in the project folder. The second is a
            // file of the project's current content, which names SwcA.
            Assert.Equal(Path.Combine(this.folder, "Autosar/SwcA/SwcA.arxml"), File.ReadAllText(first).Trim());
            Assert.Contains("<SHORT-NAME>SwcA</SHORT-NAME>", File.ReadAllText(second));

            // A project that was never saved has no container set to compare with.
            this.host.Project.File.Set(null);
            // With no project file there is only a dialog to close, and the call still returns
            // true.
            TestHost.Answer<CompareDialog>(dialog => TestHost.Click(dialog, "buttonClose"));
            Assert.True(this.host.ContainerManagement.CompareContainer(this.SwcA));
        }

        [Fact]
        public void ExportFromAutomationWritesToTheProjectSetANamedSetOrACatalog()
        {
            var cm = this.host.ContainerManagement;
            Assert.True(cm.ExportContainer(this.SwcA, string.Empty, string.Empty, string.Empty));
            // The version string selects the schema referenced in the written file; "4.2.2" leads
            // to AUTOSAR_4-2-2.xsd. A repeated export keeps one container.
            Assert.True(cm.ExportContainer((IIdentifiable)this.SwcA, string.Empty, string.Empty, "4.2.2"));
            Assert.Equal("Autosar/SwcA/SwcA.ctlg", ContainerFiles.LoadContainerSet(this.ProjectSet).Containers.Single().CatalogFile);
            Assert.Contains("AUTOSAR_4-2-2.xsd", File.ReadAllText(Path.Combine(this.folder, "Autosar/SwcA/SwcA.arxml")));

            var namedSet = Path.Combine(this.folder, "Named.cts");
            // A non-empty first string writes the container to that set instead of the project
            // set.
            Assert.True(cm.ExportContainer(this.SwcA, namedSet, string.Empty, "4.0.3"));
            Assert.Equal("/Swcs/SwcA", ContainerFiles.LoadContainerSet(namedSet).Containers.Single().AutosarPath);

            // A relative catalog path is resolved against the current directory, so the directory
            // is set to the test folder first.
            Directory.SetCurrentDirectory(this.folder);
            Assert.True(cm.ExportContainer(this.SwcA, string.Empty, "Only/Only.ctlg", "4.0.3"));
            // With a catalog given and no set, the files are written next to the catalog, and the
            // project set gains no container.
            Assert.True(File.Exists(Path.Combine(this.folder, "Only", "SwcA.arxml")));
            Assert.Single(ContainerFiles.LoadContainerSet(this.ProjectSet).Containers);
        }

        [Fact]
        public void ImportFromAutomationIntoAComponentOrTheProjectRefusesOtherElements()
        {
            var external = TestHost.ExportElsewhere("SwcA_Behavior", "SwcA_ImportedBehavior");
            // The set file is taken to be two folders above the exported file's folder.
            var externalSet = Path.Combine(Path.GetDirectoryName(external), "../../Sample.cts");
            this.host = TestHost.Start(out this.folder);
            var cm = this.host.ContainerManagement;

            // The final true is passed along with the set and file, and the import adds the
            // behavior and records SwcA's container in the project set.
            Assert.True(cm.ImportContainer((IIdentifiable)this.SwcA, externalSet, external, string.Empty, true));
            Assert.NotNull(this.host.Project.Find("/Swcs/SwcA/SwcA_ImportedBehavior"));
            Assert.Equal("/Swcs/SwcA", ContainerFiles.LoadContainerSet(this.ProjectSet).Containers.Single().AutosarPath);

            var composition = (IIdentifiable)this.host.Project.Find("/Compositions/TopComposition");
            // A composition is refused with InvalidOperationException rather than a false result.
            var refused = Assert.Throws<System.InvalidOperationException>(() => cm.ImportContainer(composition, externalSet, external, string.Empty, true));
            Assert.Equal("Importing containers for this object type is not supported.", refused.Message);

            Assert.True(cm.ImportContainer(this.host.Project, externalSet, external, string.Empty, true));
        }

        [Fact]
        public void CreatesCatalogSetAndBothAssociated()
        {
            var cm = this.host.ContainerManagement;
            Assert.True(cm.CreateCatalogFile(Path.Combine(this.folder, "New.ctlg")));
            // The catalog's short name comes from the file name without its extension.
            Assert.Equal("New", ContainerFiles.LoadCatalog(Path.Combine(this.folder, "New.ctlg")).ShortName.Value);
            Assert.True(cm.CreateContainerSetFile(Path.Combine(this.folder, "New.cts")));
            Assert.Empty(ContainerFiles.LoadContainerSet(Path.Combine(this.folder, "New.cts")).Containers);

            Assert.True(cm.CreateContainerSetAndCatalogFiles(Path.Combine(this.folder, "Both.cts"), Path.Combine(this.folder, "Both", "Both.ctlg")));
            // The combined call writes one container that refers to the catalog by a path relative
            // to the set's folder, using forward slashes.
            Assert.Equal("Both/Both.ctlg", ContainerFiles.LoadContainerSet(Path.Combine(this.folder, "Both.cts")).Containers.Single().CatalogFile);
        }
    }
}
