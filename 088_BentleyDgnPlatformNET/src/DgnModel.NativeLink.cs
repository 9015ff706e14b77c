using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The link between a native model and its one managed wrapper.</summary>
    public partial class DgnModel
        {
        unsafe DgnModel (Bentley.DgnPlatform.DgnModel* nativeDgnModel, [MarshalAs (UnmanagedType.U1)] bool isOwner)
            {
            m_objectIsValid = true;
            m_native = nativeDgnModel;
            m_isOwner = isOwner;
            Module1.DgnModel_SetManaged (nativeDgnModel, GCHandle.ToIntPtr (GCHandle.Alloc (this, GCHandleType.Weak)));
            }

        /// <summary>The wrapper already made for this native model, or null.</summary>
        internal static unsafe DgnModel FindManagedDgnModel (Bentley.DgnPlatform.DgnModel* nativeDgnModel)
            {
            IntPtr handle = Module1.DgnModel_GetManaged (nativeDgnModel);
            return IntPtr.Zero == handle ? null : GCHandle.FromIntPtr (handle).Target as DgnModel;
            }
        }
    }
