using System;

using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


#pragma warning disable 1591

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class DgnInstanceChangeRecord : IDisposable
        {        
        private ChangeSetElementState m_state;
        private unsafe Bentley.DgnPlatform.DgnInstanceChangeRecord* m_nativeRecord;
        private IECClass m_changedClass;
        private IDgnECInstance m_beforeInstance;
        private IDgnECInstance m_afterInstance;
        private string m_deletedId;
        private string m_afterInstanceId;
        private DgnFile m_dgnFile;
        private Boolean m_hasPathBasedInstanceIds;
        private Boolean m_hasQualifiedPepBasedInstanceIds;
        private bool m_isValid;
        private bool m_isDisposed;
        private String m_toString;
        
        /// <summary>
        /// Replaces instance with a fresh copy read from its element when it has any calculated
        /// property, so calculated values reflect the element's current state.
        /// </summary>
        void QueryModifiedInstance(ref IDgnECInstance instance)
            {
            foreach (IECPropertyValue propVal in instance)
                {
                if (propVal is IECCalculatedPropertyValue)
                    {
                    IDgnECInstance updatedInstance = instance as IDgnECInstance;
                    if (null != updatedInstance && null != updatedInstance.Element)
                        {
                        DgnECManager mgr = DgnECManager.Manager;
                        IDgnECInstance updatedCalcInstance = DgnECManager.FindECInstanceOnElement(updatedInstance.Element, instance.ClassDefinition);
                        // If no instance of the class is found on the element, the original
                        // instance is kept.
                        if (null != updatedCalcInstance)
                            instance = updatedCalcInstance;
                        }
                    // Stops at the first calculated property whether or not the refresh succeeded.
                    break;
                    }
                }
            }

        internal unsafe DgnInstanceChangeRecord(Bentley.DgnPlatform.DgnInstanceChangeRecord* change, DgnFile file)
            {
            m_state = ChangeSetElementState.Existing;
            m_nativeRecord = change;
            m_changedClass = null;
            m_beforeInstance = null;
            m_afterInstance = null;
            m_deletedId = "";
            m_afterInstanceId = null;
            m_dgnFile = file;
            m_hasPathBasedInstanceIds = false;
            m_hasQualifiedPepBasedInstanceIds = false;
            m_isValid = true;
            m_isDisposed = false;
            m_toString = null;
            // Initialize runs last so it can overwrite any of the defaults above.
            Initialize();
            }

        /// <summary>
		/// Gets the change state of the record
		/// </summary>
		/// <value>The change state, as a Dgn EC ChangeSetElementState </value>
        public ChangeSetElementState ChangeState {get {return m_state;} }

        /// <summary>
		/// Gets the class of the changed instance
		/// </summary>
		/// <value>The ECClass of the changed instance</value>
        public IECClass ClassOfChange { get { return m_changedClass; } }

        /// <summary>
		/// Gets the Id of the instance as a string. This will only return a valid Id if the state of the change is 
        /// a Deletion.
		/// </summary>
		/// <value>Gets the id of the deleted instance</value>
        public string DeletedInstanceId { get { return m_deletedId; } }

        /// <summary>
		/// Gets the instance after the change.
		/// </summary>
        public IDgnECInstance AfterChange 
            {
            get 
                {
                SetAfterInstance();                
                return m_afterInstance;
                }            
            }

        /// <summary>
        /// Gets the Id of the instance as a string.
        /// </summary>
        public String AfterChangeInstanceId
            {
            // Returns the stored id without calling SetAfterInstance, unlike AfterChange.
            get { return m_afterInstanceId; }
            }

        #region IDisposable Members
        /// <summary>
        /// Finalizer path: clears the pointer but leaves m_isDisposed unchanged.
        /// </summary>
        unsafe void ReleaseNativeRecord()
            {
            m_nativeRecord = null;
            }

        unsafe void DisposeNativeRecord()
            {
            // The guard makes repeated Dispose calls harmless; only the pointer is cleared, the
            // native record itself is not freed here.
            if (!m_isDisposed)
                {
                m_nativeRecord = null;
                m_isDisposed = true;
                }
            }

        /// <summary>
        /// Implements the Disposable Pattern to clean up unmanaged resources held by this object and frees up memory.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
            {
            if (disposing)
                {
                DisposeNativeRecord();
                }
            else
                {
                ReleaseNativeRecord();
                }
            }

        /// <summary>
        /// Destroys the current instance of the DgnInstanceChangeRecord.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        #endregion

        public override string ToString()
            {
            // Returns the cached text, which stays null unless set after construction.
            return m_toString;
            }

        internal Boolean HasPathBasedInstanceIds { get { return m_hasPathBasedInstanceIds; } }

        internal Boolean HasQualifiedPepBasedInstanceIds { get { return m_hasQualifiedPepBasedInstanceIds; } }

        internal IDgnECInstance BeforeChange
            {
            get
                {
                // Resolved through SetBeforInstance on each read, like AfterChange.
                SetBeforInstance();                
                return m_beforeInstance;
                }            
            }

        internal Boolean IsValid { get { return m_isValid; } }
        /// <summary>
        /// Reports only whether m_afterInstance holds a value; it does not call SetAfterInstance,
        /// so it can be false before AfterChange is read.
        /// </summary>
        internal Boolean IsAfterChangeInstanceValid { get { return (null != m_afterInstance); } }
        }
    }
