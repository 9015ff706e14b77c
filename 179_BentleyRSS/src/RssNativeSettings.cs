using System.IO;

/// <summary>
/// The reader's stored user preference (open the reader with the first design file), kept in the user preference
/// folder of the host (_USTN_HOMEPREFS) as one line "OpenReaderOnLoad=0|1"; not set, it is off.
/// </summary>
public static class RssNativeSettings
{
    private const string Key = "OpenReaderOnLoad=";

    private static string PreferenceFile
    {
        get { return Path.Combine(Bentley.Internal.MicroStation.Environment.ExpandVariable("_USTN_HOMEPREFS"), "BentleyRSS.pref"); }
    }

    public static bool GetOpenReaderOnLoad()
    {
        string file = PreferenceFile;
        return File.Exists(file) && File.ReadAllText(file).Trim() == Key + "1";
    }

    public static void SetOpenReaderOnLoad(bool openReaderOnLoad)
    {
        File.WriteAllText(PreferenceFile, Key + (openReaderOnLoad ? "1" : "0"));
    }
}
