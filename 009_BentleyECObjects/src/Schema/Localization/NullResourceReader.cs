/*
 * An IResourceReader that yields no entries: its dictionary is created empty and nothing in the
 * class adds to it, so both enumerators return nothing, and Close and Dispose release nothing.
 */
#pragma warning disable 1591 // disable warning of no xml file.
using System;
using System.Collections;
using System.Resources;
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema.Localization
  {
  class NullResourceReader : IResourceReader
    {
    public NullResourceReader ()
      {
      m_dictionary = new Dictionary<string,string>();
      }

    public void Close ()
      {
      }
    public IDictionaryEnumerator GetEnumerator ()
      {
      // The boxed Dictionary enumerator implements IDictionaryEnumerator, so this cast succeeds.
      return (IDictionaryEnumerator) m_dictionary.GetEnumerator();
      }
    IEnumerator IEnumerable.GetEnumerator ()
      {
      return m_dictionary.GetEnumerator();
      }
    public void Dispose ()
      {
      GC.SuppressFinalize (this);
      }
    #region Private members
    Dictionary<string, string> m_dictionary;
    #endregion
    }
  }
