using System;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A solid extruded by a vector.
    /// </summary>
    [Serializable]
    public class DgnExtrusion : NullGeometry, IDgnExtrusionConstruction
        {

        DVector3d mExtrusionVector;
        bool mCapped;
        ISweepable mBaseGeometry;
        #region Member data
        #endregion

        /// <summary>
        /// All fields start at their defaults, so the base geometry stays null until
        /// SetBaseGeometry is called.
        /// </summary>
        public DgnExtrusion (){}

#region IBGInterface_DgnExtrusion_Methods
        /// <summary>
        /// Returns the vector by which the base geometry is extruded.
        /// </summary>
        public DVector3d GetExtrusionVector()
        {
            return mExtrusionVector;
        }
        /// <summary>
        /// Sets the vector by which the base geometry is extruded.
        /// </summary>
        public bool SetExtrusionVector(DVector3d extrusionVector)
        {
            mExtrusionVector = extrusionVector;
            return true;
        }

        /// <summary>
        /// Returns a boolean flag indicating whether the ends are capped.
        /// </summary>
        public bool GetCapped()
        {
            return mCapped;
        }
        /// <summary>
        /// Sets a boolean flag indicating whether the ends are capped.
        /// </summary>
        public bool SetCapped(bool capped )
        {
            mCapped = capped;
            return true;
        }

        /// <summary>
        /// Get base geometry.
        /// </summary>
        public ISweepable GetBaseGeometry()
        {
            return mBaseGeometry;
        }
        /// <summary>
        /// Set base geometry.
        /// </summary>
        public bool SetBaseGeometry(ISweepable baseGeometry)
        {
            mBaseGeometry = baseGeometry;
            return true;
        }
        /// <summary>
        /// Validate construction of extrusion geometry. This
        /// method may be used for doing checking (such as we're not
        /// trying to construct a Dgn-Extrusion from unnecessary base geometry)
        /// and return false if deemed invalid.
        /// </summary>
		public bool ValidateConstruction()
		{
		    return true;
	    	}

#endregion

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast selects the IDgnExtrusion overload, so handlers see it as an extrusion and
            // not as its construction interface.
            handler.DDHandle ((IDgnExtrusion)this);
            }

        }
    }
