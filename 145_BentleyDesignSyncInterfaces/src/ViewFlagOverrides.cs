using System;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Represents view flag overrides for a specific instance.
   /// </summary>
   [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
   public class ViewFlagOverrides : IXmlSerializable
      {
      /// <summary>
      /// These element and attribute names form the stored format that ReadXml and WriteXml share,
      /// so changing one breaks settings already saved.
      /// </summary>
      const string OVERRIDEXML = "Override";
      const string OVERRIDENAMEXML = "Name";
      const string OVERRIDEVALUEXML = "Value";

      /// <summary>
      /// Gets or sets whether the "Fast Text" flag value.
      /// </summary>
      public bool? FastText
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "LineWeights" flag value.
      /// </summary>
      public bool? LineWeights
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Patterns" flag value.
      /// </summary>
      public bool? Patterns
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "TextNodes" flag value.
      /// </summary>
      public bool? TextNodes
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "EdFields" flag value.
      /// </summary>
      public bool? EdFields
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Grid" flag value.
      /// </summary>
      public bool? Grid
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "LevelSymbology" flag value.
      /// </summary>
      public bool? LevelSymbology
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Constructs" flag value.
      /// </summary>
      public bool? Constructs
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Dimensions" flag value.
      /// </summary>
      public bool? Dimensions
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "FastCell" flag value.
      /// </summary>
      public bool? FastCell
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Def" flag value.
      /// </summary>
      public bool? Def
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Fill" flag value.
      /// </summary>
      public bool? Fill
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "AuxDisplay" flag value.
      /// </summary>
      public bool? AuxDisplay
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Camera" flag value.
      /// </summary>
      public bool? Camera
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Background" flag value.
      /// </summary>
      public bool? Background
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "ReferenceBoundaryDisplay" flag value.
      /// </summary>
      public bool? ReferenceBoundaryDisplay
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "TextureMaps" flag value.
      /// </summary>
      public bool? TextureMaps
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "Transparency" flag value.
      /// </summary>
      public bool? Transparency
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "InhibitLineStyles" flag value.
      /// </summary>
      public bool? InhibitLineStyles
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "PatternDynamics" flag value.
      /// </summary>
      public bool? PatternDynamics
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "TagsOff" flag value.
      /// </summary>
      public bool? TagsOff
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "NoFrontClip" flag value.
      /// </summary>
      public bool? NoFrontClip
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "NoBackClip" flag value.
      /// </summary>
      public bool? NoBackClip
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "NoClipVolume" flag value.
      /// </summary>
      public bool? NoClipVolume
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "UseDisplaySet" flag value.
      /// </summary>
      public bool? UseDisplaySet
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "AssociativeClip" flag value.
      /// </summary>
      public bool? AssociativeClip
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "InhibitRenderMaterials" flag value.
      /// </summary>
      public bool? InhibitRenderMaterials
         {
         get;
         set;
         }

      /// <summary>
      /// Gets or sets whether the "IgnoreSceneLights" flag value.
      /// </summary>
      public bool? IgnoreSceneLights
         {
         get;
         set;
         }

      /// <summary>
      /// Returning null follows the IXmlSerializable convention of not supplying a schema.
      /// </summary>
      public XmlSchema GetSchema()
         {
         return null;
         }

      public void ReadXml(XmlReader reader)
         {
         // When there is no Override child, every flag keeps its current value and the reader only
         // moves past this element.
         if (reader.ReadToDescendant(OVERRIDEXML))
            {
            while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == OVERRIDEXML)
               {
               // Each Override element gives a property name and a boolean value, for example
               // Name="Grid" Value="True".
               String name = reader[OVERRIDENAMEXML];
               bool val;
               bool bOk = Boolean.TryParse(reader[OVERRIDEVALUEXML], out val);
               // Entries with a missing name or a value that is not a boolean are skipped, not
               // rejected, so bad entries leave that flag as it was.
               if (!String.IsNullOrEmpty(name) && bOk)
                  {
                  // The name is matched to a bool? property by reflection, so renaming a property
                  // makes its stored entries be silently ignored.
                  PropertyInfo valueInfo = typeof(ViewFlagOverrides).GetProperty(name, typeof(bool?));
                  if (null != valueInfo)
                     {
                     valueInfo.SetValue(this, val, null);
                     }
                  }
               // Moving to the next node is needed every time, including for skipped entries;
               // without it the loop would stay on the same element forever.
               reader.Read();
               }
            }
         // This leaves the reader after this element so the containing serializer can go on with
         // the next node.
         reader.Read();   // Read past the end of this element
         }

      /// <summary>
      /// Only flags that have a value are written, so a null flag stays unset after a save and
      /// reload. Each name string must match its property name exactly for ReadXml to map it back.
      /// </summary>
      public void WriteXml(XmlWriter writer)
         {
         if (FastText.HasValue)
            {
            WriteOverride("FastText", FastText.Value, writer);
            }
         if (LineWeights.HasValue)
            {
            WriteOverride("LineWeights", LineWeights.Value, writer);
            }
         if (Patterns.HasValue)
            {
            WriteOverride("Patterns", Patterns.Value, writer);
            }
         if (TextNodes.HasValue)
            {
            WriteOverride("TextNodes", TextNodes.Value, writer);
            }
         if (EdFields.HasValue)
            {
            WriteOverride("EdFields", EdFields.Value, writer);
            }
         if (Grid.HasValue)
            {
            WriteOverride("Grid", Grid.Value, writer);
            }
         if (LevelSymbology.HasValue)
            {
            WriteOverride("LevelSymbology", LevelSymbology.Value, writer);
            }
         if (Constructs.HasValue)
            {
            WriteOverride("Constructs", Constructs.Value, writer);
            }
         if (Dimensions.HasValue)
            {
            WriteOverride("Dimensions", Dimensions.Value, writer);
            }
         if (FastCell.HasValue)
            {
            WriteOverride("FastCell", FastCell.Value, writer);
            }
         if (Def.HasValue)
            {
            WriteOverride("Def", Def.Value, writer);
            }
         if (Fill.HasValue)
            {
            WriteOverride("Fill", Fill.Value, writer);
            }
         if (AuxDisplay.HasValue)
            {
            WriteOverride("AuxDisplay", AuxDisplay.Value, writer);
            }
         if (Camera.HasValue)
            {
            WriteOverride("Camera", Camera.Value, writer);
            }
         if (Background.HasValue)
            {
            WriteOverride("Background", Background.Value, writer);
            }
         if (ReferenceBoundaryDisplay.HasValue)
            {
            WriteOverride("ReferenceBoundaryDisplay", ReferenceBoundaryDisplay.Value, writer);
            }
         if (TextureMaps.HasValue)
            {
            WriteOverride("TextureMaps", TextureMaps.Value, writer);
            }
         if (Transparency.HasValue)
            {
            WriteOverride("Transparency", Transparency.Value, writer);
            }
         if (InhibitLineStyles.HasValue)
            {
            WriteOverride("InhibitLineStyles", InhibitLineStyles.Value, writer);
            }
         if (PatternDynamics.HasValue)
            {
            WriteOverride("PatternDynamics", PatternDynamics.Value, writer);
            }
         if (TagsOff.HasValue)
            {
            WriteOverride("TagsOff", TagsOff.Value, writer);
            }
         if (NoFrontClip.HasValue)
            {
            WriteOverride("NoFrontClip", NoFrontClip.Value, writer);
            }
         if (NoBackClip.HasValue)
            {
            WriteOverride("NoBackClip", NoBackClip.Value, writer);
            }
         if (NoClipVolume.HasValue)
            {
            WriteOverride("NoClipVolume", NoClipVolume.Value, writer);
            }
         if (UseDisplaySet.HasValue)
            {
            WriteOverride("UseDisplaySet", UseDisplaySet.Value, writer);
            }
         if (AssociativeClip.HasValue)
            {
            WriteOverride("AssociativeClip", AssociativeClip.Value, writer);
            }
         if (InhibitRenderMaterials.HasValue)
            {
            WriteOverride("InhibitRenderMaterials", InhibitRenderMaterials.Value, writer);
            }
         if (IgnoreSceneLights.HasValue)
            {
            WriteOverride("IgnoreSceneLights", IgnoreSceneLights.Value, writer);
            }
         }

      private void WriteOverride(string name, bool value, XmlWriter writer)
         {
         writer.WriteStartElement(OVERRIDEXML);
         writer.WriteAttributeString(OVERRIDENAMEXML, name);
         // bool.ToString gives "True" or "False", which Boolean.TryParse in ReadXml accepts.
         writer.WriteAttributeString(OVERRIDEVALUEXML, value.ToString());
         writer.WriteEndElement();
         }
      }
   }
