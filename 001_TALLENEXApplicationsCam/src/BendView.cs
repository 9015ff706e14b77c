/*
 * Holds one bend of a piece as an axis from start to end point, an angle and an optional radius,
 * all hidden from property grids by Browsable(false); Clone returns a shallow copy.
 */
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam
{
    public class BendView
    {
        public BendView(PieceView piece, Vector2 bendAxisStart, Vector2 bendAxisEnd, double bendAngle, double? bendRadius)
        {
            BendAxisStart = bendAxisStart;
            BendAxisEnd = bendAxisEnd;
            BendAngle = bendAngle;
            BendRadius = bendRadius;
        }


        #region Properties

        [Browsable(false)]
        public TALLENEX.Shared.Geometry.Vector2 BendAxisStart
        {
            get;
            set;
        }

        [Browsable(false)]
        public TALLENEX.Shared.Geometry.Vector2 BendAxisEnd
        {
            get;
            set;
        }

        [Browsable(false)]
        public double BendAngle
        {
            get;
            set;
        }

        [Browsable(false)]
        public double? BendRadius
        {
            get;
            set;
        }
        #endregion

        
        /// <summary>
        /// Clone.
        /// </summary>
        public BendView Clone()
        {
            // MemberwiseClone copies each property's backing field into a new instance, so
            // reassigning a property on the clone leaves this instance untouched.
            return (BendView)this.MemberwiseClone();
        }

    }
}
