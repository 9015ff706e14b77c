/*
 * Describes a line along which a piece is cut in two, as a list of SplitPoints on one face of a
 * parent piece. Each point stores a profile-space position, a radius and a DSTV power code. A
 * point reaches its face and piece through the public ParentSplit field, which none of its
 * constructors set. That field must be assigned before Face or GetGlobalPosition is used. Cloning
 * a split gives it its own list of copied points.
 */
using System.Collections.Generic;

using TALLENEX.Shared.Geometry;
using TALLENEX.DSTV;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// This class represents a line along which the piece will be cut in two.
    /// </summary>
    public class Split
    {
        bool mSelected = false;
        FaceType mFace;
        List<SplitPoint> mPoints = new List<SplitPoint>();
        PieceView mParentPiece;

        /// <summary>
        /// This overload leaves Face at the enum's default value until the property is set.
        /// </summary>
        public Split(PieceView parentPiece)
        {
            mParentPiece = parentPiece;
        }

        public Split(PieceView parentPiece, FaceType face)
        {
            mParentPiece = parentPiece;
            mFace = face;
        }

        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        public FaceType Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        public List<SplitPoint> Points
        {
            get { return mPoints; }
            set { mPoints = value; }
        }

        public PieceView ParentPiece
        {
            get { return mParentPiece; }
        }

        public Split Clone()
        {
            // MemberwiseClone shares the parent piece, and the point list is then rebuilt from
            // point copies so that changes to the clone's list leave the source untouched.
            Split split = (Split)MemberwiseClone();
            split.mPoints = new List<SplitPoint>();

            foreach (SplitPoint sp in mPoints)
            {
                split.mPoints.Add(sp.Clone());
            }

            return split;
        }
    }

    public class SplitPoint : ISelectable
    {
        Vector2 mPosition;
        public double Radius;
        /// <summary>
        /// Not assigned by any constructor, so the owner must set it before Face or
        /// GetGlobalPosition is called.
        /// </summary>
        public Split ParentSplit;

        /// <summary>
        /// A bare point defaults to a radius of 0 and SLPowerCode.None.
        /// </summary>
        public SplitPoint(Vector2 position)
        {
            mPosition = position;
            Radius = 0;
            PowerCode = DstvUtility.SLPowerCode.None;
        }

        public SplitPoint(Vector2 position, double radius)
        {
            mPosition = position;
            Radius = radius;
            PowerCode = DstvUtility.SLPowerCode.None;
        }

        public SplitPoint(Vector2 position, double radius, DstvUtility.SLPowerCode powerCode)
        {
            mPosition = position;
            Radius = radius;
            PowerCode = powerCode;
        }

        public Vector2 GetGlobalPosition()
        {
            // Converts the point from its split's face profile coordinates to global coordinates
            // through the split's parent piece.
            return ParentSplit.ParentPiece.ConvertProfilePointToGlobalPoint(ParentSplit.Face, Position);
        }

        public bool IsMovable
        {
            get { return true; }
        }

        public Vector2 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public DstvUtility.SLPowerCode PowerCode { get; set; }
        public bool Selected { get; set; }

        public FaceType Face
        {
            get{ return ParentSplit.Face;}
        }

        public SplitPoint Clone()
        {
            // A shallow copy that keeps the same ParentSplit reference, radius, power code and
            // selection flag.
            return (SplitPoint)MemberwiseClone();
        }
    }
}
