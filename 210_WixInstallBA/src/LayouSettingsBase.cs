/*
 * Base for layout settings that notify subscribers and can save themselves.
 */
using System.Xml.Serialization;

namespace WixInstallBA
{
    public abstract class LayouSettingsBase
    {
        [XmlIgnore]
        public LayoutSettingsSaveEvent LayoutSettingsSaveEvent;

        public abstract void Save();
    }
}
