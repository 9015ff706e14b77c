/*
 * A set of optional view-flag overrides that can be stored as XML in application settings. Each
 * nullable property is either null or forced to true or false. WriteXml emits one Override element
 * with Name and Value attributes for each property that has a value. ReadXml sets properties back
 * by looking up each Name through reflection, so the names written must match the property names.
 * Null properties write nothing and therefore read back as null.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;
using System.Xml;

namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// Tells the settings system to store this type with XML serialization, which goes through the
    /// IXmlSerializable members below.
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class ViewFlagOverrides : IViewFlagOverrides, IXmlSerializable
        {
        #region serialization constants
        /// <summary>
        /// Element and attribute names shared by ReadXml and WriteXml; changing one changes the
        /// stored format, and settings written in the old format are no longer read.
        /// </summary>
        private const string OVERRIDEXML = "Override";
        private const string OVERRIDENAMEXML = "Name";
        private const string OVERRIDEVALUEXML = "Value";
        #endregion
        #region Properties
        /// <summary>
        /// Null means no Override element is written for this flag.
        /// </summary>
        public bool? FastText { get; set; }

        public bool? LineWeights { get; set; }

        public bool? Patterns { get; set; }

        public bool? TextNodes { get; set; }

        public bool? EdFields { get; set; }

        public bool? Grid { get; set; }

        public bool? LevelSymbology { get; set; }

        public bool? Constructs { get; set; }

        public bool? Dimensions { get; set; }

        public bool? FastCell { get; set; }

        public bool? Def { get; set; }

        public bool? Fill { get; set; }

        public bool? AuxDisplay { get; set; }

        public bool? Camera { get; set; }

        public bool? Background { get; set; }

        public bool? ReferenceBoundaryDisplay { get; set; }

        public bool? TextureMaps { get; set; }

        public bool? Transparency { get; set; }

        public bool? InhibitLineStyles { get; set; }

        public bool? PatternDynamics { get; set; }

        public bool? TagsOff { get; set; }

        public bool? NoFrontClip { get; set; }

        public bool? NoBackClip { get; set; }

        public bool? NoClipVolume { get; set; }

        public bool? UseDisplaySet { get; set; }

        public bool? AssociativeClip { get; set; }

        public bool? InhibitRenderMaterials { get; set; }

        public bool? IgnoreSceneLights { get; set; }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
            {
            // No schema is provided, which IXmlSerializable permits.
            return null;
            }

        public void ReadXml(XmlReader reader)
            {
            // Moves from the wrapper element to its first Override child; when there is none, the
            // loop is skipped and only the final Read runs.
            if ( reader.ReadToDescendant(OVERRIDEXML) )
                {
                // MoveToContent skips whitespace between elements; the loop ends at the first node
                // that is not an Override element, normally the wrapper's end tag.
                while ( reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == OVERRIDEXML )
                    {
                    string name = reader[OVERRIDENAMEXML];
                    bool value;
                    // Boolean.TryParse accepts True or False in any letter case, matching what
                    // WriteOverride writes; any other text leaves the property unchanged.
                    bool parsed = Boolean.TryParse(reader[OVERRIDEVALUEXML], out value);
                    if ( !string.IsNullOrEmpty(name) )
                        {
                        if ( parsed )
                            {
                            // Looks up a public property of exactly that name and of type bool?,
                            // matching case-sensitively. For example, Name Grid with Value False
                            // sets Grid to false.
                            var prop = typeof(ViewFlagOverrides).GetProperty(name, typeof(bool?));
                            // prop could be null if the naming changed in a new version.
                            if ( prop != null )
                                prop.SetValue(this, value, null);
                            }
                        }

                    // Advances past the empty Override element to the next node.
                    reader.Read();
                    }
                }

            // Moves past the wrapper's end tag so the caller's reader continues after this object.
            reader.Read();
            }

        #region write
        /// <summary>
        /// Properties are written in a fixed order, but ReadXml does not depend on that order.
        /// </summary>
        public void WriteXml(XmlWriter writer)
            {
            // Each name string must match its property name exactly, or ReadXml will not find the
            // property when reading back.
            if ( FastText.HasValue )
                WriteOverride("FastText", FastText.Value, writer);

            if ( LineWeights.HasValue )
                WriteOverride("LineWeights", LineWeights.Value, writer);

            if ( Patterns.HasValue )
                WriteOverride("Patterns", Patterns.Value, writer);

            if ( TextNodes.HasValue )
                WriteOverride("TextNodes", TextNodes.Value, writer);

            if ( EdFields.HasValue )
                WriteOverride("EdFields", EdFields.Value, writer);

            if ( Grid.HasValue )
                WriteOverride("Grid", Grid.Value, writer);

            if ( LevelSymbology.HasValue )
                WriteOverride("LevelSymbology", LevelSymbology.Value, writer);

            if ( Constructs.HasValue )
                WriteOverride("Constructs", Constructs.Value, writer);

            if ( Dimensions.HasValue )
                WriteOverride("Dimensions", Dimensions.Value, writer);

            if ( FastCell.HasValue )
                WriteOverride("FastCell", FastCell.Value, writer);

            if ( Def.HasValue )
                WriteOverride("Def", Def.Value, writer);

            if ( Fill.HasValue )
                WriteOverride("Fill", Fill.Value, writer);

            if ( AuxDisplay.HasValue )
                WriteOverride("AuxDisplay", AuxDisplay.Value, writer);

            if ( Camera.HasValue )
                WriteOverride("Camera", Camera.Value, writer);

            if ( Background.HasValue )
                WriteOverride("Background", Background.Value, writer);

            if ( ReferenceBoundaryDisplay.HasValue )
                WriteOverride("ReferenceBoundaryDisplay", ReferenceBoundaryDisplay.Value, writer);

            if ( TextureMaps.HasValue )
                WriteOverride("TextureMaps", TextureMaps.Value, writer);

            if ( Transparency.HasValue )
                WriteOverride("Transparency", Transparency.Value, writer);

            if ( InhibitLineStyles.HasValue )
                WriteOverride("InhibitLineStyles", InhibitLineStyles.Value, writer);

            if ( PatternDynamics.HasValue )
                WriteOverride("PatternDynamics", PatternDynamics.Value, writer);

            if ( TagsOff.HasValue )
                WriteOverride("TagsOff", TagsOff.Value, writer);

            if ( NoFrontClip.HasValue )
                WriteOverride("NoFrontClip", NoFrontClip.Value, writer);

            if ( NoBackClip.HasValue )
                WriteOverride("NoBackClip", NoBackClip.Value, writer);

            if ( NoClipVolume.HasValue )
                WriteOverride("NoClipVolume", NoClipVolume.Value, writer);

            if ( UseDisplaySet.HasValue )
                WriteOverride("UseDisplaySet", UseDisplaySet.Value, writer);

            if ( AssociativeClip.HasValue )
                WriteOverride("AssociativeClip", AssociativeClip.Value, writer);

            if ( InhibitRenderMaterials.HasValue )
                WriteOverride("InhibitRenderMaterials", InhibitRenderMaterials.Value, writer);

            if ( IgnoreSceneLights.HasValue )
                WriteOverride("IgnoreSceneLights", IgnoreSceneLights.Value, writer);
            }

        /// <summary>
        /// Writes one empty Override element, e.g. Name FastText and Value True for FastText =
        /// true; bool.ToString gives True or False.
        /// </summary>
        private void WriteOverride(string name, bool value, XmlWriter writer)
            {
            writer.WriteStartElement(OVERRIDEXML);
            writer.WriteAttributeString(OVERRIDENAMEXML, name);
            writer.WriteAttributeString(OVERRIDEVALUEXML, value.ToString());
            writer.WriteEndElement();
            }
        #endregion
        #endregion
        }
    }
