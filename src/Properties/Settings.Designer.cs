namespace torneTec.SystemDesk.Components.ContainerManagement.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WorkflowDefinitionFullFilePath {
            get {
                return ((string)(this["WorkflowDefinitionFullFilePath"]));
            }
            set {
                this["WorkflowDefinitionFullFilePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ContainerManager.exe")]
        public string ContainerManagerExecutable {
            get {
                return ((string)(this["ContainerManagerExecutable"]));
            }
            set {
                this["ContainerManagerExecutable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ContainerWorkflowDefinition.ctw")]
        public string WorkflowDefinitionDefaultFileName {
            get {
                return ((string)(this["WorkflowDefinitionDefaultFileName"]));
            }
            set {
                this["WorkflowDefinitionDefaultFileName"] = value;
            }
        }
    }
}
