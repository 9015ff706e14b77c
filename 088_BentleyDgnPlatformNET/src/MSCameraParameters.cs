/*
 * Wraps a native camera parameters pointer so it can be passed to native calls. The internal
 * constructor stores the pointer, and both getters return it unchanged.
 */
using Bentley.Geometry;
using Bentley.GeometryNET;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
     *  Camera Parameters structure. 
    + ===============+===============+===============+===============+===============+======*/
    public class MSCameraParameters
        {
        unsafe Bentley.DgnPlatform.CameraParams* m_native;
        internal static unsafe Bentley.DgnPlatform.CameraParams* GetNativeMSCameraParamsP (MSCameraParameters managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            // A null wrapper yields a null pointer only when allowNull is true. Otherwise a null
            // wrapper throws NullReferenceException on the next line.
            if (null == managed && allowNull)
                return null;
            return managed.m_native;
            }
        /// <summary> For use by WSG</summary>
        public unsafe Bentley.DgnPlatform.CameraParams* GetNativeP () { return m_native; }

        internal unsafe MSCameraParameters (Bentley.DgnPlatform.CameraParams* peer)
            {
            m_native = peer;
            }
        }
    }
