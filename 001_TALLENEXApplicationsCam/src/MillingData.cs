/*
 * Holds small data types used for milling: a plain list of 2D edges gathered for a notch, and a
 * plate definition bounded by two Y positions on a profile view. The plate definition also records
 * the face type at each of those two bounds. An extension method maps a flange or web face to the
 * face on its opposite side.
 */
using TALLENEX.Shared.Geometry;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    internal class NotchEdgesToAdd
    {
        /// <summary>
        /// Public and created empty, so callers append edges straight into it.
        /// </summary>
        public List<Geometry.Edge2D> mEdges = new List<Geometry.Edge2D>();
    }

    /// <summary>
    /// Describes a plate lying between yMin and yMax on a profile view, with one face type for each
    /// bound; the constructor does not check that yMin is below yMax.
    /// </summary>
    public class InternalPlateDef
    {
        private ProfileView mProfileView;
        private Shared.Utility.Pair<InternalFaceType, InternalFaceType> mFaceTypes;
        private Shared.Utility.Pair<double, double> mPositions;

        public InternalPlateDef(ProfileView profileView, InternalFaceType faceTypeA, double yMin, InternalFaceType faceTypeB, double yMax)
        {
            mProfileView = profileView;
            mFaceTypes = new Shared.Utility.Pair<InternalFaceType, InternalFaceType> (faceTypeA, faceTypeB) ;
            mPositions = new Shared.Utility.Pair<double,double>(yMin, yMax);
        }

        public PieceView PieceView
        {
            // Read through the profile view on every call rather than stored, so it always matches
            // the profile's current parent piece.
            get { return mProfileView.ParentPieceView; }
        }

        public ProfileView ProfileView
        {
            get { return mProfileView; }
        }

        public Shared.Utility.Pair<double, double> Positions
        {
            get { return mPositions; }
        }

        public double Thickness
        {
            // Second minus First, for example yMin 10 and yMax 25 give 15; bounds passed in
            // reverse order give a negative thickness.
            get { return mPositions.Second - mPositions.First; }
        }

        public Shared.Utility.Pair<InternalFaceType, InternalFaceType> FaceTypes
        {
            get { return mFaceTypes; }
        }
    }

    static class FaceTypeFunctions
    {
         /// <summary>
         /// Pairs TopFlange with BotFlange and WebFront with WebRear in both directions; every
         /// other face yields Unknown.
         /// </summary>
         internal static FaceType GetSharedFaceType(this FaceType faceType)
         {
             switch (faceType)
             {
                 case FaceType.TopFlange:
                     return FaceType.BotFlange;
                 case FaceType.BotFlange:
                     return FaceType.TopFlange;
                 case FaceType.WebFront:
                     return FaceType.WebRear;
                 case FaceType.WebRear:
                     return FaceType.WebFront;
                 default:
                     return FaceType.Unknown;
             }
         }
    }
}
