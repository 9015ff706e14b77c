using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using IApi3 = Bentley.Structural.Ism.Api_3_0;
using Api3 = Bentley.Structural.Ism.ApiImp;
using IApi4 = Bentley.Structural.Ism.Api_4_0;
using Api4 = Bentley.Structural.Ism.ApiImp;
using IApi5 = Bentley.Structural.Ism.Api_5_0;
using Api5 = Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Base class describing an ISM solid.
    /// </summary>
    public abstract class IsmSolid3D : IsmVolume3D, IApi3.IIsmSolid3D, IApi4.IIsmSolid3D, IApi5.IIsmSolid3D
    {
        #region Protected Interface

        /// <summary>
        /// Version-generic bridge function to the version-specific API scaling function.
        /// </summary>
        /// <param name="scaledFactor">The scale factor to scale this ISM item by.</param>
        /// <returns>The scaled ISM solid, or null.</returns>
        protected abstract IsmSolid3D Scaled_Solid(double scaledFactor);

        /// <summary>
        /// Version-generic bridge function to the version-specific API conversion to local coordinate function.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to use.</param>
        /// <returns>The equivalent ISM solid in the local coordinate system, or null.</returns>
        protected abstract IsmSolid3D InLocalCoordinates_Solid(IsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Version-generic bridge function to the version-specific API conversion to global coordinate function.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to use.</param>
        /// <returns>The equivalent ISM solid in global coordinates, or null.</returns>
        protected abstract IsmSolid3D InGlobalCoordinates_Solid(IsmCoordinateSystem3D coordinateSystem);

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        protected IsmSolid3D() : base()
        {
        }

        /// <summary>
        /// Implement <see cref="IsmVolume3D.Scaled_Volume"/> for this solid-specific class.
        /// </summary>
        /// <param name="scaleFactor">The scaling factor to scale this ISM object by.</param>
        /// <returns>The scaled ISM volume object, or null if this object could not be scaled by the scaling factor.</returns>
        protected override IsmVolume3D Scaled_Volume(double scaleFactor)
        {
            // Routes the volume-level request through the public solid Scaled so that every entry
            // point, whatever the declared type, reaches the single abstract Scaled_Solid that
            // subclasses implement.
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Implement <see cref="IsmVolume3D.InLocalCoordinates_Volume"/> for this solid-specific class.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to use.</param>
        /// <returns>The equivalent ISM volume in the local coordinate system, or null.</returns>
        protected override IsmVolume3D InLocalCoordinates_Volume(IsmCoordinateSystem3D coordinateSystem)
        {
            // Same routing as scaling: volume-level callers end up in InLocalCoordinates_Solid, so
            // a subclass overrides one method and all interface versions follow.
            return InLocalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Implement <see cref="IsmVolume3D.InGlobalCoordinates_Volume"/> for this solid-specific class.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to use.</param>
        /// <returns>The equivalent ISM volume in global coordinates, or null.</returns>
        protected override IsmVolume3D InGlobalCoordinates_Volume(IsmCoordinateSystem3D coordinateSystem)
        {
            // Volume-level callers end up in InGlobalCoordinates_Solid, keeping one override point
            // for the global conversion.
            return InGlobalCoordinates(coordinateSystem);
        }

        #region IIsmSolid3D

        /// <summary>
        /// Offset this object by the given distance.
        /// </summary>
        /// <param name="distance">The distance to offset this object by in the X, Y, and Z directions.</param>
        /// <returns>A new solid3D that is offset from this one by the distance.</returns>
        new public IsmSolid3D Offset(IsmPoint3D distance)
        {
            // The cast assumes the base Offset returns an IsmSolid3D for a solid; if a subclass's
            // offset produced some other volume type, this would throw InvalidCastException rather
            // than return null.
            return (IsmSolid3D)base.Offset(distance);
        }

        /// <summary>
        /// Create a new solid in the local coordinate system from the current solid, which is assumed to be in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The three dimensional coordinate system to convert the shape to.</param>
        /// <returns>A new solid with the equivalent shape of this one in local coordinates determined by the input coordinate system.</returns>
        public IsmSolid3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Null from the subclass means the shape could not be expressed in the given system
            // and is passed straight through to the caller.
            return InLocalCoordinates_Solid(coordinateSystem);
        }

        /// <summary>
        /// Create a new solid in global coordinates from the current solid, which is assumed to be in the input local coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The three dimensional coordinate system that this shape is currently represented in.</param>
        /// <returns>A new solid with the equivalent shape of this one in global coordinates.</returns>
        public IsmSolid3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // The input is taken to already be in the given local system; passing a global shape
            // here applies the transform a second time.
            return InGlobalCoordinates_Solid(coordinateSystem);
        }

        /// <summary>
        /// Create a new solid scaled by the input scale factor.
        /// </summary>
        /// <param name="scaleFactor">The scaling factor.</param>
        /// <returns>A new solid scaled by the scaleFactor.</returns>
        public IsmSolid3D Scaled(double scaleFactor)
        {
            // A null result means the subclass could not scale by this factor, and callers must
            // check for it.
            return Scaled_Solid(scaleFactor);
        }

        #endregion

        #region API version dependency version interfaces through explicit interface implementation.

        #region IIsmSolid3D (Api 3.0)
        /// <summary>
        /// The explicit implementations for each API version convert the versioned interface
        /// argument to the implementation type with SC.Cast and then share the version-generic
        /// method, so behaviour stays identical across 3.0, 4.0 and 5.0.
        /// </summary>
        IApi3.IIsmSolid3D IApi3.IIsmSolid3D.InLocalCoordinates(IApi3.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        IApi3.IIsmSolid3D IApi3.IIsmSolid3D.InGlobalCoordinates(IApi3.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>
        /// Offset is exposed here, but scaling is not part of these versioned solid interfaces;
        /// clients reach it through the volume-level interfaces instead.
        /// </summary>
        IApi3.IIsmSolid3D IApi3.IIsmSolid3D.Offset(IApi3.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion

        #region IIsmSolid3D (Api 4.0)
        /// <summary>
        /// Changes made to the generic methods above apply to this version as well; only the
        /// argument and return interface types differ from 3.0.
        /// </summary>
        IApi4.IIsmSolid3D IApi4.IIsmSolid3D.InLocalCoordinates(IApi4.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        IApi4.IIsmSolid3D IApi4.IIsmSolid3D.InGlobalCoordinates(IApi4.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        IApi4.IIsmSolid3D IApi4.IIsmSolid3D.Offset(IApi4.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion

        #region IIsmSolid3D (Api 5.0)
        /// <summary>
        /// The 5.0 members follow the same cast-and-forward pattern, so a new interface version
        /// needs another block of this shape and an extra entry in the class's interface list.
        /// </summary>
        IApi5.IIsmSolid3D IApi5.IIsmSolid3D.InLocalCoordinates(IApi5.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        IApi5.IIsmSolid3D IApi5.IIsmSolid3D.InGlobalCoordinates(IApi5.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        IApi5.IIsmSolid3D IApi5.IIsmSolid3D.Offset(IApi5.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion

        #endregion
    }
}
