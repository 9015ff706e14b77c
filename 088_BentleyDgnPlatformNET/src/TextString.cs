/*
 * Wraps a native TextString for read access to its size, font kind, placement, content and
 * properties, converting native values into managed types through Convert. GetNativeTextStringP
 * lets other code extract the native pointer. Disposal follows the standard pattern: Dispose()
 * takes the disposing branch and then suppresses finalization, while a call with disposing false
 * routes to FinalizeCore.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    public partial class TextString : System.IDisposable
    {
        private unsafe Bentley.DgnPlatform.TextString* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Strong reference to the owning object, which keeps it reachable while this string is
        /// alive.
        /// </summary>
        private object m_container;
        public unsafe Bentley.DgnPlatform.TextString* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// A null argument returns null only when allowNull is true; otherwise reading m_native
        /// throws NullReferenceException.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.TextString*  GetNativeTextStringP(Bentley.DgnPlatformNET.TextString managed, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool allowNull)
        {
            if (null == managed && allowNull)
                return null;
            return managed.m_native;

        }
        public unsafe double Width
        {
            get {return Module1.mgb(m_native)
                ;
            }
        }
        public unsafe double Height
        {
            get
            {
                return Module1.mfz(m_native)
                    ;
            }
        }
        public unsafe bool IsRscFont
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mfy(m_native)
                    ;
            }
        }
        public unsafe bool IsShxFont
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mfw(m_native)
                    ;
            }
        }
        public unsafe bool IsTrueTypeFont
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mfv(m_native)
                    ;
            }
        }
        public unsafe bool IsUnicodeFont
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.mfu(m_native)
                    ;
            }
        }
        public unsafe Bentley.GeometryNET.DPoint3d Origin
        {
            get
            {
                // The result of Module1.mft is converted by Convert.DPoint3dToManaged into the
                // GeometryNET DPoint3d.
                return Convert.DPoint3dToManaged(Module1.mft(m_native));
            }
        }
        public unsafe Bentley.GeometryNET.DMatrix3d Rotation
        {
            get
            {
                // The native result is reinterpreted as a RotMatrix pointer before being converted
                // to the managed DMatrix3d.
                return Convert.RotMatrixToManaged((Bentley.GeometryNET.Structs.RotMatrix *)Module1.mfp(m_native)
                    );
            }
        }

        public unsafe TextStringProperties GetProperties()
        {
            // Wraps the native property block with this string as its container.
            return Convert.TextStringPropertiesToManaged((Bentley.DgnPlatform.TextStringProperties*)Module1.mfx(m_native)
                , this);
        }

        public unsafe string GetString()
        {
            return Convert.ToManaged((StdWString *)Module1.mfq(m_native)
                );
        }

        /// <summary>
        /// The attribute opts this method into receiving corrupted-state exceptions, which the .NET
        /// Framework otherwise does not deliver to managed handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
        {
            // disposing is true when called from Dispose(); any call with false goes to
            // FinalizeCore instead of DisposeCore.
            if (disposing)
            {
                this.DisposeCore();
            }
            else
            {
                this.FinalizeCore();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Once cleanup has run explicitly, SuppressFinalize removes this object from the
            // finalization queue so the finalizer does not run.
            GC.SuppressFinalize(this);
        }
    }
}
