namespace Bentley.GeometryNET.Basic
{
    using System;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    /// A DgnExtrusion has the implict definition that the supplied contour is swept linearly in the extrusion vector direction to the height of the
    /// extrusion vector length.
    /// </summary>
    [Serializable]
    public class DgnExtrusion : IDgnExtrusionConstruction
    {
        /// <summary>
        /// The vector carries both direction and height: a length of 5 sweeps the contour 5 units
        /// along its direction.
        /// </summary>
        DVector3d mExtrusionVector;
        /// <summary>
        /// Defaults to false, so an extrusion is uncapped unless SetCapped(true) is called.
        /// </summary>
        bool      mCapped;
        /// <summary>
        /// Null until SetBaseGeometry; stored by reference without checks.
        /// </summary>
        ISweepable mBaseGeometry;

        /// <summary>
        ///  Initialize a new DgnExtrusion.  This would typically have pbaseGeometry added via SetBaseGeometry, and extrusionVector
        ///   defined via SetExtrusionVector, then capped = true or false via SetCapped
        /// </summary>
        public DgnExtrusion (){}
        
        #region Interface
        /// <summary>
        /// return the extrusion direction and height.
        /// </summary>
        /// <returns></returns>
        public DVector3d GetExtrusionVector()
            {
            return mExtrusionVector;
            }

         /// <summary>
        /// Set the extrusion direction and height
        /// </summary>
        /// <returns></returns>
        public bool SetExtrusionVector(DVector3d extrusionVector)
            {
            // Nothing here rejects a zero-length vector.
            mExtrusionVector = extrusionVector;
            return true;
            }

        /// <summary>
        /// Return true if the solid is capped.
        /// </summary>
        /// <returns></returns>
        public bool GetCapped ()
            {
            return mCapped;
            }

        /// <summary>
        /// Set the flag indicating whether the solid is capped.
        /// </summary>
        /// <param name="capped"></param>
        /// <returns></returns>
        public bool SetCapped (bool capped)
            {
            mCapped = capped;
            return true;
            }

        /// <summary>
        /// Return a pointer to the base (contour) geometry
        /// </summary>
        /// <returns></returns>
        public Bentley.GeometryNET.Common.ISweepable GetBaseGeometry ()
            {
            return mBaseGeometry;
            }

        /// <summary>
        /// Set the base (contour) geometry.
        /// </summary>
        /// <param name="baseGeometry"></param>
        /// <returns></returns>
        public bool SetBaseGeometry (ISweepable baseGeometry)
            {
            mBaseGeometry = baseGeometry;
            return true;
            }
        #endregion

        #region IGeometry
        /// <summary>
        /// Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }
        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an IDgnExtrusion
        /// </summary>
        /// <param name="handler"></param>
         public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The handler receives the extrusion as a whole; reading vector, cap flag and contour
            // is left to it.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
