// Stand-ins for the host's services that the component requires: the project manager, the bar
// keeper (toolbars), the preference manager with its preference dialog, and the validation manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes;
using torneTec.SystemDesk.Components.BarKeeper.ExportedTypes;
using torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes;
using torneTec.SystemDesk.Components.ProjectManager.ExportedTypes;
using torneTec.SystemDesk.Components.ValidationManager.ExportedTypes;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.Model;

namespace torneTec.SystemDesk.Components.ProjectManager.ExportedTypes
{
    public interface IProjectManager
    {
        IProject ActiveProject { get; }
    }
}

namespace torneTec.SystemDesk.Components.ProjectManager
{
    /// <summary>
    /// Opens a project file (*.sdp): a text file naming the project's AUTOSAR files, one a line,
    /// relative to it. The files are loaded through the serializer.
    /// </summary>
    public class ProjectManagerService : IProjectManager
    {
        private readonly IAutosarSerializer serializer;

        public ProjectManagerService(IAutosarSerializer serializer)
        {
            this.serializer = serializer;
        }

        public IProject ActiveProject { get; private set; }

        public IProject Open(string projectFile)
        {
            projectFile = Path.GetFullPath(projectFile);
            var project = new Project(projectFile);
            EnvironmentManager.ProjectRoot = Path.GetDirectoryName(projectFile);
            foreach (var line in File.ReadAllLines(projectFile).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                var arFile = project.ArFiles.AddNew();
                arFile.Uri.Set(new Uri(line, UriKind.Relative));
                this.serializer.ImportElements(new[] { Path.Combine(EnvironmentManager.ProjectRoot, line) }, project, false, false, false, new[] { arFile });
            }

            this.ActiveProject = project;
            return project;
        }
    }
}

namespace torneTec.SystemDesk.Components.BarKeeper.ExportedTypes
{
    public interface IBarKeeper
    {
        Toolbars Toolbars { get; }
    }

    public class Toolbars
    {
        private readonly Dictionary<string, Toolbar> toolbars = new Dictionary<string, Toolbar>();

        public Toolbar GetToolbar(string name)
        {
            Toolbar toolbar;
            if (!this.toolbars.TryGetValue(name, out toolbar))
            {
                toolbar = new Toolbar();
                this.toolbars.Add(name, toolbar);
            }

            return toolbar;
        }
    }

    public class Toolbar
    {
        public Toolbar()
        {
            this.Buttons = new ToolbarButtons();
        }

        public ToolbarButtons Buttons { get; private set; }
    }

    public class ToolbarButtons
    {
        private readonly Dictionary<string, ToolbarButton> buttons = new Dictionary<string, ToolbarButton>();

        public ToolbarButton GetStandardButton(string id)
        {
            ToolbarButton button;
            if (!this.buttons.TryGetValue(id, out button))
            {
                button = new ToolbarButton();
                this.buttons.Add(id, button);
            }

            return button;
        }
    }

    public class ToolbarButton
    {
        public ToolbarButton()
        {
            this.GuiCommand = new GuiCommand();
        }

        public GuiCommand GuiCommand { get; private set; }
    }

    public class GuiCommand
    {
        public event EventHandler PrimaryEventHandler;

        public bool Enabled { get; set; }

        /// <summary>What the host does when the button is clicked: raises the handler if enabled.</summary>
        public void Click()
        {
            if (this.Enabled && this.PrimaryEventHandler != null)
            {
                this.PrimaryEventHandler(this, EventArgs.Empty);
            }
        }
    }
}

namespace torneTec.SystemDesk.Components.BarKeeper
{
    public class BarKeeperService : IBarKeeper
    {
        public BarKeeperService()
        {
            this.Toolbars = new Toolbars();
        }

        public Toolbars Toolbars { get; private set; }
    }
}

namespace torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes
{
    public interface IPreference
    {
        bool PreferencesModified { get; set; }

        void RegisterPreferenceControl(string caption, string tooltip, Func<PreferenceControlBase> createControl);
    }

    /// <summary>A preference page, shown by the host's preference dialog.</summary>
    public class PreferenceControlBase : UserControl
    {
        public PreferenceControlBase()
        {
        }

