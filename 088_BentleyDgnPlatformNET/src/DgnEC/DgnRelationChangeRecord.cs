using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence;

using Bentley.DgnPlatform.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    #pragma warning disable 1591
    public partial class DgnRelationChangeRecord : IDisposable
        {        
        private ChangeSetElementState m_state;
        private unsafe Bentley.DgnPlatform.DgnRelationChangeRecord* m_nativeRecord;
        private IECRelationshipClass m_changedClass;
        private IDgnECRelationshipInstance m_beforeInstance;
        private IDgnECRelationshipInstance m_afterInstance;
        private RelationshipInfo m_beforeInfo;
        private RelationshipInfo m_afterInfo;
        private List<DgnFile> m_files;
        private bool m_isValid;
        private bool m_isDisposed;
        private String m_toString;
        
        /// <summary>
        /// files is stored by reference, not copied, so later changes the caller makes to the list
        /// are seen by this record.
        /// </summary>
        internal unsafe DgnRelationChangeRecord(Bentley.DgnPlatform.DgnRelationChangeRecord* change, List<DgnFile> files)
            {
            m_state = ChangeSetElementState.Existing;
            m_nativeRecord = change;
            m_changedClass = null;
            m_beforeInstance = null;
            m_afterInstance = null;
            m_files = files;
            m_isValid = true;
            m_isDisposed = false;
            m_toString = null;
            // Initialize runs after the defaults so it can overwrite them; m_beforeInfo and
            // m_afterInfo are not set here and keep their default values unless Initialize assigns
            // them.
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
        public IECRelationshipClass ClassOfChange { get { return m_changedClass; } }
        
        /// <summary>
		/// Gets the instance before the change.
		/// </summary>
        public IDgnECRelationshipInstance BeforeChange
            {
            get
                {
                // Before and after relationship instances are resolved on each read, through
                // SetBeforInstance and SetAfterInstance.
                SetBeforInstance();                
                return m_beforeInstance;
                }            
            }

        /// <summary>
        /// Gets the instance after the change.
        /// </summary>
		public IDgnECRelationshipInstance AfterChange
            {
            get
                {
                SetAfterInstance();                
                return m_afterInstance;
                }            
            }

        /// <summary>
        /// Gets information on the ECRelationship before the change.
        /// </summary>
        public RelationshipInfo BeforeChangeRelationInfo { get { return m_beforeInfo; }}

        /// <summary>
        /// Gets information on the ECRelationship after the change.
        /// </summary>
        public RelationshipInfo AfterChangeRelationInfo { get { return m_afterInfo; }}

        #region IDisposable Members
        /// <summary>
        /// Finalizer path: clears the pointer without marking the record disposed.
        /// </summary>
        unsafe void ReleaseNativeRecord()
            {
            m_nativeRecord = null;
            }
       
        unsafe void DisposeNativeRecord()
            {
            // Repeated Dispose calls are harmless; only the pointer is cleared, the native record
            // is not freed here.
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
        /// Destroys the current instance of the DgnRelationChangeRecord.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        #endregion

        
        public override string ToString()
            {
            // Null unless set after the constructor.
            return m_toString;
            }
        internal Boolean IsValid {get { return m_isValid;}}
        }
    #pragma warning restore 1591
    }
