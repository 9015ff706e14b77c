using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Instance;


namespace Bentley.ECObjects.Schema.Localization
  {
  internal class LocalizationHelper
    {
    private const string AllowDuplicateLocalizedValues = "AllowDuplicateLocalizedValues";
    /// <summary>
    /// The name pattern built here contains "_Localization_", which
    /// IsLocalizationSupplementalSchema checks for.
    /// </summary>
    public static string GetLocalizationSchemaName (string schemaName, string locale)
      {
      return schemaName + "_Supplemental_Localization_" + locale;
      }

    // an ECSchema is a localized schema if we can identify whether it is a localization schema
    // or not. Currently we use a scheme where we will apply a custom attribute for that.
    internal static bool IsLocalizationSupplementalSchema (IECSchema schema)
      {
      // Checking the name first is cheaper than the attribute lookup; both the name and the
      // attribute are required.
      if (!schema.FullName.Contains ("_Localization_"))
        {
        return false;
        }
      IECInstance customDataInstance = schema.GetCustomAttributes ("LocalizationSpecification");
      if (null == customDataInstance)
        {
        return false;
        }
      return true;
      }
    /// <summary>
    /// Localization resource files are generated using resx as intermediated format,
    /// but what we ship in the end is a .Net satellite assembly (For metadata schemas)
    /// or a .resources serialized file (for data schemas). This function converts a
    /// schema (*any* schema) into a ResourceSet that can then be serialized to .resources
    /// format and packaged into the satellite .dll.
    /// </summary>
    /// <param name="schema"></param>
    /// <returns></returns>
    internal static ResourceSet SupplementSchemaToResourceSet (IECSchema schema)
      {
      Dictionary<string, string> customAttributeSuppDescriptionValues = new Dictionary<string, string> ();
      Dictionary<string, string> finalDictionaryOfKeyValuePairs = new Dictionary<string, string> ();
      Dictionary<string, string> guidValuesFromCa = new Dictionary<string, string> ();
      IECInstance customDataInstance = schema.GetCustomAttributes ("LocalizationSpecification");
      // The attribute instance is used without a null check, so the schema must carry
      // LocalizationSpecification.
      IECStructArrayValue strStructArray = customDataInstance.GetPropertyValue ("Resource") as IECStructArrayValue;
      if (null != strStructArray)
        {
        IECStructArrayValue itemList = strStructArray as IECStructArrayValue;
        // The lookup string is "GUID:" followed by the empty guid text, which is just the "GUID:"
        // prefix.
        string unconvertedGUIDLookupString = SchemaResourceStringFormatter.FormatGUIDLabel ("");

        string key, value;
        bool isGUID;
        foreach (IECStructValue item in itemList.ContainedValues)
          {
          key = item.GetInstanceStringValue ("Key", "");
          value = item.GetInstanceStringValue ("Value", "");
          isGUID = item.GetInstanceBoolValue ("IsGUID", false);
          if (key.StartsWith (unconvertedGUIDLookupString, StringComparison.OrdinalIgnoreCase))
            {
            // Entries keyed "GUID:…" hold the shared translated text.
            customAttributeSuppDescriptionValues.Add (key, value);
            }
          else
            {
            if (isGUID)
              {
              // the value is a key to a guid.
              guidValuesFromCa.Add (key, unconvertedGUIDLookupString + value);
              }
            else
              {
              finalDictionaryOfKeyValuePairs.Add (key, value);
              }
            }
          // Guid is not a valid value for a localizable string and shouldn't occur in the CA - we use that to our advantage to look up values we need to convert to object
          // more efficiently below (no need for "trying to compare" string yet again.
          }
        }
      // at this point we have a dictionary of KeyValuePairs in three collections.
      // 1) The KVPairs for which the Value was a guid so we can substitute the requisite values from the true resource.
      // 2) The KVPairs we're serializing directly into the .resx
      // 3) The KVPairs for which the value is a true GUID object but NOT needed to substitute values into the .resx
      foreach (var kvp in guidValuesFromCa)
        {
        // Every guid reference must have a matching "GUID:" entry in the same attribute, otherwise
        // the indexer throws. A duplicate key throws from Add.
        finalDictionaryOfKeyValuePairs.Add (kvp.Key, customAttributeSuppDescriptionValues [kvp.Value]); // these will be converted back to objects by RSXR.
        }
      using (Stream rxs = new MemoryStream ())
        {
        using (ResXResourceWriter rsxw = new ResXResourceWriter (rxs))
          {
          foreach (var kvp in finalDictionaryOfKeyValuePairs)
            {
            rsxw.AddResource (kvp.Key, kvp.Value);
            }
          rsxw.Generate ();
          // The stream is rewound so the reader parses the XML just written. ResourceSet loads
          // every entry at construction, so disposing the reader and stream afterwards is fine.
          rxs.Seek (0, SeekOrigin.Begin);
          using (ResXResourceReader rsxr = new ResXResourceReader (rxs))
            {
            return new ResourceSet (rsxr);
            }
          }
        }
      }

    internal static string GetLocaleFromSupplementalSchema (IECSchema schema)
      {
      IECInstance customDataInstance = schema.GetCustomAttributes ("LocalizationSpecification");
      if (null == customDataInstance)
        {
        return null;
        }
      return customDataInstance.GetInstanceStringValue ("Locale", null);
      }

    /// <summary>
    /// Makes two passes over the reader. The first counts how many of this schema's keys point at
    /// each guid and records each "GUID:" key with its text. The second keeps plain strings, keeps
    /// guid references that are still shared, and swaps a guid used only once for its text.
    /// </summary>
    internal static Dictionary<string, object> GetFilteredKeyValuePairs (string schemaName, ResXResourceReader rsxr)
      {
      // cache to see whether or not something will need to be serialized with GUID style keying in the output resx file.
      Dictionary<string, int> keyDupCount = new Dictionary<string, int> ();
      // cache to map from GUIDString to its substitute object.
      Dictionary<string, string> guidObjMap = new Dictionary<string, string> ();
      string keyString;
      int guidsOnPrimary;
      const string guidString = "GUID:";
      /* Loop one - Get counts for each Guid + compile dictionary of guid string to object mapping (Will get processed in a later loop to save trips through the rsx */
      foreach (DictionaryEntry kvp in rsxr)
        {
        keyString = kvp.Key.ToString ();
        // Matching is a case-insensitive prefix test, so a schema whose name starts with
        // schemaName also matches.
        if (keyString.StartsWith (SchemaResourceStringFormatter.STANDARD + ":" + schemaName, StringComparison.OrdinalIgnoreCase) // This string is found on Primary schema element entries.
            && kvp.Value is Guid)
          { // ugliness in second clause short circuits the entire sentence by shortcutting the && side of the ordered and - meaning we're not needlessly casting everything that
          // is required to fit with the key criteria
          string guidAsString = guidString + kvp.Value.ToString ();
          if (keyDupCount.TryGetValue (guidAsString, out guidsOnPrimary))
            {
            keyDupCount [guidAsString] = ++guidsOnPrimary;
            }
          else
            {
            keyDupCount.Add (guidAsString, 1);
            }
          continue;
          }
        else if (keyString.StartsWith (guidString, StringComparison.OrdinalIgnoreCase))
          {
          guidObjMap.Add (keyString, kvp.Value.ToString ());
          }
        }

      string finalKey;
      int guidCount;
        {
        // containers for the resultant KVPs
        Dictionary<string, object> resultantKvps = new Dictionary<string, object> ();
        /* Loop 2 - compile the KVPs based on duplicity (guid pointing to class  -> dupes >1) */
        foreach (DictionaryEntry kvp in rsxr)
          {
          keyString = kvp.Key.ToString (); // We know this is a string from the nature of the datastructure.
          if (keyString.StartsWith (SchemaResourceStringFormatter.STANDARD + ":" + schemaName, StringComparison.OrdinalIgnoreCase))
            {
            if (kvp.Value is string)
              {
              resultantKvps.Add (keyString, kvp.Value);
              }
            else if (kvp.Value is Guid)
              {
              finalKey = guidString + kvp.Value.ToString ();
              guidCount = 0;
              // A guid with no "GUID:" entry in the reader throws when guidObjMap is indexed on
              // the substitution branch.
              if (keyDupCount.TryGetValue (finalKey, out guidCount))
                {
                if (guidCount > 1)
                  {
                  // NonUniqueString - serialize the GUID
                  resultantKvps.Add (keyString, kvp.Value);
                  }
                else
                  {
                  // UniqueString - Substitute it.
                  resultantKvps.Add (keyString, guidObjMap [finalKey]);
                  }
                }
              }
            }
          else if (keyString.StartsWith (guidString, StringComparison.OrdinalIgnoreCase))
            {
            int val = 1;
            // A "GUID:" entry is kept only when more than one key still points at it; otherwise
            // its text has already been inlined.
            if (keyDupCount.TryGetValue (keyString, out val) && val > 1)
              {
              resultantKvps.Add (keyString, kvp.Value);
              }
            }
          }
        return resultantKvps;
        }
      }

    /// <summary>
    /// Method to drill into a ResX file and get schema full names.
    /// </summary>
    /// <param name="rsxr">ResXResourceReader - the file entity to be read.</param>
    /// <returns>List of string tuplets containing Schema Name and version info.</returns>
    internal static Collection<string> GetSchemaFullNamesForResources (ResXResourceReader rsxr)
      {
      Collection<string> schemaNames = new Collection<string> ();
      string snt = SchemaResourceStringFormatter.STANDARD + ":";
      // Captures the text after "Standard:" up to the first dot, plus two two-digit version parts,
      // for example "Standard:MySchema.01.00:Widget" gives "MySchema.01.00".
      Regex schemaNameRegex = new Regex (snt + @"(?<fullName>[^\.]*\.([0-9]){2}\.([0-9]){2})", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);
      string s;
      Match schemaNameMatch;
      string sn;
      foreach (DictionaryEntry de in rsxr)
        {
        s = de.Key.ToString ();
        schemaNameMatch = schemaNameRegex.Match (s);
        if (false == schemaNameMatch.Success)
          {
          continue;
          }
        else
          {
          if (schemaNameMatch.Groups ["fullName"].Success)
            {
            sn = schemaNameMatch.Groups ["fullName"].Value;
            // Many keys share a schema, so each name is added once, keeping the order in which it
            // was first seen.
            if (!schemaNames.Contains (sn))
              {
              schemaNames.Add (sn);
              }
            }
          }
        }
      return schemaNames;
      }
    /// <summary>
    /// True when the container carries the AllowDuplicateLocalizedValues attribute at all, whatever
    /// its values; a null container gives false.
    /// </summary>
    internal static bool AllowDuplicateCustomAttributeValue (IECCustomAttributeContainer container)
      {
      return container != null && null != container.GetLocalCustomAttributes (AllowDuplicateLocalizedValues);
      }

    internal static bool AllowDuplicateLabel (IECCustomAttributeContainer container)
      {
      return AllowDupes (container, LABEL);
      }

    internal static bool AllowDuplicateDescription (IECCustomAttributeContainer container)
      {
      return AllowDupes (container, DESCRIPTION);
      }

    private const string LABEL = "Label";
    private const string DESCRIPTION = "Description";

    /// <summary>
    /// Reads the Label or Description flag from a locally applied AllowDuplicateLocalizedValues
    /// attribute. A null container, a missing attribute or an unset flag all give false.
    /// </summary>
    private static bool AllowDupes (IECCustomAttributeContainer container, string labelOrDescription)
      {
      if (null == container)
        {
        return false;
        }
      IECInstance instance = container.GetLocalCustomAttributes (AllowDuplicateLocalizedValues);
      if (null == instance)
        {
        return false;
        }
      return instance.GetInstanceBoolValue (labelOrDescription, false);
      }



    }// end class
  }// end namespace
