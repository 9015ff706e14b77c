// Members the plant modeller API (012) calls: the native element and model of an element (as addresses), and the
// session of the host's global selection (ECPresentationNET), made once for the process.
using System;

namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract partial class Element
        {
        public unsafe IntPtr GetNativeElementRef () { return (IntPtr)NativeElementRef; }
        public unsafe IntPtr GetNativeDgnModelRef () { Bentley.DgnPlatform.DgnModel* model = Module1.ElementRef_GetDgnModel (NativeElementRef); return (IntPtr)model; }
        }
    }

namespace Bentley.DgnPlatformNET.ECPresentationNET
    {
    public static class GlobalSelectionHelper
        {
        static Bentley.ECSystem.Session.ECSession s_session;

        /// <summary>The session the host's global selection uses.</summary>
        public static Bentley.ECSystem.Session.ECSession Session
            {
            get { return s_session ?? (s_session = Bentley.ECSystem.Session.SessionManager.CreateSession ()); }
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnModel
        {
        /// <summary>The native model (its address).</summary>
        public unsafe IntPtr GetNative () { return (IntPtr)GetDgnModelP (); }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract partial class Element
        {
        /// <summary>The managed element of a native element reference (its address); null for none.</summary>
        public static unsafe Element GetFromElementRef (IntPtr elementRef)
            {
            return IntPtr.Zero == elementRef ? null : Convert.PersistentElementRefToManaged ((Bentley.DgnPlatform.PersistentElementRef*)elementRef);
            }
        }
    }
