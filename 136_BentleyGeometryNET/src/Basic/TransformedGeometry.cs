namespace Bentley.GeometryNET.Basic
{
    using System;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    /// A TransformedGeometry is a parent object for a single child geometry, with an explicit tranformation matrix.
    /// </summary>
    [Serializable]
    public class TransformedGeometry : ITransformedGeometryConstruction
        {
        /// <summary>
        /// A struct field, so an unset transform is the all-zero default value, not the identity.
        /// </summary>
        DTransform3d mTransform;
        /// <summary>
        /// The single child; null until SetGeometry is called, and returned as stored.
        /// </summary>
        IGeometry mGeom;
        /// <summary>
        /// Initialize a new TransformedGeometry.  This has a single child, with an explicit 4x3 transformation matrix.  NOTE that the
        /// matrix is always and explicit 4x3, and no other (scale, rotate, etc) element is present in the element.
        /// </summary>
        public TransformedGeometry(){}

        #region Interface

        /// <summary>
        /// Return the 4x3 transformation matrix
        /// </summary>
        /// <returns></returns>
        public DTransform3d GetTransform ()
            {
            return mTransform;
            }

        /// <summary>
        /// Set the transformation matrix.
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        public bool SetTransform (DTransform3d transform)
            {
            // Stored by value; later changes to the caller's copy do not affect this object.
            mTransform = transform;
            return true;
            }

        /// <summary>
        /// Return the IGeometry 
        /// </summary>
        /// <returns></returns>
        public Bentley.GeometryNET.Common.IGeometry GetGeometry ()
            {
            return mGeom;
            }

        /// <summary>
        /// Set the object to be transformed.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public bool SetGeometry (IGeometry geometry)
            {
            // Only the reference is kept, so the child is shared with whoever passed it in.
            mGeom = geometry;
            return true;
            }
        #endregion

        #region IGeometry
        /// <summary>
        ///  Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }
        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an ITransformedGeometry
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The handler receives this object typed as a transformed-geometry construction and
            // reaches the child through GetGeometry.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
