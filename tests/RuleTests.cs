/*
 * Each test runs on a fresh copy of the sample project started by TestHost. It drives the
 * container management component's export, import, set-creation, dialog and validation entry
 * points, then checks return values, files on disk and the messages collected in MessageBrowser.
 * Dialogs are answered by a timer queued before the call that shows them. MessageBrowser and
 * MessagePool are static; TestHost.Start clears them, and the assembly turns off test
 * parallelization so tests cannot see each other's messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.SystemDesk.Components.ContainerManagement.Dialogs;
using torneTec.SystemDesk.Components.ContainerManagement.Internal;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using Xunit;
using ApiRawMessage = torneTec.SystemDesk.ContainerManager.ContainerApi.Messages.RawMessage;
using ApiSeverity = torneTec.SystemDesk.ContainerManager.ContainerApi.Messages.Severity;
using Severity = torneTec.SystemDesk.Core.Severity;

namespace ContainerManagement.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Set by the constructor, and replaced by the import test when it needs a clean message
        /// state after a second export.
        /// </summary>
        private ExampleHost.ExampleHost host;
        private string folder;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own temporary project
        /// folder.
        /// </summary>
        public RuleTests()
        {
            this.host = TestHost.Start(out this.folder);
        }

        /// <summary>
        /// Looked up by path on every access, so it follows whichever host the field holds at that
        /// moment.
        /// </summary>
        private IAtomicSwComponentType SwcA
        {
            get { return (IAtomicSwComponentType)this.host.Project.Find("/Swcs/SwcA"); }
        }

        [Fact]
        public void ForwarderSubmitsAnApiErrorWithItsChildAndReportsOnlyErrors()
        {
            var context = new MessageContext("Import");
            // One error child carrying a single parameter, inside a context named "Import".
            var error = context.AddChild(new ApiRawMessage(ApiSeverity.Error) { MessageCode = 106 });
            error.AddParameter("refused");
            MessagePool.RootMessageContext.Children.Add(context);

            // The submitted top message sums up the context: its name plus the error count gives
            // "Import (1 errors detected.)", and the API error becomes its only child.
            Assert.True(ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true));
            var submitted = Assert.Single(MessageBrowser.Messages);
            Assert.Equal(Severity.Error, submitted.Severity);
            Assert.Equal("Import (1 errors detected.)", submitted.Parameters.Single());
            Assert.Equal("refused", Assert.Single(submitted.ChildMessages).Parameters.Single());
            Assert.Empty(MessagePool.RootMessageContext.Children);

            // A lone warning still reaches the browser, taking the count from 1 to 2, but the
            // return value is false because no error was present.
            MessagePool.RootMessageContext.Children.Add(new ApiRawMessage(ApiSeverity.Warning));
            Assert.False(ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true));
            Assert.Equal(2, MessageBrowser.Messages.Count);
        }

        [Fact]
        public void ExportWritesNoFileThatWasDeselected()
        {
            // Queued before ExportContainer because the dialog appears during that call; the timer
            // checks for it every 100 ms.
            TestHost.Answer<ExportDialog>(dialog =>
            {
                var files = TestHost.Find<ListView>(dialog, "listViewFiles");
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "Interfaces.arxml").Checked = false;
                TestHost.Click(dialog, "buttonOk");
            });
            Assert.True(this.host.ContainerManagement.ExportContainer(this.SwcA));

            Assert.True(File.Exists(Path.Combine(this.folder, "Autosar/SwcA/SwcA.arxml")));
            Assert.False(File.Exists(Path.Combine(this.folder, "Autosar/SwcA/Interfaces.arxml")));
        }

        [Fact]
        public void ExportOfAnElementWithoutFileIsAborted()
        {
            // Clearing the URI leaves SwcA with no file of its own, which export treats as mapped
            // to the default file.
            this.SwcA.ArFileRef.Value.Uri.Set(null);

            Assert.False(this.host.ContainerManagement.ExportContainer(this.SwcA));
            Assert.True(TestHost.Submitted<ElementIsMappedToDefaultFileMessage>());
            Assert.True(TestHost.Submitted<ExportAbortMessage>());
            Assert.False(Directory.Exists(Path.Combine(this.folder, "Autosar")));

            // The overload taking paths and a version must also refuse, and it must leave batch
            // mode off on this failing path.
            Assert.False(this.host.ContainerManagement.ExportContainer(this.SwcA, string.Empty, string.Empty, string.Empty));
            Assert.False(MessagePool.BatchMode);
        }

        [Fact]
        public void ExportOntoTheProjectsOwnFilesWritesNone()
        {
            // Snapshot of the project's own file, so the test can prove it was not overwritten.
            var projectFile = File.ReadAllText(Path.Combine(this.folder, "SwcA.arxml"));

            // A catalog placed in the project folder would write SwcA.arxml onto the project's
            // file of the same name.
            Assert.False(this.host.ContainerManagement.ExportContainer(this.SwcA, string.Empty, Path.Combine(this.folder, "SwcA.ctlg"), "4.2.2"));

            Assert.True(TestHost.Submitted<ContainerAndMasterdataFilenameCollisionMessage>());
            Assert.True(TestHost.Submitted<ExportAbortMessage>());
            Assert.Equal(projectFile, File.ReadAllText(Path.Combine(this.folder, "SwcA.arxml")));
        }

        [Fact]
        public void ImportIsRefusedWhenAFileNameMatchesTwoProjectFiles()
        {
            // ExportElsewhere calls Start, which clears the messages. Starting again here gives
            // this test a fresh host and empty message lists after that export.
            var external = TestHost.ExportElsewhere("SwcA_Behavior", "SwcA_ImportedBehavior");
            this.host = TestHost.Start(out this.folder);
            // A second file named SwcA.arxml in another folder makes the imported file name match
            // two project files.
            this.host.Project.ArFiles.AddNew().Uri.Set(new Uri("Other/SwcA.arxml", UriKind.Relative));

            TestHost.AnswerImport(external);
            Assert.False(this.host.ContainerManagement.ImportContainer(this.SwcA));

            Assert.True(TestHost.Submitted<MultipleFilenameDefinitionMessage>());
            Assert.True(TestHost.Submitted<ImportAbortMessage>());
            Assert.Null(this.host.Project.Find("/Swcs/SwcA/SwcA_ImportedBehavior"));

            // external is other/Autosar/SwcA/SwcA.ctlg, so going up two levels gives
            // other/Sample.cts, the set of that copy.
            var externalSet = Path.Combine(Path.GetDirectoryName(external), "../../Sample.cts");
            // The cast selects the overload that takes a set, a catalog, a string and a flag. Both
            // the element form and the project form must refuse.
            Assert.False(this.host.ContainerManagement.ImportContainer((IIdentifiable)this.SwcA, externalSet, external, string.Empty, true));
            Assert.False(this.host.ContainerManagement.ImportContainer(this.host.Project, externalSet, external, string.Empty, true));
            Assert.Null(this.host.Project.Find("/Swcs/SwcA/SwcA_ImportedBehavior"));
        }

        [Fact]
        public void ImportOfAMissingCatalogIsRefused()
        {
            var missing = Path.Combine(this.folder, "Missing.ctlg");

            // Missing.ctlg is never created, so import must fail before touching the project.
            Assert.False(this.host.ContainerManagement.ImportContainer(this.host.Project, Path.Combine(this.folder, "Sample.cts"), missing, string.Empty, true));

            // Exactly one API message, an error that names the missing path.
            var message = MessageBrowser.Messages.OfType<StandardContainerApiMessage>().Single();
            Assert.Equal(Severity.Error, message.Severity);
            Assert.Contains(missing, message.Parameters);
            Assert.False(MessagePool.BatchMode);

            // The element form must also end with batch mode switched off.
            Assert.False(this.host.ContainerManagement.ImportContainer((IIdentifiable)this.SwcA, Path.Combine(this.folder, "Sample.cts"), missing, string.Empty, true));
            Assert.False(MessagePool.BatchMode);
        }

        [Fact]
        public void CreatingAnExistingSetFailsWithAMessage()
        {
            var set = Path.Combine(this.folder, "Sample.cts");
            // The first creation succeeds, so the set exists for the second call.
            Assert.True(this.host.ContainerManagement.CreateContainerSetFile(set));

            // Creation fails on the existing set before New.ctlg is written, and the message names
            // the set.
            Assert.False(this.host.ContainerManagement.CreateContainerSetAndCatalogFiles(set, Path.Combine(this.folder, "New.ctlg")));
            Assert.Contains(set, MessageBrowser.Messages.OfType<StandardContainerApiMessage>().Single().Parameters);
            Assert.False(File.Exists(Path.Combine(this.folder, "New.ctlg")));
        }

        [Fact]
        public void BehaviorSelectionHandsBackTheCheckedBehavior()
        {
            var behaviors = new[] { "/Swcs/SwcA/SwcA_Behavior", "/Swcs/SwcB/SwcB_Behavior" }.Select(p => (ISwcInternalBehavior)this.host.Project.Find(p)).ToList();
            using (var dialog = new InternalBehaviorSelectionDialog())
            {
                // Shown modeless so the test can tick nodes and press the button directly.
                dialog.Initialize("Ecu.a2l", behaviors);
                dialog.Show();
                var accept = (Button)dialog.AcceptButton;
                var tree = TestHost.Find<TreeList>(dialog, "internalBehaviorTreeList");
                // Nodes follow the order of the list passed in, and OK stays disabled until one is
                // checked.
                Assert.Equal(new[] { "SwcA_Behavior", "SwcB_Behavior" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.False(accept.Enabled);

                tree.Nodes[1].Checked = true;
                Assert.True(accept.Enabled);
                accept.PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // Hands back the very instance from the list, here the second one.
                Assert.Same(behaviors[1], dialog.InternalBehaviorForImport);
            }
        }

        [Fact]
        public void CodeFilesOfTheSameNameClashOnlyWithDifferentContent()
        {
            // Writes code.c under a folder of the given name and wraps it in a group of that name,
            // so every group's file has the same name.
            Func<string, string, ContainerGroup> group = (name, content) =>
            {
                var file = Path.Combine(this.folder, name, "code.c");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, content);
                return new ContainerGroup(name, new List<ContainerFile> { new ContainerFile(file) });
            };

            // Same name with identical content is not a clash.
            new VEcuGeneralFileValidation(new List<ContainerGroup> { group("A", "int a;"), group("B", "int a;") }).Validate();
            Assert.False(TestHost.Submitted<SameFilenamesForsSeveralCodefilesDetected>());

            // Same name with different content is reported. The first validation submitted
            // nothing, so this message comes from the second one.
            new VEcuGeneralFileValidation(new List<ContainerGroup> { group("A", "int a;"), group("C", "int c;") }).Validate();
            Assert.True(TestHost.Submitted<SameFilenamesForsSeveralCodefilesDetected>());
        }
    }
}
