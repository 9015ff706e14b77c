namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// One language of the language list: its name, file prefix (such as "Eng") and .NET
    /// culture name (such as "en-GB").
    /// </summary>
    public class LanguageData
    {
        public string Name { get; set; }
        public string Prefix { get; set; }
        public string NetCulture { get; set; }
    }
}
