using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContainerManagement.Tests
{
    /// <summary>Starts the component on a fresh copy of the sample project and answers its dialogs.</summary>
    internal static class TestHost
    {
        /// <summary>Copies the sample project into a new folder and starts the component on it as the example host does.</summary>
        public static ExampleHost.ExampleHost Start(out string folder)
        {
            folder = Path.Combine(Path.GetTempPath(), "cm-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample")))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }

            MessageBrowser.Messages.Clear();
            MessagePool.Clear();
            return new ExampleHost.ExampleHost(Path.Combine(folder, "Sample.sdp"));
        }

        /// <summary>Answers the next dialog of type TForm that is shown, once it is visible.</summary>
        public static void Answer<TForm>(Action<TForm> answer) where TForm : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().LastOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    answer(form);
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next import dialog: names the catalog to import and presses OK.</summary>
        public static void AnswerImport(string catalog)
        {
            Answer<ImportDialog>(dialog =>
            {
                Find<TextBox>(dialog, "textBoxSourceCatalog").Text = catalog;
                Click(dialog, "buttonOk");
            });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string buttonName)
        {
            Find<Button>(parent, buttonName).PerformClick();
        }

        /// <summary>Writes an executable shell script (a stand-in for an outside program).</summary>
        public static string WriteScript(string path, string body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>Waits until the file exists (a started program writes it).</summary>
        public static string WaitForFile(string path)
        {
            for (int i = 0; i < 100 && !File.Exists(path); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            Thread.Sleep(100);
            return File.ReadAllText(path);
        }

        /// <summary>Whether a message of this type was submitted, alone or as a child.</summary>
        public static bool Submitted<TMessage>()
        {
            Func<torneTec.SystemDesk.Core.RawMessage, bool> found = null;
            found = m => m is TMessage || m.ChildMessages.Any(found);
            return MessageBrowser.Messages.Any(found);
        }

        /// <summary>
        /// Exports SwcA from another copy of the sample project, with a name in its exported files
        /// changed, and returns that catalog's path.
        /// </summary>
        public static string ExportElsewhere(string name, string newName)
        {
            string other;
            var otherHost = Start(out other);
            Assert.True(otherHost.ContainerManagement.ExportContainer((IAtomicSwComponentType)otherHost.Project.Find("/Swcs/SwcA"), string.Empty, string.Empty, string.Empty));
            foreach (var file in Directory.GetFiles(Path.Combine(other, "Autosar/SwcA"), "*.arxml"))
            {
                File.WriteAllText(file, File.ReadAllText(file).Replace(">" + name + "<", ">" + newName + "<"));
            }

            return Path.Combine(other, "Autosar/SwcA/SwcA.ctlg");
        }
    }
}
