/*
 * Wraps a native ISubEntity pointer, exposes its face, edge or vertex type and an equality test
 * through SubEntityNative.VirtualMethods, and uses the same two-path dispose as the other native
 * wrappers.
 */
using System;

using Bentley.DgnPlatform.Elements;
using Bentley.Geometry;



namespace Bentley.DgnPlatformNET
{
    public partial class SubEntity : IDisposable
    {
        private unsafe Bentley.DgnPlatform.ISubEntity* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        #region Managed methods

        public static unsafe Bentley.DgnPlatform.ISubEntity* GetNativeISubEntityP(SubEntity managed, bool allowNull)
        {
            // A null pointer comes back only when allowNull is true; with allowNull false, a null
            // wrapper throws NullReferenceException when m_native is read.
            if (null == managed && allowNull)
                return null;

            return managed.m_native;
        }

        #region Public Methods

        public enum SubEntityType
        {
            /// <summary>
            /// The values are distinct bits 1, 2 and 4, and the getter casts the native value
            /// straight across, so they must match the native enum's numbers.
            /// </summary>
            SubEntityType_Face = 0x0001,
            SubEntityType_Edge = 0x0002,
            SubEntityType_Vertex = 0x0004 ,
        }

        public unsafe SubEntityType EntitySubType
        {
            get
            {
            // Casts twice, native int to native enum to managed enum, keeping the number, so a
            // native 2 reads as SubEntityType_Edge.
            Bentley.DgnPlatform.ISubEntity.SubEntityType _retval = (Bentley.DgnPlatform.ISubEntity.SubEntityType)SubEntityNative.VirtualMethods.GetEntitySubType(m_native);
            GC.KeepAlive(this);
            return (SubEntityType)_retval;
            }
        }

        public unsafe bool IsEqual(SubEntity entity)
            {
            Bentley.DgnPlatform.ISubEntity* _other;
            // A null entity throws here, before the native comparison runs.
            _other = entity.m_native;

            bool _retval;
            _retval = SubEntityNative.VirtualMethods.IsEqual(m_native, _other);
            GC.KeepAlive(this);
            return _retval;
            }


        #endregion

        #endregion Public Methods



        protected virtual unsafe void Dispose(bool disposing)
        {
            // Disposing true runs FreeManaged, and false runs FreeUnmanaged.
            if (disposing)
            {
                #region Dispose of Managed instance
                FreeManaged();
                #endregion
            }
            else
            {
                #region Dispose of Unmanaged instance
                FreeUnmanaged();
                #endregion
            }
        }

        #region Public Methods
		
        /// <summary>
        /// Destroys the current instance of the SubEntity.
        /// </summary>
        public void Dispose ()
        {
            Dispose (true);
            System.GC.SuppressFinalize (this);
        }
             #endregion Public Methods

    };  // SubEntity

    
}
