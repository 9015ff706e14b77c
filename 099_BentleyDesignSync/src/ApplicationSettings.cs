/*
 * Wraps a string-keyed Dictionary of arbitrary objects as an application settings store that tells
 * listeners about each change. Every per-key mutator edits the private dictionary first and then
 * raises KeyValueChanged with the affected key, while Clear raises CollectionCleared instead.
 * ReplaceAll empties the store and re-adds each entry through the indexer, so listeners see one
 * clear followed by one change per key. Serialize and Deserialize both use a
 * DataContractSerializer built over KnownTypes. ReplaceAll(Stream) reads a whole settings object
 * that way before copying its entries in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;

using Bentley.DesignSync.Events.ApplicationSettings;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync
{
    [Serializable]
    public class ApplicationSettings :IDictionary<string, object>, IApplicationSettings<string, object>
    {
        // Data related to listeners

        /// <summary>
        /// Raised when the value stored under a key changes.
        /// </summary>
        public event EventHandler<KeyValueChangedEventArgs<string>> KeyValueChanged;

        /// <summary>
        /// Raised when the collection is cleared.
        /// </summary>
        public event EventHandler CollectionCleared;

        /// <summary>
        /// Backing store for all entries. Writing to it directly bypasses the change events, so
        /// each member that modifies it raises them afterwards.
        /// </summary>
        private Dictionary<string, object> objectList = new Dictionary<string, object>();
        /// <summary>
        /// Extra types the DataContractSerializer must be told about so it can read or write values
        /// stored as object.
        /// </summary>
        List<Type> knownTypeList = new List<Type>();

        public ApplicationSettings()
            : base()
        {
            // Size and Point are registered up front so the serializer accepts settings that hold
            // these structs.
            knownTypeList.Add(typeof(System.Drawing.Size));
            knownTypeList.Add(typeof(System.Drawing.Point));
        }


        #region IApplicationSettings<string, object> Members

        public virtual IList<Type> KnownTypes
        {
            // Returns the live list, so types a caller adds before Serialize or Deserialize are
            // passed on to the serializer.
            get { return this.knownTypeList; }
        }

        public virtual void ReplaceAll(IApplicationSettings<string, object> appSettings)
        {
            // Clearing first raises CollectionCleared, and each copied entry then raises
            // KeyValueChanged through the indexer setter.
            this.Clear();

            foreach (var entry in appSettings)
            {
                this[entry.Key] = entry.Value;
            }
        }

        public virtual void ReplaceAll(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Deserialization runs before Clear, so an exception from a malformed stream or a
            // failed cast leaves the current entries untouched.
            IApplicationSettings<string, object> setting = (IApplicationSettings<string, object>)this.Deserialize(stream);

            // A null result is treated as nothing to load, and the existing entries are kept.
            if (setting == null)
            {
                return;
            }

            this.Clear();

            foreach (var entry in setting)
            {
                this[entry.Key] = entry.Value;
            }
        }
        #endregion

        #region IDictionary<string, object> Members

        public virtual void Add(string key, object value)
        {
            // Dictionary.Add throws on a duplicate or null key, and in that case no event is
            // raised.
            this.objectList.Add(key, value);
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
        }

        public virtual bool ContainsKey(string key)
        {
            return this.objectList.ContainsKey(key);
        }

        public virtual ICollection<string> Keys
        {
            get { return this.objectList.Keys; }
        }

        public virtual bool Remove(string key)
        {
            // KeyValueChanged is raised whether or not the key existed; the return value tells
            // callers which case occurred.
            bool removeResult = this.objectList.Remove(key);
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
            return removeResult;
        }

        public virtual bool TryGetValue(string key, out object value)
        {
            return this.objectList.TryGetValue(key, out value);
        }

        public virtual ICollection<object> Values
        {
            get { return this.objectList.Values; }
        }

        public virtual object this[string key]
        {
            get
            {
                return this.objectList[key];
            }
            set
            {
                // The setter adds or overwrites, so both cases raise the same KeyValueChanged
                // event.
                this.objectList[key] = value;
                OnKeyValueChanged(new KeyValueChangedEventArgs<string>(key));
            }
        }
        #endregion

        #region ICollection<KeyValuePair<string, object>> Members

        public virtual void Add(KeyValuePair<string, object> keyValuePair)
        {
            ((ICollection<KeyValuePair<string, object>>)this.objectList).Add(keyValuePair);
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(keyValuePair.Key));
        }

        protected virtual void OnCollectionCleared(EventArgs args)
        {
            // With no subscribers the event field is null, and this check avoids a
            // NullReferenceException.
            if (CollectionCleared == null)
            {
                return;
            }
            CollectionCleared(this, EventArgs.Empty);
        }
        public virtual void Clear()
        {
            this.objectList.Clear();
            OnCollectionCleared(EventArgs.Empty);
        }

        public virtual bool Contains(KeyValuePair<string, object> keyValuePair)
        {
            return ((ICollection<KeyValuePair<string, object>>)this.objectList).Contains(keyValuePair);
        }

        public virtual void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, object>>)this.objectList).CopyTo(array, arrayIndex);
        }

        public virtual int Count
        {
            get { return this.objectList.Count; }
        }

        public virtual bool IsReadOnly
        {
            get { return ((ICollection<KeyValuePair<string, object>>)this.objectList).IsReadOnly; }
        }

        public virtual bool Remove(KeyValuePair<string, object> keyValuePair)
        {
            bool returnValue = ((ICollection<KeyValuePair<string, object>>)this.objectList).Remove(keyValuePair);
            OnKeyValueChanged(new KeyValueChangedEventArgs<string>(keyValuePair.Key));
            return returnValue;
        }
        #endregion

        #region IEnumerable<KeyValuePair<string, object>> Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Dictionary's enumerator struct implements IDictionaryEnumerator and the generic
            // enumerator, so these casts box it and succeed.
            return (IEnumerator)this.objectList.GetEnumerator();
        }

        public virtual IDictionaryEnumerator GetEnumerator()
        {
            return (IDictionaryEnumerator)this.objectList.GetEnumerator();
        }

        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return (IEnumerator<KeyValuePair<string, object>>)this.objectList.GetEnumerator();
        }
        #endregion

        // *** Event Related Code ***
        private void SendKeyValueChanged(object sender, KeyValueChangedEventArgs<string> args)
        {
            if (KeyValueChanged == null)
            {
                return;
            }
            KeyValueChanged(sender, args);
        }
        /// <summary>
        /// Every per-key mutator routes through here, so a derived class can override this method
        /// to intercept or suppress all those notifications.
        /// </summary>
        protected virtual void OnKeyValueChanged(KeyValueChangedEventArgs<string> args)
        {
            SendKeyValueChanged(this, args);
        }

        public virtual object Deserialize(Stream stream)
        {
            // The serializer's root type is ApplicationSettings, so the stream must hold that
            // type, and the result is cast back to it.
            DataContractSerializer Serializer = new DataContractSerializer(typeof(Bentley.DesignSync.ApplicationSettings), KnownTypes);
            if (Serializer != null)
            {
                ApplicationSettings returnSetting = (ApplicationSettings)Serializer.ReadObject(stream); ;
                return returnSetting;
            }
            return null;
        }

        public virtual void Serialize(Stream stream)
        {
            DataContractSerializer Serializer = new DataContractSerializer(typeof(Bentley.DesignSync.ApplicationSettings), KnownTypes);
            if (Serializer != null)
            {
                // Writes this whole object using the same root type and known types that
                // Deserialize reads with.
                Serializer.WriteObject(stream, this);
            }
        }

        #region ImageService
        IImageService applicationImageService;
        public virtual IImageService ImageService
        {
            get
            {
                return applicationImageService;
            }
            set
            {
                this.applicationImageService = value;
            }
        }
        #endregion
    }
}
