using System.Xml.Serialization;

namespace WixInstallBA
{
    /// <summary>
    /// The bundle's BootstrapperApplicationData.xml (written by the WiX binder beside the bootstrapper application):
    /// the packages, their MSI features and the bootstrapper's conditions, with the attributes the setup reads.
    /// </summary>
    [XmlRoot("BootstrapperApplicationData", Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    public class BootstrapperApplicationData
    {
        [XmlElement("WixBalCondition")]
        public BootstrapperApplicationDataWixBalCondition[] WixBalCondition { get; set; }

        [XmlElement("WixPackageProperties")]
        public BootstrapperApplicationDataWixPackageProperties[] WixPackageProperties { get; set; }

        [XmlElement("WixPackageFeatureInfo")]
        public BootstrapperApplicationDataWixPackageFeatureInfo[] WixPackageFeatureInfo { get; set; }
    }

    public class BootstrapperApplicationDataWixBalCondition
    {
        [XmlAttribute] public string Condition { get; set; }
        [XmlAttribute] public string Message { get; set; }
    }

    public class BootstrapperApplicationDataWixPackageProperties
    {
        [XmlAttribute] public string Package { get; set; }
        [XmlAttribute] public string Vital { get; set; }
        [XmlAttribute] public string DisplayName { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public uint DownloadSize { get; set; }
        [XmlAttribute] public uint PackageSize { get; set; }
        [XmlAttribute] public uint InstalledSize { get; set; }
        [XmlAttribute] public string PackageType { get; set; }
        [XmlAttribute] public string Permanent { get; set; }
        [XmlAttribute] public string LogPathVariable { get; set; }
        [XmlAttribute] public string Compressed { get; set; }
    }

    public class BootstrapperApplicationDataWixPackageFeatureInfo
    {
        [XmlAttribute] public string Package { get; set; }
        [XmlAttribute] public string Feature { get; set; }
        [XmlAttribute] public uint Size { get; set; }
        [XmlAttribute] public string Parent { get; set; }
        [XmlAttribute] public string Title { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public int Level { get; set; }
    }
}
