/*
 * Stores metal deck templates by string key in a dictionary, which is the only part written by
 * data contract serialization. It also keeps a template directory path and a modified flag. The
 * flag and an optional OnModified callback, given to the callback constructor, work together:
 * SetModified raises the callback, and LockAllNotification and UnLockAllNotification turn it off
 * and on. Lookups are passed straight to the dictionary, so its exceptions on missing or duplicate
 * keys reach the caller.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{   
    [DataContractAttribute]
    public class CMSSMetalDeckTemplateCollection : ISCSTrackable
    {
        /// <summary>
        /// Sets TemplateDir to an empty string, while the callback constructor leaves it at the
        /// field default of null.
        /// </summary>
        public CMSSMetalDeckTemplateCollection()
        {
            _strTemplateDir = "";
        }
        public CMSSMetalDeckTemplateCollection(string strTemplateDir)
        {
            _strTemplateDir = strTemplateDir;
        }

        #region misc

        public Dictionary<string, CMSSMetalDeckTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        public Dictionary<string, CMSSMetalDeckTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys;}
        }

        public void Add(string strKey, CMSSMetalDeckTemplate p)
        {
            // Throws ArgumentException for a key already present and ArgumentNullException for a
            // null key.
            InnerCollection.Add(strKey, p);
        }


        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        public CMSSMetalDeckTemplate this[string strKey]
        {
            // Throws KeyNotFoundException for a missing key; TryGetValue returns false and null
            // instead.
            get { return InnerCollection[strKey]; }
        }

        public int Count
        {
            get { return InnerCollection.Count; }
        }

        public bool TryGetValue(string strKey, out CMSSMetalDeckTemplate template) 
        {
            return InnerCollection.TryGetValue(strKey, out template);
        }
        #endregion
       
        #region Local Variables
        
        bool _bModified = false;
        bool _bLockEvent = false;
        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate = null;

        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate = null;
      

        /// <summary>
        /// This contains catalog tree view path for templates
        /// template may have sub branches
        /// e.g. templates/Primitives
        /// </summary>

        string _strTemplateDir = null;

        /// <summary>
        /// The only serialized member, so the directory, the flag, the lock and the callbacks are
        /// not restored on deserialization.
        /// </summary>
        [DataMember]
        internal Dictionary<string, CMSSMetalDeckTemplate> InnerCollection = new Dictionary<string, CMSSMetalDeckTemplate>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor with event delegates to be called when the object is changed
        /// </summary>
        public CMSSMetalDeckTemplateCollection(OnModified callback1,
                                        OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        #endregion

        #region Properties

        public string TemplateDir
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        #endregion

        #region ICMSSTrackable Members

        public bool IsModified()
        {
            return _bModified;
        }
        public void SetModified(bool Modified)
        {
            // The callback is raised with operation 3 and an empty ID only when the flag goes from
            // true to false, notifications are unlocked and a delegate exists. The flag itself
            // always takes the new value.
            if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null)
            {
                OnModifiedDelegate(3, "");
            }
            _bModified = Modified;
        }
        #endregion

        #region ICMSSTrackable Members


        public void Clear()
        {
            // Removes entries only; the flag, the lock and TemplateDir stay the same and no
            // callback fires.
            InnerCollection.Clear();
        }

        public void LockAllNotification()
        {
            // Suppresses only the SetModified callback; the modified flag still changes.
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion
    }
}
