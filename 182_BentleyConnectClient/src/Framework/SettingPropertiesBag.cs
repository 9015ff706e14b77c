using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>The properties of a product settings service entry: its list of named settings.</summary>
    public class SettingPropertiesBag
    {
        public List<SettingItem> settingslist { get; set; }

        public class SettingItem
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
