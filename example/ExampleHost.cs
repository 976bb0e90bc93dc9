/*
 * Command-line driver that opens an AUTOSAR project file, registers serializer, project manager,
 * toolbar, preference and validation services, and starts the container management component. Main
 * passes the project file to the constructor and the remaining arguments to Run, which maps a
 * command name onto one IContainerManagement call, or onto a toolbar click or the preferences
 * dialog. A first argument starting with "/" is looked up as an element in the project, and the
 * word "project" selects the project itself. After the command, whether it returned or was refused
 * with InvalidOperationException, PrintProject lists the files and elements. The exit code is 0
 * for true, 1 for false or a refusal, and 2 for too few arguments.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.AutosarSerializer;
using torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes;
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.BarKeeper.ExportedTypes;
using torneTec.SystemDesk.Components.PreferenceManager;
using torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes;
using torneTec.SystemDesk.Components.ProjectManager;
using torneTec.SystemDesk.Components.ProjectManager.ExportedTypes;
using torneTec.SystemDesk.Components.ValidationManager;
using torneTec.SystemDesk.Components.ValidationManager.ExportedTypes;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.Model;

namespace ExampleHost
{
    /// <summary>
    /// Does the host's part: registers the stand-in services, opens the project, starts the
    /// container management component and runs one command through it.
    /// </summary>
    public class ExampleHost
    {
        public ExampleHost(string projectFile)
        {
            EnvironmentManager.ApplicationRoot = AppDomain.CurrentDomain.BaseDirectory;
            var serializer = new AutosarSerializerService();
            var projectManager = new ProjectManagerService(serializer);
            // The project is opened before any registration, so Open works with the serializer
            // handed to the constructor and not one taken from the registry.
            this.Project = (Project)projectManager.Open(projectFile);
            this.BarKeeper = new BarKeeperService();
            this.Preferences = new PreferenceManagerService();
            // All five services are registered before the component is created and connected.
            ServiceRegistry.Register<IAutosarSerializer>(serializer);
            ServiceRegistry.Register<IProjectManager>(projectManager);
            ServiceRegistry.Register<IBarKeeper>(this.BarKeeper);
            ServiceRegistry.Register<IPreference>(this.Preferences);
            ServiceRegistry.Register<IValidationManager>(new ValidationManagerService());

            var component = new ContainerManagementComponent();
            // The three start-up calls run in this order: connect, prepare, then report that
            // start-up is done.
            component.ConnectAll();
            component.PrepareToStart();
            component.StartupCompleted();
            // The interface is read from the registry only after the start-up calls have
            // completed.
            this.ContainerManagement = ServiceRegistry.Get<IContainerManagement>();
        }

        public Project Project { get; private set; }

        public BarKeeperService BarKeeper { get; private set; }

        public PreferenceManagerService Preferences { get; private set; }

        public IContainerManagement ContainerManagement { get; private set; }

        /// <summary>The toolbar button that the component handles.</summary>
        public GuiCommand StartContainerManagerCommand
        {
            // Looked up again on every read, through the "ContainerManagement" toolbar and its
            // "StartContainerManager" standard button.
            get { return this.BarKeeper.Toolbars.GetToolbar("ContainerManagement").Buttons.GetStandardButton("StartContainerManager").GuiCommand; }
        }

        /// <summary>Runs one command; "-" stands for an empty argument.</summary>
        public bool Run(string command, string[] args)
        {
            // Lets an empty string be passed on a command line: for args {"/Pkg/Swc", "-",
            // "out.ctlg", "4.0.3"}, arg(1) is "" and arg(2) is "out.ctlg". An index past the end
            // throws IndexOutOfRangeException.
            Func<int, string> arg = i => args[i] == "-" ? string.Empty : args[i];
            var cm = this.ContainerManagement;
            // Stays null when there are no arguments or the first one is not an AUTOSAR path, for
            // example "project".
            var element = args.Length > 0 && args[0].StartsWith("/") ? this.Project.Find(args[0]) : null;
            var project = args.Length > 0 && args[0] == "project";
            switch (command)
            {
                case "toolbar":
                    this.StartContainerManagerCommand.Click();
                    return true;
                case "preferences":
                    // Single throws unless Captions holds exactly one entry. The command is true
                    // only when the dialog is closed with OK.
                    return this.Preferences.CreateDialog(this.Preferences.Captions.Single()).ShowDialog() == DialogResult.OK;
                case "StartContainerManager":
                    cm.StartContainerManager();
                    return true;
                case "ExportContainer":
                    // Four arguments select the overload that takes explicit paths. The cast to
                    // IIdentifiable makes the compiler pick that overload, not the
                    // IAtomicSwComponentType one with the same string parameters.
                    if (args.Length == 4)
                    {
                        return cm.ExportContainer((IIdentifiable)element, arg(1), arg(2), arg(3));
                    }

                    // Without paths, the overload follows the element's runtime type. Anything
                    // that is neither an internal behavior nor a prototype goes to the atomic
                    // component overload: null passes through as null, and any other type throws
                    // InvalidCastException, which Main does not catch.
                    return element is ISwcInternalBehavior ? cm.ExportContainer((ISwcInternalBehavior)element)
                        : element is ISwComponentPrototype ? cm.ExportContainer((ISwComponentPrototype)element)
                        : cm.ExportContainer((IAtomicSwComponentType)element);
                case "ImportContainer":
                    if (args.Length == 5)
                    {
                        // bool.Parse takes "true" or "false" in any letter case and throws
                        // FormatException for anything else.
                        var importFiles = bool.Parse(args[4]);
                        return project ? cm.ImportContainer(this.Project, arg(1), arg(2), arg(3), importFiles)
                            : cm.ImportContainer((IIdentifiable)element, arg(1), arg(2), arg(3), importFiles);
                    }

                    // The short forms take no paths. "project" imports into the whole project, and
                    // anything else is cast to an atomic component type.
                    return project ? cm.ImportContainer(this.Project) : cm.ImportContainer((IAtomicSwComponentType)element);
                case "CompareContainer":
                    return element is ISwcInternalBehavior ? cm.CompareContainer((ISwcInternalBehavior)element)
                        : element is ISwComponentPrototype ? cm.CompareContainer((ISwComponentPrototype)element)
                        : cm.CompareContainer((IAtomicSwComponentType)element);
                case "CreateCatalogFile":
                    return cm.CreateCatalogFile(args[0]);
                case "CreateContainerSetFile":
                    return cm.CreateContainerSetFile(args[0]);
                case "CreateContainerSetAndCatalogFiles":
                    return cm.CreateContainerSetAndCatalogFiles(args[0], args[1]);
                default:
                    // Main does not catch this, so an unknown command ends the process with an
                    // unhandled exception instead of exit code 1.
                    throw new ArgumentException("Unknown command: " + command);
            }
        }

        /// <summary>Prints the project's AUTOSAR files and their elements, with the elements they own.</summary>
        public void PrintProject()
        {
            Console.WriteLine("Project " + this.Project.File.Value);
            foreach (ARFile file in this.Project.ArFiles)
            {
                Console.WriteLine("  " + file.Uri);
                foreach (Identifiable element in file.Elements)
                {
                    Console.WriteLine("    " + element);
                    // Skip(1) drops the first item of SelfAndOwned, taken here to be the element
                    // already printed on the line above.
                    foreach (var owned in element.SelfAndOwned().Skip(1))
                    {
                        Console.WriteLine("      " + owned);
                    }
                }
            }
        }

        /// <summary>
        /// Windows Forms dialogs, such as the one the "preferences" command shows, need a
        /// single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ExampleHost <project.sdp> <command> [arguments]");
                return 2;
            }

            var host = new ExampleHost(args[0]);
            var result = false;
            try
            {
                // The command receives only the arguments after the project file and the command
                // name.
                result = host.Run(args[1], args.Skip(2).ToArray());
                Console.WriteLine(args[1] + " returned " + result);
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine(args[1] + " refused: " + e.Message);
            }

            // The project is printed even after a refusal.
            host.PrintProject();
            return result ? 0 : 1;
        }
    }
}
