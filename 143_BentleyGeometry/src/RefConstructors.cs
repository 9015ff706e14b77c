using System;
using System.ComponentModel;

// Constructors from points and vectors passed by reference, which the structs' own methods and
// outside callers use; the other constructors stand in each struct's main file.
namespace Bentley.Geometry
{
    public partial struct DEllipse3d
    {
        [DescriptionAttribute("Constructor from center, vectors and angles.")]
        public DEllipse3d(ref DPoint3d center, ref DVector3d vector0, ref DVector3d vector90, Angle startAngle, Angle sweepAngle)
        {
            this.mCenter = center;
            this.mVector0 = vector0;
            this.mVector90 = vector90;
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }

        [DescriptionAttribute("Full ellipse constructor from center and vectors.")]
        public DEllipse3d(ref DPoint3d center, ref DVector3d vector0, ref DVector3d vector90)
            : this(ref center, ref vector0, ref vector90, Angle.FromRadians(0.0), Angle.FromRadians(Math.PI * 2.0))
        {
        }
    }

    public partial struct DSegment3d
    {
        [Description("Constructor from start and end points.")]
        public DSegment3d(ref DPoint3d startPoint, ref DPoint3d endPoint)
        {
            this.mStartPoint = startPoint;
            this.mEndPoint = endPoint;
        }
    }

    public partial struct DRay3d
    {
        public DRay3d(ref DPoint3d origin, ref DVector3d direction)
        {
            this.mOrigin = origin;
            this.mDirection = direction;
        }

        public DRay3d(ref DPoint3d origin, ref DPoint3d target)
        {
            this.mOrigin = origin;
            this.mDirection = new DVector3d(target.x - origin.x, target.y - origin.y, target.z - origin.z);
        }
    }

    public partial struct DRange3d
    {
        private DRange3d(ref DPoint3d point)
        {
            this.low = point;
            this.high = point;
        }

        private DRange3d(ref DPoint2d point) : this(point.x, point.y, 0.0, point.x, point.y, 0.0)
        {
        }
    }

    public partial struct DRange2d
    {
        private DRange2d(ref DPoint2d point) : this(point.x, point.y, point.x, point.y)
        {
        }

        private DRange2d(ref DPoint3d point) : this(point.x, point.y, point.x, point.y)
        {
        }
    }
}
