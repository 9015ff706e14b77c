/*
 * Wraps a native ground-plane record, such as the one DisplayStyle.GetGroundPlane returns, and
 * forwards each property get and set to a DisplayStyleHandlerManager call on m_native. The object
 * passed at construction, the DisplayStyle in GetGroundPlane's case, is held in m_container, so it
 * stays reachable while this wrapper is in use. Explicit Dispose and the finalizer both end in
 * FreeNative; Dispose also suppresses the finalizer.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    // Disable warning for unused private field m_conatiner, which is used to tie the lifetime of the native object 
    // to its container like wrapper
    #pragma warning disable 0169

    public partial class DisplayStyleGroundPlane : System.IDisposable
        {
        private unsafe Bentley.DgnPlatform.DisplayStyleGroundPlane* m_native;
        // get native object
        public unsafe Bentley.DgnPlatform.DisplayStyleGroundPlane* GetNativeP ()
            {
            return m_native;
            }
        private Object m_container = null;
        internal unsafe DisplayStyleGroundPlane (Bentley.DgnPlatform.DisplayStyleGroundPlane* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            }

        ~DisplayStyleGroundPlane ()
            {
            Dispose (false);
            }

        private void Destruct ()
            {
            // Explicit disposal and finalization both end in FreeNative here; Destruct adds no
            // step of its own.
            FreeNative ();
            }

        public unsafe System.Double Height
            {
            get
                {
                // Height is read from the native record on every access, never held in the
                // wrapper.
                System.Double __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getGroundPlaneHeight ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native);
                return __retVal;
                }
            set
                {
                // Any double, including NaN or a negative value, is passed straight through with
                // no managed range check.
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setGroundPlaneHeight ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native, value);
                }
            }
        
        public unsafe System.Double Transparency
            {
            get
                {
                // Transparency is read from the native record on each get, like Height.
                System.Double __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getGroundPlaneTransparency ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native);
                return __retVal;
                }
            set
                {
                // No clamping happens in the wrapper: a value such as 1.5 reaches native code as
                // given.
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setGroundPlaneTransparency ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native, value);
                }
            }
        
        public unsafe System.Boolean ShowGroundFromBelow
            {
            get
                {
                // A managed bool read and written through separate native getter and setter calls.
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getGroundPlaneShowFromBelow ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setGroundPlaneShowFromBelow ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native, value);
                }
            }
        
        public unsafe Bentley.GeometryNET.RgbFactor GroundColor
            {
            get
                {
                // Converted by Convert.RgbFactorToManaged; there is no setter, so the color cannot
                // be changed through this wrapper.
                Bentley.GeometryNET.RgbFactor __retVal = Bentley.DgnPlatformNET.Convert.RgbFactorToManaged (Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getGroundPlaneColor ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native));
                return __retVal;
                }
            }

        public unsafe System.Boolean Equals (DisplayStyleGroundPlane rhs)
            {
            // Passes both native pointers to the native call of that name; a null rhs throws
            // NullReferenceException when rhs.m_native is read.
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_groundPlaneDirectCallMethod ((Bentley.DgnPlatform.DisplayStyleGroundPlane*)m_native, rhs.m_native);
            return __retVal;
            }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (Boolean disposing)
            {
            // Both branches reach FreeNative, the true branch by way of Destruct.
            if (disposing)
                {
                Destruct ();
                }
            else
                {
                FreeNative ();
                }
            }
        public void Dispose ()
            {
            Dispose (true);
            // SuppressFinalize stops the finalizer from calling FreeNative again after an explicit
            // Dispose.
            System.GC.SuppressFinalize (this);
            }
        }
    }
