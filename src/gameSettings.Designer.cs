namespace RolePlaying
{
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Configuration;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    public sealed partial class gameSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static gameSettings defaultInstance = ((gameSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new gameSettings())));
        
        public static gameSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool useDebug {
            get {
                return ((bool)(this["useDebug"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool use4k {
            get {
                return ((bool)(this["use4k"]));
            }
        }
    }
}