        /// <summary>The second argument is an option of the host's pages that the stand-in does not use.</summary>
        public PreferenceControlBase(string header, bool hostOption)
        {
            this.Header = header;
        }

        public string Header { get; private set; }

        public bool EnableHelpButton { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Ok()
        {
        }

        public virtual void Apply()
        {
        }

        public virtual bool CanClose()
        {
            return true;
        }

        public virtual void Help()
        {
        }
    }
}

namespace torneTec.SystemDesk.Components.PreferenceManager
{
    public class PreferenceManagerService : IPreference
    {
        private readonly Dictionary<string, Func<PreferenceControlBase>> pages = new Dictionary<string, Func<PreferenceControlBase>>();

        public bool PreferencesModified { get; set; }

        public IEnumerable<string> Captions
        {
            get { return this.pages.Keys; }
        }

        public void RegisterPreferenceControl(string caption, string tooltip, Func<PreferenceControlBase> createControl)
        {
            this.pages[caption] = createControl;
        }

        /// <summary>Creates the dialog that shows the page registered under the caption.</summary>
        public PreferenceDialog CreateDialog(string caption)
        {
            return new PreferenceDialog(this.pages[caption]());
        }
    }

    /// <summary>The host's preference dialog: one page with OK, Apply, Cancel and Help.</summary>
    public class PreferenceDialog : Form
    {
        public PreferenceDialog(PreferenceControlBase page)
        {
            this.Page = page;
            this.Text = "Preferences - " + page.Header;
            this.ClientSize = new System.Drawing.Size(page.Width, page.Height + 40);
            page.Dock = DockStyle.Top;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.ButtonHelp = AddButton(buttons, "Help", (s, e) => page.Help());
            this.ButtonHelp.Enabled = page.EnableHelpButton;
            this.ButtonCancel = AddButton(buttons, "Cancel", (s, e) => this.Close());
            this.ButtonApply = AddButton(buttons, "Apply", (s, e) => page.Apply());
            this.ButtonOk = AddButton(buttons, "OK", (s, e) =>
            {
                if (page.CanClose())
                {
                    page.Ok();
                    this.DialogResult = DialogResult.OK;
                }
            });
            this.Controls.Add(page);
            this.Controls.Add(buttons);
        }

        public PreferenceControlBase Page { get; private set; }

        public Button ButtonOk { get; private set; }

        public Button ButtonApply { get; private set; }

        public Button ButtonCancel { get; private set; }

        public Button ButtonHelp { get; private set; }

        private static Button AddButton(Control parent, string text, EventHandler click)
        {
            var button = new Button { Text = text };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }
    }
}

namespace torneTec.SystemDesk.Components.ValidationManager.ExportedTypes
{
    public interface IValidationManager
    {
        IValidationProcedure Validate(ISwComponentType component);
    }

    public interface IValidationProcedure
    {
        bool ShowModalOKMessage { get; set; }

        /// <summary>Runs the validation; false when it found a problem.</summary>
        bool Do();
    }
}

namespace torneTec.SystemDesk.Components.ValidationManager
{
    /// <summary>
    /// Checks that every reference of the element and of its owned elements resolves; an
    /// unresolved one is submitted as a warning.
    /// </summary>
    public class ValidationManagerService : IValidationManager
    {
        public IValidationProcedure Validate(ISwComponentType component)
        {
            return new Procedure((Identifiable)component);
        }

        private class Procedure : IValidationProcedure
        {
            private readonly Identifiable element;

            public Procedure(Identifiable element)
            {
                this.element = element;
            }

            public bool ShowModalOKMessage { get; set; }

            public bool Do()
            {
                var valid = true;
                foreach (var owned in this.element.SelfAndOwned())
                {
                    foreach (var reference in owned.ORDescriptors.OfType<ORPropertyDescriptor>().Where(r => r.GetValue == null))
                    {
                        var message = new WarningMessage { ModuleName = "ValidationManager" };
                        message.AddParameter("Unresolved reference " + reference.TargetPath + " in " + owned.AUTOSARPathName);
                        message.Submit();
                        valid = false;
                    }
                }

                return valid;
            }
        }
    }
}
