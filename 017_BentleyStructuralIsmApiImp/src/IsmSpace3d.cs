namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Represents a 3D space.
    /// </summary>
    public abstract class IsmSpace3D : IsmGeometric3D, Api_3_0.IIsmSpace3D, Api_4_0.IIsmSpace3D, Api_5_0.IIsmSpace3D
    {
        #region Abstract Members
        /// <summary>
        /// Gets the specific type of space.
        /// </summary>
        public abstract Api_5_0.IsmSpace3DType SpaceType { get; }
        /// <summary>
        /// Returns the value of Scaled in derived classes.
        /// </summary>
        /// <param name="scaledFactor">The scale factor</param>
        /// <returns>The scaled space3d</returns>
        protected abstract IsmSpace3D Scaled_Space (double scaledFactor);
        /// <summary>
        /// Converts the geometric primitive to a representation that uses given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">A local coordinate system</param>
        /// <returns>A space as represented in the given coordinates</returns>
        protected abstract IsmSpace3D InLocalCoordinates_Space (IsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Converts the geometric primitive to a representation that uses a given global coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">A global coordinate system</param>
        /// <returns>A space as represented in the given coordinates</returns>
        protected abstract IsmSpace3D InGlobalCoordinates_Space (IsmCoordinateSystem3D coordinateSystem);
        #endregion
        #region IIsmSpace3D Members
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected IsmSpace3D ()
        {
        }
        /// <summary>
        /// Scale the geometric primitive by a factor.
        /// </summary>
        /// <param name="scaleFactor">A nonzero scale factor</param>
        /// <returns>A scaled geometric primitive</returns>
        public override IsmGeometric Scaled_Geometric (double scaleFactor)
        {
            // Forwards to Scaled, which dispatches to the derived class's Scaled_Space.
            return Scaled(scaleFactor);
        }
        /// <summary>
        /// Return a representation of that part of this space that is also in the given space.
        /// </summary>
        /// <param name="other">Another space. Must not be null.</param>
        /// <returns>The common spaceof this and the other space</returns>
        public IsmSpace3D Intersection (IsmSpace3D other)
        {
            // The result keeps references to both operands; nothing is evaluated or simplified
            // here, and other is not null-checked.
            return new IsmSpaceIntersection3D(this, other);
        }
        /// <summary>
        /// Return a representation of that part of this space not in the given space.
        /// </summary>
        /// <param name="other">Another space. Must not be null.</param>
        /// <returns>The difference space of this excluding the other</returns>
        public IsmSpace3D Difference (IsmSpace3D other)
        {
            // Operand order matters: the result is this space with other removed.
            return new IsmSpaceDifference3D(this, other);
        }
        /// <summary>
        /// Return a representation of the space that is in this space or in the given space.
        /// </summary>
        /// <param name="other">Another space. Must not be null.</param>
        /// <returns>The union space of this and the other space</returns>
        public IsmSpace3D Union (IsmSpace3D other)
        {
            // Like Intersection and Difference, this only records the two operands; it does not
            // merge them.
            return new IsmSpaceUnion3D(this, other);
        }
        /// <summary>
        /// Scale the geometric primitive by a factor.
        /// </summary>
        /// <param name="scaleFactor">A nonzero scale factor</param>
        /// <returns>A scaled space</returns>
        public IsmSpace3D Scaled (double scaleFactor)
        {
            // Every scaling path ends in the derived class's Scaled_Space.
            return Scaled_Space(scaleFactor);
        }
        /// <summary>
        /// An offset in global coordinates.
        /// </summary>
        /// <param name="distance">The offset to add. Must not be null.</param>
        /// <returns>A version of this that has been offset in global coordinates</returns>
        public IsmSpace3D Offset (IsmPoint3D distance)
        {
            // Offsetting a space is equivalent to redefining the origin of the space's coordinate system in global coordinates with the offset.
            IsmPoint3D origin = distance;                                       // This is already an offset in global coordinates
            // The axes are the global X and Y unit vectors, so this frame is a pure translation
            // with no rotation. For example, distance (5,0,0) moves every point 5 units along X.
            IsmPoint3D xAxis = new IsmPoint3D(1.0, 0.0, 0.0);
            IsmPoint3D yAxis = new IsmPoint3D(0.0, 1.0, 0.0);
            IsmCoordinateSystem3D offset = new IsmCoordinateSystem3D(origin, xAxis, yAxis);

            // The offset is delegated to the derived class's global-coordinate conversion, so any
            // derived type gets Offset without extra code.
            return InGlobalCoordinates(offset);
        }
        /// <summary>
        /// Create an equivalent space using a different local coordinate system.
        /// </summary>
        /// <remarks>
        /// Creating an equivalent space may change the internal parameters of the space but nevertheless represents the exact
        /// same space.
        /// </remarks>
        /// <param name="coordinateSystem">A new local coordinate system. Must not be null nor undefined.</param>
        /// <returns>An equivalent space in the new coordinate system</returns>
        /// <see cref="IsmGeometric3D.CoordinateSystem"/>
        public IsmSpace3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
        {
            // The derived class decides how to re-express itself; the result may have different
            // parameters but describes the same region.
            return InLocalCoordinates_Space(coordinateSystem);
        }
        /// <summary>
        /// Create an equivalent space using a different global coordinate system. 
        /// </summary>
        /// <remarks>
        /// Creating a space may change the internal parameters of the space but nevertheless represents the exact
        /// same space.
        /// </remarks>
        /// <param name="coordinateSystem">A new global coordinate system. Must not be null nor undefined.</param>
        /// <returns>An equivalent space in a new global coordinate system</returns>
        public IsmSpace3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
        {
            // Offset also calls this method, so any change here changes Offset as well.
            return InGlobalCoordinates_Space(coordinateSystem);
        }

        #region Explicit Interface Members
        #region IIsmSpace3D old version API defs
        /// <summary>
        /// The API 3, 4 and 5 members each convert their arguments with SC and forward to the
        /// single public implementation, so every version shares the same behavior.
        /// </summary>
        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.Intersection(Api_3_0.IIsmSpace3D other)
        {
            return Intersection(SC.Cast(other));
        }

        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.Difference(Api_3_0.IIsmSpace3D other)
        {
            return Difference(SC.Cast(other));
        }

        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpace3D.Union(Api_3_0.IIsmSpace3D other)
        {
            return Union(SC.Cast(other));
        }

        /// <summary>
        /// SpaceType is stored in the API 5 enum and converted to the API 3 form for each read.
        /// </summary>
        Api_3_0.IsmSpace3DType Api_3_0.IIsmSpace3D.SpaceType
        {
            get { return SC.Cast3(SpaceType); }
        }
        #endregion
        #region IIsmSpace3D V4 API definitions
        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.Intersection(Api_4_0.IIsmSpace3D other)
        {
            return Intersection(SC.Cast(other));
        }

        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.Difference(Api_4_0.IIsmSpace3D other)
        {
            return Difference(SC.Cast(other));
        }

        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpace3D.Union(Api_4_0.IIsmSpace3D other)
        {
            return Union(SC.Cast(other));
        }

        /// <summary>
        /// Same enum conversion as above, from API 5 to the API 4 form.
        /// </summary>
        Api_4_0.IsmSpace3DType Api_4_0.IIsmSpace3D.SpaceType
        {
            get { return SC.Cast4(SpaceType); }
        }
        #endregion
        #region IIsmSpace3D V5 API definitions
        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.Intersection(Api_5_0.IIsmSpace3D other)
        {
            return Intersection(SC.Cast(other));
        }

        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.Difference(Api_5_0.IIsmSpace3D other)
        {
            return Difference(SC.Cast(other));
        }

        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.Offset(Api_5_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmSpace3D Api_5_0.IIsmSpace3D.Union(Api_5_0.IIsmSpace3D other)
        {
            return Union(SC.Cast(other));
        }

        Api_5_0.IsmSpace3DType Api_5_0.IIsmSpace3D.SpaceType
        {
            get { return SC.Cast5(SpaceType); }
        }
        #endregion
        #endregion
        #endregion
    }
}
