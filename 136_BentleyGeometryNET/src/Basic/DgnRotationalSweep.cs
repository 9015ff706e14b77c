namespace Bentley.GeometryNET.Basic
{
    using System;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    ///  An DgnRotationalSweep has the implicit definition that the supplied base geometry is swept about a specified
    /// axis and through a specified angle.
    /// </summary>
    [Serializable]
    public class DgnRotationalSweep : IDgnRotationalSweepConstruction
        {
        /// <summary>
        /// Point on the rotation axis; together with mAxis it fixes the axis line in space.
        /// </summary>
        DPoint3d mCenter;
        /// <summary>
        /// Direction of the rotation axis. No normalization or zero check is applied here.
        /// </summary>
        DVector3d mAxis;
        /// <summary>
        /// Sweep amount held as an Angle; the default struct value is used until SetSweepAngle is
        /// called.
        /// </summary>
        Angle mSweepAngle;
        /// <summary>
        /// False by default, so an unset sweep is uncapped.
        /// </summary>
        bool mCapped;
        /// <summary>
        /// Contour that is revolved; null until set and kept by reference.
        /// </summary>
        ISweepable mBaseGeometry;

        /// <summary>
        /// Initialize a new DgnRotationalSweep object.  This would typically have BaseGeometry added via SetBaseGeometry, then values of center,
        /// axis, sweepAngle, and key point list defined via setter methods.
        /// </summary>
        public DgnRotationalSweep (){}
        #region Interface

        /// <summary>
        /// Return the point on the axis of rotation.  AT this point the
        ///       axis of rotation is perpendicular to the plane of the base
        ///       geometry.  The axis passes through this point on either side
        ///       in the direction of the supplied axis vector until it intersects
        ///       the perpendicular plane of the base geometry.
        /// </summary>
        /// <returns></returns>
        public DPoint3d GetCenter ()
            {
            return mCenter;
            }

        /// <summary>
        /// Set the point on the axis of rotation.  AT this point the
        ///       axis of rotation is perpendicular to the plane of the base
        ///       geometry.  The axis passes through this point on either side
        ///       in the direction of the supplied axis vector until it intersects
        ///       the perpendicular plane of the base geometry.
        /// </summary>
        /// <param name="center"></param>
        /// <returns
        /// ></returns>
        public bool SetCenter (DPoint3d center)
            {
            // Stored unchecked; nothing verifies that the point lies in the plane of the base
            // geometry.
            mCenter = center;
            return true;
            }
        /// <summary>
        /// Return the axis of rotation
        /// </summary>
        /// <returns></returns>
        public DVector3d GetAxis ()
            {
            return mAxis;
            }


        /// <summary>
        /// Set the axis of rotation
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        public bool SetAxis (DVector3d axis)
            {
            // Any vector is accepted, including zero; the setter always reports success.
            mAxis = axis;
            return true;
            }


        /// <summary>
        ///  Return the sweep angle.
        /// </summary>
        /// <returns></returns>
        public Angle GetSweepAngle ()
            {
            return mSweepAngle;
            }

        /// <summary>
        /// Set the sweep angle
        /// </summary>
        /// <param name="sweepAngle"></param>
        public bool SetSweepAngle (Angle sweepAngle)
            {
            // Any angle value is accepted; nothing limits it to one turn.
            mSweepAngle = sweepAngle;
            return true;
            }

        /// <summary>
        /// Return true if the DgnRotationalSweep is capped.
        /// </summary>
        /// <returns
        /// ></returns>
        public bool GetCapped ()
            {
            return mCapped;
            }

        /// <summary>
        /// Set the flag indicating whether this DgnRotationalSweep is capped.
        /// </summary>
        /// <param name="capped
        /// ></param>
        /// <returns></returns>
        public bool SetCapped (bool capped)
            {
            mCapped = capped;
            return true;
            }

        /// <summary>
        /// Return the base geometry for this DgnRotationalSweep.
        /// </summary>
        /// <returns></returns>
        public ISweepable GetBaseGeometry ()
            {
            return mBaseGeometry;
            }

        /// <summary>
        /// Set the base geometry for this DgnRotationalSweep.
        /// </summary>
        /// <param name="baseGeometry
        /// "></param>
        /// <returns></returns>
        public bool SetBaseGeometry (ISweepable baseGeometry)
            {
            mBaseGeometry = baseGeometry;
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
        /// Send <paramref name="handler"/> a pointer to this as an IDgnRotationalSweep
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // Visitor dispatch; the handler must provide a DDHandle overload for the rotational
            // sweep construction type.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
