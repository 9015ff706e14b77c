using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DesignSync.Events.ApplicationSettings;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Interface for sharing application settings such that hosted applications can retrieve settings, and components can raise events when settings are changed
   /// </summary>
   public interface IApplicationSettings<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
      {
      #region IDictionary methods

      /// <summary>
      /// Performs the same function as the Add method. Some implementations might update a value if the key already exists.
      /// </summary>
      void Add(KeyValuePair<TKey, TValue> keyValuePair);

      /// <summary>
      /// Adds the specified key and value to the dictionary. If an entry with the same key already exists then an ArgumentException is thrown.
      /// </summary>
      /// <param name="key">Key for the entry to add</param>
      /// <param name="value">Value for the entry to add</param>
      void Add(TKey key, TValue value);

      /// <summary>
      /// Removes all data from the application settings.
      /// </summary>
      void Clear();

      /// <summary>
      /// Determines whether the application settings contains the specified key and value pair.
      /// </summary>
      /// <returns>True if the key and value are in the collection; otherwise, false</returns>
      bool Contains(KeyValuePair<TKey, TValue> keyValuePair);

      /// <summary>
      /// Determines whether the application settings contains an element with the specified key.
      /// </summary>
      /// <param name="key">Key for the entry to check for</param>
      /// <returns>True if the key is in the collection; otherwise, false</returns>
      bool ContainsKey(TKey key);

      /// <summary>
      /// Not supported
      /// </summary>
      void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex);

      /// <summary>
      /// Returns the number of app settings keys.
      /// </summary>
      int Count { get; }

      /// <summary>
      /// Returns an IDictionaryEnumerator that can iterate through the settings.
      /// </summary>
      System.Collections.IDictionaryEnumerator GetEnumerator();

      /// <summary>
      /// Returns a flag indicating this dictionary is not read only.
      /// </summary>
      bool IsReadOnly { get; }

      /// <summary>
      /// Returns the current app settings keys.
      /// </summary>
      ICollection<TKey> Keys { get; }
      #endregion

      #region Events

      /// <summary>
      /// Raised when a setting's key's value has changed
      /// </summary>
      event EventHandler<KeyValueChangedEventArgs<TKey>> KeyValueChanged;

      /// <summary>
      /// Raised when the collection is cleared
      /// </summary>
      event EventHandler CollectionCleared;

      #endregion

      #region Supported Types

      /// <summary>
      /// Return a list of known supported Types for serialization
      /// </summary>
      IList<Type> KnownTypes { get; }

      #endregion

      /// <summary>
      /// Removes an element with the specified key value pair from the application settings.
      /// </summary>
      /// <returns>True if the specified key value pair is found and removed; otherwise, false.</returns>
      bool Remove(KeyValuePair<TKey, TValue> keyValuePair);

      /// <summary>
      /// Removes the value with the specified key from the application settings.
      /// </summary>
      /// <param name="key">Key for the element to be removed</param>
      /// <returns>True if the key is in the collection and the element is removed; False if the key is not in the collection</returns>
      bool Remove(TKey key);

      /// <summary>
      /// Replace all application settings with the passed application settings.
      /// </summary>
      /// <param name="appSettings">Application settings to replace this instance's settings with</param>
      /// <remarks>This method will not raise any events so client instance should call the Load method to update app settings memory.</remarks>
      void ReplaceAll(IApplicationSettings<TKey, TValue> appSettings);

      /// <summary>
      /// Replace all application settings with the settings contained in the supplied stream.
      /// </summary>
      /// <param name="stream">Stream that has stored application settings</param>
      /// <remarks>This method will not raise any events so client instance should call the Load method to update app settings memory.</remarks>
      void ReplaceAll(Stream stream);

      /// <summary>
      /// Gets or sets the element with the specified key.
      /// </summary>
      /// <param name="key">Key for the element</param>
      /// <returns>The element with the specified key</returns>
      TValue this[TKey key] { get; set; }

      /// <summary>
      /// Gets the value associated with the specified key.
      /// </summary>
      /// <param name="key">Key for the element</param>
      /// <param name="value">The value to be retrieved</param>
      /// <returns>True if the object that implements application settings contains an element with the given key; otherwise, false.</returns>
      bool TryGetValue(TKey key, out TValue value);

      /// <summary>
      /// Returns the current application settings values.
      /// </summary>
      ICollection<TValue> Values { get; }

      /// <summary>
      /// Deserialize the supplied Stream into the current implementation's Application Settings collection
      /// </summary>
      /// <param name="stream">Stream of settings to deserialize</param>
      object Deserialize(Stream stream);

      /// <summary>
      /// Serialize the implementing class's application settings to the supplied stream
      /// </summary>
      /// <param name="stream">Stream to write the serialized settings to</param>
      void Serialize(Stream stream);

      /// <summary>
      /// Gets or sets image service
      /// </summary>
      IImageService ImageService { get; set; }
      }

   }
