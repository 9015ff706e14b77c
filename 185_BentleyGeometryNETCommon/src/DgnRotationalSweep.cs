using System;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A body of revolution formed by revolving some 2D base geometry around an axis.
    /// </summary>
    [Serializable]
    public class DgnRotationalSweep : NullGeometry, IDgnRotationalSweepConstruction
        {

        DPoint3d mCenter;
        DVector3d mAxis;
        Angle mSweepAngle;
        bool mCapped;
        ISweepable mBaseGeometry;

        
        #region Member data
        #endregion

        /// <summary>
        /// The base geometry stays null until SetBaseGeometry is called, so readers must allow for
        /// a null result.
        /// </summary>
        public DgnRotationalSweep (){}

#region IBGInterface_DgnRotationalSweep_Methods
    /// <summary>
        /// Returns the center of the axis of revolution.
        /// </summary>
        public DPoint3d GetCenter()
        {
            return mCenter;
        }
        /// <summary>
        /// Sets the center of the axis of revolution.
        /// </summary>
        public bool SetCenter( DPoint3d center )
        {
            mCenter = center;
            return true;
        }

        /// <summary>
        /// Returns the vector along the axis of revolution.
        /// </summary>
        public DVector3d GetAxis()
        {
            return mAxis;
        }
        /// <summary>
        /// Sets the vector along the axis of revolution.
        /// </summary>
        public bool SetAxis( DVector3d axis )
        {
            mAxis = axis;
            return true;
        }

        /// <summary>
        /// Returns the angle by which the base geometry is revolved.
        /// </summary>
        public Angle GetSweepAngle()
        {
            return mSweepAngle;
        }
        /// <summary>
        /// Sets the angle by which the base geometry is revolved.
        /// </summary>
        public bool SetSweepAngle( Angle sweepAngle )
        {
            mSweepAngle = sweepAngle;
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
        /// Validate construction of revolution geometry. This
        /// method may be used for doing checking of the base geometry
        /// and return false if deemed invalid.
        /// </summary>
		public bool ValidateConstruction()
		{
		    return true;
	    	}
#endregion

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast picks the IDgnRotationalSweep overload of DDHandle.
            handler.DDHandle ((IDgnRotationalSweep)this);
            }

        }
    }
