/*
 * Raises a managed event carrying a variable's name, and VariableHasChanged attaches and detaches
 * handlers on the private backing event.
 */
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    public partial class ConfigurationVariableMonitor
    {
        private unsafe Bentley.DgnPlatform.ConfigurationVariableListener* m_monitor;

        private event ConfigurationVariableChangedDelegate _VariableHasChanged;
        private void varChangedCallback(string variableName)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var ev = _VariableHasChanged;
            if (null != ev)
                ev(variableName);

        }
        public event ConfigurationVariableChangedDelegate VariableHasChanged
        {
            add { _VariableHasChanged += value; }
            remove { _VariableHasChanged -= value; }

        }
    }
}
