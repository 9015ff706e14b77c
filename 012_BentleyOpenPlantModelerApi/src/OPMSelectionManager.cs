using Bentley.DgnPlatform;
using Bentley.Plant.CommonTools;
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Auxilliary class to store the selected element reference plus surrounding DgnModelRef
    /// </summary>
    class SSElemData
    {
        /// <summary>
        /// Raw native pointers are stored without ownership; they stay usable only while the native
        /// element and model reference are alive.
        /// </summary>
        public unsafe ElementRefBase* elemRef;
        public unsafe DgnModelRef* modelRef;

        public unsafe SSElemData(ElementRefBase* eRef, DgnModelRef* mRef)
        {
            elemRef = eRef; modelRef = mRef;
        }
    }

    /// <summary>
    /// Singleton class to handle the selection set refresh
    /// </summary>
    partial class OPMSelectionManager
    {
        /// <summary>
        /// Hash table mapping selected element ID + modelref ID to element ref and modelref
        /// </summary>
        private IDictionary<String, SSElemData> _currSelSet;
        /// <summary>
        /// Instance of the selection manager
        /// </summary>
        static OPMSelectionManager _instSSMgr;


        #region private functions
        /// <summary>
        /// Private class constructor to prevent non-singleton usage
        /// </summary>
        private OPMSelectionManager()
        {
            _currSelSet = new Dictionary<String, SSElemData>();
        }

        /// <summary>
        /// Returns a string key that identifies a unique element, regardless of its attachment level
        /// </summary>
        /// <param name="elemRef">Element reference pointer</param>
        /// <param name="dgnModel">Model reference pointer</param>
        /// <returns>Unique string key with element ID and attachment ID</returns>
        private unsafe String CreateKey(ElementRefBase* elemRef, DgnModelRef* dgnModel)
        {
            // Both IDs are read through the pointers, so null arguments cannot be passed.
            ulong modelRefAttID, eID;
            eID = Mstn.Element(elemRef).Id;
            modelRefAttID = (ulong)Mstn.Model(dgnModel).Id;
            // Key is "attachmentId:::elementId", so the same element ID reached through different
            // attachments gives distinct keys, while one element under one attachment always maps
            // to a single entry.
            return String.Format("{0}:::{1}", modelRefAttID, eID);
        }

        #endregion privatefunctions

        #region publicfunctions
        /// <summary>
        /// Returns the singleton instance of the selection manager
        /// </summary>
        /// <returns>Instance of OPMSelectionManager</returns>
        public static OPMSelectionManager GetInstance()
        {
            // Lazy creation with no locking, so the single-instance rule holds only when callers
            // reach this from one thread.
            if (null == _instSSMgr)
            {
                _instSSMgr = new OPMSelectionManager();
            }
            return _instSSMgr;
        }

    

        /// <summary>
        /// Clear the selection set
        /// </summary>
        public void ClearSelectionSet()
        {
            // Only the host selection set is cleared here; entries in _currSelSet are left
            // untouched.
            BMECApi.Instance.ClearSelectionSet();
        }

       

        #endregion publicfunctions

    }
}
