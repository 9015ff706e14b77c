/*
 * Managed view of a native TextStringProperties block, stored in the base class's m_native and
 * cast back on each access. Layout flags and justification are read, and written where a setter
 * exists, straight through Module1 calls, so changes reach the native object at once and nothing
 * is cached. IsViewIndependent, ShouldShowUnderline, ShouldShowOverline and both stacked-fraction
 * values are read-only. Booleans cross the boundary as single bytes through U1 marshaling.
 */
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    public partial class TextStringProperties : RunPropertiesBase
    {
        /// <summary>
        /// The unchecked cast assumes the object was built from a TextStringProperties peer.
        /// </summary>
        public unsafe Bentley.DgnPlatform.TextStringProperties* GetNativeP()
        {
            return (Bentley.DgnPlatform.TextStringProperties*)m_native;
        }

        /// <summary>
        /// Returns null for a null argument only when allowNull is true; with allowNull false, a
        /// null argument throws NullReferenceException when m_native is read.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.TextStringProperties* GetNativeTextStringPropertiesP(Bentley.DgnPlatformNET.TextStringProperties managed, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool allowNull)
        {
            if (null == managed && allowNull)
                return null;
            return (Bentley.DgnPlatform.TextStringProperties*)managed.m_native;

        }
        /// <summary>
        /// Upcasts the peer for the base constructor and passes the container on unchanged.
        /// </summary>
        internal unsafe TextStringProperties(Bentley.DgnPlatform.TextStringProperties* peer, object container)
            : base((Bentley.DgnPlatform.RunPropertiesBase*)peer, container)
        {
        }

        public unsafe bool IsVertical
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgu((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
            // The param attribute marshals the incoming value as one byte, matching the getter's
            // return marshaling.
            [param: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                Module1.mgt((Bentley.DgnPlatform.TextStringProperties*)m_native, value);
            }
        }
        public unsafe bool IsBackwards
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgs((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
            [param: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                Module1.mgr((Bentley.DgnPlatform.TextStringProperties*)m_native, value);
            }
        }
        public unsafe bool IsUpsideDown
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgq((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
            [param: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                Module1.mgp((Bentley.DgnPlatform.TextStringProperties*)m_native, value);
            }
        }
        /// <summary>
        /// Read-only, so view independence cannot be changed through this wrapper.
        /// </summary>
        public unsafe bool IsViewIndependent
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgo((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
        }
        /// <summary>
        /// Both accessors use the same one-byte marshaling as IsVertical.
        /// </summary>
        public unsafe bool Is3d
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgn((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
            [param: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                Module1.mgm((Bentley.DgnPlatform.TextStringProperties*)m_native, value);
            }
        }
        /// <summary>
        /// Read-only; underline visibility cannot be set through this wrapper.
        /// </summary>
        public unsafe bool ShouldShowUnderline
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgj((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
        }
        /// <summary>
        /// Read-only, like ShouldShowUnderline.
        /// </summary>
        public unsafe bool ShouldShowOverline
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mgi((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
        }
        public unsafe TextElementJustification Justification
        {
            get
            {
                // The getter's cast relies on the native and managed enumerations sharing
                // numbering.
                return (TextElementJustification)Module1.mgl((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
            set
            {
                // The setter's enum cast does no validation, so an undefined managed value is
                // passed on as its number.
                Module1.mgk((Bentley.DgnPlatform.TextStringProperties*)m_native, (Bentley.DgnPlatform.TextElementJustification)value);
            }
        }
        public unsafe StackedFractionType StackedFractionType
        {
            get
            {
                // Read-only; the native value is cast straight to the managed enum of the same
                // name.
                return (StackedFractionType)Module1.mgh((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
        }
        public unsafe StackedFractionSection StackedFractionSection
        {
            get
            {
                // Read-only; the StackedFractionSection value is cast directly, with no range
                // check.
                return (StackedFractionSection)Module1.mgg((Bentley.DgnPlatform.TextStringProperties*)m_native);
            }
        }

    }

}
