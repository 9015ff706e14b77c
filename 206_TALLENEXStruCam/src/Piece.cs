/*
 * Holds one structural piece: its section, per-face contour profiles, holes and slots, end mitres,
 * and an orientation state made of a top view face letter, an end-A-on-left flag and world axis
 * flags. Orientation changes only flip these flags and letters, and coordinates stay where they
 * are. The world mitre and extended length getters XOR CurrentLeftEndA with WorldXAxisLeft to pick
 * which stored end applies. Identical temporarily rotates and flips this instance to match another
 * piece, then restores it. Contour methods edit Profiles in place: ContoursNeeded first runs
 * ProcessInternalContours, which stitches same-face profiles and then splits internal cutouts out
 * of external ones.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Dstv;
using System.Text;
using TALLENEX.Shared.Geometry;

using System.Globalization;

namespace TALLENEX.StruCam
{
    

    /// <summary>
    /// Identical rotates and flips this instance while it compares, and ContoursNeeded,
    /// CorrectForExtend and HolesReverse rewrite profiles or holes, so an instance must not be read
    /// elsewhere while those run. Being Serializable, every field type must itself be serializable
    /// for the runtime serializers to accept an instance.
    /// </summary>
    [Serializable]
    public class Piece
    {
        /// <summary>
        /// Tolerance for treating a slot as vertical in ProcessSlots, and for deciding in
        /// CorrectForExtend whether the contour span differs from Length or the minimum X is off
        /// zero.
        /// </summary>
        public const double MAXPOINTDIFFERENCE = 0.0001;
        /// <summary>
        /// General coordinate tolerance: Y=0 tests on contour points, section dimensions, and hole,
        /// profile and mitre comparisons all accept differences under 0.010.
        /// </summary>
        const double TOLD2 = 0.010;
        /// <summary>
        /// Rotate moves the top face one step, so four calls visit each face once; Identical makes
        /// four tries for each end orientation.
        /// </summary>
        const int NUMBEROFROTATIONS = 4;
        /// <summary>
        /// Absolute tolerance for coincident points when stitching and separating contours;
        /// CalculateExtendLengthEnd instead multiplies it by the face depth, so on a face 200 deep
        /// it ignores Y steps under 50.
        /// </summary>
        const double TOLSAMEPOINT = 0.25;
        /// <summary>
        /// DeterminePieceType fills this from Section.Shape; any shape it does not list, TEE
        /// included, gives NotDefined.
        /// </summary>
        public enum PieceType
        {
            NotDefined,
            Beam,
            Angle,
            Channel,
            Tube,
            Flat
        }

        /// <summary>
        /// Entry 0 is read as the phase by Phase and by the %PHASE tag, and the %USERnn tags in
        /// GetTextFromTextTemplate index this list directly.
        /// </summary>
        List<string> mUserAttributes;
        List<Profile> mProfiles;
        List<Slot> mSlots;
        List<SLPolyLine> mSLPolyLines;
        /// <summary>
        /// Public field behind the Section property; both read and write the same reference.
        /// </summary>
        public Section PieceSection;
        ShapeProfile mShapeProfileData;

        List<Bend> mBends;
        List<Fitting> mFittings;
        List<FittingGroup> mFittingGroups;
        /// <summary>
        /// Together with mCurrentLeftEndA, decides by XOR which stored end is the world lead end
        /// for mitres and extensions.
        /// </summary>
        bool mWorldXAxisLeft;
        bool mWorldYAxisFrontToBottom;
        bool mWorldYAxisTopToBottom;
        string mstrMark;
        /// <summary>
        /// Single face letter, "F" by default; View.NextViewFace and View.OppositeVerticalFace
        /// produce the other letters, and the front, rear and bottom faces are all derived from it.
        /// </summary>
        string mCurrentTopVerticalFace;
        /// <summary>
        /// True while end A sits on the left; FlipH, FlipVertical and SwapFeed each just toggle it.
        /// </summary>
        bool mCurrentLeftEndA;
        string mStrucadModelName;
        string mGrade;
        double mLength;
        double mSawLength;
        string mRevision;
        string mRevisionDate;
        int mQuantity;
        double mArea;
        double mWeight;
        string mContractName;
        bool mFeedLeft;
        HolesList mHoleList;
        List<HoleGroup> mHoleGroups;
        /// <summary>
        /// Entries 0 and 1 hold the two end mitres. The constructor leaves the list empty, but the
        /// world mitre getters, the swap methods and ContoursNeeded read both entries, so two must
        /// be present before they run or the List indexer throws.
        /// </summary>
        List<double> mWebMitres;
        List<double> mFlangeMitres;
        bool mMember;
        /// <summary>
        /// Written by CalculateXMaxMin from contour points only.
        /// </summary>
        double mMinimumX, mMaximumX;
        int mVersion;
        bool mIsProfile;
        PieceType mTypeOfPiece;
        bool mHolesXReversed;
        bool mFlippedYHoles;
        /// <summary>
        /// Read by GetWorldContourX to mirror contour X about Length; the other flipped and
        /// reversed flags beside it are only stored and returned by this class.
        /// </summary>
        bool mSwapXContourData;
        bool mFlippedYContourData;

        // Export attributes
        string mOrderIdentification;
        string mDrawingIdentification;
        string mPhaseIdentification;
        string mPieceIdentification;
        /// <summary>
        /// Set to true by CorrectForExtend when the contour span differs from Length.
        /// </summary>
        bool mExtendedPieceRequired;
        double mLeftExtendedLength;
        double mRightExtendedLength;
        bool mHasExternalContours;

        /// <summary>
        /// Every collection starts empty and non-null, and the orientation starts with end A on the
        /// left, "F" on top and all world axis flags true. The HoleList receives a reference back
        /// to this piece.
        /// </summary>
        public Piece()
        {
            PieceSection = new Section(string.Empty);
            mWebMitres = new List<double>();
            mFlangeMitres = new List<double>();
            mUserAttributes = new List<string>();
            mProfiles = new List<Profile>();
            mSlots = new List<Slot>();
            mShapeProfileData = new ShapeProfile();
            mBends = new List<Bend>();
            mFittings = new List<Fitting>();
            mFittingGroups = new List<FittingGroup>();
            mHoleGroups = new List<HoleGroup>();
            mIsProfile = false;
            mHoleList = new HolesList(this);

            mWorldXAxisLeft = true;
            mWorldYAxisFrontToBottom = true;
            mWorldYAxisTopToBottom = true;

            mCurrentTopVerticalFace = "F";
            mCurrentLeftEndA = true;

            mHasExternalContours = true;

            mSLPolyLines = new List<SLPolyLine>();
            mExtendedPieceRequired = false;
        }

        public List<SLPolyLine> SLPolyLines
        {
            get { return mSLPolyLines; }
            set { mSLPolyLines = value; }
        }

        /// <summary>
        /// The setter keeps the value only when it is a List&lt;string&gt;; any other IList, such
        /// as an array, is stored as null, and Phase or the %USER tags then throw a
        /// NullReferenceException on the null list.
        /// </summary>
        public IList<string> UserAttributes
        {
            get { return mUserAttributes; }
            set { mUserAttributes = value as List<string>; }
        }

        public Section Section
        {
            get { return this.PieceSection; }
            set { this.PieceSection = value; }
        }
        public List<Bend> Bends
        {
            get { return mBends; }
            set { mBends = value; }
        }
        public List<Fitting> Fittings
        {
            get { return mFittings; }
            set { mFittings = value; }
        }

        public List<FittingGroup> FittingGroups { get { return mFittingGroups; } }

        public HolesList HoleList { get { return mHoleList; } set { mHoleList = value; } }
        public List<HoleGroup> HoleGroups { get { return mHoleGroups; } }

        /// <summary>
        /// Same as-cast rule as UserAttributes: only a List&lt;Slot&gt; is kept, and anything else
        /// becomes null.
        /// </summary>
        public IList<Slot> Slots { get { return mSlots; } set { mSlots = value as List<Slot>; } }

        /// <summary>
        /// Only a List&lt;Profile&gt; is kept; any other IList becomes null, and most methods here
        /// then dereference a null Profiles.
        /// </summary>
        public IList<Profile> Profiles { get { return mProfiles; } set { mProfiles = value as List<Profile>; } }

        public bool WorldXAxisLeft { get { return mWorldXAxisLeft; } set { mWorldXAxisLeft = value; } }
        public bool WorldYAxisFrontFace { get { return mWorldYAxisFrontToBottom; } set { mWorldYAxisFrontToBottom = value; } }
        public bool WorldYAxisTopFace { get { return mWorldYAxisTopToBottom; } set { mWorldYAxisTopToBottom = value; } }

        public string CurrentTopViewFace { get { return mCurrentTopVerticalFace; } set { mCurrentTopVerticalFace = value; } }
        /// <summary>
        /// The rear face is the next face from the top in one direction and the front face the next
        /// in the other; the direction depends on CurrentLeftEndA, so flipping ends swaps front and
        /// rear.
        /// </summary>
        public string CurrentRearViewFace
        {
            get
            {
                bool rotateRight = !this.CurrentLeftEndA;
                return View.NextViewFace(this.CurrentTopViewFace, rotateRight);
            }
        }
        public string CurrentFrontViewFace
        {
            get
            {
                bool rotateRight = this.CurrentLeftEndA;
                return View.NextViewFace(this.CurrentTopViewFace, rotateRight);
            }
        }
        public string CurrentBottomViewFace
        {
            get
            {
                return View.OppositeVerticalFace(this.CurrentTopViewFace);
            }
        }
        public bool CurrentLeftEndA { get { return mCurrentLeftEndA; } set { mCurrentLeftEndA = value; } }

        public string Mark { get { return mstrMark; } set { mstrMark = value; } }
        public string Model { get { return mStrucadModelName; } set { mStrucadModelName = value; } }
        public string Grade { get { return mGrade; } set { mGrade = value; } }
        public double Length { get { return mLength; } set { mLength = value; } }
        public double SawLength { get { return mSawLength; } set { mSawLength = value; } }
        public ShapeProfile ShapeProfileData { get { return mShapeProfileData; } set { mShapeProfileData = value; } }
        public string Revision { get { return mRevision; } set { mRevision = value; } }
        public string RevisionDate { get { return mRevisionDate; } set { mRevisionDate = value; } }
        public double Weight { get { return mWeight; } set { mWeight = value; } }
        public string Contract { get { return mContractName; } set { mContractName = value; } }
        /// <summary>
        /// As with the other list setters, only a List&lt;double&gt; is kept for either mitre list;
        /// any other IList is stored as null.
        /// </summary>
        public IList<double> WebMitres { get { return mWebMitres; } set { mWebMitres = value as List<double>; } }
        public IList<double> FlangeMitres { get { return mFlangeMitres; } set { mFlangeMitres = value as List<double>; } }
        public int Quantity { get { return mQuantity; } set { mQuantity = value; } }
        public double Area { get { return mArea; } set { mArea = value; } }
        public bool Member { get { return mMember; } set { mMember = value; } }
        public double MinX { get { return mMinimumX; } set { mMinimumX = value; } }
        public double MaxX { get { return mMaximumX; } set { mMaximumX = value; } }
        public int Version { get { return mVersion; } set { mVersion = value; } }
        public bool IsProfile { get { return mIsProfile; } set { mIsProfile = value; } }
        public bool FeedLeft { get { return mFeedLeft; } set { mFeedLeft = value; } }
        /// <summary>
        /// Returns the literal text "null", not a null reference, when there are no user
        /// attributes.
        /// </summary>
        public string Phase
        {
            get
            {
                string phase = "null";
                if (this.UserAttributes.Count > 0)
                {
                    phase = this.UserAttributes[0];
                }
                return phase;
            }
        }

        public PieceType TypeOfPiece { get { return mTypeOfPiece; } set { mTypeOfPiece = value; } }
        public bool HolesXReversed { get { return mHolesXReversed; } set { mHolesXReversed = value; } }
        public bool FlippedYHoles { get { return mFlippedYHoles; } set { mFlippedYHoles = value; } }
        public bool SwapXContourData { get { return mSwapXContourData; } set { mSwapXContourData = value; } }
        public bool FlippedYContourData { get { return mFlippedYContourData; } set { mFlippedYContourData = value; } }
        /// <summary>
        /// Adds both end extensions to Length in piece coordinates, without the world-axis swap
        /// that GetLeftExtendedLength and GetRightExtendedLength apply.
        /// </summary>
        public double ExtendedLength()
        {
            return this.CalculateExtendedLengths();
        }

        /// <summary>
        /// When exactly one of CurrentLeftEndA and WorldXAxisLeft is true, the world left end is
        /// the piece's own right end, so the right-end extension is computed. Example: end A on the
        /// left with the world X axis to the left gives XOR false, so the piece's own left end is
        /// used.
        /// </summary>
        public double GetLeftExtendedLength()
        {
            double extendExtent = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                extendExtent = CalculateExtendLengthEnd(false);
            else
                extendExtent = CalculateExtendLengthEnd(true);
            return extendExtent;
        }

        /// <summary>
        /// Mirror of GetLeftExtendedLength: the XOR picks the piece end that currently lies on the
        /// world right.
        /// </summary>
        public double GetRightExtendedLength()
        {
            double extendExtent = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                extendExtent = CalculateExtendLengthEnd(true);
            else
                extendExtent = CalculateExtendLengthEnd(false);
            return extendExtent;
        }
        public string OrderIdentification
        {
            get { return mOrderIdentification; }
            set { mOrderIdentification = value; }
        }
        public string DrawingIdentification
        {
            get { return mDrawingIdentification; }
            set { mDrawingIdentification = value; }
        }
        public string PhaseIdentification
        {
            get { return mPhaseIdentification; }
            set { mPhaseIdentification = value; }
        }
        public string PieceIdentification
        {
            get { return mPieceIdentification; }
            set { mPieceIdentification = value; }
        }

        public bool ExtendedPieceRequired
        {
            get { return mExtendedPieceRequired; }
            set { mExtendedPieceRequired = value; }
        }
        public bool HasExternalContours
        {
            get { return mHasExternalContours; }
            set { mHasExternalContours = value; }
        }
        /// <summary>
        /// Returns the first profile on the face, or null when there is none; further profiles on
        /// the same face are never reached.
        /// </summary>
        public Profile GetProfile(Face face)
        {
            foreach (Profile profile in mProfiles)
            {
                if (profile.Face == face)
                    return profile;
            }
            return null;
        }
        /// <summary>
        /// Same search as GetProfile, but returns the position in Profiles, or -1 when no profile
        /// has the face.
        /// </summary>
        public int GetFirstProfileIndex(Face face)
        {
            for (int index = 0; index < this.Profiles.Count; index++)
            {
                if (this.Profiles[index].Face == face)
                    return index;
            }
            return -1;
        }
        //process the DSTV slotpoints (two values, X and Y on separate holes)+>lenght, ID, angle (single hole)
        public void ProcessSlots()
        {
            // Pairs holes that share a positive SlotId. The first hole becomes the slot, holding
            // the angle and length toward its partner, and the partner is marked virtual. The
            // outer loop stops one short because the last hole has no later hole to pair with.
            // Example: holes at (100,50) and (160,50) give angle 0 and length 60.
            for (int i = 0; i < HoleList.Count - 1; i++)
            {
                Hole hole1 = HoleList[i];
                if (hole1.SlotId > 0)
                {
                    for (int j = i + 1; j < HoleList.Count; j++)
                    {
                        Hole hole2 = HoleList[j];
                        if (hole1.SlotId == hole2.SlotId)
                        {
                            double angle;
                            double DX = hole2.X - hole1.X;
                            double DY = hole2.Y - hole1.Y;
                            // A near-zero DX is set to exactly plus or minus 90 degrees by the
                            // sign of DY; a DY of zero here, as with coincident holes, gives -90
                            // and length 0.
                            if (Math.Abs(DX) < Piece.MAXPOINTDIFFERENCE)
                            {
                                if (DY > 0)
                                    angle = Math.PI / 2;
                                else
                                    angle = -Math.PI / 2;
                            }
                            else
                            {
                                // Atan2 keeps the quadrant, so the stored angle lies between -180
                                // and 180 degrees; holes at (100,50) and (40,110) give 135.
                                angle = Math.Atan2(DY, DX);
                            }
                            hole1.IsSlot = true;
                            hole1.SlotAngle = (180 / Math.PI) * angle;
                            hole1.SlotLength = Math.Sqrt(DX * DX + DY * DY);
                            hole2.IsVirtual = true; // flag this hole to be ignored when writing hole data

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Total length in piece coordinates; each end term is zero or positive, because
        /// CalculateExtendLengthEnd starts at 0 and only raises its result.
        /// </summary>
        public double CalculateExtendedLengths()
        {
            double leftExtension = CalculateExtendLengthEnd(true);
            double rightExtension = CalculateExtendLengthEnd(false);
            return this.Length + leftExtension + rightExtension;
        }

        /// <summary>
        /// Finds how far a sloped end of any external contour reaches past its Y=0 end point. For
        /// each external profile it takes the Y=0 point with the least X (left end) or the greatest
        /// X (right end). It then walks along the contour away from that point's flat Y=0
        /// neighbour. Each step whose edge touches the profile's extreme X and leans no more than
        /// 45 degrees from vertical is projected to give an extension. The largest extension over
        /// all profiles is returned; profiles with no such edge add nothing.
        /// </summary>
        private double CalculateExtendLengthEnd(bool bLeftEnd)
        {
            double lengthE = 0;
            double testEnd = this.Length;
            double extendedLength = 0;

            // Only profiles whose ProfileTypeSetting is External are examined below; internal
            // cutouts do not define the ends.
            foreach (Profile profile in this.Profiles)
            {
                double faceDepth = profile.GetDepthOfFace();
                double zeroXEnd;
                double maxYEnd;
                if (bLeftEnd)
                {
                    zeroXEnd = double.MaxValue;
                    maxYEnd = double.MaxValue;
                }
                else
                {
                    zeroXEnd = double.MinValue;
                    maxYEnd = double.MinValue;
                }
                int? index = null;
                if (profile.ProfileTypeSetting == Profile.ProfileType.External)
                {
                    for (int i = 0; i < profile.ProfilePoints.Count; i++)
                    {
                        double xValue = profile.ProfilePoints[i].Point.X;

                        if (Math.Abs(profile.ProfilePoints[i].Point.Y) < TOLD2) // check for two points on Y=0
                        {
                            if (bLeftEnd)
                            {
                                if (xValue < zeroXEnd)
                                {
                                    zeroXEnd = profile.ProfilePoints[i].Point.X; // seek minimum X
                                    index = i;
                                }
                            }
                            else
                            {
                                if (xValue > zeroXEnd)
                                {
                                    zeroXEnd = profile.ProfilePoints[i].Point.X; // seek maximum X
                                    index = i;
                                }
                            }
                        }

                        // at this point we also need max/min Y values
                        if (bLeftEnd)
                        {
                            // maxYEnd collects X values: the least X over all points for the left
                            // end, the greatest for the right end. Later it limits the walk to
                            // edges that reach that extreme.
                            if (xValue < maxYEnd)
                            {
                                maxYEnd = xValue;
                            }
                        }
                        else
                        {
                            if (xValue > maxYEnd)
                            {
                                maxYEnd = xValue;
                            }
                        }
                    }

                    // With no point on Y=0, the profile contributes nothing.
                    if (index.HasValue)
                    {
                        int indexNext = profile.GetNextIndex(index.Value);
                        // GetNextIndex and GetPreviousIndex give the ring neighbours of the end
                        // point, whose Y values show which side runs along the bottom.
                        int indexPrevious = profile.GetPreviousIndex(index.Value);
                        double yValueNext = profile.ProfilePoints[indexNext].Point.Y;
                        double yValuePrevious = profile.ProfilePoints[indexPrevious].Point.Y;

                        bool bAtLimitNext = Math.Abs(yValueNext) < TOLD2;
                        bool bAtLimitPrevious = Math.Abs(yValuePrevious) < TOLD2;
                        // The walk runs only when exactly one neighbour of the end point also lies
                        // on Y=0; that neighbour gives the flat bottom edge, and the walk heads
                        // the other way.
                        if (bAtLimitNext || bAtLimitPrevious)
                        {
                            if (!(bAtLimitNext && bAtLimitPrevious))
                            {
                                if (!(bAtLimitNext && bAtLimitPrevious))
                                {
                                    double startYValue = 0;
                                    int startI = index.Value;
                                    int endI = startI;
                                    double atNextX = profile.ProfilePoints[startI].Point.X;

                                    // If the previous point is the flat neighbour, the walk steps
                                    // forward with GetNextIndex; otherwise it steps backward with
                                    // GetPreviousIndex, so it always climbs the end edge.
                                    if (bAtLimitPrevious)
                                    {
                                        indexNext = profile.GetNextIndex(index.Value);
                                    }
                                    else
                                        indexNext = profile.GetPreviousIndex(index.Value);

                                    yValueNext = profile.ProfilePoints[indexNext].Point.Y;
                                    double atPrevX = profile.ProfilePoints[indexNext].Point.X;
                                    do
                                    {
                                        // Steps that rise less than a quarter of the face depth
                                        // contribute nothing, and the walk simply moves on.
                                        if (Math.Abs(yValueNext - startYValue) < TOLSAMEPOINT * faceDepth)
                                        {
                                        }
                                        else
                                        {
                                            if (atNextX == maxYEnd || atPrevX == maxYEnd) // Angle of the edge at the step must be the angle of the profile
                                            {
                                                // The angle is measured from vertical, as Atan2 of
                                                // the X change over the Y change, so a square end
                                                // gives 0 and a 45 degree lean gives pi/4.
                                                double angle = Math.Atan2(profile.ProfilePoints[indexNext].Point.X - profile.ProfilePoints[startI].Point.X, yValueNext - startYValue);
                                                if (Math.Abs(angle) <= Math.PI / 4)
                                                {
                                                    // For a positive lean, tan projects the edge across
                                                    // the depth. For the right end, testEnd, which is
                                                    // the piece Length, is subtracted so that only the
                                                    // reach past Length counts.
                                                    if (angle > 0)
                                                    {
                                                        if (bLeftEnd)
                                                            lengthE = -(atNextX - startYValue * Math.Tan(angle));
                                                        else
                                                            lengthE = (faceDepth - startYValue) * Math.Tan(angle) + atNextX - testEnd;
                                                    }
                                                    else if (angle < 0)
                                                    {
                                                        // Worked left-end case: bottom point (0,0), next
                                                        // point (-10,100), face depth 100, and -10 the least
                                                        // X. The rise of 100 passes the quarter-depth test,
                                                        // the angle is Atan2(-10,100), about -0.0997, and
                                                        // this branch gives -(0 + 100 × tan(-0.0997)) = 10,
                                                        // so the left end extends by 10.
                                                        if (bLeftEnd)
                                                            lengthE = -(atNextX + (faceDepth - startYValue) * Math.Tan(angle));
                                                        else
                                                            lengthE = atNextX + startYValue * Math.Tan(-angle) - testEnd;
                                                    }
                                                    // Only the largest extension over all steps and
                                                    // profiles is kept.
                                                    if (lengthE > extendedLength)
                                                    {
                                                        extendedLength = lengthE;
                                                    }
                                                }
                                            }
                                        }
                                        // The current next point becomes the start of the step.
                                        // The loop ends when that start reaches the face depth
                                        // within TOLD2, or when the walk comes back to the point
                                        // it began from.
                                        startYValue = yValueNext;
                                        startI = indexNext;
                                        atNextX = profile.ProfilePoints[indexNext].Point.X;
                                        if (bAtLimitPrevious)
                                            indexNext = profile.GetNextIndex(startI);
                                        else
                                            indexNext = profile.GetPreviousIndex(startI);
                                        yValueNext = profile.ProfilePoints[indexNext].Point.Y;
                                        atPrevX = profile.ProfilePoints[indexNext].Point.X;
                                    } while (startYValue - faceDepth < -TOLD2 && startI != endI);
                                }
                            }
                        }
                    }
                }
            }
            return extendedLength;
        }

        /// <summary>
        /// Toggles which end is on the left; FlipVertical and SwapFeed have exactly the same
        /// effect.
        /// </summary>
        public void FlipH()
        {
            this.mCurrentLeftEndA = !this.mCurrentLeftEndA;
        }

        public void FlipVertical()
        {
            FlipH();
        }

        /// <summary>
        /// Returns WebMitres[1] when exactly one of CurrentLeftEndA and WorldXAxisLeft is true, and
        /// WebMitres[0] otherwise; for example, end A on the left with the world X axis to the left
        /// uses entry 0.
        /// </summary>
        public double GetWorldLeadMitreWeb()
        {
            double worldMitre = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                worldMitre = this.WebMitres[1];
            else
                worldMitre = this.WebMitres[0];

            return worldMitre;
        }
        /// <summary>
        /// DSTV form of the lead web mitre: the value is negated, and TEE sections use the flange
        /// mitres in place of the web ones.
        /// </summary>
        public double GetWorldDstvLeadMitreWeb()
        {
            double worldMitre = 0;
            if (this.Section.Shape == "TEE")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.FlangeMitres[1];
                else
                    worldMitre = -this.FlangeMitres[0];
            }
            else
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.WebMitres[1];
                else
                    worldMitre = -this.WebMitres[0];
            }
            return worldMitre;
        }
        /// <summary>
        /// Trailing counterpart of GetWorldDstvLeadMitreWeb: the XOR picks the opposite entry,
        /// negated, with the same TEE swap to flange mitres.
        /// </summary>
        public double GetWorldDstvTrialMitreWeb()
        {
            double worldMitre = 0;
            if (this.Section.Shape == "TEE")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.FlangeMitres[0];
                else
                    worldMitre = -this.FlangeMitres[1];
            }
            else
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.WebMitres[0];
                else
                    worldMitre = -this.WebMitres[1];
            }
            return worldMitre;
        }
        /// <summary>
        /// Picks the entry opposite to GetWorldLeadMitreWeb, so lead and trail together always
        /// cover both web entries.
        /// </summary>
        public double GetWorldTrialMitreWeb()
        {
            double worldMitre = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                worldMitre = this.WebMitres[0];
            else
                worldMitre = this.WebMitres[1];

            return worldMitre;
        }
        /// <summary>
        /// DSTV lead flange mitre: TEE sections take the web mitres unnegated, RSA angles take the
        /// opposite-end flange entry negated, and every other shape takes the same entry as
        /// GetWorldLeadMitreFlange.
        /// </summary>
        public double GetWorldDstvLeadMitreFlange()
        {
            double worldMitre = 0;
            if (this.Section.Shape == "TEE")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = this.WebMitres[1];
                else
                    worldMitre = this.WebMitres[0];
            }
            else
                if (this.Section.Shape == "RSA")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.FlangeMitres[0];
                else
                    worldMitre = -this.FlangeMitres[1];
            }
            else
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = this.FlangeMitres[1];
                else
                    worldMitre = this.FlangeMitres[0];
            }
            return worldMitre;
        }
        /// <summary>
        /// Same XOR end choice as the web version, applied to FlangeMitres.
        /// </summary>
        public double GetWorldLeadMitreFlange()
        {
            double worldMitre = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                worldMitre = this.FlangeMitres[1];
            else
                worldMitre = this.FlangeMitres[0];

            return worldMitre;
        }
        public double GetWorldTrialMitreFlange()
        {
            double worldMitre = 0;
            if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                worldMitre = this.FlangeMitres[0];
            else
                worldMitre = this.FlangeMitres[1];

            return worldMitre;
        }
        /// <summary>
        /// Trailing counterpart of GetWorldDstvLeadMitreFlange, with every entry choice reversed
        /// and the same TEE and RSA rules.
        /// </summary>
        public double GetWorldDstvTrialMitreFlange()
        {
            double worldMitre = 0;
            if (this.Section.Shape == "TEE")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = this.WebMitres[0];
                else
                    worldMitre = this.WebMitres[1];
            }
            else
                if (this.Section.Shape == "RSA")
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = -this.FlangeMitres[1];
                else
                    worldMitre = -this.FlangeMitres[0];
            }
            else
            {
                if (this.CurrentLeftEndA ^ this.WorldXAxisLeft)
                    worldMitre = this.FlangeMitres[0];
                else
                    worldMitre = this.FlangeMitres[1];
            }
            return worldMitre;
        }

        /// <summary>
        /// Swaps the top face for its opposite and leaves the end flag untouched.
        /// </summary>
        public void FlipV()
        {
            this.mCurrentTopVerticalFace = View.OppositeVerticalFace(this.mCurrentTopVerticalFace);
        }

        /// <summary>
        /// Combines a top-bottom flip with an end swap; the order of the two calls does not matter,
        /// since each changes a separate field.
        /// </summary>
        public void RotateV()
        {
            FlipV();
            FlipH();
        }

        /// <summary>
        /// Same toggle of the end flag as FlipH.
        /// </summary>
        public void SwapFeed()
        {
            this.mCurrentLeftEndA = !this.mCurrentLeftEndA;
        }

        /// <summary>
        /// Returns true when some orientation of this piece matches otherPiece in basics, holes and
        /// profiles. After IdenticalBasics passes, it tries the current orientation and three more
        /// rotations, then flips ends and tries four rotations again, so at most eight orientations
        /// are tried. Whatever the outcome, the saved orientation is restored before returning, and
        /// otherPiece is never changed. Mitres take no part in this test.
        /// </summary>
        public bool Identical(Piece otherPiece)
        {
            // Despite the bOtherPiece names, these save this piece's own orientation so that it
            // can be put back at the end.
            bool bOtherPieceXAxisLeft = this.WorldXAxisLeft;
            bool bOtherPieceYAxisTopToBottom = this.WorldYAxisTopFace;
            bool bOtherPieceYAxisFrontToBottom = this.WorldYAxisFrontFace;
            bool bOtherPieceLeftEndA = this.CurrentLeftEndA;
            string bOtherPieceViewFace = this.CurrentTopViewFace;
            bool bOtherPieceRotated = false;

            if (IdenticalBasics(otherPiece) == true)
            {
                for (int i = 0; i < NUMBEROFROTATIONS; i++)
                {
                    if (IdenticalProfilesAndHoles(otherPiece) == true)
                    {
                        bOtherPieceRotated = true;
                        break;
                    }
                    // Rotate only changes CurrentTopViewFace; after four steps the top face is
                    // back where it started.
                    this.Rotate(true);
                }

                if (bOtherPieceRotated == false)
                {
                    this.FlipH();
                    for (int i = 0; i < NUMBEROFROTATIONS; i++)
                    {
                        if (IdenticalProfilesAndHoles(otherPiece) == true)
                        {
                            bOtherPieceRotated = true;
                            break;
                        }
                        this.Rotate(true);
                    }
                }
            }

            // The end flag is restored with FlipH only when it differs from the saved value, and
            // the top face letter is written back directly.
            this.WorldXAxisLeft = bOtherPieceXAxisLeft;
            this.WorldYAxisTopFace = bOtherPieceYAxisTopToBottom;
            this.WorldYAxisFrontFace = bOtherPieceYAxisFrontToBottom;
            if (CurrentLeftEndA != bOtherPieceLeftEndA)
                this.FlipH();
            this.CurrentTopViewFace = bOtherPieceViewFace;
            return bOtherPieceRotated;
        }

        /// <summary>
        /// Holes are checked first, and profiles are compared only when the holes match.
        /// </summary>
        public bool IdenticalProfilesAndHoles(Piece otherPiece)
        {
            bool identical = false;
            if (IdenticalHoles(otherPiece) == true)
            {
                if (IdenticalProfiles(otherPiece) == true)
                {
                    identical = true;
                }
            }
            return identical;
        }

        /// <summary>
        /// Sections match only when Shape, Length and StockSize are exactly equal and Width, Depth,
        /// flange and web thickness and root radius are each within TOLD2; the first difference
        /// ends the checks.
        /// </summary>
        public bool IdenticalBasics(Piece otherPiece)
        {
            bool identical = true;
            if (this.Section.Shape != otherPiece.Section.Shape)
            {
                identical = false;
            }
            else
            {
                if (this.Length != otherPiece.Length)
                {
                    identical = false;
                }
                else
                {
                    if (this.Section.StockSize != otherPiece.Section.StockSize)
                    {
                        identical = false;
                    }
                    else
                    {
                        if (!Utility.Checks.TolEQ(this.Section.Width, otherPiece.Section.Width, TOLD2))
                        {
                            identical = false;
                        }
                        else
                        {
                            if (!Utility.Checks.TolEQ(this.Section.Depth, otherPiece.Section.Depth, TOLD2))
                            {
                                identical = false;
                            }
                            else
                            {
                                if (!Utility.Checks.TolEQ(this.Section.FlangeThickness, otherPiece.Section.FlangeThickness, TOLD2))
                                {
                                    identical = false;
                                }
                                else
                                {
                                    if (!Utility.Checks.TolEQ(this.Section.WebThickness, otherPiece.Section.WebThickness, TOLD2))
                                    {
                                        identical = false;
                                    }
                                    else
                                    {
                                        if (!Utility.Checks.TolEQ(this.Section.RootRadius, otherPiece.Section.RootRadius, TOLD2))
                                        {
                                            identical = false;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            return identical;
        }

        /// <summary>
        /// Compares entry by entry in stored order, so two pieces with the same mitres stored at
        /// opposite ends do not match. The counts must agree first.
        /// </summary>
        public bool IdenticalMitres(Piece otherPiece)
        {
            bool identical = true;
            if (this.WebMitres.Count != otherPiece.WebMitres.Count)
            {
                return false;
            }
            for (int i = 0; i < this.WebMitres.Count; i++)
            {
                if (Math.Abs(this.WebMitres[i] - otherPiece.WebMitres[i]) > TOLD2)
                {
                    return false;
                }
            }
            if (this.FlangeMitres.Count != otherPiece.FlangeMitres.Count)
            {
                return false;
            }
            for (int i = 0; i < this.FlangeMitres.Count; i++)
            {
                if (Math.Abs(this.FlangeMitres[i] - otherPiece.FlangeMitres[i]) > TOLD2)
                {
                    return false;
                }
            }
            return identical;
        }

        /// <summary>
        /// Checks that every valid, non-stamp hole of this piece has a counterpart in otherPiece
        /// with the same View and a diameter within TOLD2. Slots match when both end points agree
        /// in either order; round holes match on WorldX and WorldY. Matching is not one to one, so
        /// two holes may match the same other hole, and the equal hole counts are the only check on
        /// totals.
        /// </summary>
        public bool IdenticalHoles(Piece otherPiece)
        {
            int numberOfHoles = this.HoleList.GetNumberOfHoles();
            int otherNumber = otherPiece.HoleList.GetNumberOfHoles();
            if (numberOfHoles != otherNumber)
                return false;
            foreach (Hole currentHole in this.HoleList)
            {
                if (currentHole.Valid(true))
                {
                    if (currentHole.IsStamp == false)
                    {
                        bool doneOne = false;
                        foreach (Hole otherHole in otherPiece.HoleList)
                        {
                            if (otherHole.Valid(true))
                            {
                                if (currentHole.IsStamp == false)
                                {
                                    int ok = 0;
                                    if (currentHole.View == otherHole.View)
                                    {
                                        if (Utility.Checks.TolEQ(currentHole.Diameter, otherHole.Diameter, TOLD2))
                                        {
                                            // ok records how X matched: 1 for the same end order,
                                            // 2 for swapped ends, 3 for a round hole, and the Y
                                            // test below uses the same pairing. A slot compared
                                            // with a round hole falls to the round branch and may
                                            // get 3, which the Y test then rejects because neither
                                            // slot case applies.
                                            if (currentHole.IsSlot == otherHole.IsSlot && currentHole.IsSlot == true) // check both sets of slot points
                                            {
                                                if (Utility.Checks.TolEQ(currentHole.X, otherHole.X, TOLD2))
                                                    if (Utility.Checks.TolEQ(currentHole.SlotX, otherHole.SlotX, TOLD2))
                                                        ok = 1;
                                                if (ok == 0)
                                                    if (Utility.Checks.TolEQ(currentHole.X, otherHole.SlotX, TOLD2))
                                                        if (Utility.Checks.TolEQ(currentHole.SlotX, otherHole.X, TOLD2))
                                                            ok = 2;
                                            }
                                            else
                                            {
                                                if (Utility.Checks.TolEQ(currentHole.WorldX, otherHole.WorldX, TOLD2))
                                                {
                                                    ok = 3;
                                                }

                                            }
                                            if (ok != 0)
                                            {
                                                bool xYs = false;
                                                if (currentHole.IsSlot == true)
                                                {
                                                    if (ok == 1)
                                                    {
                                                        if (Utility.Checks.TolEQ(currentHole.Y, otherHole.Y, TOLD2))
                                                            if (Utility.Checks.TolEQ(currentHole.SlotY, otherHole.SlotY, TOLD2))
                                                                xYs = true;
                                                    }
                                                    else if (ok == 2)
                                                    {
                                                        if (Utility.Checks.TolEQ(currentHole.Y, otherHole.SlotY, TOLD2))
                                                            if (Utility.Checks.TolEQ(currentHole.SlotY, otherHole.Y, TOLD2))
                                                                xYs = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (Utility.Checks.TolEQ(currentHole.WorldY, otherHole.WorldY, TOLD2))
                                                        xYs = true;
                                                }
                                                if (xYs)
                                                {
                                                    doneOne = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A single unmatched hole is enough to fail.
                        if (doneOne == false)
                        {
                            // hole did not exist, send false
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Top and bottom faces report the section Width; any other letter, such as "F", reports
        /// the Depth.
        /// </summary>
        public double FaceHeight(string viewFace)
        {
            double faceHeight = 0;
            if (viewFace == "T" || viewFace == "B")
                faceHeight = this.Section.Width;
            else
                faceHeight = this.Section.Depth;
            return faceHeight;
        }

        /// <summary>
        /// Compares the two ShapeProfileData outlines as closed rings that may start at different
        /// vertices and run in either direction. It finds this outline's vertex 0 in the other,
        /// uses vertex 1 to pick the direction, and then walks the rest. The wrap rules skip index
        /// 0 going forward and land on count-2 going back, so the last vertex is taken to repeat
        /// the first.
        /// </summary>
        public bool IdenticalSection(Piece currentPiece)
        {
            bool identical = false;
            int numberOfVertices = this.ShapeProfileData.NumberOfVertices;
            int otherNumberOfVertices = currentPiece.ShapeProfileData.NumberOfVertices;
            if (numberOfVertices != otherNumberOfVertices)
            {
                return false;
            }
            bool bPointFound = false;

            ShapeProfile thisProfile = this.ShapeProfileData;
            ShapeProfile otherProfile = currentPiece.ShapeProfileData;

            ShapeProfileVertex point1 = thisProfile.Vertices[0];
            Pair thisProfilePoint = new Pair(point1.X, point1.Y);
            Pair otherProfilePoint = new Pair();
            int startIndex = -1;

            for (int pointIndex = 0; pointIndex < otherNumberOfVertices; pointIndex++)
            {
                ShapeProfileVertex point2 = otherProfile.Vertices[pointIndex];
                otherProfilePoint = new Pair(point2.X, point2.Y);
                otherProfilePoint.Set(point2.X, point2.Y);
                if (Utility.Checks.TolEQ(thisProfilePoint.X, otherProfilePoint.X, TOLD2) && Utility.Checks.TolEQ(thisProfilePoint.Y, otherProfilePoint.Y, TOLD2))
                {
                    bPointFound = true;
                    startIndex = pointIndex;
                    break;
                }
            }
            if (bPointFound == true)
            {
                ShapeProfileVertex point2 = thisProfile.Vertices[1];
                thisProfilePoint.X = point2.X;
                thisProfilePoint.Y = point2.Y;

                int otherIndex;
                int sense = 0;

                // Starting on the last vertex, the next distinct vertex is index 1, because the
                // last vertex repeats index 0.
                if (startIndex == otherNumberOfVertices - 1)
                {
                    otherIndex = 1;
                }
                else
                {
                    otherIndex = startIndex + 1;
                }

                point2 = otherProfile.Vertices[otherIndex];
                otherProfilePoint.X = point2.X;
                otherProfilePoint.Y = point2.Y;

                if (Utility.Checks.TolEQ(thisProfilePoint.X, otherProfilePoint.X, TOLD2) && Utility.Checks.TolEQ(thisProfilePoint.Y, otherProfilePoint.Y, TOLD2))
                {
                    sense = 1;
                }
                else
                {
                    // If vertex 1 is not the next vertex forward, the previous one is tried, which
                    // makes the walk run backward; if neither matches, the outlines differ.
                    if (startIndex == 0)
                    {
                        otherIndex = otherNumberOfVertices - 2;
                    }
                    else
                    {
                        otherIndex = startIndex - 1;
                    }

                    point2 = otherProfile.Vertices[otherIndex];
                    otherProfilePoint.X = point2.X;
                    otherProfilePoint.Y = point2.Y;

                    if (Utility.Checks.TolEQ(thisProfilePoint.X, otherProfilePoint.X, TOLD2) && Utility.Checks.TolEQ(thisProfilePoint.Y, otherProfilePoint.Y, TOLD2))
                    {
                        sense = -1;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Example with 6 vertices, the last repeating the first: vertices 0 and 1 fix the
                // start and the direction, and this loop checks vertices 2 and 3 only.
                for (int pointIndex = 2; pointIndex < numberOfVertices - 2; pointIndex++)
                {
                    point2 = thisProfile.Vertices[pointIndex];
                    thisProfilePoint.X = point2.X;
                    thisProfilePoint.Y = point2.Y;
                    if (sense == 1)
                    {
                        if (otherIndex + 1 > otherNumberOfVertices - 1)
                        {
                            otherIndex = 1;
                        }
                        else
                        {
                            otherIndex++;
                        }
                    }
                    else
                    {
                        if (otherIndex - 1 < 0)
                        {
                            otherIndex = otherNumberOfVertices - 2;
                        }
                        else
                        {
                            otherIndex--;
                        }
                    }

                    point2 = otherProfile.Vertices[otherIndex];
                    otherProfilePoint.X = point2.X;
                    otherProfilePoint.Y = point2.Y;
                    if (!Utility.Checks.TolEQ(thisProfilePoint.X, otherProfilePoint.X, TOLD2) || !Utility.Checks.TolEQ(thisProfilePoint.Y, otherProfilePoint.Y, TOLD2))

                    {
                        return false;
                    }
                }
                identical = true;
            }
            else
            {
                return false;
            }
            return identical;
        }
        /// <summary>
        /// Mirrors every non-stamp hole about the piece length, so X=100 on a 6000 piece becomes
        /// 5900. Slot angles are mirrored about the vertical: 30 becomes 150, -30 becomes 210, and
        /// an angle over 180, such as 200, becomes 340.
        /// </summary>
        public void HolesReverse()
        {
            foreach (Hole hole2 in HoleList)
            {
                if (hole2.ToolType != ToolType.Stamp)
                {
                    hole2.X = Length - hole2.X;
                    if (hole2.IsSlot == true)
                    {
                        if (hole2.SlotAngle <= 180)
                        {
                            hole2.SlotAngle = 180 - hole2.SlotAngle;
                        }
                        else
                        {
                            hole2.SlotAngle = 540 - hole2.SlotAngle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every profile of this piece must match some profile of currentPiece with the same Face
        /// and point count, as a ring that may start at another point and run either way. Point 0
        /// locates the start, point 1 fixes the direction, and the remaining points are walked with
        /// wrap-around. Unlike IdenticalSection, the wrap moves between index 0 and the last point,
        /// so no closing duplicate is assumed. One profile of currentPiece may match several
        /// profiles here.
        /// </summary>
        public bool IdenticalProfiles(Piece currentPiece)
        {
            int numberOfProfiles = this.Profiles.Count;
            int otherNumberOfProfiles = currentPiece.Profiles.Count;
            if (numberOfProfiles != otherNumberOfProfiles)
            {
                return false;
            }
            for (int profileIndex = 0; profileIndex < numberOfProfiles; profileIndex++)
            {
                Profile thisProfile = this.Profiles[profileIndex];
                // Points 0 and 1 of this profile anchor the search, so each profile must have at
                // least two points.
                Pair point1 = thisProfile.ProfilePoints[0].Point;
                Pair point2 = thisProfile.ProfilePoints[1].Point;

                bool profileFound = false;
                for (int otherProfileIndex = 0; otherProfileIndex < numberOfProfiles; otherProfileIndex++)
                {
                    Profile otherProfile = currentPiece.Profiles[otherProfileIndex];
                    if (thisProfile.Face == otherProfile.Face && thisProfile.ProfilePoints.Count == otherProfile.ProfilePoints.Count)
                    {
                        bool pointFound = false;
                        int startIndex = 0;
                        int profPointsCount = otherProfile.ProfilePoints.Count;
                        for (int pointIndex = 0; pointIndex < profPointsCount; pointIndex++)
                        {
                            Pair point3 = otherProfile.ProfilePoints[pointIndex].Point;
                            if (Utility.Checks.TolEQ(point1.X, point3.X, TOLD2) && Utility.Checks.TolEQ(point1.Y, point3.Y, TOLD2))
                            {
                                pointFound = true;
                                startIndex = pointIndex;
                                break;
                            }
                        }
                        // The candidate lacks point 0, so the next candidate is tried.
                        if (pointFound == false)
                        {
                            continue;
                        }
                        int otherIndex;
                        int sense;
                        Pair point4;

                        if (startIndex == profPointsCount - 1)
                        {
                            otherIndex = 0;
                        }
                        else
                        {
                            otherIndex = startIndex + 1;
                        }
                        point4 = otherProfile.ProfilePoints[otherIndex].Point;
                        if (Utility.Checks.TolEQ(point2.X, point4.X, TOLD2) && Utility.Checks.TolEQ(point2.Y, point4.Y, TOLD2))
                        {
                            sense = 1;
                        }
                        else
                        {
                            if (startIndex == 0)
                            {
                                otherIndex = profPointsCount - 1;
                            }
                            else
                            {
                                otherIndex = startIndex - 1;
                            }

                            point4 = otherProfile.ProfilePoints[otherIndex].Point;
                            if (!Utility.Checks.TolEQ(point2.X, point4.X, TOLD2) || !Utility.Checks.TolEQ(point2.Y, point4.Y, TOLD2))
                            {
                                // Neither neighbour of the start matches point 1, so this
                                // candidate cannot match in either direction.
                                continue;
                            }
                            sense = -1;
                        }

                        bool profileInException = true; // Doesnt matter what ordering direction or starting point used, all profile points should be the same.
                        // With exactly two points this loop does not run, and the start and
                        // direction checks alone decide the match.
                        for (int pointIndex = 2; pointIndex < thisProfile.ProfilePoints.Count; pointIndex++)
                        {
                            point2 = thisProfile.ProfilePoints[pointIndex].Point;

                            if (sense == 1)
                            {
                                if (otherIndex + 1 > profPointsCount - 1)
                                {
                                    otherIndex = 0;
                                }
                                else
                                {
                                    otherIndex++;
                                }
                            }
                            else
                            {
                                // Going backwards, the walk wraps from index 0 to the last point,
                                // so the ring is followed past its start in reverse.
                                if (otherIndex - 1 < 0)
                                {
                                    otherIndex = profPointsCount - 1;
                                }
                                else
                                {
                                    otherIndex--;
                                }
                            }

                            point2 = thisProfile.ProfilePoints[pointIndex].Point;
                            point4 = otherProfile.ProfilePoints[otherIndex].Point;
                            if (Utility.Checks.TolEQ(point2.X, point4.X, TOLD2) && Utility.Checks.TolEQ(point2.Y, point4.Y, TOLD2))
                            {

                            }
                            else
                            {
                                profileInException = false;
                                break;
                            }
                        }
                        if (profileInException == false)
                        {
                            profileFound = false;
                        }
                        else
                        {
                            profileFound = true;
                        }
                    }
                    if (profileFound)
                    {
                        break;
                    }
                }
                // A profile with no counterpart means the pieces differ.
                if (profileFound == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as FaceHeight(string), for the ViewFace type.
        /// </summary>
        public double FaceHeight(ViewFace view)
        {
            double faceHeight = 0;
            if (view.Equals(ViewFace.Top) || view.Equals(ViewFace.Bottom))
                faceHeight = this.Section.Width;
            else
                faceHeight = this.Section.Depth;
            return faceHeight;
        }

        /// <summary>
        /// Moves the top view face to the next face in the given direction; the end flag stays as
        /// it is.
        /// </summary>
        public void Rotate(bool bClockwise)
        {
            CurrentTopViewFace = View.NextViewFace(CurrentTopViewFace, bClockwise);
        }

        /// <summary>
        /// Scans every point of every profile for the extreme X values and also stores them in MaxX
        /// and MinX. With no profiles both are 0, and holes are not considered.
        /// </summary>
        public void CalculateXMaxMin(out double maximum, out double minimum)
        {
            maximum = 0;
            minimum = 0;
            if (this.Profiles.Count > 0)
            {
                maximum = double.MinValue;
                minimum = double.MaxValue;
                foreach (Profile profile in this.Profiles)
                {
                    for (int index = 0; index < profile.ProfilePoints.Count; index++)
                    {
                        ProfilePoint point = profile.ProfilePoints[index];
                        if (point.Point.X > maximum)
                            maximum = point.Point.X;
                        if (point.Point.X < minimum)
                            minimum = point.Point.X;
                    }
                }
            }
            this.MaxX = maximum;
            this.MinX = minimum;
        }

        /// <summary>
        /// Makes the contour start at X=0 and Length match its span. Example: points from 0 to 6010
        /// on a 6000 piece set Length to 6010 and ExtendedPieceRequired; points from -10 to 5990
        /// keep Length and shift every hole and point by +10. A zero span, as with no profiles,
        /// leaves Length alone.
        /// </summary>
        public void CorrectForExtend()
        {
            CalculateXMaxMin(out double max, out double min);
            double length = max - min;

            if (length != 0 && !Utility.Checks.TolEQ(length, this.Length, Piece.MAXPOINTDIFFERENCE))
            {
                this.Length = length;
                this.ExtendedPieceRequired = true;
            }
            if (Math.Abs(min) > Piece.MAXPOINTDIFFERENCE)        // Only performs if the Minumum X not at zero.
            {
                double shiftAmount = min;
                // Holes move by the same amount, stamps included, so they keep their places
                // relative to the contour.
                foreach (Hole hole in this.HoleList)
                {
                    hole.X = hole.X - shiftAmount;
                }
                for (int i = 0; i < this.Profiles.Count; i++)
                {
                    Profile profile = this.Profiles[i];
                    for (int j = 0; j < profile.ProfilePoints.Count; j++)
                    {
                        ProfilePoint profilePoint = profile.ProfilePoints[j];
                        profilePoint.Point.X = profilePoint.Point.X - shiftAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any profile's Face equals default(Face), and false otherwise,
        /// including when there are no profiles.
        /// </summary>
        public bool HasNonDefaultFaces()
        {
            bool bHasNound = false;
            foreach (Profile profile in this.Profiles)
            {
                if (profile.Face == default(Face))
                    return true;
            }
            return bHasNound;
        }

        /// <summary>
        /// Shape codes are compared with ==, so case must match exactly; the same holds for the
        /// other shape tests below.
        /// </summary>
        public bool IsATube()
        {
            bool isTube;
            string shape = this.Section.Shape;
            if (shape == "CHS" || shape == "RHS" || shape == "SHS")
            {
                isTube = true;
            }
            else
            {
                isTube = false;
            }
            return isTube;
        }

        public bool IsATee()
        {
            bool isTee;
            if (String.Equals(this.Section.Shape, "TEE"))
            {
                isTee = true;
            }
            else
            {
                isTee = false;
            }
            return isTee;
        }

        public bool IsABeam()
        {
            bool isBeam;
            string shape = this.Section.Shape;
            if (shape == "UB" || shape == "ASB")
            {
                isBeam = true;
            }
            else
            {
                isBeam = false;
            }
            return isBeam;
        }

        public bool IsAAngle()
        {
            bool isAngle;
            if (String.Equals(this.Section.Shape, "RSA"))
                isAngle = true;
            else
                isAngle = false;
            return isAngle;
        }
        /// <summary>
        /// Any of three shape codes marks a plate; being a plate also changes which dimension
        /// %WIDTH prints in GetTextFromTextTemplate.
        /// </summary>
        public bool IsAPlate()
        {
            bool isPlate;
            string shape = this.Section.Shape;
            if (shape == "PLT" || shape == "FLT" || shape == "FLAT")
                isPlate = true;
            else
                isPlate = false;
            return isPlate;
        }
        public bool IsAChannel()
        {
            bool isChannel;
            string shape = this.Section.Shape;
            if (shape == "PFC" || shape == "RSC")
            {
                isChannel = true;
            }
            else
            {
                isChannel = false;
            }
            return isChannel;
        }

        /// <summary>
        /// The checks run in this order and the first match wins; the result is only returned, and
        /// TypeOfPiece is not set.
        /// </summary>
        public PieceType DeterminePieceType()
        {
            PieceType thisType = PieceType.NotDefined;
            if (IsABeam())
            {
                thisType = PieceType.Beam;
            }
            else if (IsAAngle())
            {
                thisType = PieceType.Angle;
            }
            else if (IsAChannel())
            {
                thisType = PieceType.Channel;
            }
            else if (IsATube())
            {
                thisType = PieceType.Tube;
            }
            else if (IsAPlate())
            {
                thisType = PieceType.Flat;
            }
            return thisType;
        }

        /// <summary>
        /// Marks each point of a profile that has another point of the same profile within a
        /// distance of 0.7. It then walks the points, feeding two new profiles and switching
        /// between them at each pair of consecutive marked points.
        /// </summary>
        public void DetectInternalContours()
        {
            foreach (Profile profile in Profiles)
            {
                List<bool> bOnInternalPoint = new List<bool>();
                int externalPointsCount = 0;
                for (int i = 0; i < profile.ProfilePoints.Count; i++)
                {
                    Pair workingPoint = profile.ProfilePoints[i].Point;
                    int numberOfClosePoints = 0;
                    for (int j = 0; j < profile.ProfilePoints.Count; j++)
                    {
                        if (i != j)
                        {
                            if ((profile.ProfilePoints[j].Point - workingPoint).Length < 0.7)
                            {
                                numberOfClosePoints++;
                            }
                        }
                    }
                    if (numberOfClosePoints > 0)
                    {
                        bOnInternalPoint.Add(true);
                        externalPointsCount++;
                    }
                    else
                    {
                        bOnInternalPoint.Add(false);
                    }
                }

                if (externalPointsCount > 0)
                {
                    // if external points count goes, we have a split profile.
                    // go around list of external point in order and identify where the links ends occur. Starting Inside.
                    // execute in pairs, add 1, 2 then 3, 4 etc.
                    Profile newExternalProfile = new Profile(this);
                    Profile newProfile = new Profile(this);
                    int profileIndex = 0;
                    bool externalOutside = true;
                    for (; profileIndex < profile.ProfilePoints.Count - 1; profileIndex++)        // Cant use the last or first points as this will cause a loop back onto start.
                    {
                        ProfilePoint point2 = profile.ProfilePoints[profileIndex];

                        if (externalOutside == true)
                        {
                            newExternalProfile.ProfilePoints.Add(point2);
                        }
                        else
                        {
                            newProfile.ProfilePoints.Add(point2);
                        }

                        if ((bOnInternalPoint[profileIndex] == true) && (bOnInternalPoint[profileIndex + 1] == true))
                        {
                            // change In/Out as we encounter each Join
                            externalOutside = !externalOutside;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a mark template with piece and model values and returns it in upper case; a null
        /// or empty template returns an empty string before the model file is read. Tags are
        /// matched case-sensitively, so they must be written in upper case. When bMetricOutput is
        /// false, length and section values are divided by 25.4, so a length of 2540 prints as 100.
        /// </summary>
        public string GetTextFromTextTemplate(string markTemplate, string modelName, bool bMetricOutput)
        {
            double outputScale = 1;
            if (bMetricOutput == false)
                outputScale = 1.0 / 25.4;

            if (string.IsNullOrEmpty(markTemplate))
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            string mark = this.Mark;
            // The model parameters are read on every call to get the contract name, which fills
            // %CONTRACT, %BATCH and %JOB.
            ModelPar par = new ModelPar(modelName);
            par.Read();
            string contractName = par.Contract;

            markTemplate = markTemplate.Replace("%MODEL", modelName);
            markTemplate = markTemplate.Replace("%MARK", mark);
            markTemplate = markTemplate.Replace("%CONTRACT", contractName);
            markTemplate = markTemplate.Replace("%BATCH", contractName); // Note: Added to cover typographical error
            markTemplate = markTemplate.Replace("%JOB", contractName); // Note: Added to cover typographical error
            // double.ToString() without a format provider uses the current culture, so the decimal
            // separator follows the machine's settings.
            markTemplate = markTemplate.Replace("%LENGTH", (outputScale * this.Length).ToString());
            markTemplate = markTemplate.Replace("%THICKNESS", (outputScale * this.Section.WebThickness).ToString());
            markTemplate = markTemplate.Replace("%QUANTITY", this.Quantity.ToString());
            double width = this.Section.Width;
            // For plates the Depth is printed for %WIDTH as well as for %DEPTH.
            if (this.IsAPlate())
                width = this.Section.Depth;
            markTemplate = markTemplate.Replace("%WIDTH", (outputScale * width).ToString());
            markTemplate = markTemplate.Replace("%DEPTH", (outputScale * this.Section.Depth).ToString());

            // Check if the User Attributes needed and then perform replacement.
            if (markTemplate.IndexOf("%PHASE") >= 0)
            {
                // With no user attributes, the %PHASE tag is left in the text as it is.
                if (this.UserAttributes.Count > 0)
                {
                    string phase = this.UserAttributes[0];
                    markTemplate = markTemplate.Replace("%PHASE", phase);
                }
            }

            int index = 0;
            int start = 0;
            bool bFound;
            do
            {
                bFound = false;
                // Each %USER tag takes the next two characters as an index into UserAttributes, so
                // "%USER01" becomes the second attribute. Tags whose next two characters do not
                // parse as a number are skipped, and the search goes on after them.
                index = markTemplate.IndexOf("%USER", start);
                if (index >= 0)
                {
                    bFound = true;
                    bool bReplaced = false;
                    if (index + 6 <= (markTemplate.Length - 1))
                    {
                        string substr = markTemplate.Substring(index + 5, 2);
                        int valueInt;
                        if (int.TryParse(substr, NumberStyles.Any, CultureInfo.InvariantCulture, out valueInt))
                        {
                            string searchStr = "%USER" + substr;
                            // The two digits index UserAttributes directly, so %USER05 needs at
                            // least six attributes or the tag is left as it is.
                            if (valueInt < this.UserAttributes.Count)
                            {
                                string value = this.UserAttributes[valueInt];
                                // Replace swaps every copy of this exact tag at once.
                                markTemplate = markTemplate.Replace(searchStr, value);
                                start = start + value.Length;
                                bReplaced = true;
                            }
                        }
                    }
                    if (!bReplaced)
                        start = index + 5;
                }
            } while (bFound);
            return markTemplate.ToUpper();
        }

        /// <summary>
        /// Mirrors a contour X about Length when SwapXContourData is set; on a 6000 piece, 100
        /// becomes 5900.
        /// </summary>
        public double GetWorldContourX(double x)
        {
            double worldContourX;
            if (this.SwapXContourData)
            {
                worldContourX = this.Length - x;
            }
            else
            {
                worldContourX = x;
            }
            return worldContourX;
        }
        /// <summary>
        /// Exchanges the two end web mitres, which needs at least two entries; SwapFlangeMitres
        /// does the same for flanges.
        /// </summary>
        public void SwapWebMitres()
        {
            double tmp = mWebMitres[0];
            mWebMitres[0] = mWebMitres[1];
            mWebMitres[1] = tmp;
        }
        public void SwapFlangeMitres()
        {
            double tmp = mFlangeMitres[0];
            mFlangeMitres[0] = mFlangeMitres[1];
            mFlangeMitres[1] = tmp;
        }
        public int GetNumberOfDistinctFaceContours()
        {
            return this.GetUniquesFaces().Count;
        }

        /// <summary>
        /// Counts profiles per face; faces with no profile get no entry, so the dictionary's Count
        /// is the number of distinct faces in use.
        /// </summary>
        public Dictionary<Face, int> GetUniquesFaces()
        {
            Dictionary<Face, int> dict = new Dictionary<Face, int>();
            foreach (Profile profile in Profiles)
            {
                Face face = profile.Face;
                if (dict.TryGetValue(face, out int value))
                {
                    dict[face] = value + 1;
                }
                else
                {
                    dict.Add(face, 1);
                }
            }
            return dict;
        }

        /// <summary>
        /// Stitching runs first because separation only looks inside single profiles, so contours
        /// split across several profiles must be joined before cutouts are sought. Any exception is
        /// swallowed, and changes made before it stay in Profiles.
        /// </summary>
        public void ProcessInternalContours()
        {
            try
            {
                StitchProfiles();
                SeperateInternalContours();
            }
            catch
            {

            }
        }

        /// <summary>
        /// For each face with more than one profile, merges pairs whose X bounds touch within
        /// TOLSAMEPOINT and that share exactly two coincident points. The merged profile replaces
        /// the outer one, the inner one is marked consumed, and passes repeat until no merge
        /// happens. Example: one profile spanning X 0 to 100 and another spanning 100 to 250,
        /// meeting at two points on X=100, become one.
        /// </summary>
        public void StitchProfiles()
        {
            Dictionary<Face, int> faces = GetUniquesFaces();
            if (faces.Count > 0)
            {
                foreach (KeyValuePair<Face, int> facey in faces)
                {
                    Face face = facey.Key;
                    int occurs = facey.Value;
                    Profile currentProfile = null;
                    if (occurs > 1)
                    {
                        List<int> listIndex = new List<int>();
                        List<bool> consumed = new List<bool>();

                        // The index list is rebuilt for each face after the previous face's
                        // removals, so its indexes match the current Profiles.
                        for (int index = 0; index < Profiles.Count; index++)
                        {
                            currentProfile = Profiles[index];
                            if (face == currentProfile.Face)
                            {
                                listIndex.Add(index);
                                consumed.Add(false);
                            }
                        }
                        bool reRun = false;

                        do
                        {
                            reRun = false;
                            for (int outerProfileIndex = 0; outerProfileIndex < listIndex.Count - 1; outerProfileIndex++)
                            {
                                double minX = double.MaxValue;
                                double maxX = double.MinValue;
                                double minY = double.MaxValue;
                                double maxY = double.MinValue;

                                int currentProfileIndex = listIndex[outerProfileIndex];
                                if (consumed[outerProfileIndex] == false)
                                {
                                    currentProfile = Profiles[currentProfileIndex];
                                    currentProfile.GetProfileBounds(out minX, out minY, out maxX, out maxY);
                                }

                                bool doneTwo = false;
                                do
                                {
                                    doneTwo = false;
                                    // Only profiles after the outer one in listIndex are
                                    // candidates. The doneTwo loop rescans them after each merge,
                                    // because the grown outline may now meet another profile.
                                    for (int innerProfileIndex = outerProfileIndex + 1; innerProfileIndex < listIndex.Count; innerProfileIndex++)
                                    {
                                        if (consumed[innerProfileIndex] == false)
                                        {
                                            int otherProfileIndex = listIndex[innerProfileIndex];
                                            Profile otherProfile = Profiles[otherProfileIndex];
                                            double otherX1, otherX2, otherY1, otherY2;
                                            otherProfile.GetProfileBounds(out otherX1, out otherY1, out otherX2, out otherY2);

                                            // Only the current right bound against the other's
                                            // left bound, or the other's right bound against the
                                            // current left bound, is tested, so profiles are
                                            // joined end to end along X.
                                            if (Utility.Checks.TolEQ(maxX, otherX1, TOLSAMEPOINT) || Utility.Checks.TolEQ(otherX2, minX, TOLSAMEPOINT))
                                            {
                                                List<int> indexNonsense1 = new List<int>();
                                                List<int> indexNonsense2 = new List<int>();
                                                GetCoincidentProfileIndexes(currentProfile, otherProfile, indexNonsense1, indexNonsense2);
                                                if (indexNonsense1.Count == 2 && indexNonsense2.Count == 2)        // Means the two points are found.
                                                {
                                                    // Means we need to part stitch the two profiles together.
                                                    Face fFace = currentProfile.Face;
                                                    Profile mergedProfile = new Profile(this);
                                                    MergedProfiles(currentProfile, otherProfile, indexNonsense1, indexNonsense2, mergedProfile);

                                                    // The merged profile takes the place of the current
                                                    // one and keeps its Face; its bounds are refreshed
                                                    // so that later candidates are tested against the
                                                    // grown outline.
                                                    Profiles[currentProfileIndex] = mergedProfile;
                                                    consumed[innerProfileIndex] = true;
                                                    reRun = true;
                                                    doneTwo = true;
                                                    currentProfile = mergedProfile;
                                                    currentProfile.Face = fFace;
                                                    currentProfile.GetProfileBounds(out minX, out minY, out maxX, out maxY);
                                                }
                                            }
                                        }
                                    }
                                } while (doneTwo);
                            }
                        } while (reRun);
                        // Clean up bin the left over merged profiles.
                        for (int index = consumed.Count - 1; index >= 0; index--)
                        {
                            // Removal runs from the back, and listIndex was built in ascending
                            // order, so later removals do not shift the indexes still to be
                            // removed.
                            if (consumed[index] == true)
                            {
                                int removeThis = listIndex[index];
                                Profiles.RemoveAt(removeThis);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits internal cutouts out of external profiles. A cutout is recognised by points of
        /// the outline that recur at the same place within TOLSAMEPOINT. New internal profiles are
        /// collected in a separate list and added after the loop.
        /// </summary>
        public void SeperateInternalContours()
        {
            List<Profile> newProfiles = new List<Profile>();
            foreach (Profile profile in this.Profiles)
            {
                if (profile.ProfileTypeSetting == Profile.ProfileType.External)
                {
                    List<int> indexes1 = new List<int>();
                    List<int> indexes2 = new List<int>();
                    for (int i = 0; i < profile.ProfilePoints.Count; i++)
                    {
                        ProfilePoint point1 = profile.ProfilePoints[i];
                        for (int j = i + 1; j < profile.ProfilePoints.Count; j++)
                        {
                            ProfilePoint point2 = profile.ProfilePoints[j];
                            if (Math.Abs(point1.Point.X - point2.Point.X) < TOLSAMEPOINT && Math.Abs(point1.Point.Y - point2.Point.Y) < TOLSAMEPOINT)
                            {
                                // Since j is always above i, this rejects only direct neighbours;
                                // the first and last points still count as non-adjacent.
                                if (Math.Abs(i - j) > 1)
                                {
                                    indexes1.Add(i);
                                    indexes2.Add(j);
                                }
                            }
                        }
                    }

                    // With an even number of pairs, odd positions in the pair lists give cutouts
                    // and even positions give the spans removed from the outline; an odd count
                    // above one leaves the profile unchanged.
                    if (indexes1.Count > 1)
                    {
                        if (indexes1.Count % 2 == 0)
                        {
                            for (int count = indexes1.Count - 1; count >= 1; count -= 2)
                            {
                                Profile tmp2 = (Profile)profile.Clone();
                                tmp2.ProfileTypeSetting = Profile.ProfileType.Internal;
                                // The clone is cut down to the points from just after
                                // indexes1[count] to just before indexes2[count]. Everything from
                                // endind on is removed first, so startind still indexes the
                                // original points.
                                int startind = (indexes1[count] + 1);
                                int endind = indexes2[count];
                                int removeCount = tmp2.ProfilePoints.Count - endind;
                                tmp2.ProfilePoints.RemoveRange(endind, removeCount);
                                List<Pair> listPoints = tmp2.GetContourPoints;
                                // check for two sets of possible arcs+> begin and end at the same puint
                                Pair p0 = listPoints[startind];
                                Pair p1 = listPoints[startind - 1];
                                Pair p2 = listPoints[listPoints.Count - 1];

                                // When Geometry.CreateCircleFromThreePoints returns true for the
                                // start point, the point before it and the last kept point, the
                                // cutout keeps that earlier point as well.
                                if (Geometry.CreateCircleFromThreePoints(p0, p1, p2, out double dummyXX, out double dummyYY, out double dummy) == true)
                                {
                                    startind -= 1;
                                }
                                tmp2.ProfilePoints.RemoveRange(0, startind);
                                // Each cutout is set anticlockwise and restarted at its min X, min
                                // Y point, so all cutouts come out in the same form.
                                tmp2.SetRotation(Profile.WindingOrder.AntiClockwise);
                                tmp2.SetStartMinXMinY();
                                newProfiles.Add(tmp2);
                            }
                            // Spans are removed from the highest index down, so each RemoveRange
                            // leaves the lower indexes still valid.
                            for (int count = indexes1.Count - 2; count >= 0; count -= 2)
                            {
                                int startIndex = indexes1[count];
                                int removeCount = indexes2[count] - startIndex + 1;
                                profile.ProfilePoints.RemoveRange(startIndex, removeCount);
                            }
                        }
                        else
                        {
                            // Abort cut as the number of internal segments wrong.
                        }
                    }
                    else
                    {
                        if (indexes1.Count == 1)        // One value Trangular profile, split into edge between two points and heigh of one point.
                        {
                            int index1 = indexes1[0];
                            int index2 = indexes2[0];
                            Pair pointl2 = profile.ProfilePoints[index1].Point;
                            int indexl1 = index1 + 1;
                            if (indexl1 == profile.ProfilePoints.Count)
                                indexl1 = 0;
                            Pair pointl1 = profile.ProfilePoints[indexl1].Point;
                            Pair pointr1 = profile.ProfilePoints[index2].Point;
                            int indexr2 = index2 - 1;
                            if (index2 < 0)
                                indexr2 = profile.ProfilePoints.Count - 1;
                            Pair pointr2 = profile.ProfilePoints[indexr2].Point;
                            double lengthL = (pointl2 - pointl1).Length;
                            double lengthR = (pointr1 - pointr2).Length;
                            // The longer of the two edges at the shared point takes the foot
                            // point: when Utility.Utility.PointToLine2D returns true, its
                            // intersectPoint starts a new internal profile built from the points
                            // in between. The span between the two shared points is removed from
                            // the outline whether or not a cutout was made.
                            if (lengthL > lengthR)
                            {
                                double kappa = 0;
                                double[] intersectPoint = new double[2];
                                if (Utility.Utility.PointToLine2D(pointr2.X, pointr2.Y, pointl2.X, pointl2.Y, pointl1.X, pointl1.Y, TOLSAMEPOINT, intersectPoint, ref kappa))
                                {
                                    Profile tmp2 = (Profile)profile.Clone();
                                    tmp2.ProfileTypeSetting = Profile.ProfileType.Internal;
                                    tmp2.ProfilePoints.Clear();
                                    Pair start = new Pair(intersectPoint[0], intersectPoint[1]);
                                    ProfilePoint startPoint = new ProfilePoint(this, profile.Face, start);
                                    tmp2.ProfilePoints.Add(startPoint);
                                    for (int ind = indexl1; ind < indexr2; ind++)
                                    {
                                        tmp2.ProfilePoints.Add(profile.ProfilePoints[ind]);
                                    }
                                    tmp2.SetStartMinXMinY();
                                    tmp2.SetRotation(Profile.WindingOrder.AntiClockwise);
                                    newProfiles.Add(tmp2);
                                }
                                int startIndex = indexes1[0];
                                int removeCount = indexes2[0] - startIndex + 1;
                                profile.ProfilePoints.RemoveRange(startIndex, removeCount);
                            }
                            else
                            {
                                double kappa = 0;
                                double[] intersectPoint = new double[2];
                                if (Utility.Utility.PointToLine2D(pointl1.X, pointl1.Y, pointr2.X, pointr2.Y, pointr1.X, pointr1.Y, TOLSAMEPOINT, intersectPoint, ref kappa))
                                {
                                    Profile tmp2 = (Profile)profile.Clone();
                                    tmp2.ProfileTypeSetting = Profile.ProfileType.Internal;
                                    tmp2.ProfilePoints.Clear();
                                    Pair start = new Pair(intersectPoint[0], intersectPoint[1]);
                                    ProfilePoint startPoint = new ProfilePoint(this, profile.Face, start);
                                    tmp2.ProfilePoints.Add(startPoint);
                                    for (int ind = indexl1 + 1; ind <= indexr2; ind++)
                                    {
                                        tmp2.ProfilePoints.Add(profile.ProfilePoints[ind]);
                                    }
                                    tmp2.SetStartMinXMinY();
                                    tmp2.SetRotation(Profile.WindingOrder.AntiClockwise);
                                    newProfiles.Add(tmp2);
                                }
                                int startIndex = indexes1[0];
                                int removeCount = indexes2[0] - startIndex + 1;
                                profile.ProfilePoints.RemoveRange(startIndex, removeCount);
                            }
                        }
                    }
                }
            }
            // Adding to Profiles inside the foreach above would invalidate its enumerator and
            // throw, so new profiles are appended here.
            foreach (Profile profile in newProfiles)
            {
                this.Profiles.Add(profile);
            }
        }


        /// <summary>
        /// Changes Profiles through ProcessInternalContours before testing. Returns true only when
        /// no face still holds several profiles and every profile is a four-point outline whose
        /// ends match the stored mitres; with no profiles at all it returns true.
        /// </summary>
        public bool ContoursNeeded()
        {
            // Stitch internal first then test.
            ProcessInternalContours();
            Dictionary<Face, int> faces = GetUniquesFaces();
            if (faces.Count > 0)
            {
                foreach (KeyValuePair<Face, int> facey in faces)
                {
                    int occurs = facey.Value;
                    if (occurs > 1)
                    {
                        return false;       // Implies there is no cutting required, as all shapes have multiple profiles on one face.
                    }                       // If this is not the case, then the fabricator must add profiles to the data from Strucad.
                }
                // Have to check that each profile is a square corner rectangle for profiling and slotting. 
                foreach (Profile profile in this.Profiles)
                {
                    if (profile.ProfilePoints.Count != 4)
                        return false;
                    double faceDepth = profile.GetDepthOfFace();
                    int yZeroCount = 0;
                    int yValueCount = 0;
                    foreach (ProfilePoint point in profile.ProfilePoints)
                    {
                        if (Math.Abs(point.Point.Y) > TOLD2)
                            yZeroCount++;
                        else
                        {
                            if (Math.Abs(point.Point.Y - faceDepth) > TOLD2)
                                yValueCount++;
                        }
                    }
                    if ((yZeroCount != 2) || (yValueCount != 2))
                        return false;
                    double minValue = double.MaxValue;
                    double maxValue = double.MinValue;
                    int minIndex = -1;
                    int maxIndex = -1;
                    for (int i = 0; i < profile.ProfilePoints.Count; i++)
                    {
                        double value = profile.ProfilePoints[i].Point.X;
                        if (value > maxValue)
                        {
                            maxValue = value;
                            maxIndex = i;
                        }
                        if (value < minValue)
                        {
                            minValue = value;
                            minIndex = i;
                        }
                    }
                    // Flange faces are tested against FlangeMitres and web faces against
                    // WebMitres, while any other face compares both ends with 0, a square end. The
                    // min X point is tested against entry 0 and the max X point against entry 1.
                    Face face = profile.Face;
                    double leadMitre = 0, trialMitre = 0;
                    if ((face == Face.TopFlange) || (face == Face.BottomFlange))
                    {
                        leadMitre = this.FlangeMitres[0];
                        trialMitre = this.FlangeMitres[1];
                    }
                    else
                        if ((face == Face.Web) || (face == Face.RearWeb))
                    {
                        leadMitre = this.WebMitres[0];
                        trialMitre = this.WebMitres[1];
                    }
                    if (CheckMitre(profile, minIndex, leadMitre) == false)
                        return false;
                    if (CheckMitre(profile, maxIndex, trialMitre) == false)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Measures the end edge leaving endIndex: it uses the next point unless that one is level
        /// within TOLSAMEPOINT, then the previous point, and fails when both are level. Atan(dX/dY)
        /// for that edge must be within TOLD2 of mitreAtEnd, so mitres are in radians. Example: end
        /// (0,0) to (10,100) gives Atan(0.1), about 0.0997, which a mitre of 0.1 accepts.
        /// </summary>
        private static bool CheckMitre(Profile currentProfile, int endIndex, double mitreAtEnd)
        {
            int indexPrev = endIndex;
            double yValue1 = currentProfile.ProfilePoints[indexPrev].Point.Y;
            double xValue1 = currentProfile.ProfilePoints[indexPrev].Point.X;
            int index = currentProfile.GetNextIndex(indexPrev);
            double yValue2;

            double yValue3 = currentProfile.ProfilePoints[index].Point.Y;
            if (Math.Abs(yValue1 - yValue3) > TOLSAMEPOINT)
            {
                double deltaX = currentProfile.ProfilePoints[index].Point.X - xValue1;
                yValue2 = currentProfile.ProfilePoints[index].Point.Y - currentProfile.ProfilePoints[endIndex].Point.Y;
                if (Math.Abs(Math.Atan(deltaX / yValue2) - mitreAtEnd) > TOLD2)
                    return false;
            }
            else
            {
                index = currentProfile.GetPreviousIndex(indexPrev);      // check other side as opposite point might be coincident
                double yValue4 = currentProfile.ProfilePoints[index].Point.Y;
                if (Math.Abs(yValue1 - yValue4) > TOLSAMEPOINT)
                {
                    double deltaX2 = currentProfile.ProfilePoints[index].Point.X - xValue1;
                    yValue2 = currentProfile.ProfilePoints[index].Point.Y - currentProfile.ProfilePoints[endIndex].Point.Y;
                    if (Math.Abs(Math.Atan((deltaX2) / yValue2) - mitreAtEnd) > TOLD2)
                        return false;
                }
                else
                {
                    //  NOTE : THis is both of the points are close together.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Collects every pair of points, one from each profile, that lie within TOLSAMEPOINT in
        /// both X and Y. The two lists stay parallel, so entry k of each names the same coincident
        /// pair, in order of the current profile's index.
        /// </summary>
        private static void GetCoincidentProfileIndexes(Profile currentProfile, Profile otherProfile, List<int> currentProfileIndexes, List<int> otherProfileIndexes)
        {
            for (int i = 0; i < currentProfile.ProfilePoints.Count; i++)
            {
                ProfilePoint point1 = currentProfile.ProfilePoints[i];
                for (int j = 0; j < otherProfile.ProfilePoints.Count; j++)
                {
                    ProfilePoint point2 = otherProfile.ProfilePoints[j];
                    if (Math.Abs(point1.Point.X - point2.Point.X) < TOLSAMEPOINT && Math.Abs(point1.Point.Y - point2.Point.Y) < TOLSAMEPOINT)
                    {
                        currentProfileIndexes.Add(i);
                        otherProfileIndexes.Add(j);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the merged ring from three runs: current points before the first shared point,
        /// then other-profile points after its matching shared point, then current points after the
        /// second shared point. The current profile's shared points themselves are not copied.
        /// Callers must pass exactly two pairs.
        /// </summary>
        private static void MergedProfiles(Profile currentProfile, Profile otherProfile, List<int> currentProfileIndexes, List<int> otherProfileIndexes, Profile mergedProfile)
        {
            int startOfRange = 0;
            int rangeCount = currentProfileIndexes[0];

            mergedProfile.ProfilePoints.AddRange(currentProfile.ProfilePoints.GetRange(startOfRange, rangeCount));
            // When the other profile's second shared index is the lower one, its points from just
            // after the first shared index to its end are taken; otherwise, the points strictly
            // between its two shared indexes are taken.
            if (otherProfileIndexes[1] < otherProfileIndexes[0])
            {
                startOfRange = otherProfileIndexes[0] + 1;
                rangeCount = otherProfile.ProfilePoints.Count - startOfRange;
                mergedProfile.ProfilePoints.AddRange(otherProfile.ProfilePoints.GetRange(startOfRange, rangeCount));
            }
            else
            {
                rangeCount = otherProfileIndexes[1] - otherProfileIndexes[0] - 1;       // adding "- 1" to REMOVE the coincident points for this matching pair
                mergedProfile.ProfilePoints.AddRange(otherProfile.ProfilePoints.GetRange(otherProfileIndexes[0] + 1, rangeCount));
            }

            // The tail runs from just after the second shared point up to, but not including, the
            // last point; a second shared point at the very end wraps to 0 and adds nothing.
            // Example: with 6 current points and shared indexes 2 and 3, the tail adds only point
            // 4.
            startOfRange = currentProfileIndexes[1] + 1;
            if (startOfRange == currentProfile.ProfilePoints.Count)
                startOfRange = 0;
            if (startOfRange != 0)
            {
                rangeCount = currentProfile.ProfilePoints.Count - 1 - startOfRange;
                if (rangeCount > 0)
                    mergedProfile.ProfilePoints.AddRange(currentProfile.ProfilePoints.GetRange(startOfRange, rangeCount));
            }
        }
    }
}
