// Replacement of the container manager library (ContainerDialogs.Properties.Settings): the user's
// compare tool settings.
namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties
{
    /// <summary>
    /// The compare tool: its path, name, version and its argument string, in which %1 and %2
    /// stand for the two files.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DiffToolPath
        {
            get { return ((string)(this["DiffToolPath"])); }
            set { this["DiffToolPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DiffToolName
        {
            get { return ((string)(this["DiffToolName"])); }
            set { this["DiffToolName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DiffToolVersion
        {
            get { return ((string)(this["DiffToolVersion"])); }
            set { this["DiffToolVersion"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\"%1\" \"%2\"")]
        public string DiffToolArgumentString
        {
            get { return ((string)(this["DiffToolArgumentString"])); }
            set { this["DiffToolArgumentString"] = value; }
        }
    }
}
