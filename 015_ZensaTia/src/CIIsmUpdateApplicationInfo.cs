namespace ZensaTia {
    using ZensaTia;
    using WellaNor;
    
    
    /// <summary>
    /// <p><para>
    /// Contains information and notification for an Update call.  For examples of
    /// Update calls, see Model::Update.
    /// </para></p>
    /// 
    /// The IsmUpdateApplication is available after most Model::Update methods.  Calls to Model::RunModelProcess
    /// always have IsmUpdateApplication available after except in cases where the function throws
    /// an exception without changing the model.
    /// 
    /// To see notifications for specific calls to Model::Update or Model::UpdateFile, use
    /// Model::AddNotifier before that call.
    /// 
    /// See information on how to use notifiers at Model::AddNotifier.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmUpdateApplicationInfo : ITypeCast, IIsmUpdateApplicationInfo {
        
        /// <summary>
        /// The wrapped library update result; all members forward to it.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo mIIsmUpdateApplicationInfo;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CIIsmUpdateApplicationInfo(Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo IIsmUpdateApplicationInfo) {
            this.mIIsmUpdateApplicationInfo = IIsmUpdateApplicationInfo;
        }
        
        IIsmModel IIsmUpdateApplicationInfo.OriginalModel {
            get {
                // The original model may be absent, in which case null is returned rather than a
                // wrapper.
                if ((this.mIIsmUpdateApplicationInfo.OriginalModel == null)) {
                    return null;
                }
                else {
                    return new CIIsmModel(this.mIIsmUpdateApplicationInfo.OriginalModel);
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// The object imported as a result of the call.  This object (and the model it is defined
        /// in) are logically copied.  If this object is destructively modified, neither the
        /// UpdatedModel nor the OriginalModel are affected.
        /// </para></p>
        /// </summary>
        IIsmModel IIsmUpdateApplicationInfo.UpdatedModel {
            get {
                if ((this.mIIsmUpdateApplicationInfo.UpdatedModel == null)) {
                    return null;
                }
                else {
                    // A fresh CIIsmModel is made on every read; wrappers from separate reads are
                    // not the same reference.
                    return new CIIsmModel(this.mIIsmUpdateApplicationInfo.UpdatedModel);
                }
            }
        }
        
        IList_IIsmObject_ IIsmUpdateApplicationInfo.AddedObjects {
            get {
                // The three object lists share this pattern: null means the library gave no list,
                // which differs from an empty list.
                if ((this.mIIsmUpdateApplicationInfo.AddedObjects != null)) {
                    return new CIList_IIsmObject_(this.mIIsmUpdateApplicationInfo.AddedObjects);
                }
                else {
                    return null;
                }
            }
        }
        
        IList_IIsmObject_ IIsmUpdateApplicationInfo.RemovedObjects {
            get {
                if ((this.mIIsmUpdateApplicationInfo.RemovedObjects != null)) {
                    return new CIList_IIsmObject_(this.mIIsmUpdateApplicationInfo.RemovedObjects);
                }
                else {
                    return null;
                }
            }
        }
        
        IList_IIsmObject_ IIsmUpdateApplicationInfo.ModifiedObjects {
            get {
                if ((this.mIIsmUpdateApplicationInfo.ModifiedObjects != null)) {
                    return new CIList_IIsmObject_(this.mIIsmUpdateApplicationInfo.ModifiedObjects);
                }
                else {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo GetInterface() {
            // The stored reference itself, with no copy made.
            return mIIsmUpdateApplicationInfo;
        }
        
        #region ITypeCast
        /// <summary>
        /// <p><para>
        /// This should provide access to the underlying interface for anyone that
        /// actually references this library.  It is similar to the &lt;C&gt;COM&lt;/C&gt; interface
        /// IUnknown, but does not require the use of COM.
        /// </para></p>
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            return mIIsmUpdateApplicationInfo;
        }
        #endregion

    }
}
