/*
 * Stores antenna templates by string key in a dictionary, which is the only part written by data
 * contract serialization. Templates are added either under a caller's key or through Add(name),
 * which builds a new template named after its key. A modified flag and two optional callbacks
 * given to the second constructor track changes. SetModified raises the OnModified callback, and
 * LockAllNotification and UnLockAllNotification turn that callback off and on.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{   
    /// <summary>
    /// After deserialization only InnerCollection is restored, so the modified flag, the lock, the
    /// callbacks and TemplateDir fall back to their defaults.
    /// </summary>
    [DataContractAttribute]
    public class CMSSAntennaTemplateCollection : ISCSTrackable
    {
        public CMSSAntennaTemplateCollection()
        {
        }
        #region misc

        public Dictionary<string, CMSSAntennaTemplate>.ValueCollection Values
        {
            get { return InnerCollection.Values; }
        }

        public Dictionary<string, CMSSAntennaTemplate>.KeyCollection Keys
        {
            get { return InnerCollection.Keys;}
        }

        public void Add(string strKey, CMSSAntennaTemplate p)
        {
            // Dictionary.Add throws ArgumentException when the key is already present and
            // ArgumentNullException when it is null, so check ContainsKey first or use Add(name).
            InnerCollection.Add(strKey, p);
        }


        public bool ContainsKey(string strKey)
        {
            return InnerCollection.ContainsKey(strKey);
        }

        public CMSSAntennaTemplate this[string strKey]
        {
            // Throws KeyNotFoundException when the key is missing; TryGetValue gives false and a
            // null template instead.
            get { return InnerCollection[strKey]; }
        }

        public bool TryGetValue(string strKey, out CMSSAntennaTemplate template) 
        {
            return InnerCollection.TryGetValue(strKey, out template);
        }

        public int Count
        {
            get { return InnerCollection.Count; }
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

        [DataMember]
        internal Dictionary<string, CMSSAntennaTemplate> InnerCollection = new Dictionary<string, CMSSAntennaTemplate>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor with event delegates to be called when the object is changed
        /// </summary>
        public CMSSAntennaTemplateCollection(OnModified callback1,
                                        OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// The new template gets the key as both its ID and DisplayName, with an empty property
        /// collection and the Antenna category. A name that is already present returns null rather
        /// than throwing, so callers must check the result.
        /// </summary>
        public CMSSAntennaTemplate Add(string name)
        {
            if (ContainsKey(name))
            {
                return null;
            }

            CMSSAntennaTemplate type = new CMSSAntennaTemplate(name);
            Add(name, type);

            return type;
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
            // The callback fires only when the flag goes from true to false, notifications are
            // unlocked and a delegate is set, and it is passed operation 3 and an empty ID. The
            // flag is updated even while notifications are locked.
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
            // Only removes entries; the modified flag, the lock and TemplateDir are left as they
            // are and no callback is raised.
            InnerCollection.Clear();
        }

        public void LockAllNotification()
        {
            // Blocks only the SetModified callback; IsModified still reports each change.
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        #endregion
    }
}
