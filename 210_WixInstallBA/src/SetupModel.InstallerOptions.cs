using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    public partial class SetupModel
    {
        /// <summary>The bootstrapper application (the pages' name for BootStrapperApplication).</summary>
        public BootstrapperApplication BootstrapperApplication
        {
            get { return BootStrapperApplication; }
        }

        /// <summary>The UI a deployment image made by this setup runs with (saved as the layout's Display).</summary>
        public Display LayoutUIMode
        {
            get { return StrValueInterpreterDisplay(LayoutSettings.Display); }
            set { LayoutSettings.Display = value.ToString(); }
        }

        private static Display StrValueInterpreterDisplay(string display)
        {
            return LayoutUtil.StrValueInterpreter.StrToDisplay(display);
        }

        /// <summary>True when the bundle defines the variable.</summary>
        public bool IsWixVariableExists(string variableName)
        {
            return Engine.StringVariables.Contains(variableName);
        }

        /// <summary>The web page of the system requirements (bundle variable KbRequirementUrl) that the error page links to.</summary>
        public string KbRequirementUrl
        {
            get { return SafeStringVariable("KbRequirementUrl"); }
        }

        /// <summary>True when the setup runs on a machine where the bundle is installed (or the debug parameters say so).</summary>
        public bool IsMaintenanceMode
        {
            get
            {
                return DebugParameters.IsMaintenanceMode || (WixInstallBA.SetupViewModel != null && WixInstallBA.SetupViewModel.InstallState == InstallState.DetectedPresent);
            }
        }

        /// <summary>
        /// A value of the installer options cache: the deployment image's layout property of that name, else the
        /// bundle variable.
        /// </summary>
        public string GetValueFromInstallerOptionsCache(string name)
        {
            Property property = LayoutSettings.Properties == null ? null : LayoutSettings.Properties.Find(p => p.Id == name);
            return property != null ? property.Value : SafeStringVariable(name);
        }
    }
}
