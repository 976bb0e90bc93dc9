using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;

namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
    /// <summary>
    /// Implements the container management global preferences.
    /// </summary>
    public partial class ContainerManagementPreferences : PreferenceControlBase
    {
        /// <summary>
        /// Constructor initializes components and gui
        /// </summary>
        /// <param name="header">preference header</param>
        /// <param name="preferenceManager">preference store</param>
        public ContainerManagementPreferences(string header, IPreference preferenceManager)
            : base(header, false)
        {
            // The store must be assigned before InitializeComponent. The designer wires
            // TextChanged and EditValueChanged handlers that write to preferenceManager.
            this.preferenceManager = preferenceManager;

            if (this.preferenceManager != null)
            {
                // The page starts unmodified. Events raised later by Initialize or by user edits
                // set the flag again.
                this.preferenceManager.PreferencesModified = false;
            }
            else
            {
                // A null store is rejected, because every handler and Ok/Apply use it.
                throw new ArgumentNullException("preferenceManager");
            }

            this.EnableHelpButton = true;
            // This runs after the store is set, so any change event raised while building the
            // controls finds a non-null preferenceManager.
            this.InitializeComponent();
        }

        /// <summary>
        /// Executes when the version comparison tool path is changed in order to apply the changes in general preferences dialog.
        /// </summary>
        /// <param name="sender">sender control</param>
        /// <param name="e">event arguments</param>
        private void comboBoxEditDiffToolPath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The match is on the button caption text, which must stay identical to the "Browse"
            // caption set in the designer.
            if (e.Button.Caption == "Browse")
            {
                string toolPath = ContainerManagerHelper.ShowFileOpenDialog(string.Empty, "Executable files (*.exe) | *.exe", Resources.SelectCompareToolCaption);

                // InitializeDiffToolValues
                if (!string.IsNullOrEmpty(toolPath) && System.IO.File.Exists(toolPath))
                {
                    // Name and version come from the executable's version resource. A file without
                    // one can yield null or empty values here.
                    FileVersionInfo toolVer = FileVersionInfo.GetVersionInfo(toolPath);
                    this.textEditDiffToolName.Text = toolVer.ProductName;
                    this.textEditDiffToolVersion.Text = toolVer.FileVersion;
                    // Setting Text raises TextChanged, which marks the preferences modified and
                    // enables the arguments box.
                    this.comboBoxEditDiffToolPath.Text = toolPath;
                    this.preferenceManager.PreferencesModified = true;
                }
            }
        }

        /// <summary>
        /// Retrieves the preferences from the settings file (and holds it in the UI)
        /// </summary>
        public override void Initialize()
        {
            this.textEditDiffToolName.Text = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolName;
            this.textEditDiffToolVersion.Text = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolVersion;
            this.comboBoxEditDiffToolPath.Text = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolPath;
            this.textEditArguments.Text = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolArgumentString;

            // With no stored tool path, the arguments box shows the resource default instead of
            // the stored argument string.
            if (string.IsNullOrEmpty(this.comboBoxEditDiffToolPath.Text))
            {
                this.textEditArguments.Text = Resources.CustomDiffToolParameterConfiguration;
            }
        }

        /// <summary>
        /// Accept preferences set by user
        /// </summary>
        public override void Ok()
        {
            if (this.preferenceManager != null)
            {
                // The modified flag is cleared before saving. ApplySettings itself never touches
                // the flag.
                this.preferenceManager.PreferencesModified = false;
            }

            this.ApplySettings();
        }

        /// <summary>
        /// Called when pressing the Apply button of the Settings Dialog
        /// </summary>
        public override void Apply()
        {
            if (this.preferenceManager != null)
            {
                this.preferenceManager.PreferencesModified = false;
            }

            this.ApplySettings();
        }

        /// <summary>
        /// Query if this dialog can close
        /// </summary>
        /// <returns>Returns true if this dialog can close</returns>
        public override bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// This method will be called when the preference dialog will be closed with the help button
        /// </summary>
        public override void Help()
        {
            // The help context is built from the resource module numbers, not from the static
            // fields on ContainerManagementComponent; the topic is this page's context ID.
            IHelpContext helpContext = HelpManager.CreateHelpContext(Convert.ToInt32(Resources.MainModuleNumber),
                Convert.ToInt32(Resources.SubModuleNumber),
                contextId);

            if (helpContext != null)
            {
                helpContext.Show();
            }
        }

        /// <summary>
        /// Applies the preferences settings changes and saves them.
        /// </summary>
        private void ApplySettings()
        {
            // An empty path clears name and version and restores the previously stored arguments.
            // This means no tool is saved along with stale details. A whitespace-only path is not
            // empty here and is saved as typed.
            if (string.IsNullOrEmpty(this.comboBoxEditDiffToolPath.Text))
            {
                this.textEditDiffToolName.Text = string.Empty;
                this.textEditDiffToolVersion.Text = string.Empty;
                this.textEditArguments.Text = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolArgumentString;
            }

            global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolName = this.textEditDiffToolName.Text;
            global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolVersion = this.textEditDiffToolVersion.Text;
            global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolPath = this.comboBoxEditDiffToolPath.Text;
            global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolArgumentString = this.textEditArguments.Text;
            // Nothing reaches the settings file until Save is called. All four values are written
            // together.
            global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Fired when the DiffToolPath Value changed, in order to update <see cref="PreferencesModified"/> flag
        /// </summary>
        /// <param name="sender">UI Control, which stores the value</param>
        /// <param name="e">Not used</param>
        private void comboBoxEditDiffToolPath_TextChanged(object sender, EventArgs e)
        {
            this.preferenceManager.PreferencesModified = true;
            // A blank or whitespace path disables argument editing. The arguments keep whatever
            // text they hold.
            this.textEditArguments.Enabled = !string.IsNullOrWhiteSpace(this.comboBoxEditDiffToolPath.Text);
        }

        /// <summary>
        /// Fired when the Arguments String changed, in order to update <see cref="PreferencesModified"/> flag
        /// </summary>
        /// <param name="sender">UI Control, which stores the value</param>
        /// <param name="e">Not used</param>
        private void textEditArguments_EditValueChanged(object sender, EventArgs e)
        {
            this.preferenceManager.PreferencesModified = true;
        }

        /// <summary>
        /// Provides access to the PreferenceManagerPort
        /// </summary>
        private readonly IPreference preferenceManager;

        /// <summary>
        /// Context ID for this preference page
        /// </summary>
        private const int contextId = 3;
    }
}
