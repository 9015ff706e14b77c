/*
 * Settings contract that holds whether the reader opens on load.
 */
namespace Bentley.RSS.Common
{
    public interface IBentleyRSSSettingsProvider
    {
        bool OpenReaderOnLoad { get; set; }
    }
}
