/*
 * Groups resource keys by the string they map to. StringResourceDictionary indexes each
 * StringResource by its Value, and Obtain returns the existing entry for a string or adds a new
 * one. Callers can then attach every key sharing that text through AddKey, each key carrying its
 * own duplicate flag.
 */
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

  internal class StringResourceDictionary : System.Collections.ObjectModel.KeyedCollection<string, StringResource>
    {
    /// <summary>
    /// Keying on Value means two entries with the same text cannot both be added, since Add would
    /// throw; Obtain checks Contains first to avoid that.
    /// </summary>
    protected override string GetKeyForItem (StringResource item)
      {
      return item.Value;
      }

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
  }
