using System.Runtime.CompilerServices;

namespace welvaLix.PC.Common.Dimension.My {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
#pragma warning disable 0109
    internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase {
#pragma warning restore 0109
        
        private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MySettings() {
        }
        
        public static MySettings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
