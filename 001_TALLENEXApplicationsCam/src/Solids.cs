using System;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The solid of one face plate of a piece.
    /// </summary>
    public class BrepPlate
    {
        public BrepPlate(BrepSolid brepSolid, FaceType faceType)
        {
            BrepSolid = brepSolid;
            FaceType = faceType;
        }

        public BrepSolid BrepSolid { get; private set; }
        public FaceType FaceType { get; private set; }
    }

    /// <summary>
    /// The bore a hole cuts, with the hole it belongs to.
    /// </summary>
    public class BrepHole
    {
        public BrepHole(BrepSolid brepSolid, HoleView hole, bool clashesWithProfile)
        {
            BrepSolid = brepSolid;
            Hole = hole;
            ClashesWithProfile = clashesWithProfile;
        }

        public BrepSolid BrepSolid { get; private set; }
        public HoleView Hole { get; private set; }
        public bool ClashesWithProfile { get; private set; }
    }

    /// <summary>
    /// Transforms from piece coordinates to the 3D display.
    /// </summary>
    public static class PieceTransformations
    {
        /// <summary>
        /// Turns the piece a quarter turn about X, so its Y axis becomes the display's Z (up) and
        /// its Z axis the display's -Y.
        /// </summary>
        public static Matrix4 StandardPieceRotation
        {
            get
            {
                Matrix4 m = Matrix4.Identity;
                m.Matrix3 = Matrix3.EulerAnglesXYZ(Math.PI * 0.5, 0, 0);
                return m;
            }
        }
    }
}
