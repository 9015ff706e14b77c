using System;
using System.IO;
using System.Resources;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Schema.Localization
  {
  /// <summary>
  /// Generates a supplemental schema based on the Resource (.resx)
  /// file of another schema.
  /// </summary>
  public sealed class ResourceSupplementalSchemaGenerator : IDisposable
    {
    private ResXResourceReader rsxr;

    /// <summary>
    /// ResourceSupplementalSchemaGenerator constructor.
    /// </summary>
    /// <param name="stream">Stream containing the Resource (.resx) file of the original schema.</param>
    public ResourceSupplementalSchemaGenerator (Stream stream)
      {
      if (stream != null)
        {
        rsxr = new ResXResourceReader (stream);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("stream"));
        }
      }

    /// <summary>
    /// ResourceSupplementalSchemaGenerator constructor
    /// </summary>
    /// <param name="fileName">Name of file containing the Resource (.resx) file of the original schema.</param>
    public ResourceSupplementalSchemaGenerator (string fileName)
      {
      if (fileName != null)
        {
        rsxr = new ResXResourceReader (fileName);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("fileName"));
        }
      }

    /// <summary>
    /// ResourceSupplementalSchemaGenerator constructor.
    /// </summary>
    /// <param name="textReader">TextReader  the Resource (.resx) file of the original schema.</param>
    public ResourceSupplementalSchemaGenerator (TextReader textReader)
      {
      if (textReader != null)
        {
        rsxr = new ResXResourceReader (textReader);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("textReader"));
        }
      }

    /// <summary>
    /// Generates a supplemental schema from existing Resource (.resx) file. Generated schema contains only
    /// one supplemental schema.
    /// </summary>
    /// <param name="primarySchemaName">The name of the original schema used to also generate
    /// the content in the existing Resource (.resx) file.</param>
    /// <param name="suppSchemaName">Name for new supplemental schema.</param>
    /// <param name="versionMajor">Version Major number for new supplemental schema.</param>
    /// <param name="versionMinor">Version Minor number for new supplemental schema.</param>
    /// <param name="namespacePrefix">PrefixName for new supplemental schema.</param>
    /// <param name="locale">Locale name for localized resource file.</param>
    /// <param name="precedence">The precedence of the supplemental schema.</param>
    /// <returns>Single schema containing localized strings for he primary schema</returns>
    public IECSchema GenerateSchema (string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale, int precedence)
      {
      // The supplemental schema holds one LocalizationSpecification attribute, with one
      // LocalizationData entry per kept resource pair.
      IECSchema schema = new ECSchema (suppSchemaName, versionMajor, versionMinor, namespacePrefix);
      IECClass localizedStringClass = StandardSchemas.Bentley_Standard_CustomAttributes ["LocalizationSpecification"];
      IECClass localizedStringsClass = StandardSchemas.Bentley_Standard_CustomAttributes ["LocalizationData"];
      // Both attribute classes must exist in the standard attribute schema before any instance is
      // built.
      if (null == localizedStringClass)
        {
        throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound ("LocalizationSpecification", StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
        }
      if (null == localizedStringsClass)
        {
        throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound ("LocalizationData", StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
        }
      IECInstance customData = localizedStringClass.CreateInstance ();
      IECStructArrayValue resStringArray = customData ["Resource"] as IECStructArrayValue;
      customData ["Locale"].StringValue = locale;
      IECStructValue newRes;
      // The filter keeps only this schema's keys and the "GUID:" entries still shared by more than
      // one key. A guid used by only one key has already been replaced by its text.
      var resxDict = LocalizationHelper.GetFilteredKeyValuePairs (primarySchemaName, rsxr);
      string translatedString;
      bool valueIsGuid;
      foreach (var kvPair in resxDict)
        {
        newRes = resStringArray.Add (localizedStringsClass);
        newRes ["Key"].StringValue = kvPair.Key;
        translatedString = kvPair.Value.ToString ();
        // IsGUID tells readers that the stored value is a guid pointing at a shared "GUID:" entry
        // rather than translated text.
        valueIsGuid = kvPair.Value is Guid ? true : false;
        newRes ["Value"].StringValue = translatedString;
        newRes ["IsGUID"].NativeValue = valueIsGuid;
        }

      schema.SetCustomAttribute (customData);
      SupplementalSchemaMetaData schemaMetaData = new SupplementalSchemaMetaData (primarySchemaName, versionMajor, versionMinor, precedence, SupplementalSchemaMetaData.StandardPurpose.Localization, false);

      // The metadata marks this schema as a localization supplement of the primary schema, using
      // the given precedence.
      schema.SetCustomAttribute (schemaMetaData.CreateCustomAttribute ());

      // The reader is closed here, so a generator instance yields one schema.
      // GetSchemaFullNamesFromResource should therefore be read before this call.
      rsxr.Close ();
      return schema;
      }

    /// <summary>
    /// Generates a supplemental schema from existing Resource (.resx) file. Generated schema contains only
    /// one supplemental schema.
    /// </summary>
    /// <param name="primarySchemaName">The name of the original schema used to also generate
    /// the content in the existing Resource (.resx) file.</param>
    /// <param name="suppSchemaName">Name for new supplemental schema.</param>
    /// <param name="versionMajor">Version Major number for new supplemental schema.</param>
    /// <param name="versionMinor">Version Minor number for new supplemental schema.</param>
    /// <param name="namespacePrefix">PrefixName for new supplemental schema.</param>
    /// <param name="locale">Locale name for localized resource file.</param>
    /// <returns>Single schema containing localized strings for he primary schema</returns>
    public IECSchema GenerateSchema (string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale)
      {
      // Uses a precedence of 9900 when none is given.
      return GenerateSchema (primarySchemaName, suppSchemaName, versionMajor, versionMinor, namespacePrefix, locale, 9900);
      }

    /// <summary>
    /// Gets all the primary schema full names that resource information was extracted from.
    /// </summary>
    public Collection<string> GetSchemaFullNamesFromResource
      {
      get
        {
        return LocalizationHelper.GetSchemaFullNamesForResources (rsxr);
        }
      }

    /// <summary>
    /// Dispose method - closes and Disposes the resource file.
    /// </summary>
    public void Dispose ()
      {
      // Closing is also what disposal does here; there is no other state to release.
      rsxr.Close ();
      }
    }
  }
