/*
 * Models the layout settings embedded in the exe as XML-serializable classes. LayoutSettings is
 * the root and holds features, properties, related-product searches, launch conditions, UI
 * sequences, wxl file names and pages. Calling Save on the root raises LayoutSettingsSaveEvent,
 * inherited from LayouSettingsBase, for the root itself. It then saves each top-level feature,
 * whose own Save recurses into child features, and then each property. Conditions, UI sequences,
 * pages and related-product entries have no Save and take no part in this walk. Flags are kept as
 * "yes"/"no" strings rather than booleans.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WixInstallBA
{
    /// <summary>
    /// XSD layout setting that is embedded inside the exe file.
    /// </summary>
    [XmlRoot("LayoutSettings")]
    [Serializable]
    public partial class LayoutSettings : LayouSettingsBase
    {
        [XmlAttribute("Display")]
        public string Display { get; set; }

        [XmlAttribute("LayoutGUID")]
        public string LayoutGUID { get; set; }

        [XmlElement("Feature")]
        public List<FeatureNodeLayout> Features { get; set; }

        [XmlElement("Property")]
        public List<Property> Properties { get; set; }

        [XmlElement("FindBentleyRelatedProduct")]
        public List<FindBentleyRelatedProduct> FindBentleyRelatedProducts { get; set; }

        [XmlElement("Condition")]
        public List<LaunchCondition> Conditions { get; set; }

        [XmlArray("UISequences")]
        [XmlArrayItem("UISequence")]
        public List<UISequence> UISequences { get; set; }

        [XmlArray("LocalizableWxlFileNames")]
        [XmlArrayItem("FileName")]
        public List<string> LocalizableWxlFileNames { get; set; }

        [XmlArray("Pages")]
        [XmlArrayItem("Page")]
        public List<Dialog> Pages { get; set; }

        /// <summary>
        /// True only when LayoutGUID is neither null nor empty. The constructor sets it to empty,
        /// so this stays false unless deserialization supplies a LayoutGUID attribute.
        /// </summary>
        public bool CurrentImageIsLayout
        {
            get
            {
                return !String.IsNullOrEmpty(LayoutGUID);
            }
        }

        /// <summary>
        /// XmlSerializer runs this parameterless constructor and then overwrites values with
        /// attributes it finds, so a missing Display attribute leaves "Full". The lists are not
        /// created here, which is why Save checks each one for null.
        /// </summary>
        public LayoutSettings()
        {
            Display = "Full";
            LayoutGUID = string.Empty;
        }

        /// <summary>
        /// The root's event fires before any feature or property event. Each feature subtree is
        /// finished before the next feature, and all features come before any property.
        /// </summary>
        public override void Save()
        {
            if (LayoutSettingsSaveEvent != null)
            {
                LayoutSettingsSaveEvent(this, EventArgs.Empty);
            }
            if (Features != null)
            {
                foreach (var rootFeature in Features)
                {
                    rootFeature.Save();
                }
            }
            if (Properties != null)
            {
                foreach (var property in Properties)
                {
                    property.Save();
                }
            }
        }
    }

    /// <summary>
    /// Features defined in the layout XSD file that is embedded in the exe.
    /// </summary>
    public partial class FeatureNodeLayout : LayouSettingsBase
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("ReferenceId")]
        public string ReferenceId { get; set; }

        [XmlAttribute("Selected")]
        public string Selected { get; set; }

        [XmlAttribute("Optional")]
        public string Optional { get; set; }

        [XmlAttribute("Display")]
        public string Display { get; set; }

        [XmlAttribute("Expanded")]
        public string Expanded { get; set; }

        [XmlAttribute("EnableRepair")]
        public string EnableRepair { get; set; }

        [XmlElement("DependsOn")]
        [XmlText]
        public string DependsOn { get; set; }

        [XmlElement("Condition")]
        public List<FeatureCondition> FeatureConditions { get; set; }

        [XmlAttribute("CommandLineParameters")]
        public string CommandLineParameters { get; set; }

        [XmlElement("Feature")]
        public List<FeatureNodeLayout> Features { get; set; }

        [XmlAttribute("UserAdded")]
        public string UserAdded { get; set; }

        /// <summary>
        /// Defaults apply whenever the XML omits an attribute. A bare Feature element reads as
        /// selected, required, displayed and expanded, with repair disabled and not user-added.
        /// </summary>
        public FeatureNodeLayout()
        {
            Id = String.Empty;
            ReferenceId = String.Empty;
            DependsOn = String.Empty;
            Selected = "yes";
            Optional = "no";
            Display = "yes";
            Expanded = "yes";
            EnableRepair = "no";
            CommandLineParameters = String.Empty;
            UserAdded = "no";
        }

        /// <summary>
        /// Pre-order depth-first walk. For feature A with child B and grandchild C, Save on A
        /// raises events for A, then B, then C.
        /// </summary>
        public override void Save()
        {
            if (LayoutSettingsSaveEvent != null)
            {
                LayoutSettingsSaveEvent(this, EventArgs.Empty);
            }
            if (Features != null)
            {
                foreach (var rootFeature in Features)
                {
                    rootFeature.Save();
                }
            }
        }
    }

    public class Property : LayouSettingsBase
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Id is left null when the attribute is absent, while Type falls back to "String" and
        /// Value to empty.
        /// </summary>
        public Property()
        {
            Value = String.Empty;
            Type = "String";
        }

        public override void Save()
        {
            if (LayoutSettingsSaveEvent != null)
            {
                LayoutSettingsSaveEvent(this, EventArgs.Empty);
            }
        }
    }

    [XmlRoot("UISequence")]
    public class UISequence
    {
        [XmlAttribute("Action")]
        public string Action { get; set; }

        /// <summary>
        /// The sequence number is the element's inner text. For example, &lt;UISequence
        /// Action="X"&gt;5&lt;/UISequence&gt; yields Action "X" and Sequence "5".
        /// </summary>
        [XmlText]
        public string Sequence { get; set; }

        public UISequence()
        {
            Action = "";
            Sequence = "";
        }
    }

    /// <summary>
    /// Maps each Page element; the element's inner text becomes Condition. There is no constructor,
    /// so absent attributes stay null.
    /// </summary>
    [XmlRoot("Page")]
    public class Dialog
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Xaml")]
        public string Xaml { get; set; }

        [XmlAttribute("Source")]
        public string Source { get; set; }

        [XmlText]
        public string Condition { get; set; }
    }

    /// <summary>
    /// All values are strings with no defaults, so versions and build types are kept as written in
    /// the XML, unparsed.
    /// </summary>
    [XmlRoot("FindBentleyRelatedProduct")]
    public class FindBentleyRelatedProduct
    {
        [XmlAttribute("Property")]
        public String Property { get; set; }

        [XmlAttribute("BuildType")]
        public String BuildType { get; set; }

        [XmlAttribute("VersionMax")]
        public String VersionMax { get; set; }

        [XmlAttribute("VersionMin")]
        public String VersionMin { get; set; }

        [XmlAttribute("CustomRelatedBundleGuid")]
        public String CustomRelatedBundleGuid { get; set; }
    }

    /// <summary>
    /// Shares the element name Condition with FeatureCondition. Which type is used depends on
    /// placement: under LayoutSettings it is this class, with an optional Message.
    /// </summary>
    [XmlRoot("Condition")]
    public class LaunchCondition
    {
        [XmlAttribute("Message")]
        public string Message { get; set; }

        [XmlText]
        public string Condition { get; set; }
    }

    /// <summary>
    /// Used for Condition elements nested in a Feature. Only the inner text is read.
    /// </summary>
    [XmlRoot("Condition")]
    public class FeatureCondition
    {
        [XmlText]
        public string Condition { get; set; }
    }
}
