namespace Bentley.ECSystem.Extensibility
{
    /// <summary>
    /// The name, version and description an extension class declares in its [ECExtension(...)] attribute (set by the
    /// ISM graphics producers of 200).
    /// </summary>
    public partial class ECExtensionAttribute
    {
        public string Name { get; set; }
        public int VersionMajor { get; set; }
        public int VersionMinor { get; set; }
        public string Description { get; set; }
    }
}
