/*
 * Specialises Light for the model-distant type, sharing the base class's native pointer and adding
 * a read-only direction.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    public partial class ModelDistantLight : Light
        {
        #region Private Members
        /// <summary>
        /// Reinterprets the base Light pointer, with no check that the native object is this type.
        /// </summary>
        private unsafe global::Bentley.DgnPlatform.ModelDistantLight* /*ModelDistantLightP*/ GetNativeModelDistantLightP ()
            {
            return (global::Bentley.DgnPlatform.ModelDistantLight*)this.GetNativeP();
            }
        #endregion

        #region Public Properties, Methods, etc.
        /// <summary>
        /// The peer is upcast to a native Light pointer so the base constructor stores and manages
        /// it as its own.
        /// </summary>
        internal unsafe ModelDistantLight (global::Bentley.DgnPlatform.ModelDistantLight* peer, Object containerObject) : base((global::Bentley.DgnPlatform.Light*)peer, containerObject)
            {
            }
        /// <summary>
        /// Read-only, with no setter here; each read converts a new DPoint3d from the native light.
        /// </summary>
        public unsafe DPoint3d Direction { get { return Convert.DPoint3dToManaged(global::Module1.isb ((global::Bentley.DgnPlatform.ModelDistantLight*)this.GetNativeP())); } }
        #endregion
        }
    }
