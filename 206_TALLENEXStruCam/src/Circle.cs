/*
 * Represents a circle by centre and radius, built either directly or as the circle through three
 * points. Equals compares centre coordinates and radius within a fixed tolerance of 0.0001.
 */
using System;

using TALLENEX.StruCam.Utility;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Summary description for Circle.
    /// </summary>
    public class Circle
    {
        const double MINIMUMDISTANCE = 0.0001;

        Pair mCentre;
        double mRadius;

        public Circle(double xcentre, double ycentre, double radius)
        {
            mCentre = new Pair(xcentre, ycentre);
            mRadius = radius;
        }
        public Circle(Pair pair, double radius)
        {
            mCentre = new Pair(pair.X, pair.Y);
            mRadius = radius;
        }

        /// <summary>
        /// Works relative to point1 to find the circumcentre offset t, and the radius is the length
        /// of t. For example, the points (0,0), (2,0) and (0,2) give p1=(2,0), p2=(0,2), det=4,
        /// c=0.125 and dd=aa=4. That yields t=(1,1), so the centre is (1,1) and the radius is √2.
        /// </summary>
        public Circle(Pair point1, Pair point2, Pair point3)
        {
            Pair p1 = point2 - point1;
            Pair p2 = point3 - point1;

            // This cross product of the two offsets is twice the signed triangle area. It is also
            // the divisor below, so a near-zero value is rejected with ArgumentException before
            // dividing.
            double det = p1.X * p2.Y - p1.Y * p2.X;

            //Check that the points are not colinear
            if (Math.Abs(det) < Circle.MINIMUMDISTANCE)
            {
                throw (new ArgumentException("Points Colinear"));
            }
            double c = 0.5 / det;
            double dd = Math.Pow(p1.Length, 2);
            double aa = Math.Pow(p2.Length, 2);
            double tx = c * (dd * p2.Y - aa * p1.Y);
            double ty = c * (aa * p1.X - dd * p2.X);
            Pair t = new Pair(tx, ty);
            double r = t.Length;
            Pair o = new Pair();
            o = point1 + t;
            mCentre = new Pair(o.X, o.Y);
            mRadius = r;
        }
        #region accessors
        public Pair Centre
        {
            get { return mCentre; }
            set { mCentre = value; }
        }
        public double Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }
        #endregion

        /// <summary>
        /// Two circles are equal only when the centre X, the centre Y and the radius each differ by
        /// less than 0.0001. Objects of a different runtime type never compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType()) return false;
            Circle c = (Circle)obj;
            return
                Math.Abs(this.Centre.X - c.Centre.X) < Circle.MINIMUMDISTANCE &&
                Math.Abs(this.Centre.Y - c.Centre.Y) < Circle.MINIMUMDISTANCE &&
                Math.Abs(this.Radius - c.Radius) < Circle.MINIMUMDISTANCE;
        }

    }
}
