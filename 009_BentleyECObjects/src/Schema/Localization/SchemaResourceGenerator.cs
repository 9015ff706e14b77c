#pragma warning disable 1591 // disable warning of no xml file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;



namespace Bentley.ECObjects.Schema.Localization
  {
  /// <summary>
  /// AllowDuplicate marks a key whose text may be written under its own key even when other keys
  /// share the same text.
  /// </summary>
  internal struct ResourceKey
    {
    public string Key;
    public bool AllowDuplicate;
    public ResourceKey (string key, bool allowDup)
      {
      Key = key;
      AllowDuplicate = allowDup;
      }
    }
  /// <summary>
  /// Collects all keys whose localizable text is exactly Value, so identical text can be emitted
  /// once.
  /// </summary>
  internal class StringResource
    {
    public List<ResourceKey> Keys;

    public string Value;

    private StringResource ()
      {
      }

    public StringResource (string stringValue)
      {
      Keys = new List<ResourceKey>();
      Value = stringValue;
      }

    internal void AddKey (string key, bool allowDuplicates)
      {
      Keys.Add (new ResourceKey (key, allowDuplicates));
      }

    }

  /// <summary>
  /// Keyed by the text value itself, so each distinct string has exactly one entry; the comparison
  /// is case-sensitive.
  /// </summary>
  internal class StringResourceDictionary : System.Collections.ObjectModel.KeyedCollection<string, StringResource>
    {
    protected override string GetKeyForItem (StringResource item)
      {
      return item.Value;
      }

    /// <summary>
    /// Returns the existing entry for this text, or adds a new one, so repeated text gathers its
    /// keys in one place.
    /// </summary>
    public StringResource Obtain (string stringValue)
      {
      if (Contains (stringValue))
        {
        return this [stringValue];
        }
      else
        {
        StringResource newResource = new StringResource (stringValue);
        Add (newResource);
        return newResource;
        }
      }
    }
  /// <summary>
  /// Generates a Resource Strings file for an ECSchema.
  /// </summary>
  /// <remarks>
  /// Constructs a ResX Resource File in the proper Supplemental ECSchema
  /// naming and keying convention. Generated Resource File contains .Net 
  /// Resource Key/Value pairs that represent a localizable value from the 
  /// supplied ECSchemaList in the following format:
  /// <page name="Standard:[SchemaName]" type="System.Resource.ResXResourceWriter, System.Windows.Forms, Version=2.0.0.0, Culture=neutral,  PublicKeyToken=b77a5c561934e089">
  ///   <resheader name="Standard:[SchemaName]">
  ///     <value>Standard:[SchemaName]</value>
  ///   </resheader>
  ///   <data name="Standard:[SchemaName].Description">
  ///     <value>SchemaDescription</value>
  ///   </data>
  ///   <data name="Standard:[SchemaName].DisplayLabel">
  ///     <value>SchemaLabel</value>
  ///   </data>
  ///   <data name="Standard:[SchemaName]:[ClassName]">
  ///     <value>Standard:[SchemaName]:[ClassName]</value>
  ///   </data>
  ///   <data name="Standard:[SchemaName]:[ClassName].Description">
  ///     <value>ClassDescription</value>
  ///   </data>
  ///   <data name="Standard:[SchemaName]:[ClassName].DisplayLabel">
  ///     <value>ClassLabel</value>
  ///   </data>
  /// </page>
  /// </remarks>
  public sealed class SchemaResourceGenerator : IDisposable
    {
    #region Constants
    private const string LABEL = "Label";
    private const string DESCRIPTION = "Description";
    private const string DO_NOT_TRANSLATE = "#DoNotTranslate#";
    private const string Localizable = "Localizable";
    #endregion

    #region private vars
    private ResXResourceWriter m_rsxw;
    private List<IECSchema> m_schemasList = new List<IECSchema>();
    private StringResourceDictionary m_resources = new StringResourceDictionary ();
    #endregion
    /// <summary>
    /// SchemaResourceGenerator - generator class for generating RSX (resource file).
    /// </summary>
    /// <param name="ecSchema"></param>
    public SchemaResourceGenerator (IEnumerable<IECSchema> ecSchema)
      {
      if (ecSchema == null)
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("ecSchema"));
        }
      foreach (IECSchema schema in ecSchema)
        {
        m_schemasList.Add (schema);
        }
      }

    /// <summary>
    /// GenerateResource
    /// </summary>
    /// <param name="stream">stream into which to write the resource.</param>
    public void GenerateResource (Stream stream)
      {
      // The writer is created before processing; the stream and TextWriter overloads leave it open
      // so the caller's target is not disposed until Dispose.
      if (stream != null)
        {
        m_rsxw = new ResXResourceWriter (stream);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("stream"));
        }
      ProcessSchemas ();
      }

    /// <summary>
    /// GenerateResource
    /// </summary>
    /// <param name="fileName">The name of the resource file</param>
    public void GenerateResource (string fileName)
      {
      if (fileName != null)
        {
        m_rsxw = new ResXResourceWriter (fileName);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("fileName"));
        }
      ProcessSchemas ();
      // This overload owns the file it opened, so it disposes the writer here and clears the field
      // so Dispose has nothing left to do.
      m_rsxw.Dispose ();
      this.m_rsxw = null;
      }

    /// <summary>
    /// GenerateResource
    /// </summary>
    /// <param name="textWriter">A TextWriter into which to write the resource.</param>
    public void GenerateResource (TextWriter textWriter)
      {
      if (textWriter != null)
        {
        m_rsxw = new ResXResourceWriter (textWriter);
        }
      else
        {
        throw ThrowingPolicy.Apply (new ArgumentNullException ("textWriter"));
        }
      ProcessSchemas ();
      }

    /// <summary>
    /// All schemas must be gathered before post-processing so duplicate text is detected across
    /// every schema in the list, not within one.
    /// </summary>
    private void ProcessSchemas ()
      {
      // first add all resources.
      foreach (IECSchema schema in m_schemasList)
        {
        AddSchemaResources (schema);
        }
      PostProcessResources ();
      // Generate writes out everything added so far; resources added after this call are not part
      // of the output.
      m_rsxw.Generate ();
      }

    /// <summary>
    /// Keys that allow duplicates always get the text directly. If exactly one other key has the
    /// text, it also gets the text directly. If two or more do, the text is written once under a
    /// "GUID:" key and each such key holds that guid, marked not to translate.
    /// </summary>
    private void PostProcessResources ()
      {
      foreach (StringResource resource in m_resources)
        {
        foreach (ResourceKey key in resource.Keys.Where (rKey => rKey.AllowDuplicate))
          {
          m_rsxw.AddResource (new ResXDataNode (key.Key, resource.Value));
          }
        var generateGuid = resource.Keys.Where (rKey => !rKey.AllowDuplicate);
        int count = generateGuid.Count ();
        if (count == 0)
          {
          continue; // if there are no keys with "AllowDuplicate" set to false, nothing to do here.
          }
        if (1 == count)
          {
          var key = generateGuid.First ();
          m_rsxw.AddResource (new ResXDataNode (key.Key, resource.Value));
          }
        else
          {
          // The guid is derived from the text, so the same text maps to the same GUID key in every
          // run.
          Guid consistentGuid = CustomAttributeLocalizationHelper.ComputeConsistentGuid (resource.Value);
          m_rsxw.AddResource (new ResXDataNode (SchemaResourceStringFormatter.FormatGUIDLabel (consistentGuid.ToString ()), resource.Value));
          foreach (ResourceKey key in generateGuid)
            {
            ResXDataNode node = new ResXDataNode (key.Key, consistentGuid);
            node.Comment = DO_NOT_TRANSLATE;
            m_rsxw.AddResource (node);
            }
          }
        }
      }

    /// <summary>
    /// For each class, class resources come first, then its properties, then relationship
    /// constraints when the class is a relationship.
    /// </summary>
    private void AddSchemaResources (IECSchema schema)
      {
      GenerateECSchemaLevelResources (schema);
      IECRelationshipClass ecRelationshipClass;
      foreach (IECClass ecClass in schema)
        {
        GenerateECClassLevelResources (schema, ecClass);
        // The false argument is passed to the class's property enumerator; the shown code does not
        // show which properties it selects.
        var propertyEnumerator = ecClass.GetEnumerator (false);
        while (propertyEnumerator.MoveNext ())
          {
          var ecProperty = propertyEnumerator.Current;
          GenerateECPropertyLevelResources (schema, ecClass, ecProperty);
          } // end schema.properties
        ecRelationshipClass = ecClass as IECRelationshipClass;
        if (ecRelationshipClass != null)
          {
          GenerateECRelationshipConstraintsLevelResources (schema, ecRelationshipClass);
          }
        }
      }

    private void AddToResource (string key, string value, bool allowDuplicates)
      {
      // Empty or null text is never written, so such members get no key at all.
      if (string.IsNullOrEmpty (value))
        {
        return;
        }
      // When the setting is on, a hash of the text is added to the key, so a change in the source
      // text gives a different key.
      if (CustomAttributeLocalizationHelper.UseOrignalValueHashAsPartOfKey)
        {
        key = key + ":" + CustomAttributeLocalizationHelper.ComputeHash (value);
        }
      StringResource resource = m_resources.Obtain (value);
      resource.AddKey (key, allowDuplicates);
      }

    #region IECSchema
    private void GenerateECSchemaLevelResources (IECSchema schema)
      {
      AddToResource (SchemaResourceStringFormatter.FormatSchemaDescription (schema.FullName), schema.Description, LocalizationHelper.AllowDuplicateDescription (schema));
      AddToResource (SchemaResourceStringFormatter.FormatSchemaDisplayLabel (schema.FullName), schema.DisplayLabel, LocalizationHelper.AllowDuplicateLabel (schema));
      GenerateCustomAttributeContainerResources (schema, SchemaResourceStringFormatter.FormatSchema (schema.FullName));
      }
    #endregion IECSchema

    #region ECClass
    private void GenerateECClassLevelResources (IECSchema ecSchema, IECClass ecClass)
      {
      AddToResource (SchemaResourceStringFormatter.FormatClassDescription (ecSchema.FullName, ecClass.Name), ecClass.Description, LocalizationHelper.AllowDuplicateDescription (ecClass));
      AddToResource (SchemaResourceStringFormatter.FormatClassDisplayLabel (ecSchema.FullName, ecClass.Name), ecClass.DisplayLabel, LocalizationHelper.AllowDuplicateLabel (ecClass));
      GenerateCustomAttributeContainerResources (ecClass, SchemaResourceStringFormatter.FormatClass (ecSchema.FullName, ecClass.Name));
      }
    #endregion ECClass

    #region IECProperty
    private void GenerateECPropertyLevelResources (IECSchema ecSchema, IECClass ecClass, IECProperty ecProperty)
      {
      AddToResource (SchemaResourceStringFormatter.FormatPropertyDescription (ecSchema.FullName, ecClass.Name, ecProperty.Name), ecProperty.Description, LocalizationHelper.AllowDuplicateDescription (ecProperty));
      AddToResource (SchemaResourceStringFormatter.FormatPropertyDisplayLabel (ecSchema.FullName, ecClass.Name, ecProperty.Name), ecProperty.DisplayLabel, LocalizationHelper.AllowDuplicateLabel (ecProperty));
      GenerateCustomAttributeContainerResources (ecProperty, SchemaResourceStringFormatter.FormatProperty (ecSchema.FullName, ecClass.Name, ecProperty.Name));
      }
    #endregion IECProperty

    #region IECRelationshipClass
    private void GenerateECRelationshipConstraintsLevelResources (IECSchema ecSchema, IECRelationshipClass ecRelationshipClass)
      {
      AddToResource (SchemaResourceStringFormatter.FormatRelationshipClassSourceRoleLabel (ecSchema.FullName, ecRelationshipClass.Name), ecRelationshipClass.Source.RoleLabel, LocalizationHelper.AllowDuplicateLabel (ecRelationshipClass.Source));
      AddToResource (SchemaResourceStringFormatter.FormatRelationshipClassTargetRoleLabel (ecSchema.FullName, ecRelationshipClass.Name), ecRelationshipClass.Target.RoleLabel, LocalizationHelper.AllowDuplicateLabel (ecRelationshipClass.Target));
      GenerateCustomAttributeContainerResources (ecRelationshipClass, SchemaResourceStringFormatter.FormatClass (ecSchema.FullName, ecRelationshipClass.Name));
      GenerateCustomAttributeContainerResources (ecRelationshipClass.Source, SchemaResourceStringFormatter.FormatRelationshipClassSourceConstraint (ecSchema.FullName, ecRelationshipClass.Name));
      GenerateCustomAttributeContainerResources (ecRelationshipClass.Target, SchemaResourceStringFormatter.FormatRelationshipClassTargetConstraint (ecSchema.FullName, ecRelationshipClass.Name));
      }
    #endregion IECRelationshipClass

    #region CustomAttributesOnContainers

    /// <summary>
    /// Only primary custom attributes are read; a null array means there is nothing to localize.
    /// </summary>
    private void GenerateCustomAttributeContainerResources (IECCustomAttributeContainer customAttributeContainer, string containerKey)
      {
      IECInstance [ ] customAttributes = customAttributeContainer.GetPrimaryCustomAttributes ();
      if (null == customAttributes)
        {
        return;
        }

      foreach (IECInstance customAttribute in customAttributes)
        {
        AddValueContainerResources (containerKey, customAttribute);
        }
      }

    /// <summary>
    /// Recurses into struct and array values, so localizable strings nested at any depth are found.
    /// Each one is keyed by its own access string.
    /// </summary>
    private void AddValueContainerResources (string containerKey, IECValueContainer customAttribute)
      {
      foreach (IECPropertyValue propVal in customAttribute)
        {
        if (IsLocalizableStringValue (propVal))
          {
          AddToResource (SchemaResourceStringFormatter.FormatCustomAttributePropertyValue (containerKey, propVal), propVal.StringValue, LocalizationHelper.AllowDuplicateCustomAttributeValue (propVal.Property));
          }
        else if (null != propVal.ContainedValues)
          {
          AddValueContainerResources (containerKey, propVal.ContainedValues);
          }
        }
      }

    /// <summary>
    /// A value counts only when its type is string and its property carries the "Localizable"
    /// attribute.
    /// </summary>
    private static bool IsLocalizableStringValue (IECPropertyValue propVal)
      {
      return ECTypeHelper.IsString (propVal.Type)
          && propVal.Property.IsDefined (Localizable);
      }

    #endregion CustomAttributesOnContainers

    /// <summary>
    /// Dispose method - closes and Disposes the resource file.
    /// </summary>
    public void Dispose ()
      {
      // Nothing to release if no writer is open, or if the file overload already disposed it.
      if (null == m_rsxw)
        {
        return;
        }
      m_rsxw.Close ();
      m_rsxw.Dispose ();
      }

    } // end class

  }
