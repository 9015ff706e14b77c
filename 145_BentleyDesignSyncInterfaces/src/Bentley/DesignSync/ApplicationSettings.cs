using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DesignSync.Events.ApplicationSettings;
using Bentley.DesignSync.Interfaces;
using System.Runtime.Serialization;
using System.Drawing;

namespace Bentley.DesignSync
    {
    /// <summary>
    /// Observable collection of named application settings.
    /// </summary>
    [Serializable]
    public class ApplicationSettings :
        IApplicationSettings<string, object>
        {
        #region Event Support
        /// <summary>
        /// Event raised when the value of a key is added, changed or removed.
        /// </summary>
        public event EventHandler<KeyValueChangedEventArgs<string>> KeyValueChanged;

        /// <summary>
        /// Event raised when the collection has been cleared.
        /// </summary>
        public event EventHandler CollectionCleared;
        #endregion

        #region Private Fields
        /// <summary>
        /// All settings live here; every change to this dictionary except Clear goes through a
        /// method that raises KeyValueChanged.
        /// </summary>
        private Dictionary<string, object> objectList = new Dictionary<string, object>();
        /// <summary>
        /// Extra types passed to the data contract serializer for values stored as object.
        /// </summary>
        private List<Type> knownTypeList = new List<Type>();
        private IImageService applicationImageService;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettings" /> class.
        /// </summary>
        public ApplicationSettings()
            {
            // Settings values are typed as object, so the serializer cannot infer these types;
            // registering them here lets window sizes and positions round-trip through Serialize
            // and Deserialize.
            knownTypeList.Add(typeof(Size));
            knownTypeList.Add(typeof(Point));
            }

        #region Public Methods

        /// <summary>
        /// Gets a list of types which are considered known general use settings.
        /// </summary>
        /// <value>The known types.</value>
        public virtual IList<Type> KnownTypes
            {
            get
                {
                // The live list is returned, so callers may add further types; additions affect
                // every later Serialize and Deserialize on this instance.
                return knownTypeList;
                }
            }

        /// <summary>
        /// Replaces all Settings with those given in the specified <paramref name="appSettings" /> collection.
        /// </summary>
        /// <param name="appSettings">The <see cref="IApplicationSettings{Key,Value}" /> containing the replacement settings.  Cannot be <c>null</c>.</param>
        public virtual void ReplaceAll(IApplicationSettings<string, object> appSettings)
            {
            // Clear runs before the source is read, so if appSettings is null the enumeration
            // throws only after the settings are already empty and CollectionCleared has been
            // sent.
            Clear();

            // The indexer is used instead of Add so that each copied key raises KeyValueChanged
            // and a duplicate key overwrites instead of throwing.
            foreach (KeyValuePair<string, object> pair in appSettings)
              this[pair.Key] = pair.Value;
            }

        /// <summary>
        /// Replaces all Settings with those read from the specified <paramref name="stream" />.
        /// </summary>
        /// <param name="stream"><see cref="System.IO.Stream" /> containing serialized settings to be read.  Cannot be <c>null</c>.</param>
        public virtual void ReplaceAll(System.IO.Stream stream)
            {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // ReadObject throws on malformed input before Clear runs, so a failed read leaves the
            // current settings untouched; the cast throws if the root is not an
            // IApplicationSettings.
            IApplicationSettings<string, object> settings = (IApplicationSettings<string, object>)Deserialize(stream);

            // A null result keeps the existing settings rather than emptying them; only a
            // successful read replaces anything.
            if (settings == null)
                return;

            // Clear raises CollectionCleared once, and the loop then raises one KeyValueChanged
            // per restored key, so listeners see a full rebuild rather than a diff.
            Clear();

            foreach (KeyValuePair<string, object> pair in settings)
                this[pair.Key] = pair.Value;
            }
        #endregion

        #region IDictionary Implementation
        /// <summary>
        /// Adds an element with the provided key and value to the System.Collections.Generic.IDictionary`2.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        public virtual void Add(string key, object value)
            {
            // Throws ArgumentException for a duplicate key before the event is raised, so no
            // notification is sent for a failed add.
            objectList.Add(key, value);
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
            }

        /// <summary>
        /// Determines whether the System.Collections.Generic.IDictionary`2 contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the System.Collections.Generic.IDictionary`2.</param>
        /// <returns>True if the System.Collections.Generic.IDictionary`2 contains an element with the key; otherwise, false.</returns>
        public virtual bool ContainsKey(string key)
            {
            return objectList.ContainsKey(key);
            }

        /// <summary>
        /// Gets an ICollection containing the keys of the System.Collections.Generic.IDictionary`2.
        /// </summary>
        /// <value>For each supported type in a System.Collections.Generic.IDictionary`2, the Keys property contains the keys in the dictionary.</value>
        public virtual ICollection<string> Keys
            {
            // Returns the live key collection of the inner dictionary, so it reflects later
            // changes, and changing the settings while enumerating it throws.
            get { return objectList.Keys; }
            }

        /// <summary>
        /// Removes the element with the specified key from the System.Collections.Generic.IDictionary`2.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns>Returns true upon successful removal; otherwise, false.</returns>
        public virtual bool Remove(string key)
            {
            bool success = objectList.Remove(key);
            // The event is raised even when the key was absent and nothing was removed, so
            // listeners must not assume the key existed.
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
            return success;
            }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When the method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter.</param>
        /// <returns>True if the object that implements System.Collections.Generic.IDictionary`2 contains an element with the specified key; otherwise, false.</returns>
        public virtual bool TryGetValue(string key, out object value)
            {
            return objectList.TryGetValue(key, out value);
            }

        /// <summary>
        /// Gets an ICollection containing the values in the System.Collections.Generic.IDictionary`2.
        /// </summary>
        /// <value>For each supported type in a System.Collections.Generic.IDictionary`2, the Values property contains the values in the dictionary.</value>
        public virtual ICollection<object> Values
            {
            // Returns the live value collection, with the same enumeration rules as Keys.
            get { return objectList.Values; }
            }

        /// <summary>
        /// Gets or sets the element with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <returns>The element with the specified key.</returns>
        public virtual object this[string key]
            {
            // Throws KeyNotFoundException for a missing key; use TryGetValue when the key may be
            // absent.
            get { return objectList[key]; }
            set
                {
                // Adds the key when it is absent and overwrites it when present; both cases raise
                // the same event, so listeners cannot tell an add from a change.
                objectList[key] = value;
                OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
                }
            }

        #endregion

        #region ICollection<KeyValuePair<string,object>> Support
        /// <summary>
        /// Adds an element with the provided key and value to the System.Collections.Generic.IDictionary`2.
        /// </summary>
        /// <param name="keyValuePair">The <see cref="KeyValuePair{K,V}" /> with a key of <see cref="System.String" /> and value of <see cref="System.Object" /> object element to add.</param>
        public virtual void Add(KeyValuePair<string, object> keyValuePair)
            {
            ((ICollection<KeyValuePair<string, object>>)this.objectList).Add(keyValuePair);
            // Raised only after the inner add succeeds; a duplicate key throws first.
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(keyValuePair.Key));
            }

        /// <summary>
        /// Raises the CollectionCleared event
        /// </summary>
        /// <param name="args">A <see cref="System.EventArgs" /> object that contains the event data.</param>
        protected virtual void OnCollectionCleared(EventArgs args)
            {
            // The null check covers the case where no handler is attached; with no subscribers the
            // event is silently skipped.
            if (this.CollectionCleared != null)
                {
                // The args parameter is ignored and EventArgs.Empty is always sent.
                this.CollectionCleared(this, EventArgs.Empty);
                }
            }

        /// <summary>
        /// Removes all items from the <see cref="ICollection{T}" />.
        /// </summary>
        public virtual void Clear()
            {
            this.objectList.Clear();
            // Clear sends CollectionCleared and no per-key KeyValueChanged events, so listeners
            // that track single keys must also handle this event.
            OnCollectionCleared(EventArgs.Empty);
            }

        /// <summary>
        /// Determines whether the <see cref="ICollection{T}" /> contains a specific value.
        /// </summary>
        /// <param name="keyValuePair">The <see cref="KeyValuePair{K,V}" /> with a key of <see cref="System.String" /> and value of <see cref="System.Object" /> object object to locate in the <see cref="ICollection{T}" />.</param>
        /// <returns><c>true</c> if <paramref name="keyValuePair" /> is found in the <see cref="ICollection{T}" />; otherwise, <c>false</c>.</returns>
        public virtual bool Contains(KeyValuePair<string, object> keyValuePair)
            {
            // Matches both key and value, using the default equality of the stored value.
            return ((ICollection<KeyValuePair<string, object>>)this.objectList).Contains(keyValuePair);
            }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public virtual void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
            {
            ((ICollection<KeyValuePair<string, object>>)this.objectList).CopyTo(array, arrayIndex);
            }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="ICollection{T}" />.
        /// </summary>
        public virtual int Count
            {
            get { return this.objectList.Count; }
            }

        /// <summary>
        /// Gets a value indicating whether the <see cref="ICollection{T}" /> is read-only.
        /// </summary>
        /// <returns><c>true</c> if the <see cref="ICollection{T}" /> is read-only; otherwise, <c>false</c>.</returns>
        public virtual bool IsReadOnly
            {
            // The inner dictionary is never read-only, so this is always false.
            get { return ((ICollection<KeyValuePair<string, object>>)this.objectList).IsReadOnly; }
            }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="ICollection{T}" />.
        /// </summary>
        /// <param name="keyValuePair">The <see cref="KeyValuePair{K,V}" /> with a key of <see cref="System.String" /> and value of <see cref="System.Object" /> object object to remove from the <see cref="ICollection{T}" />.</param>
        /// <returns><c>true</c> if item was successfully removed from the <see cref="ICollection{T}" />; otherwise, <c>false</c>. This method also returns <c>false</c> if <paramref name="keyValuePair" /> is not found in the original <see cref="ICollection{T}" />.</returns>
        public virtual bool Remove(KeyValuePair<string, object> keyValuePair)
            {
            bool success = ((ICollection<KeyValuePair<string, object>>)this.objectList).Remove(keyValuePair);
            // As with Remove by key, the event fires whether or not the pair was found and
            // removed.
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(keyValuePair.Key));
            return success;
            }
        #endregion

        #region IEnumerable<KeyValuePair<string, object>> Memebers

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            // Shares the inner dictionary enumerator, so the same rule applies: no changes while
            // iterating.
            return objectList.GetEnumerator();
            }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IDictionaryEnumerator"/> for the <see cref="T:System.Collections.IDictionary"/>.</returns>
        public virtual System.Collections.IDictionaryEnumerator GetEnumerator()
            {
            // Enumeration runs directly over the inner dictionary; any add, set, remove or clear
            // during a foreach throws InvalidOperationException.
            return objectList.GetEnumerator();
            }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
            {
            // ReplaceAll enumerates its source through this enumerator, so passing this same
            // instance to ReplaceAll would enumerate it after Clear has emptied it.
            return objectList.GetEnumerator();
            }
        #endregion

        #region Protected/Private methods
        private void SendKeyValueChanged(object sender, KeyValueChangedEventArgs<string> args)
            {
            // With no subscribers the event is not raised.
            if (KeyValueChanged != null)
                KeyValueChanged(sender, args);
            }

        /// <summary>
        /// Send the KeyValueChanged event with the specified key name.
        /// </summary>
        protected virtual void OnKeyValueChanged(KeyValueChangedEventArgs<string> args)
            {
            // The sender is always this instance; subclasses overriding this method can add work
            // before or after the event.
            SendKeyValueChanged(this, args);
            }

        /// <summary>
        /// Deserializes the Settings using the specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/>.  Cannot be <c>null</c>.</param>
        /// <returns>If successful, returns the <see cref="IApplicationSettings{Key,Value}"/> which was read from the <paramref name="stream"/>;
        /// otherwise <c>null</c> is returned.</returns>
        public virtual object Deserialize(System.IO.Stream stream)
            {
            // The serializer is built with KnownTypes so that Size and Point values stored as
            // object can be read back; any other non-primitive value type must be added to
            // KnownTypes before Deserialize or Serialize is called.
            DataContractSerializer serializer = new DataContractSerializer(typeof(ApplicationSettings), KnownTypes);
            if (serializer != null)
                return serializer.ReadObject(stream);
            else
                return null;
            }

        /// <summary>
        /// Serializes to a <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/>. Cannot be <c>null</c>.</param>
        public virtual void Serialize(System.IO.Stream stream)
            {
            // Must use the same root type and known types as Deserialize, or a saved stream cannot
            // be read back.
            DataContractSerializer serializer = new DataContractSerializer(typeof(ApplicationSettings), KnownTypes);
            if (serializer != null)
                serializer.WriteObject(stream, this);
            }
        #endregion

        /// <summary>
        /// Gets or sets the Application Image Service provider.
        /// </summary>
        /// <value>The Application Image Service provider.</value>
        public virtual IImageService ImageService
            {
            // The image service is not touched by Clear or ReplaceAll and raises no change event
            // when set.
            get { return applicationImageService; }
            set { applicationImageService = value; }
            }
        }
    }
