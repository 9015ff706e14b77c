using System.Collections.Generic;
using System.Configuration;

namespace Bentley.Connect.Advisor.UI.Properties
{
    /// <summary>
    /// The advisor UI's user settings, which no file ships: the one setting the help view's Style names, a list of
    /// strings kept per user.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        public List<string> BrokenCollection
        {
            get
            {
                if (this["BrokenCollection"] == null)
                {
                    this["BrokenCollection"] = new List<string>();
                }
                return (List<string>)this["BrokenCollection"];
            }
            set { this["BrokenCollection"] = value; }
        }
    }
}
