namespace Dravatia.Properties {
    
    
    /// <summary>
    /// The patch preferences that Options edits and FixHeaderAndLogoCRC applies.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool checksum {
            get {
                return ((bool)(this["checksum"]));
            }
            set {
                this["checksum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool headersize {
            get {
                return ((bool)(this["headersize"]));
            }
            set {
                this["headersize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool unitcode {
            get {
                return ((bool)(this["unitcode"]));
            }
            set {
                this["unitcode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool forcelogo {
            get {
                return ((bool)(this["forcelogo"]));
            }
            set {
                this["forcelogo"] = value;
            }
        }
    }
}
