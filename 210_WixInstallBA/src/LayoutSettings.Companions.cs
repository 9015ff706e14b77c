using System.Collections.Generic;
using System.Xml.Serialization;

namespace WixInstallBA
{
    public partial class LayoutSettings
    {
        /// <summary>The page sequences of companion products, which their configure buttons insert before the progress page.</summary>
        [XmlArray("SecondarySequences")]
        [XmlArrayItem("SecondarySequence")]
        public List<SecondarySequence> SecondarySequences { get; set; } = new List<SecondarySequence>();
    }

    /// <summary>A companion product's pages: Action names the sequence, the text lists its pages (comma separated).</summary>
    [XmlRoot("SecondarySequence")]
    public class SecondarySequence : UISequence
    {
    }
}

namespace WixInstallBA
{
    public partial class FeatureNodeLayout
    {
        /// <summary>"yes" when the feature is a companion product's feature (its description is not shown).</summary>
        [XmlAttribute("IsCompanionFeature")]
        public string IsCompanionFeature { get; set; }

        /// <summary>"yes" when the feature is a companion product.</summary>
        [XmlAttribute("IsCompanionProduct")]
        public string IsCompanionProduct { get; set; }
    }
}
