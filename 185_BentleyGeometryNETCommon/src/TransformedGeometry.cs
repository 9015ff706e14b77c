namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;

    [Serializable]
    public class TransformedGeometry : NullGeometry, ITransformedGeometryConstruction
        {
        /// <summary>
        /// Holds the default DTransform3d until SetTransform is called.
        /// </summary>
        DTransform3d mTransform;
        /// <summary>
        /// Remains null until SetGeometry is called, and GetGeometry returns that null as it is.
        /// </summary>
        IGeometry mGeom;
        public TransformedGeometry()
            {
            }

        /// <summary>
        /// Returns transform.
        /// </summary>
        public DTransform3d GetTransform()
            {
            return mTransform;
            }

        /// <summary>
        /// Sets transform.
        /// </summary>
        public bool SetTransform(DTransform3d transform)
            {
            mTransform = transform;
            return true;
            }


        /// <summary>
        /// Returns geometry.
        /// </summary>
        public IGeometry GetGeometry()
            {
            return mGeom;
            }

        /// <summary>
        /// Sets geometry.
        /// </summary>
        public bool SetGeometry(IGeometry geometry)
            {
            // Stores the reference without copying it, so later changes to the object show through
            // this wrapper.
            mGeom = geometry;
            return true;
            }


        /// <summary>
        /// Checks whether all arguments present.  (No checks for validity.)
        /// </summary>
        public bool ValidateConstruction()
            {
            // Always true, even when the geometry is still null.
            return true;
            }

        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
