using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    /// <summary>
    /// The bundle variables a tester sets to force the setup's flow: BeDebugPlannedAction (a launch action's name)
    /// makes the run a debug installation of that action; BeDebugMaintenanceMode set to 1 shows the maintenance flow.
    /// </summary>
    public class DebugParameters
    {
        public DebugParameters(Engine engine)
        {
            PlannedAction = LaunchAction.Unknown;
            if (engine.StringVariables.Contains("BeDebugPlannedAction"))
            {
                LaunchAction action;
                if (Enum.TryParse(engine.StringVariables["BeDebugPlannedAction"], true, out action) && action != LaunchAction.Unknown)
                {
                    PlannedAction = action;
                    IsDebugInstallationMode = true;
                }
            }
            IsMaintenanceMode = engine.StringVariables.Contains("BeDebugMaintenanceMode") && engine.StringVariables["BeDebugMaintenanceMode"] == "1";
        }

        public bool IsDebugInstallationMode { get; private set; }

        public bool IsMaintenanceMode { get; private set; }

        public LaunchAction PlannedAction { get; private set; }
    }
}
