using Bentley.Structural.Ism.Api_3_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// This class offers a default implementation for a generic 3D volume.
    /// </summary>
    public abstract class IsmVolume3D : IsmSpace3D,
                                        IIsmVolume3D,
                                        Api_4_0.IIsmVolume3D,
                                        Api_5_0.IIsmVolume3D
        {
        /**********************************************/
        /* V3 abstract function (implemented by base) */
        /**********************************************/
        #region "V4 abstract implemented by base"
        protected abstract IsmVolume3D Scaled_Volume (double scaledFactor);
        /// <summary>
        /// The three abstract hooks let each derived volume return its own type while callers of
        /// IsmVolume3D still get a volume back.
        /// </summary>
        protected abstract IsmVolume3D InLocalCoordinates_Volume (IsmCoordinateSystem3D coordinateSystem);
        protected abstract IsmVolume3D InGlobalCoordinates_Volume (IsmCoordinateSystem3D coordinateSystem);
        #endregion

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected IsmVolume3D ()
            {
            }

        #region "Protected API_3_0 virtual (overriden by base)"

        /// <summary>
        /// This routes the space-level scale through Scaled, and from there to the derived
        /// Scaled_Volume. Code holding only an IsmSpace3D reference therefore still gets the
        /// derived volume's own scaling.
        /// </summary>
        protected override IsmSpace3D Scaled_Space(double scaleFactor)
            {
            // The result is an IsmVolume3D, which widens to IsmSpace3D, so no cast is needed.
            return Scaled(scaleFactor);
            }
        /// <summary>
        /// This routes the space-level local transform through the volume path. The result keeps
        /// the derived volume type behind an IsmSpace3D reference.
        /// </summary>
        protected override IsmSpace3D InLocalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (coordinateSystem);
            }
        /// <summary>
        /// This routes the space-level global transform through the volume path, the same way as
        /// the local transform.
        /// </summary>
        protected override IsmSpace3D InGlobalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (coordinateSystem);
            }

        #endregion

        #region "API_4_0 IIsmVolume3D"

        /// <summary>
        /// Returns the intersection of this volume with another 3D space.
        /// </summary>
        /// <param name="other">The space whose intersection with this volume is returned.</param>
        /// <returns>The 3D intersection of this volume with the specified space.</returns>
        public IsmVolume3D Intersection (IsmSpace3D other)
            {
            // This call builds a lazy operation object, and no geometry is computed here. This
            // volume is stored as the first operand and other as the second, with both references
            // kept as given.
            return new IsmVolumeIntersection3D (this, other);
            }

        /// <summary>
        /// Returns the difference between this volume and another 3D space.
        /// </summary>
        /// <param name="other">The space to be subtracted from this volume.</param>
        /// <returns>The 3D difference between this volume and the specified space.</returns>
        public IsmVolume3D Difference (IsmSpace3D other)
            {
            // Order matters: this volume is what remains and other is what is removed. Swapping
            // the arguments changes the result, and IsmVolumeDifference3D.Equals also treats the
            // order as significant.
            return new IsmVolumeDifference3D (this, other);
            }

        /// <summary>
        /// Returns the union of this volume with another 3D volume.
        /// </summary>
        /// <param name="other">The volume whose union with this volume is returned.</param>
        /// <returns>The 3D union of this volume with the specified volume.</returns>
        public IsmVolume3D Union (IsmVolume3D other)
            {
            // The union keeps this volume as its first operand and other as its second.
            return new IsmVolumeUnion3D (this, other);
            }

        /// <summary>
        /// Returns the scaled image of this 3D volume.
        /// </summary>
        /// <param name="scaleFactor">The magnification factor.</param>
        /// <returns>The scaled image of this 3D volume.</returns>
        public IsmVolume3D Scaled (double scaleFactor)
            {
            // Scaling always goes through the derived override. A derived class that overrides
            // Scaled_Volume by calling this method would recurse without end.
            return Scaled_Volume (scaleFactor);
            }

        /// <summary>
        /// Returns the image of this 3D geometry offset by the specified amount.
        /// </summary>
        /// <param name="distance">The parallel translated distance.</param>
        /// <returns>The image of this 3D geometry offset by the specified amount.</returns>
        public new IsmVolume3D Offset (IsmPoint3D distance)
            {
            // The cast assumes base.Offset returns an IsmVolume3D for every volume. If an override
            // returns another space type, this cast throws InvalidCastException.
            return (IsmVolume3D)base.Offset (distance);
            }

        /// <summary>
        /// Returns the image of this geometry in local coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this geometry in local coordinates.</returns>
        public IsmVolume3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            // Each derived class decides what a local-coordinate image of itself is. This wrapper
            // only fixes the return type at IsmVolume3D.
            return InLocalCoordinates_Volume (coordinateSystem);
            }

        /// <summary>
        /// Returns the image of this geometry in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this geometry in global coordinates.</returns>
        public IsmVolume3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates_Volume (coordinateSystem);
            }

        #endregion

        #region "Explicit interface"

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection (IIsmSpace3D other)
            {
            // Every versioned interface method below converts its argument with SC.Cast and then
            // calls the matching public method. All API versions therefore share one
            // implementation.
            return Intersection (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Difference (IIsmSpace3D other)
            {
            return Difference (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Offset (IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union (IIsmVolume3D other)
            {
            return Union (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates (IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates (IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.Intersection (Api_4_0.IIsmSpace3D other)
            {
            // This is the Api_4_0 variant, and it behaves the same as the Api_3_0 method above.
            return Intersection (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.Difference (Api_4_0.IIsmSpace3D other)
            {
            return Difference (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.Offset (Api_4_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.Union (Api_4_0.IIsmVolume3D other)
            {
            return Union (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.InLocalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolume3D.InGlobalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.Intersection (Api_5_0.IIsmSpace3D other)
            {
            // This is the Api_5_0 variant, and it behaves the same as the Api_3_0 method above.
            return Intersection (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.Difference (Api_5_0.IIsmSpace3D other)
            {
            return Difference (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.Offset (Api_5_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.Union (Api_5_0.IIsmVolume3D other)
            {
            return Union (SC.Cast (other));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.InLocalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolume3D.InGlobalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        #endregion
        }
    }
