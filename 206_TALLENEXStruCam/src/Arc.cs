/*
 * Models a circular arc segment of a composite curve in one of two forms: start and end points
 * with a radius and a turning flag, or start and end angles about a centre. The bevelled
 * constructors also set the two bevel pairs inherited from Curve. GetStartPoint and GetEndPoint
 * return only the point fields, so those fields must be set for an arc built from angles before it
 * is chained or checked for continuity. Reverse swaps the points and inverts the flag, so the same
 * arc is traced backwards.
 */
using System;
using System.Drawing.Drawing2D;

using TALLENEX.StruCam.Utility;

namespace TALLENEX.StruCam
{
	/// <summary>
	/// Summary description for Arc.
	/// </summary>
	public class Arc:Curve
	{
		Pair mStartPoint ;
		Pair mEndPoint ;
		double mRadius ;
		/// <summary>
		/// True when the arc turns anticlockwise from mStartPoint to mEndPoint. SignedRadius and
		/// Reverse both depend on this flag.
		/// </summary>
		Boolean mIsAntiClockwise ;
		/// <summary>
		/// The angle form (mStartAngle, mCentre, mEndAngle) is set only by the angle constructors
		/// or the setters. No code here keeps it in step with the point form.
		/// </summary>
		double mStartAngle;
		Pair mCentre;
		double mEndAngle;

        public Arc(Pair startPoint, Pair endPoint, double radius, Boolean bIsAnticlockwise)
        {
            this.mStartPoint = startPoint;
            this.mEndPoint = endPoint;
            this.mRadius = radius;
            this.mIsAntiClockwise = bIsAnticlockwise;
        }
        /// <summary>
        /// The angle-based form leaves StartPoint, EndPoint and the direction flag at their
        /// defaults.
        /// </summary>
        public Arc(double startAngle, double endAngle, double radius, Pair centre)
        {
            this.StartAngle = startAngle;
            this.EndAngle = endAngle;
            this.mRadius = radius;
            this.Centre = centre;
        }
        //Bevelled Arc
        public Arc(Pair startPoint, Pair endPoint, double radius, Boolean bIsAnticlockwise, Pair firstBevel, Pair secondBevel)
        {
            this.mStartPoint = startPoint;
            this.mEndPoint = endPoint;
            this.mRadius = radius;
            this.mIsAntiClockwise = bIsAnticlockwise;
            this.mFirstBevel = firstBevel;
            this.mSecondBevel = secondBevel;
        }
        public Arc(double startAngle, double endAngle, double radius, Pair centre, Pair firstBevel, Pair secondBevel)
        {
            this.StartAngle = startAngle;
            this.EndAngle = endAngle;
            this.mRadius = radius;
            this.Centre = centre;
            this.mFirstBevel = firstBevel;
            this.mSecondBevel = secondBevel;
        }

        #region accessors
        public Pair StartPoint
        {
            get { return mStartPoint; }
            set { mStartPoint = value; }
        }
        public Pair EndPoint
        {
            get { return mEndPoint; }
            set { mEndPoint = value; }
        }
        /// <summary>
        /// Returns the radius signed for the caller's convention. It is positive when the arc's own
        /// direction matches the requested one and negative otherwise. For example, a clockwise arc
        /// of radius 5 gives -5 for SignedRadius(true) and 5 for SignedRadius(false).
        /// </summary>
        public double SignedRadius(Boolean AntiClockwise)
        {
            //use anticlockwise convention
            if ((this.mIsAntiClockwise && AntiClockwise) || (!this.mIsAntiClockwise && !AntiClockwise))
            {
                return this.mRadius;
            }
            else
            {
                return -this.mRadius;
            }
        }
        public double Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }
        public Boolean IsAnticlockwise
        {
            get { return mIsAntiClockwise; }
            set { mIsAntiClockwise = value; }
        }

        public override Pair GetStartPoint
        {
            get { return this.StartPoint; }
        }
        public override Pair GetEndPoint
        {
            get { return this.EndPoint; }
        }

        public double StartAngle
        {
            get { return mStartAngle; }
            set { mStartAngle = value; }
        }
        public double EndAngle
        {
            get { return mEndAngle; }
            set { mEndAngle = value; }
        }

        public Pair Centre
        {
            get { return mCentre; }
            set { mCentre = value; }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Swapping the ends and inverting the flag together keeps the traced path the same.
        /// Radius, angles and centre are not touched. CompositeCurve.Reverse calls this on each
        /// curve before it reverses the list order.
        /// </summary>
        public override void Reverse()
        {
            Pair tempP = this.StartPoint;

            this.StartPoint = this.EndPoint;
            this.EndPoint = tempP;

            this.IsAnticlockwise = !this.IsAnticlockwise;
        }
        #endregion
    }
}
