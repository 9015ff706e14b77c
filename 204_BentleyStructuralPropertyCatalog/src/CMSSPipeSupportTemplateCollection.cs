/*
 * Keeps pipe support templates keyed by string, with the dictionary as its only data-contract
 * member, along with a template directory string and the modified-flag handling. Templates are
 * added and read directly. CMSSPipeSupportTypeCollection uses the indexer to resolve a template ID
 * when it creates a pipe support type. SetModified tells the owner through OnModified when the
 * flag is cleared, unless notifications are locked.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class CMSSPipeSupportTemplateCollection : ISCSTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        public delegate void OnModified(int iOperation, string sID);
        OnModified OnModifiedDelegate;
        public delegate void OnBeforeRemove();
        OnBeforeRemove OnBeforeRemoveDelegate;
        private string _strTemplateDir;

        [DataMember]
        internal Dictionary<string, CMSSPipeSupportTemplate> InnerCollection = new Dictionary<string, CMSSPipeSupportTemplate>();

        public CMSSPipeSupportTemplateCollection()
        {
            // Sets the directory to an empty string, not null; the callback constructor leaves it
            // null.
            _strTemplateDir = "";
        }

        public CMSSPipeSupportTemplateCollection(string strTemplateDir)
        {
            // The callbacks stay null here, so SetModified never notifies.
            _strTemplateDir = strTemplateDir;
        }

        public Dictionary<string, CMSSPipeSupportTemplate>.ValueCollection Values
        {
            get
            {
                return this.InnerCollection.Values;
            }
        }

        public Dictionary<string, CMSSPipeSupportTemplate>.KeyCollection Keys
        {
            get
            {
                return this.InnerCollection.Keys;
            }
        }

        public void Add(string strKey, CMSSPipeSupportTemplate p)
        {
            // A duplicate key makes Dictionary.Add throw ArgumentException.
            this.InnerCollection.Add(strKey, p);
        }

        public bool ContainsKey(string strKey)
        {
            return this.InnerCollection.ContainsKey(strKey);
        }

        public CMSSPipeSupportTemplate this[string strKey]
        {
            get
            {
                // A missing ID throws KeyNotFoundException, which is what
                // CMSSPipeSupportTypeCollection.Add raises for an unknown template.
                return this.InnerCollection[strKey];
            }
        }

        public Int32 Count
        {
            get
            {
                return this.InnerCollection.Count;
            }
        }

        public CMSSPipeSupportTemplateCollection(OnModified callback1, OnBeforeRemove callback2)
        {
            // Sets only the callbacks; TemplateDir remains null until it is assigned.
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        public String TemplateDir
        {
            get { return _strTemplateDir; }
            set { _strTemplateDir = value; }
        }

        /// <summary>
        /// Test whether the category is modified or not
        /// </summary>
        /// <returns></returns>
        public bool IsModified()
        {
            return _bModified;
        }

        /// <summary>
        /// set the modified value
        /// notify owner about the modification if modified flag switches from true to false
        /// </summary>
        /// <param name="Modified">new modified value</param>
        public void SetModified(bool Modified)
        {
            // A true-to-false change while unlocked produces a callback with operation 3 and an
            // empty ID; every other transition only stores the value.
            if (!_bLockEvent && _bModified && !Modified)
            {
                if (OnModifiedDelegate != null)
                {
                    OnModifiedDelegate(3, "");
                }
            }

            _bModified = Modified;
        }

        /// <summary>
        /// Lock all children event notification
        /// used by loader to prevent infinite loop
        /// </summary>
        public void LockAllNotification()
        {
            // Lock before bulk changes whose SetModified(false) should not call back; the flag
            // itself is still updated.
            _bLockEvent = true;
        }

        /// <summary>
        /// release all children event notification
        /// used by loader to prevent infinite loop
        /// </summary>
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        
        public void Clear()
        {
            // Removes templates only; TemplateDir, the flags and the callbacks are kept.
            InnerCollection.Clear();
        }
    }
}
