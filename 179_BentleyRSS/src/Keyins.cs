using Bentley.MicroStation.WinForms;
using Bentley.RSS.Common;

namespace Bentley.RSS
{
    /// <summary>
    /// Definition of keyins supputed by BentleyRSSApp
    /// </summary>
    public class Keyins
    {
        /// <summary>
        /// Open RSS form
        /// </summary>
        public static void OpenReader(string stringIn)
        {
            // A new provider rereads the stored preference each time, so changes made elsewhere
            // take effect.
            Bentley.RSS.Common.Utilities.SettingsProvider = new BentleyRSSSettingsProvider();
            MstnRssReaderAdapter.OpenForm();
        }

        /// <summary>
        /// Open RSS form afeter DGN oppened
        /// </summary>
        public static void AutoOpenReader(string stringIn)
        {
            Bentley.RSS.Common.Utilities.SettingsProvider = new BentleyRSSSettingsProvider();
            // The choice made in the settings dialog decides if the reader opens when the first
            // drawing loads.
            if (Utilities.SettingsProvider.OpenReaderOnLoad)
            {
                MstnRssReaderAdapter.OpenForm();
            }
        }

        /// <summary>
        /// Close RSS form
        /// </summary>
        public static void CloseReader(string stringIn)
        {
            MstnRssReaderAdapter.CloseForm();
        }

        /// <summary>
        /// Open RSS settings form
        /// </summary>
        public static void OpenSettings(string stringIn)
        {
            Bentley.RSS.Common.Utilities.SettingsProvider = new BentleyRSSSettingsProvider();
            MstnRssSettingsAdapter.OpenForm();
        }

        /// <summary>
        /// Close RSS settings form
        /// </summary>
        public static void CloseSettings(string stringIn)
        {
            // Writes the preference back before closing; the provider's setter also stores it on
            // each change.
            RssNativeSettings.SetOpenReaderOnLoad(Utilities.SettingsProvider.OpenReaderOnLoad);
            MstnRssSettingsAdapter.CloseForm();
        }
    }
}

/// <summary>
/// Settings provider backed by the stored user preference
/// </summary>
public class BentleyRSSSettingsProvider : IBentleyRSSSettingsProvider
{
    private bool m_openOnRead;

    public BentleyRSSSettingsProvider()
    {
        // Read once here; later changes through other providers are seen only by a new instance.
        m_openOnRead = RssNativeSettings.GetOpenReaderOnLoad();
    }

    /// <summary>
    /// Whether the reader opens when a DGN file is loaded
    /// </summary>
    public virtual bool OpenReaderOnLoad
    {
        get
        {
            return m_openOnRead;
        }
        set
        {
            m_openOnRead = value;
            // Each assignment is written through to storage at once, so the value outlives the
            // session.
            RssNativeSettings.SetOpenReaderOnLoad(value);
        }
    }
}
