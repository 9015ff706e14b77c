/*
 * Builds and splits the resource keys used for localized schema strings. A key starts with
 * Standard, joins schema full name, class and property with colons, and may end with a dot and an
 * attribute such as DisplayLabel or Description; Parse reverses this layout. GUID-prefixed labels
 * and custom attribute keys joined with @ are built from the same tokens.
 */
#pragma warning disable 1591 // disable warning of no xml file.
using System;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema.Localization
  {
  // A centralized formatting/parsing class
  // to act as a single point of control
  // for localization formatting rules.
  internal class SchemaResourceStringFormatter
    {
    #region Constant Token Strings

    internal const string STANDARD = "Standard";
    internal const string DISPLAYLABEL = "DisplayLabel";
    internal const string DESCRIPTION = "Description";
    internal const string SOURCE = "Source";
    internal const string TARGET = "Target";
    internal const string SOURCEROLELABEL = "SourceRoleLabel";
    internal const string TARGETROLELABEL = "TargetRoleLabel";
    internal const string COLONSEPERATOR = ":";
    internal const string DOTSEPERATOR = ".";
    internal const string GUID = "GUID";
    internal const string AT = "@";

    #endregion Constant Token Strings

    #region Schema Level
    public static string FormatSchemaDescription (string schemaFullName)
      {
      return FormatSchema (schemaFullName) + DOTSEPERATOR + DESCRIPTION;
      }
    /// <summary>
    /// Schema-level keys look like Standard:S.01.00, with the schema full name inserted unchanged,
    /// dots included.
    /// </summary>
    public static string FormatSchema (string schemaFullName)
      {
      return STANDARD + COLONSEPERATOR + schemaFullName;
      }
    #endregion Schema Level

    #region Property Level
    /// <summary>
    /// For example, schema S.01.00, class C and property P give Standard:S.01.00:C:P.
    /// </summary>
    public static string FormatProperty (string schemaFullName, string className, string propertyName)
      {
      return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className + COLONSEPERATOR + propertyName;
      }
    /// <summary>
    /// Only the fourth colon part is split on dots, so Standard:S.01.00:C:P.Description yields
    /// prefix Standard, schema S.01.00, class C, property P, attribute Description and returns 3 +
    /// 2 = 5, while a class key such as Standard:S.01.00:C.Description returns 3 with className
    /// C.Description and attribute null.
    /// </summary>
    public static int Parse (string key, out string prefix, out string schemaFullName, out string className, out string propertyName, out string attribute)
      {
      string[] splits, splits2;
      string temp = null;
      attribute = null;
      prefix = schemaFullName = className = propertyName = temp;
      // A key with no colon, including an empty one, gives a single part, so prefix is the whole
      // key and 1 is returned.
      splits = key.Split (new string [ ] { COLONSEPERATOR }, StringSplitOptions.None);
      if (splits.Length > 0)
        {
        prefix = splits[0];
        }
      if (splits.Length > 1)
        {
        schemaFullName = splits[1];
        }
      if (splits.Length > 2)
        {
        className = splits[2];
        }
      if (splits.Length > 3)
        {
        splits2 = splits[3].Split (new string [ ] { DOTSEPERATOR }, StringSplitOptions.None);
        if (splits2.Length > 0)
          {
          propertyName = splits2[0];
          }
        if (splits2.Length > 1)
          {
          attribute = splits2[1];
          }
        // The result counts the three leading colon parts plus the dot parts of the fourth; any
        // colon parts after the fourth are ignored.
        return 3 + splits2.Length;
        }
      return splits.Length;
      }
    #endregion Property Level

    #region Class Level
    public static string FormatSchemaDisplayLabel (string schemaFullName)
      {
      return FormatSchema (schemaFullName) + DOTSEPERATOR + DISPLAYLABEL;
      }
    public static string FormatClass (string schemaFullName, string className)
      {
      return STANDARD + COLONSEPERATOR + schemaFullName + COLONSEPERATOR + className;
      }
    public static string FormatClassDescription (string schemaFullName, string className)
      {
      return FormatClass (schemaFullName, className) + DOTSEPERATOR + DESCRIPTION;
      }
    public static string FormatClassDisplayLabel (string schemaFullName, string className)
      {
      return FormatClass (schemaFullName, className) + DOTSEPERATOR + DISPLAYLABEL;
      }
    public static string FormatRelationshipClassSourceRoleLabel (string schemaFullName, string relationshipClassName)
      {
      return FormatClass (schemaFullName, relationshipClassName) + DOTSEPERATOR + SOURCEROLELABEL;
      }
    public static string FormatRelationshipClassTargetRoleLabel (string schemaFullName, string relationshipClassName)
      {
      return FormatClass (schemaFullName, relationshipClassName) + DOTSEPERATOR + TARGETROLELABEL;
      }
    public static string FormatRelationshipClassSourceConstraint (string schemaFullName, string relationshipClassName)
      {
      return FormatClass (schemaFullName, relationshipClassName) + DOTSEPERATOR + SOURCE;
      }
    public static string FormatRelationshipClassTargetConstraint (string schemaFullName, string relationshipClassName)
      {
      return FormatClass (schemaFullName, relationshipClassName) + DOTSEPERATOR + TARGET;
      }
    #endregion Class Level

    #region Property Level
    public static string FormatPropertyDescription (string schemaFullName, string className, string propertyName)
      {
      return FormatProperty (schemaFullName, className, propertyName) + DOTSEPERATOR + DESCRIPTION;
      }
    public static string FormatPropertyDisplayLabel (string schemaFullName, string className, string propertyName)
      {
      return FormatProperty (schemaFullName, className, propertyName) + DOTSEPERATOR + DISPLAYLABEL;
      }
    #endregion Property Level

    #region CustomAttribute Level
    /// <summary>
    /// The key is the container key, @, the attribute's class key built from its instance's class
    /// definition, a colon and the value's AccessString; the instance must implement
    /// IECNamedValueContainer or the cast throws.
    /// </summary>
    public static string FormatCustomAttributePropertyValue (string customAttributeContainerString, IECPropertyValue customAttributeValue)
      {
      return String.Concat (customAttributeContainerString, AT,
          FormatClass (
            ((IECNamedValueContainer) customAttributeValue.Instance).ClassDefinition.Schema.FullName,
            ((IECNamedValueContainer) customAttributeValue.Instance).ClassDefinition.Name),
          COLONSEPERATOR, customAttributeValue.AccessString); // AccessString is required to plug in the index as well.
      }
    #endregion CustomAttribute Level

    /// <summary>
    /// Called with an empty string this gives the bare GUID: prefix, which LocalizationHelper uses
    /// to recognize GUID keys.
    /// </summary>
    public static string FormatGUIDLabel (string guidValue)
      {
      return GUID + COLONSEPERATOR + guidValue;
      }

    } // end class
  }// end namespace
