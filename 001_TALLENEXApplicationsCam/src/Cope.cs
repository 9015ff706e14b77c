/*
 * Cope holds the cope state of one piece view and turns it into profile geometry. That state is a
 * set of cope parameters for each cope side, a haunch record for each face, and a stashed solid
 * for each face a haunch removes. An edit follows a fixed order. PrepareToEdit regenerates all
 * edges and snapshots a clone. Callers then change parameters through SetVariable,
 * ApplyPatternWithDefaults or ForceEditedFace. ResolveEdits compares against the snapshot,
 * regenerates the edited side and face pairs, and can roll back to the snapshot. Edge lists are
 * built per ProfileParameters and stitched together for each face. ApplyToProfileView splices them
 * into the profile loops, deleting or restoring edges that a haunch covers, and LastError and
 * LastWarning are shared by every instance.
 */
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// One instance per PieceView. The constructor fills every dictionary keyed by CopeSide or
    /// FaceType for all four known values, and later lookups by those values rely on that.
    /// </summary>
    public class Cope
    {
        /// <summary>
        /// Codes recorded in LastError and LastWarning while edges are generated and resolved. Each
        /// code has a display message in ErrorMessageLookup, and ResolveEdits shows that message in
        /// a message box.
        /// </summary>
        public enum Error
        {
            None = 0,
            EdgeOutsidePieceBounds,
            EdgeIntersectsOppositeCope,
            EdgeIntersectsInnerprofile,
            RemovesInnerprofile,
            UnableToDetermineCopeOrigin,
            CornerCopesOnSameFaceIntersect,
        }

        /// <summary>
        /// When true, ResolveEdits checks LastError and LastWarning after regeneration and rolls
        /// back on an error; for user edits it also shows a popup. When false, ResolveEdits reports
        /// success whatever the error state is.
        /// </summary>
        public static bool CatchErrorsAndShowPopups = false;
        public static bool DebugTextEnabled = false;
        /// <summary>
        /// Static, so one value is shared by every Cope instance. Generation code records into it,
        /// and PrepareToEdit and ResolveEdits reset it to None.
        /// </summary>
        public static Error LastError = Error.None;
        public static Error LastWarning = Error.None;
        /// <summary>
        /// Filled once in the static constructor with one message for each of the seven Error
        /// values, so a lookup in ResolveEdits by any Error value finds an entry.
        /// </summary>
        public static Dictionary<Error, string> ErrorMessageLookup = new Dictionary<Error, string>();

        /// <summary>
        /// Maps section shape types to DSTV profile codes. Several shapes share a code, such as the
        /// four I-shaped sections; a shape type missing from this table has no entry.
        /// </summary>
        public static readonly Dictionary<ShapeType, DSTVShapeType> ShapeTypeToDSTV = new Dictionary<ShapeType, DSTVShapeType>()
        {
            { ShapeType.Unknown, DSTVShapeType.Unknown },
            { ShapeType.UniversalBeam, DSTVShapeType.I },
            { ShapeType.UniversalColumn, DSTVShapeType.I },
            { ShapeType.RolledSteelJoists, DSTVShapeType.I },
            { ShapeType.AsymmetricBeamSection, DSTVShapeType.I },
            { ShapeType.RolledSteelChannels, DSTVShapeType.U },
            { ShapeType.ParallelFlangeChannels, DSTVShapeType.U },
            { ShapeType.RightSquareAngle, DSTVShapeType.L },
            { ShapeType.CircularHollowSection, DSTVShapeType.RO },
            { ShapeType.CircularSection, DSTVShapeType.RU },
            { ShapeType.SquareHollowSection, DSTVShapeType.M },
            { ShapeType.RectangularHollowSection, DSTVShapeType.M },
            { ShapeType.TeeSection, DSTVShapeType.T },
            { ShapeType.FlatSection, DSTVShapeType.B },
        };

        /// <summary>
        /// Default order for loops over cope sides, with Left and Right first.
        /// </summary>
        public static CopeSide[] AllSides = new CopeSide[] { CopeSide.Left, CopeSide.Right, CopeSide.Top, CopeSide.Bot };
        /// <summary>
        /// Top and Bot come first and Left and Right last. ApplyToProfileView inserts each side's
        /// edges into the profile loops in this order.
        /// </summary>
        public static CopeSide[] AllSidesLeftRightLast = new CopeSide[] { CopeSide.Top, CopeSide.Bot, CopeSide.Left, CopeSide.Right };
        /// <summary>
        /// Sides on which haunch detection, internal plate offsets, plate intersection data and
        /// plate bevels are handled.
        /// </summary>
        public static CopeSide[] LeftRightSides = new CopeSide[] { CopeSide.Left, CopeSide.Right };
        public static CopeSide[] TopBotSides = new CopeSide[] { CopeSide.Top, CopeSide.Bot };
        /// <summary>
        /// The four faces iterated throughout. Each one must have an entry in mHaunch and
        /// mCutOffFaceGeometry, which the constructor guarantees.
        /// </summary>
        public static FaceType[] AllFaces = new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

        static Cope()
        {
            ErrorMessageLookup.Add(Error.None, CamViewerStrings.CopeErrorNone);
            ErrorMessageLookup.Add(Error.EdgeOutsidePieceBounds, CamViewerStrings.CopeErrorEdgeOutsidePieceBounds);
            ErrorMessageLookup.Add(Error.EdgeIntersectsOppositeCope, CamViewerStrings.CopeErrorEdgeIntersectsOppositeCope);
            ErrorMessageLookup.Add(Error.EdgeIntersectsInnerprofile, CamViewerStrings.CopeErrorEdgeIntersectsInnerprofile);
            ErrorMessageLookup.Add(Error.RemovesInnerprofile, CamViewerStrings.CopeErrorRemovesInnerprofile);
            ErrorMessageLookup.Add(Error.UnableToDetermineCopeOrigin, CamViewerStrings.CopeErrorUnableToDetermineCopeOrigin);
            ErrorMessageLookup.Add(Error.CornerCopesOnSameFaceIntersect, CamViewerStrings.CopeErrorCornerCopesOnSameFaceIntersect);
        }

        /// <summary>
        /// Cope edges on the left and top sides of the depth axis are always wound
        /// clockwise from an origin on the inside corner of the removed beam.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="copeSide"></param>
        /// <returns></returns>
        public static bool CopeEdgesReversed(FaceType face, CopeSide copeSide)
        {
            return CopeEdgesReversed(CopeSideToProfileSide(face, copeSide));
        }

        /// <summary>
        /// True for the Right and Top profile sides. Edge lists on those sides are flipped, with
        /// each edge reversed and then the list order reversed, before they are merged with profile
        /// loops.
        /// </summary>
        public static bool CopeEdgesReversed(ProfileSide profileSide)
        {
            return profileSide == ProfileSide.Right || profileSide == ProfileSide.Top;
        }

        /// <summary>
        /// Left and Right pass through unchanged. Top and Bot are kept as they are on WebFront and
        /// BotFlange but swapped on WebRear and TopFlange. For example, TopFlange with CopeSide.Bot
        /// gives ProfileSide.Top, so CopeEdgesReversed is true for it. An Unknown side, or Top or
        /// Bot on an Unknown face, yields ProfileSide.Unknown.
        /// </summary>
        public static ProfileSide CopeSideToProfileSide(FaceType face, CopeSide copeSide)
        {
            ProfileSide ret = ProfileSide.Unknown;

            switch (copeSide)
            {
                case CopeSide.Left:
                    ret = ProfileSide.Left;
                    break;

                case CopeSide.Right:
                    ret = ProfileSide.Right;
                    break;

                case CopeSide.Top:
                    if (face == FaceType.WebFront || face == FaceType.BotFlange)
                        ret = ProfileSide.Top;
                    else if (face == FaceType.WebRear || face == FaceType.TopFlange)
                        ret = ProfileSide.Bot;
                    break;

                case CopeSide.Bot:
                    if (face == FaceType.WebFront || face == FaceType.BotFlange)
                        ret = ProfileSide.Bot;
                    else if (face == FaceType.WebRear || face == FaceType.TopFlange)
                        ret = ProfileSide.Top;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Inverse of CopeSideToProfileSide, using the same two face groups. For any of the four
        /// known faces, converting a side one way and then back returns the starting side.
        /// </summary>
        public static CopeSide ProfileSideToCopeSide(FaceType face, ProfileSide profileSide)
        {
            CopeSide ret = CopeSide.Unknown;

            switch (profileSide)
            {
                case ProfileSide.Left:
                    ret = CopeSide.Left;
                    break;

                case ProfileSide.Right:
                    ret = CopeSide.Right;
                    break;

                case ProfileSide.Top:
                    if (face == FaceType.WebFront || face == FaceType.BotFlange)
                        ret = CopeSide.Top;
                    else if (face == FaceType.WebRear || face == FaceType.TopFlange)
                        ret = CopeSide.Bot;
                    break;

                case ProfileSide.Bot:
                    if (face == FaceType.WebFront || face == FaceType.BotFlange)
                        ret = CopeSide.Bot;
                    else if (face == FaceType.WebRear || face == FaceType.TopFlange)
                        ret = CopeSide.Top;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Set at construction and cleared by ExtractCopeEdgesAndValidateEditable when a face's
        /// cope edge range cannot be found and the case is not an expected one.
        /// </summary>
        private bool mEditable = true;
        /// <summary>
        /// One SideParameters per CopeSide, created in the constructor. SetSideParameters replaces
        /// an entry wholesale during cloning and rollback.
        /// </summary>
        private Dictionary<CopeSide, SideParameters> mSideParameters = new Dictionary<CopeSide, SideParameters>();
        /// <summary>
        /// Haunch record for each face. A face's entry lists the faces its haunch removes, which
        /// IsCutOffByHaunch checks across all four entries.
        /// </summary>
        private Dictionary<FaceType, HaunchData> mHaunch = new Dictionary<FaceType, HaunchData>();

        /// <summary>
        /// A haunch record moves through several states. OnDetectedHaunch sets mDetected, the
        /// intersection point and the apex side. ApplyToProfileView then deletes the covered
        /// profile edges, stores mStartIndexOfLeftEdges and sets mAppliedToProfile. If detection is
        /// later cleared while the haunch is still applied, ApplyToProfileView inserts a short
        /// connecting edge and clears mAppliedToProfile.
        /// </summary>
        internal class HaunchData
        {
            internal bool mDetected = false;
            internal bool mAppliedToProfile = false;
            internal bool mApexAtFaceTop = false;
            internal Vector2 mIntersectPos = Vector2.Zero;
            /// <summary>
            /// Loop index stored when the haunch is applied; it stays -1 until then. While
            /// mAppliedToProfile is set, FindCopeEndsInProfile uses it in place of one end of the
            /// Left and Right cope ranges.
            /// </summary>
            internal int mStartIndexOfLeftEdges = -1;
            internal List<FaceType> mFacesCutOff = new List<FaceType>();

            /// <summary>
            /// Copies the scalar fields and fills a new mFacesCutOff list with the same entries, so
            /// adding to or clearing the clone's list leaves this record unchanged.
            /// </summary>
            internal HaunchData Clone()
            {
                HaunchData clone = new HaunchData();
                clone.mDetected = mDetected;
                clone.mAppliedToProfile = mAppliedToProfile;
                clone.mApexAtFaceTop = mApexAtFaceTop;
                clone.mIntersectPos = mIntersectPos;
                clone.mStartIndexOfLeftEdges = mStartIndexOfLeftEdges;
                foreach(FaceType type in mFacesCutOff)
                {
                    clone.mFacesCutOff.Add(type);
                }
                return clone;
            }
        }

        /// <summary>
        /// Holds a face's solid while a haunch removes that face. ApplyToProfileView sets mActive
        /// when it stashes the solid and removes the face's loops, and clears it when it puts the
        /// solid back.
        /// </summary>
        internal class CutOffFace
        {
            internal bool mActive = false;
            internal Solid2D mSolid = null;

            internal CutOffFace Clone()
            {
                // The solid is cloned when present so the copy and the original do not share
                // geometry; a null solid stays null.
                return new CutOffFace() { mActive = this.mActive, mSolid = (mSolid==null)?(null):(mSolid.Clone()) };
            }
        }

        /// <summary>
        /// One entry per face, created in the constructor. FindCopeEndsInProfile and
        /// ApplyToProfileView read it.
        /// </summary>
        private Dictionary<FaceType, CutOffFace> mCutOffFaceGeometry = new Dictionary<FaceType, CutOffFace>();
        /// <summary>
        /// UID of the selected CopeParameters, or -1 when nothing is selected. SelectedParameters
        /// resolves it on every read.
        /// </summary>
        private int mSelectedUID = -1;
        private PieceView mPieceView;
        private bool mResolveInternalPlateOffsetsEnabled = true;
        /// <summary>
        /// Snapshot taken by PrepareToEdit. ResolveEdits compares against it and restores from it,
        /// then sets it back to null.
        /// </summary>
        private Cope mPreEditState = null;
        /// <summary>
        /// Pattern being applied by ApplyPatternWithDefaults. While it is set,
        /// FindFacesWithEditedEdges takes the coping axis order from this pattern instead of from
        /// the edited patterns.
        /// </summary>
        private CopePattern mApplyingPatternChange = null;
        /// <summary>
        /// Pairs added by ForceEditedFace. ResolveEdits treats them as edited even when no
        /// difference from the snapshot is found, then clears them.
        /// </summary>
        private List<Pair<CopeSide, FaceType>> mForceEditedFaces = new List<Pair<CopeSide, FaceType>>();
        private CopeSide mSelectedSide = CopeSide.Unknown;
        private FaceType mSelectedFace = FaceType.Unknown;
        private CopeSpan mSelectedSpan = CopeSpan.Unknown;

        /// <summary>
        /// Creates one SideParameters for each of the four sides and a HaunchData and a CutOffFace
        /// for each of the four faces, so every later lookup by a known side or face finds an
        /// entry.
        /// </summary>
        public Cope(PieceView pieceView, bool editable)
        {
            mEditable = editable;

            mPieceView = pieceView;

            foreach (CopeSide side in Cope.AllSides)
            {
                mSideParameters.Add(side, new SideParameters(this, side));
            }

            foreach (FaceType face in Cope.AllFaces)
            {
                mHaunch.Add(face, new HaunchData());
                mCutOffFaceGeometry.Add(face, new CutOffFace());
            }
        }

        internal bool Editable
        {
            get { return mEditable; }
        }

        internal CopeSide SelectedSide
        {
            get { return mSelectedSide; }
        }

        internal FaceType SelectedFace
        {
            get { return mSelectedFace; }
        }

        internal CopeSpan SelectedSpan
        {
            get { return mSelectedSpan; }
        }

        /// <summary>
        /// Looked up by UID on every read, so it returns null once the selected parameters have
        /// been removed from all sides.
        /// </summary>
        internal CopeParameters SelectedParameters
        {
            get { return GetParametersWithUID(mSelectedUID); }
        }

        internal CopePattern SelectedPattern
        {
            get 
            { 
                // Null when nothing is selected or the selected UID no longer exists.
                CopePattern ret = null;

                if (SelectedParameters != null)
                    ret = SelectedParameters.Pattern;

                return ret;
            }
        }

        internal PieceView PieceView
        {
            get { return mPieceView; }
        }

        internal Dictionary<FaceType, HaunchData> Haunch
        {
            get { return mHaunch; }
            set { mHaunch = value; }
        }

        internal Dictionary<FaceType, CutOffFace> CutOffFaceGeometry
        {
            get { return mCutOffFaceGeometry; }
        }

        internal bool ResolveInternalPlateOffsetsEnabled
        {
            get { return mResolveInternalPlateOffsetsEnabled; }
            set { mResolveInternalPlateOffsetsEnabled = value; }
        }

        /// <summary>
        /// Side parameters are cloned against the new instance so that they refer to the clone.
        /// Haunch and cut-off records are cloned per face. Selection, the pre-edit snapshot, forced
        /// faces and the plate offset flag are not copied, so the clone starts with constructor
        /// defaults for them.
        /// </summary>
        public Cope Clone()
        {
            Cope clone = new Cope(mPieceView, mEditable);

            foreach (CopeSide side in mSideParameters.Keys)
            {
                SideParameters parametersClone = mSideParameters[side].Clone(clone, side);
                clone.SetSideParameters(parametersClone);
            }

            foreach (FaceType face in Cope.AllFaces)
            {
                clone.Haunch[face] = Haunch[face].Clone();
                clone.CutOffFaceGeometry[face] = CutOffFaceGeometry[face].Clone();
            }

            return clone;
        }

        /// <summary>
        /// Returns null for a side with no entry; after construction only CopeSide.Unknown can be
        /// such a side.
        /// </summary>
        internal SideParameters GetSideParameters(CopeSide copeSide)
        {
            if (mSideParameters.ContainsKey(copeSide))
                return mSideParameters[copeSide];

            return null;
        }

        /// <summary>
        /// Replaces the entry for the side that the parameters report, so they must already carry
        /// the side they are meant for.
        /// </summary>
        internal void SetSideParameters(SideParameters sideParameters)
        {
            mSideParameters[sideParameters.CopeSide] = sideParameters;
        }

        /// <summary>
        /// Returns the side's live dictionary, so writes through it, as in SetFaceOrigin, change
        /// this cope directly. Throws for a side with no entry.
        /// </summary>
        internal Dictionary<FaceType, double> FaceOrigins(CopeSide copeSide)
        {
            if (mSideParameters.ContainsKey(copeSide))
                return mSideParameters[copeSide].mFaceOrigins;

            throw new Exception("Cope.FaceOrigins - copeSide not found");
        }

        /// <summary>
        /// Expects copeSide to hold parameters implementing patternID, because the lookup result is
        /// used directly. Returns an empty list when that pattern defines no variable of this name.
        /// </summary>
        public List<FaceType> GetAllFacesAssociatedWithVariable(string patternID, string variableName, CopeSide copeSide)
        {
            List<FaceType> ret = new List<FaceType>();

            CopeParameters copeParams = GetParametersImplementingPattern(copeSide, patternID);

            if (copeParams.Variables.ContainsKey(variableName))
                ret = copeParams.Variables[variableName].AllAssociatedFaces;

            return ret;
        }

        /// <summary>
        /// Maps the variable onto copeParams before setting its value, then applies all of that
        /// parameter set's variables to the piece. The result is the apply step's result, or false
        /// when copeParams is null or lacks the variable.
        /// </summary>
        public bool SetVariable(CopeParameters copeParams, string variableName, double value)
        {
            bool success = false;

            if (copeParams != null && copeParams.Variables.ContainsKey(variableName))
            {
                CopeVariable var = copeParams.Variables[variableName];
                var.MapToCope(copeParams);
                var.SetValue(value);
                success |= copeParams.ApplyVariablesToPiece();
            }

            return success;
        }

        /// <summary>
        /// Delegates to copeParams. When copeParams is null, it returns false and var is null.
        /// </summary>
        public bool GetVariable(CopeParameters copeParams, string variableName, out CopeVariable var)
        {
            bool success = false;
            var = null;

            if (copeParams != null)
            {
                success = copeParams.GetVariable(variableName, out var);
            }

            return success;
        }

        /// <summary>
        /// Skipped for circular hollow and circular sections. Only Left and Right parameters get
        /// intersection data, stored per face and gathered with the solid type mask.
        /// </summary>
        public void RefreshInternalPlateIntersectionData()
        {
            if (this.PieceView.ShapeType != ShapeType.CircularHollowSection && this.PieceView.ShapeType != ShapeType.CircularSection)
            {
                foreach (CopeSide copeSide in Cope.LeftRightSides)
                {
                    for (int i = 0; i < mSideParameters[copeSide].NumCopeParameters; i++)
                    {
                        CopeParameters copeParams = mSideParameters[copeSide].CopeParameters[i];

                        // Can do it for each face but if profile is non-orthogonal the web plates could intersect the flange faces differently per face
                        foreach(FaceType faceType in Cope.AllFaces)
                        {
                            copeParams.IntersectionData[faceType] = copeParams.GatherInternalPlateIntersectionData(faceType, InternalPlateIntersection.TypeMask.Solid);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// True when any parameter set on the side uses an unknown cut pattern and has profile
        /// parameters for at least one of the four faces.
        /// </summary>
        public bool ContainsUnknownCopes(CopeSide copeSide)
        {
            bool contains = false;
            FaceType[] faceTypes = new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

            foreach (CopeParameters parameters in mSideParameters[copeSide].CopeParameters)
            {
                foreach (FaceType face in faceTypes)
                {
                    if (parameters.ProfileParameters.ContainsKey(face) && parameters.Pattern.IsUnknownCutPattern())
                    {
                        contains = true;
                        break;
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// The same test restricted to one face. GenerateAndStitchEdgesForFace uses it to keep
        /// stored edges instead of regenerating them.
        /// </summary>
        public bool FaceContainsUnknownCopes(FaceType faceType, CopeSide copeSide)
        {
            bool contains = false;

            foreach (CopeParameters parameters in mSideParameters[copeSide].CopeParameters)
            {
                if (parameters.ProfileParameters.ContainsKey(faceType) && parameters.Pattern.IsUnknownCutPattern())
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        /// Unknown cuts (i.e. custom edits with unrecognized patterns) only ever return the last
        /// user edited (face, copeside) pair.
        /// Standard patterns will dynamically control faces where edit changes
        /// should apply like the web and flanges.
        /// </summary>
        private bool FindFacesWithEditedEdges(out List<Pair<CopeSide, FaceType>> editedFaceList, bool checkEdgeVectors, bool checkBevels)
        {
            // Requires mPreEditState and reads it for every side. It collects the
            // ProfileParameters whose edges, and optionally bevels, differ from the snapshot,
            // reduces them to distinct side and face pairs, and adds haunch partner pairs. It then
            // orders the pairs by coping axis. The out list is always assigned, and the return
            // value says whether it is non-empty.
            List<ProfileParameters> allProfileParametersWithEditedEdges = new List<ProfileParameters>();
            foreach (CopeSide copeSide in Cope.AllSides)
            {
                // Match params by their unique ID's (equivalent to matching by reference)
                List<CopeParameters> oldParametersList = mPreEditState.GetSideParameters(copeSide).CopeParameters;
                List<CopeParameters> currParametersList = mSideParameters[copeSide].CopeParameters;
                // Starts with every UID from either list. Matched UIDs are removed below, so what
                // remains are parameters added or removed since the snapshot, and all of their
                // faces count as edited.
                Dictionary<int, CopeParameters> allCurrAndOldParamsOnSide = new Dictionary<int, CopeParameters>();
                foreach (CopeParameters param in currParametersList)
                {
                    if (!allCurrAndOldParamsOnSide.ContainsKey(param.UID))
                        allCurrAndOldParamsOnSide.Add(param.UID, param);
                }
                foreach (CopeParameters param in oldParametersList)
                {
                    if (!allCurrAndOldParamsOnSide.ContainsKey(param.UID))
                        allCurrAndOldParamsOnSide.Add(param.UID, param);
                }
                foreach (CopeParameters currParams in currParametersList)
                {
                    foreach (CopeParameters oldParams in oldParametersList)
                    {
                        if (oldParams.UID == currParams.UID)
                        {
                            allCurrAndOldParamsOnSide.Remove(currParams.UID);
                            // Compares the matching snapshot parameters face by face and returns
                            // only the ProfileParameters that changed.
                            List<ProfileParameters> pp = currParams.FindParametersWithEdits(oldParams, checkEdgeVectors, checkBevels);
                            allProfileParametersWithEditedEdges.AddRange(pp);
                        }
                    }
                }
                
                // In the case that we edit to a CopeParams and change its single pattern to a pattern with multiple CopeParams (like all bot or all top)
                // We'll want to also flag those other CopeParams as edited (since they weren't in the OldParametersList initially)
                foreach (CopeParameters remainingParams in allCurrAndOldParamsOnSide.Values)
                {
                    allProfileParametersWithEditedEdges.AddRange(remainingParams.ProfileParameters.Values);
                }
            }

            // Not permitted to represent the same (face, copeside) pair twice, so filter that here first.
            List<Pair<CopeSide, FaceType>> preGreatestFaceScoreList = new List<Pair<CopeSide, FaceType>>();
            // Several ProfileParameters can share a side and face, for example the Top and Bot
            // spans of one face, so they collapse into one pair here.
            foreach (ProfileParameters param in allProfileParametersWithEditedEdges)
            {
                Pair<CopeSide, FaceType> pair = new Pair<CopeSide, FaceType>(param.CopeSide, param.FaceType);
                if (!IsInEditedFaceList(preGreatestFaceScoreList, pair))
                {
                    preGreatestFaceScoreList.Add(pair);
                }
            }

            // Find (face, copeside) pairs that seem to have been edited together
            List<Pair<CopeSide, FaceType>> faceScoreList = new List<Pair<CopeSide, FaceType>>();
            foreach (Pair<CopeSide, FaceType> originalPair in preGreatestFaceScoreList)
            {
                CopeSide originalCopeSide = originalPair.First;
                FaceType originalFaceType = originalPair.Second;

                // On a face with a detected or applied haunch, the pair on the other end is also
                // marked so that both copes on the haunch regenerate together. Left becomes Right,
                // and any other side becomes Left.
                if (mHaunch[originalFaceType].mDetected || mHaunch[originalFaceType].mAppliedToProfile)
                {
                    Pair<CopeSide, FaceType> svadePair = new Pair<CopeSide, FaceType>(originalCopeSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left, originalFaceType);

                    if (!IsInEditedFaceList(preGreatestFaceScoreList, svadePair))
                    {
                        faceScoreList.Add(svadePair);
                    }
                }
            }
            // Haunch partner pairs go after the directly edited pairs.
            preGreatestFaceScoreList.AddRange(faceScoreList);
            faceScoreList = preGreatestFaceScoreList;

            // Also consider coping axes
            List<FaceType> copingAxes = new List<FaceType>();
            if (mApplyingPatternChange == null)
            {
                List<CopePattern> allAppliedPatterns = new List<CopePattern>();
                foreach (ProfileParameters pp in allProfileParametersWithEditedEdges)
                {
                    CopePattern pattern = pp.CopeParameters.Pattern;
                    if (!allAppliedPatterns.Contains(pattern))
                    {
                        allAppliedPatterns.Add(pattern);
                    }
                }
                // Counted to allow the one multi-pattern case accepted below.
                int numAllMidSpans = 0;
                foreach (CopePattern pattern in allAppliedPatterns)
                {
                    if (pattern.IsAllMidSpans())
                    {
                        numAllMidSpans++;
                    }
                    foreach (FaceType copingAxis in pattern.CopingAxes)
                    {
                        if (!copingAxes.Contains(copingAxis))
                            copingAxes.Add(copingAxis);
                    }
                }
                // Several edited patterns are accepted only when every one of them is all mid
                // spans. Otherwise their coping axes give no single order, and the method throws.
                if (allAppliedPatterns.Count > 1 && !(numAllMidSpans == allAppliedPatterns.Count))
                {
                    throw new Exception("FindFacesWithEditedEdges: Changes applied to more than 1 pattern, coping axis order cannot be determined.");
                }
            }
            else
            {
                // A pattern change in progress sets the order by itself, even when edits touch
                // other patterns.
                foreach (FaceType copingAxis in mApplyingPatternChange.CopingAxes)
                {
                    if (!copingAxes.Contains(copingAxis))
                        copingAxes.Add(copingAxis);
                }
            }

            // Also require default coping axis order for --!NO EDITS REGISTERED!--
            foreach (FaceType copingAxis in new FaceType[]{ FaceType.WebFront, FaceType.WebRear, FaceType.BotFlange, FaceType.TopFlange })
            {
                if (!copingAxes.Contains(copingAxis))
                    copingAxes.Add(copingAxis);
            }            

            editedFaceList = new List<Pair<CopeSide, FaceType>>();
            // Output is grouped by axis in the order built above, and pairs keep their collected
            // order within an axis. For example, with axes WebFront then TopFlange and pairs
            // (Left, TopFlange) and (Left, WebFront), the output starts with (Left, WebFront).
            foreach (FaceType copingAxis in copingAxes)
            {
                foreach (Pair<CopeSide, FaceType> match in faceScoreList)
                {
                    if (match.Second == copingAxis)
                        editedFaceList.Add(match);
                }
            }   

            return editedFaceList.Count > 0;
        }

        /// <summary>
        /// Linear scan matching both side and face; lists here hold at most one entry for each side
        /// and face combination.
        /// </summary>
        private bool IsInEditedFaceList(List<Pair<CopeSide, FaceType>> editedFaceList, Pair<CopeSide, FaceType> pair)
        {
            bool contains = false;

            foreach(Pair<CopeSide,FaceType> copeToFaceAssociations in editedFaceList)
            {
                if (copeToFaceAssociations.First == pair.First && copeToFaceAssociations.Second == pair.Second)
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        /// Throws when no snapshot is set. Side parameters are cloned back from the snapshot
        /// against this instance so that they refer back to it.
        /// </summary>
        private void RestorePreEditFaceState()
        {
            if (mPreEditState == null)
                throw new Exception("RestorePreEditFaceState - Pre edit state not set");

            foreach (CopeSide copeSide in Cope.AllSides)
            {
                SetSideParameters(mPreEditState.GetSideParameters(copeSide).Clone(this, copeSide));
            }

            foreach (FaceType face in new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear })
            {
                mHaunch[face] = mPreEditState.Haunch[face];
                mCutOffFaceGeometry[face] = mPreEditState.CutOffFaceGeometry[face];
            }
        }

        /// <summary>
        /// Call before changing parameters. It regenerates every face and side combination,
        /// refreshes plate intersection data and snapshots a clone for ResolveEdits. Errors are
        /// cleared again after the snapshot so problems from this regeneration do not carry into
        /// the edit. It also clears any pending pattern change, so ApplyPatternWithDefaults must
        /// come after it for its pattern to set the axis order.
        /// </summary>
        public void PrepareToEdit()
        {
            LastError = Error.None;
            LastWarning = Error.None;

            foreach (FaceType face in Cope.AllFaces)
            {
                foreach (CopeSide copeSide in Cope.AllSides)
                {
                    UpdateGeneratedEdges(face, copeSide);
                }
            }

            RefreshInternalPlateIntersectionData();

            mApplyingPatternChange = null;
            mPreEditState = Clone();
            LastError = Error.None;
            LastWarning = Error.None;
        }

        /// <summary>
        /// Forced pairs are appended after the detected pairs in ResolveEdits, so a pair can appear
        /// twice there and be regenerated twice.
        /// </summary>
        public void ForceEditedFace(CopeSide copeSide, FaceType faceType)
        {
            mForceEditedFaces.Add(new Pair<CopeSide, FaceType>(copeSide, faceType));
        }

        private void ClearForceEditedFaces()
        {
            mForceEditedFaces.Clear();
        }

        /// <summary>
        /// Returns false when PrepareToEdit has not been called or when nothing changed. Every path
        /// past the null check clears the snapshot and the pending pattern change, so each edit
        /// needs a fresh PrepareToEdit.
        /// </summary>
        public bool ResolveEdits(bool isUserEdit = false)
        {
            bool success = false;

            // User edits switch on the cope comment block on the piece view; other edits leave
            // that setting as it is.
            if (isUserEdit && !mPieceView.WriteCopeCommentBlock)
            {
                mPieceView.WriteCopeCommentBlock = true;
            }

            if (mPreEditState == null)
                return success;

            List<Pair<CopeSide, FaceType>> editedFaceList;
            // This first scan includes bevel changes only to decide whether there is any work to
            // do.
            FindFacesWithEditedEdges(out editedFaceList, true/*Scan vectors*/, true/*Scan bevels*/);
            editedFaceList.AddRange(mForceEditedFaces);

            if (editedFaceList.Count == 0)
            {
                ClearForceEditedFaces();
                success = false; // no work to do
            }
            else
            {
                // Rescans without bevels to choose the faces to regenerate. Bevel-only changes are
                // handled by ResolveInternalPlateBevels below.
                FindFacesWithEditedEdges(out editedFaceList, true/*Scan vectors*/, false/*Scan bevels*/);
                editedFaceList.AddRange(mForceEditedFaces);
                ClearForceEditedFaces();

                foreach (Pair<CopeSide, FaceType> editedFacePair in editedFaceList)
                {
                    CopeSide editedCopeSide = editedFacePair.First;
                    FaceType editedFace = editedFacePair.Second;

                    Clone().RefreshInternalPlateIntersectionData();
                    // A face removed by a haunch has no edges of its own to regenerate, so it is
                    // skipped.
                    if (!IsCutOffByHaunch(editedFace))
                    {
                        PreResolveEditedFace(editedFace, editedCopeSide);
                        GenerateEditedEdgesDetectingHaunches(editedFace, editedCopeSide);
                        // Errors from regenerating each edited face are cleared here. Only errors
                        // raised by the full regeneration below remain for the checks that follow.
                        LastError = Error.None;
                    }
                }

                // bevels can shift parameters, want to perform this after determining all faces
                // that should be edited
                ResolveInternalPlateBevels();

                // update geometry
                foreach (FaceType face in Cope.AllFaces)
                {
                    foreach (CopeSide copeSide in Cope.AllSides)
                    {
                        UpdateGeneratedEdges(face, copeSide);
                    }

                    // A haunched face is expected to reach outside the piece bounds, so that error
                    // is dropped when it is current after regenerating such a face.
                    if (LastError == Error.EdgeOutsidePieceBounds && mHaunch[face].mDetected)
                    {
                        LastError = Error.None;
                    }
                }

                success = true;

                // Without this switch, success stays true even if LastError is set.
                if (Cope.CatchErrorsAndShowPopups)
                {
                    if (LastError != Error.None)
                    {
                        // Rolls the side parameters and haunch state back to the snapshot. The
                        // message is shown only for user edits.
                        RestorePreEditFaceState();

                        if (isUserEdit)
                            MessageBox.Show(Cope.ErrorMessageLookup[LastError], CamViewerStrings.CopeInvalidParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    success = LastError == Error.None;

                    if (success && LastWarning != Error.None)
                    {
                        // A warning reaches only user edits. Cancel rolls back and reports
                        // failure, while OK keeps the edit.
                        if (isUserEdit && MessageBox.Show(Cope.ErrorMessageLookup[LastWarning], CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            RestorePreEditFaceState();
                            success = false;
                        }
                    }
                }
            }

            mPreEditState = null;
            mApplyingPatternChange = null;

            return success;
        }

        /// <summary>
        /// Mirrors shared parameters first so the mirrored face regenerates from the updated
        /// values. Haunch detection and internal plate offsets run only for Left and Right edits,
        /// and Top and Bot edits skip both.
        /// </summary>
        public void GenerateEditedEdgesDetectingHaunches(FaceType editedFace, CopeSide editedSide)
        {
            FaceType mirroredFace = MirrorSharedFaceParameters(editedFace, editedSide);

            UpdateGeneratedEdges(editedFace, editedSide);
            if (mirroredFace != FaceType.Unknown)
                UpdateGeneratedEdges(mirroredFace, editedSide);

            if (!TopBotSides.Contains(editedSide)) // Other passes handle detecting haunches on begin/end copes
            {
                DetectHaunches(editedFace, editedSide);
                if (mirroredFace != FaceType.Unknown)
                    DetectHaunches(mirroredFace, editedSide);
                if (ResolveInternalPlateOffsetsEnabled)
                    ResolveInternalPlateOffsets(editedFace, editedSide);
            }
        }

        /// <summary>
        /// Every parameter set on the side tests the edited face, not only the one that was edited.
        /// </summary>
        private void DetectHaunches(FaceType editedFace, CopeSide editedSide)
        {
            foreach (CopeParameters parameter in mSideParameters[editedSide].CopeParameters)
            {
                parameter.DetectHaunches(editedFace, editedSide);
            }
        }

        /// <summary>
        /// Edges need to be cached at the finest editable level to accelerate edits (should not have to regenerate unedited edges).
        /// This association is maintained by storing edges with parent profile parameters.
        /// Cope edges need to be linked to the profile edges they are replacing and merging with.
        /// Patterns can themselves optionally define stitching between these edge parts.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="copeSide"></param>
        /// <returns> True edges found or generated, false if no edges were found, an error occured, no generated edges were needed, or nothing was changed</returns>
        private bool UpdateGeneratedEdges(FaceType faceType, CopeSide copeSide)
        {
            bool success = false;

            List<Edge2D> stitchedEdges = GenerateAndStitchEdgesForFace(faceType, copeSide);
            // An empty or null result leaves the previously stored stitched edges in place rather
            // than clearing them.
            if (stitchedEdges != null && stitchedEdges.Count > 0)
            {
                mSideParameters[copeSide].SetGeneratedStitchedEdges(faceType, stitchedEdges);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// A face with unknown copes returns its stored stitched edges, which can be null. A face
        /// cut off by a haunch, or a flange face on a piece without flanges, returns an empty list.
        /// Otherwise each ordered ProfileParameters generates its edges from an origin, and each
        /// later list is stitched onto the running one. For Top and Bot sides, the ends are then
        /// pinned to the corner positions of the Left and Right copes.
        /// </summary>
        internal List<Edge2D> GenerateAndStitchEdgesForFace(FaceType faceType, CopeSide copeSide)
        {
            List<Edge2D> ret = new List<Edge2D>();
            bool faceContainsUnknownCopes = FaceContainsUnknownCopes(faceType, copeSide);
            bool faceCutOffByHaunch = IsCutOffByHaunch(faceType);
            bool faceAvailable = (faceType == FaceType.TopFlange || faceType == FaceType.BotFlange) ? mPieceView.HasFlanges() : true;
            bool horizontalSide = (copeSide == CopeSide.Left || copeSide == CopeSide.Right);
            if (!faceContainsUnknownCopes && !faceCutOffByHaunch && faceAvailable)
            {
                List<ProfileParameters> profileParamsForFace = mSideParameters[copeSide].GetOrderedParametersForFace(faceType);

                Vector3 profileSize = new Vector3(
                    mPieceView.OriginalPiece.Section.Depth,
                    mPieceView.OriginalPiece.Section.Width,
                    mPieceView.PieceLength);

                // X always runs along the piece. Web faces pair the length with the depth, and
                // flange faces pair it with the width. For example, depth 300, width 150 and
                // length 2000 give (2000, 300) for webs and (2000, 150) for flanges.
                Vector2 faceSize = ((faceType == FaceType.WebFront || faceType == FaceType.WebRear) ? 
                    (new Vector2(profileSize.Z, profileSize.X)) : (new Vector2(profileSize.Z, profileSize.Y)));

                for (int i = 0; i < profileParamsForFace.Count; i++)
                {
                    ProfileParameters currentParams = profileParamsForFace[i];
                    ProfileParameters lastParams = (i == 0) ? (null) : profileParamsForFace[i - 1];

                    // SideOrigin moves to the far end for the right profile side and to the bottom
                    // edge for the bot profile side.
                    Vector2 profileOrigin = this.SideOrigin(copeSide, faceType);
                    if (horizontalSide)
                    {
                        // creation code in proper orientation
                        profileOrigin += new Vector2(FaceOrigin(copeSide, faceType) + currentParams.EdgesOriginOffsetX, 0.0);

                        // After the first entry, Y is measured back from the far face edge by the
                        // summed edge deltas. For example, faceSize.Y of 300 and a delta sum Y of
                        // 80 give Y 220.
                        if (i != 0)
                        {
                            Vector2 summedDelta = currentParams.DeltaSumAllEdges;
                            profileOrigin.Y = faceSize.Y - summedDelta.Y;
                        }
                    }
                    else
                    {
                        // Top and Bot sides offset the origin by the parameters' mid origin
                        // instead.
                        profileOrigin += currentParams.CopeParameters.MidOrigin;
                    }

                    bool preserveRunningBond = (!horizontalSide && currentParams.CopeParameters.Pattern.IsNoneCutPattern());   // preserve covered web & flange
                    currentParams.GenerateEdges(faceSize, profileOrigin, preserveRunningBond);

                    List<Edge2D> currentEdges = currentParams.GeneratedPartEdges;
                    if (currentEdges != null)
                    {
                        // The first entry's edges seed the list, and later entries are stitched
                        // on. An entry with null edges adds nothing.
                        if (i == 0)
                        {
                             ret.AddRange(currentEdges);
                        }
                        else if (ret != null)
                        {
                            ret = StitchCopeEdgesTogether(copeSide, ret, lastParams, currentEdges, currentParams, faceSize);
                        }   
                    }
                }
            }
            else if (faceContainsUnknownCopes)
            {
                ret = EdgesForFace(faceType, copeSide);
            }

            // Create simple point and drag units for a very similar experience to the profile end cuts
            if (ret != null && ret.Count > 0 && !horizontalSide)
            {
                Vector2 topLeft, topRight, botLeft, botRight;
                GetCopeStitchPositions(faceType, out topLeft, out topRight, out botLeft, out botRight);

                // A Top profile side uses the upper corners and any other side the lower ones.
                if (CopeSideToProfileSide(faceType, copeSide) == ProfileSide.Top)
                {
                    ret.First().StartVertex.Position = topLeft;
                    ret.Last().EndVertex.Position = topRight;
                }
                else
                {
                    ret.First().StartVertex.Position = botLeft;
                    ret.Last().EndVertex.Position = botRight;                    
                }
            }

            return ret;
        }

        /// <summary>
        /// Defaults are the profile corners, so a side with no generated edges joins at the face
        /// bounds. For example, a profile size of (2000, 300) gives topLeft (0, 0), botLeft (0,
        /// 300), topRight (2000, 0) and botRight (2000, 300).
        /// </summary>
        private void GetCopeStitchPositions(FaceType face, 
            out Vector2 topLeft, out Vector2 topRight, out Vector2 botLeft, out Vector2 botRight)
        {
            ProfileView profileView = mPieceView.GetProfileView(face);

            // default these to min or max bounds
            topLeft = Vector2.Zero;
            botLeft = new Vector2(0.0, profileView.ProfileSize.Y);
            topRight = new Vector2(profileView.ProfileSize.X, 0.0);
            botRight = profileView.ProfileSize;

            #region Left plate

            // The first parameters with generated edges set topLeft from the start of their first
            // edge. The last such parameters set botLeft from the end of their last edge.
            List<ProfileParameters> orderedParams = mSideParameters[CopeSide.Left].GetOrderedParametersForFace(face);
            if (orderedParams.Count > 0)
            {
                ProfileParameters firsParams = null;
                for (int i = 0; i < orderedParams.Count; i++)
                {
                    if (orderedParams[i].GeneratedPartEdges != null && orderedParams[i].GeneratedPartEdges.Count > 0)
                    {
                        firsParams = orderedParams[i];
                        break;
                    }
                }
                if (firsParams != null)
                {
                    // Unknown patterns read the side's stored stitched edges instead of their own
                    // part edges. ProfileSideToCopeSide with ProfileSide.Left gives CopeSide.Left
                    // for any face.
                    if (firsParams.CopeParameters.Pattern.IsUnknownCutPattern())
                    {
                        List<Edge2D> edges = EdgesForFace(face, ProfileSideToCopeSide(face, ProfileSide.Left));
                        if (edges != null && edges.Count > 0)
                        {
                            topLeft = edges.First().StartVertex.Position;
                        }
                    }
                    else
                    {
                        topLeft = firsParams.GeneratedPartEdges.First().StartVertex.Position;
                    }
                }

                ProfileParameters lastParams = null;
                for (int i = orderedParams.Count - 1; i >= 0; i--)
                {
                    if (orderedParams[i].GeneratedPartEdges != null && orderedParams[i].GeneratedPartEdges.Count > 0)
                    {
                        lastParams = orderedParams[i];
                        break;
                    }
                }
                if (lastParams != null)
                {
                    if (lastParams.CopeParameters.Pattern.IsUnknownCutPattern())
                    {
                        List<Edge2D> edges = EdgesForFace(face, ProfileSideToCopeSide(face, ProfileSide.Left));
                        if (edges != null && edges.Count > 0)
                        {
                            botLeft = edges.Last().EndVertex.Position;
                        }
                    }
                    else
                    {
                        botLeft = lastParams.GeneratedPartEdges.Last().EndVertex.Position;
                    }
                }
            }

            #endregion

            #region Right plate

            // The Right side is handled the same way, setting topRight and botRight.
            orderedParams = mSideParameters[CopeSide.Right].GetOrderedParametersForFace(face);
            if (orderedParams.Count > 0)
            {
                ProfileParameters firsParams = null;
                for (int i = 0; i < orderedParams.Count; i++)
                {
                    if (orderedParams[i].GeneratedPartEdges != null && orderedParams[i].GeneratedPartEdges.Count > 0)
                    {
                        firsParams = orderedParams[i];
                        break;
                    }
                }
                if (firsParams != null)
                {
                    if (firsParams.CopeParameters.Pattern.IsUnknownCutPattern())
                    {
                        List<Edge2D> edges = EdgesForFace(face, ProfileSideToCopeSide(face, ProfileSide.Right));
                        if (edges != null && edges.Count > 0)
                        {
                            topRight = edges.First().StartVertex.Position;
                        }
                    }
                    else
                    {
                        topRight = firsParams.GeneratedPartEdges.First().StartVertex.Position;
                    }
                }

                ProfileParameters lastParams = null;
                for (int i = orderedParams.Count - 1; i >= 0; i--)
                {
                    if (orderedParams[i].GeneratedPartEdges != null && orderedParams[i].GeneratedPartEdges.Count > 0)
                    {
                        lastParams = orderedParams[i];
                        break;
                    }
                }
                if (lastParams != null)
                {
                    if (lastParams.CopeParameters.Pattern.IsUnknownCutPattern())
                    {
                        List<Edge2D> edges = EdgesForFace(face, ProfileSideToCopeSide(face, ProfileSide.Right));
                        if (edges != null && edges.Count > 0)
                        {
                            botRight = edges.Last().EndVertex.Position;
                        }
                    }
                    else
                    {
                        botRight = lastParams.GeneratedPartEdges.Last().EndVertex.Position;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Joins the end of buildEdges to the start of addEdges, then appends addEdges and returns
        /// buildEdges, which is changed in place. A none-cut neighbour is bent to meet the other
        /// list. Otherwise connector edges are added, with a single edge when the ends line up and
        /// a stepped path when they do not.
        /// </summary>
        private List<Edge2D> StitchCopeEdgesTogether(CopeSide copeSide,
             List<Edge2D> buildEdges, ProfileParameters previousParams, 
             List<Edge2D> addEdges, ProfileParameters addParams, Vector2 faceSize)
        {
            bool horizontalSide = (copeSide == CopeSide.Left || copeSide == CopeSide.Right);
            bool previousNoneCut = previousParams.CopeParameters.Pattern.IsNoneCutPattern();
            bool currentNoneCut = addParams.CopeParameters.Pattern.IsNoneCutPattern();

            Vector2 previousEndPosition = buildEdges.Last().EndVertex.Position;
            Vector2 currentStartPosition = addEdges.First().StartVertex.Position;

            bool stitchCompleted = false;
            
            // Two none-cuts in a row: the running list's last edge is stretched to the face bound
            // and the second list is dropped. For example, on Left or Right an end at (50, 120)
            // with faceSize.Y 300 becomes (50, 300).
            if (previousNoneCut && currentNoneCut)
            {
                if (horizontalSide)
                {
                    buildEdges.Last().EndVertex.Position = new Vector2(previousEndPosition.X, faceSize.Y);
                }
                else
                {
                    buildEdges.Last().EndVertex.Position = new Vector2(faceSize.X, previousEndPosition.Y);
                }
                addEdges.Clear();
                stitchCompleted = true;
            }
            
            if (!stitchCompleted)
            {
                // top or bot copes
                if (horizontalSide)
                {
                    // Left or Right with differing Y. If the new entry is a none-cut, its first
                    // edge is rebuilt at its own X from the previous end's Y to faceSize.Y. If the
                    // previous entry is a none-cut, its end moves to the new start's Y.
                    if (previousEndPosition.Y != currentStartPosition.Y)
                    {
                        // horizontal in vertical out
                        if (currentNoneCut)
                        {
                            addEdges.First().StartVertex.Position = new Vector2(
                                currentStartPosition.X, previousEndPosition.Y);

                            addEdges.First().EndVertex.Position = new Vector2(
                                currentStartPosition.X, faceSize.Y);

                            stitchCompleted = true;
                        }
                        // vertical in horizontal out
                        else if (previousNoneCut)
                        {
                            buildEdges.Last().EndVertex.Position = new Vector2(
                                previousEndPosition.X, currentStartPosition.Y);

                            stitchCompleted = true;
                        }
                    }
                }
                // left or right copes
                else
                {
                    // vertical edges
                    if (previousEndPosition.X != currentStartPosition.X)
                    {
                        // vertical in horizontal out
                        if (currentNoneCut)
                        {
                            addEdges.First().StartVertex.Position = new Vector2(
                                previousEndPosition.X, currentStartPosition.Y);

                            addEdges.First().EndVertex.Position = new Vector2(
                                faceSize.X, currentStartPosition.Y);

                            stitchCompleted = true;
                        }
                        // horizontal in vertical out
                        else if (previousNoneCut)
                        {
                            buildEdges.Last().EndVertex.Position = new Vector2(
                                currentStartPosition.X, previousEndPosition.Y);

                            stitchCompleted = true;
                        }
                    }
                }
            }

            if (!stitchCompleted)
            {
                previousEndPosition = buildEdges.Last().EndVertex.Position;
                currentStartPosition = addEdges.First().StartVertex.Position;
                // Coordinates within 0.1 of each other are treated as equal, so nearly matching
                // ends get a straight connector rather than a stepped one. For example, Y values
                // of 100.04 and 100.0 snap together.
                double widthEps = 0.1;
                if (Math.Abs(previousEndPosition.Y - currentStartPosition.Y) < widthEps)
                {
                    currentStartPosition.Y = previousEndPosition.Y;
                }
                if (Math.Abs(previousEndPosition.X - currentStartPosition.X) < widthEps)
                {
                    currentStartPosition.X = previousEndPosition.X;
                }

                // NOTE:
                // Adding unique 'intermediary points' in this function does *not* affect the placement of 
                // parent profile edge parts due to them only ever being the final edges in one or more of the (face, copeside) sets.
                // They will however be calculated first for each new edit and will have G93 operands computed off them.
                if (horizontalSide)
                {
                    // Left or Right with the previous end at a smaller Y than the new start needs
                    // a connector going toward larger Y.
                    if (previousEndPosition.Y < currentStartPosition.Y)
                    {
                        // currentEdge is always open vertically which means it cannot connect with something horizontal in that case
                        if (previousEndPosition.X == currentStartPosition.X)
                        {
                            // S
                            //  ~
                            // E
                            Vector2 p0 = previousEndPosition;
                            Vector2 p1 = currentStartPosition;
                            Edge2D stitchEdge = new Edge2D(new Vertex2D(p0), new Vertex2D(p1), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge);
                        }
                        else
                        {
                            // S--~
                            //    |
                            //    ~--E
                            double mid = previousEndPosition.Y + (currentStartPosition.Y - previousEndPosition.Y) * 0.5;
                            Vector2 p0 = previousEndPosition;
                            Vector2 p1 = new Vector2(previousEndPosition.X, mid);
                            Vector2 p2 = new Vector2(currentStartPosition.X, mid);
                            Vector2 p3 = currentStartPosition;
                            Edge2D stitchEdge0 = new Edge2D(new Vertex2D(p0), new Vertex2D(p1), new Bevel2D(), new Bevel2D());
                            Edge2D stitchEdge1 = new Edge2D(new Vertex2D(p2), new Vertex2D(p3), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge0);
                            buildEdges.Add(stitchEdge1);
                            previousEndPosition.Y = currentStartPosition.Y = mid; 
                        }
                    }
                    else if (previousEndPosition.Y > currentStartPosition.Y)
                    {
                        // ~--~
                        // |
                        // ~--~
                        LastError = Error.CornerCopesOnSameFaceIntersect;
                    }

                    // Same Y but different X gets one straight connector.
                    if (previousEndPosition.Y == currentStartPosition.Y)
                    {
                        if (previousEndPosition.X != currentStartPosition.X)
                        {
                            Edge2D stitchEdge = new Edge2D(new Vertex2D(previousEndPosition), new Vertex2D(currentStartPosition), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge);
                        }
                    }
                }
                else
                {
                    // Top or Bot follows the same scheme along X with a connector at the mid X.
                    // For example, ends (100, 20) and (300, 60) give mid X 200.
                    if (previousEndPosition.X < currentStartPosition.X)
                    {
                        if (previousEndPosition.Y == currentStartPosition.Y)
                        {
                            // S ~ E
                            Vector2 p0 = previousEndPosition;
                            Vector2 p1 = currentStartPosition;
                            Edge2D stitchEdge = new Edge2D(new Vertex2D(p0), new Vertex2D(p1), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge);
                        }
                        else
                        {
                            double mid = previousEndPosition.X + (currentStartPosition.X - previousEndPosition.X) * 0.5;
                            Vector2 p0 = previousEndPosition;
                            Vector2 p1 = new Vector2(mid, previousEndPosition.Y);
                            Vector2 p2 = new Vector2(mid, currentStartPosition.Y);
                            Vector2 p3 = currentStartPosition;
                            Edge2D stitchEdge0 = new Edge2D(new Vertex2D(p0), new Vertex2D(p1), new Bevel2D(), new Bevel2D());
                            Edge2D stitchEdge1 = new Edge2D(new Vertex2D(p2), new Vertex2D(p3), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge0);
                            buildEdges.Add(stitchEdge1);
                            previousEndPosition.X = currentStartPosition.X = mid;
                        }
                    }

                    if (previousEndPosition.X == currentStartPosition.X)
                    {
                        if (previousEndPosition.Y != currentStartPosition.Y)
                        {
                            Edge2D stitchEdge = new Edge2D(new Vertex2D(previousEndPosition), new Vertex2D(currentStartPosition), new Bevel2D(), new Bevel2D());
                            buildEdges.Add(stitchEdge);
                        }
                    }
                }
            }

            // The new edges are appended in every case, including after an error. They are empty
            // when the two none-cut case cleared them.
            buildEdges.AddRange(addEdges);
            return buildEdges;
        }

        /// <summary>
        /// Each parameter set on the side whose pattern has a resolve delegate is offered the
        /// edited face before it regenerates, whichever parameters were edited.
        /// </summary>
        private void PreResolveEditedFace(FaceType editedFace, CopeSide editedCopeSide)
        {
            // Apply edits or special instructions; this is useful for collapsing
            // complex CopeParameters/ProfileParameters widgets into simpler ones.

            for (int i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; i++)
            {
                if (mSideParameters[editedCopeSide].CopeParameters[i].Pattern.DelegateResolveEditedFace != null)
                {
                    mSideParameters[editedCopeSide].CopeParameters[i].Pattern.DelegateResolveEditedFace.Invoke(this, editedFace, editedCopeSide);
                }
            }
        }

        /// <summary>
        /// Skipped for circular sections. Every parameter set on the edited side resolves its own
        /// plate offsets for the face.
        /// </summary>
        private void ResolveInternalPlateOffsets(FaceType editedFace, CopeSide editedCopeSide)
        {
            if (this.PieceView.ShapeType != ShapeType.CircularHollowSection && this.PieceView.ShapeType != ShapeType.CircularSection)
            {
                for (int i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; i++)
                {
                    mSideParameters[editedCopeSide].CopeParameters[i].ResolveInternalPlateOffsets(editedFace, editedCopeSide);
                }
            }
        }

        /// <summary>
        /// Each parameter set on the side is asked to mirror. The face returned is the one from the
        /// last set on the side, and Unknown when the side has none or the section is circular.
        /// </summary>
        private FaceType MirrorSharedFaceParameters(FaceType editedFace, CopeSide editedCopeSide)
        {
            FaceType mirroredFace = FaceType.Unknown;

            if (this.PieceView.ShapeType != ShapeType.CircularHollowSection && this.PieceView.ShapeType != ShapeType.CircularSection)
            {
                for (int i = 0; i < mSideParameters[editedCopeSide].NumCopeParameters; i++)
                {
                    mirroredFace = mSideParameters[editedCopeSide].CopeParameters[i].MirrorSharedFaceParameters(editedFace, editedCopeSide);
                }
            }

            return mirroredFace;
        }

        /// <summary>
        /// Left and Right only, skipping circular sections and unknown patterns. ResolveEdits runs
        /// this after all edited faces so bevels see the final parameters.
        /// </summary>
        private void ResolveInternalPlateBevels()
        {
            if (this.PieceView.ShapeType != ShapeType.CircularHollowSection && this.PieceView.ShapeType != ShapeType.CircularSection)
            {
                foreach (CopeSide copeSide in Cope.LeftRightSides)
                {
                    for (int i = 0; i < mSideParameters[copeSide].NumCopeParameters; i++)
                    {
                        CopeParameters copeParams = mSideParameters[copeSide].CopeParameters[i];
                        if (!(copeParams.Pattern.IsUnknownCutPattern()))
                        {
                            copeParams.ResolveInternalPlateBevels();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds parameters matched from existing profile edges. Conflicting patterns on the same
        /// side cause a throw or are removed first. Each covered face has its stored stitched edges
        /// and part edges cleared. Where matched edges exist for the face, the full list becomes
        /// the stitched edges and a slice of it the part edges. startIndicesInFinalEdges needs an
        /// entry for every face present in matchedCopeEdges.
        /// </summary>
        public void AddMatchedParameters(CopeParameters newParams,
                                Dictionary<FaceType, int> startIndicesInFinalEdges, 
                                Dictionary<FaceType, List<Edge2D>> matchedCopeEdges, bool ExceptionIfConflictingPatternExists = true) 
        {
            CopeSide matchedSide = newParams.CopeSide;
            SideParameters matchedSideParams = mSideParameters[matchedSide];
            CopePattern matchedPattern = newParams.Pattern;
            List<CopeParameters> conflictingPatternList = new List<CopeParameters>();
            foreach (CopeParameters checkParam in matchedSideParams.CopeParameters)
            {
                if (matchedPattern.ConflictsWith(checkParam.Pattern) &&
                    (!conflictingPatternList.Contains(checkParam)))
                {
                    conflictingPatternList.Add(checkParam);
                }
            }
            if (conflictingPatternList.Count > 0)
            {
                if (ExceptionIfConflictingPatternExists)
                    throw new Exception("Cope::AddMatchedParameters - Existing parameters conflict with new parameters");
                else
                {
                    foreach (CopeParameters removeParam in conflictingPatternList)
                    {
                        matchedSideParams.CopeParameters.Remove(removeParam);
                    }
                }
            }

            matchedSideParams.CopeParameters.Add(newParams);

            bool patternIsUnknown = newParams.Pattern.IsUnknownCutPattern();
            foreach (ProfileParameters profileParams in newParams.ProfileParameters.Values)
            {
                FaceType faceType = profileParams.FaceType;

                // Clearing first means a face without matched edges ends up with no stored edges.
                matchedSideParams.SetGeneratedStitchedEdges(faceType, null);
                profileParams.SetGeneratedPartEdges(null, false);

                if (matchedCopeEdges != null && matchedCopeEdges.ContainsKey(faceType))
                {
                    matchedSideParams.SetGeneratedStitchedEdges(faceType, matchedCopeEdges[faceType]);

                    int startIndex = startIndicesInFinalEdges[faceType];
                    List<Edge2D> profileEdges = new List<Edge2D>();

                    // An unknown pattern owns every edge from its start index to the end of the
                    // list.
                    if (patternIsUnknown)       // yield all edges from start index
                    {
                        for ( int j = matchedCopeEdges[faceType].Count, e = startIndex ; e < j ; ++e)
                        {
                            profileEdges.Add(matchedCopeEdges[faceType][e]);
                        }
                    }
                    else                        // only take relevant data
                    {
                        // A known pattern takes as many edges as it has edge parameters, capped at
                        // the end of the list.
                        int stopIndex = Math.Min(matchedCopeEdges[faceType].Count, startIndex + profileParams.EdgeParameters.Count);

                        // Bot spans take their slice counted from the end of the list. For
                        // example, with 10 edges, start 2 and three edge parameters, a Top span
                        // takes edges 2 to 4 and a Bot span takes edges 5 to 7.
                        if (profileParams.Pattern.Span == CopeSpan.Bot)     // Reversed indices for bot span (relative to top)
                        {
                            int tempStart = startIndex;
                            int tempStop = stopIndex;
                            startIndex = matchedCopeEdges[faceType].Count - tempStop;
                            stopIndex = matchedCopeEdges[faceType].Count - tempStart;
                            for (int e = startIndex; e < stopIndex; ++e)
                            {
                                profileEdges.Add(matchedCopeEdges[faceType][e]);
                            }
                        }
                        else
                        {
                            for (int e = startIndex; e < stopIndex; ++e)
                            {
                                profileEdges.Add(matchedCopeEdges[faceType][e]);
                            }
                        }
                    }

                    profileParams.SetGeneratedPartEdges(profileEdges, false /*output code should determine exact shape at output stage*/);
                }
            }
        }

        /// <summary>
        /// Called before running user specified GS (GetSelections).
        /// See ViewerProxy.RunGetSelectionsRules for example use.
        /// </summary>
        /// <param name="newPatternID"></param>
        /// <param name="side"></param>
        /// <param name="ApplyDefaultPatternToUndefinedFaces"></param>
        /// <returns> -1=no pattern created or id of new pattern </returns>
        public int ApplyPatternWithDefaults(string newPatternID, CopeSide side, bool ApplyDefaultPatternToUndefinedFaces = true, double midOrigin = 0.0)
        {
            // Returns -1 when the library has no pattern with this ID. Otherwise the pattern
            // replaces conflicting parameters on the side, and none-cut patterns fill faces that
            // lack a Full span. Variables get defaults scaled to the usable width, shared faces
            // are mirrored and all edges are regenerated. The UID returned belongs to the main
            // parameters, not to any fill-in.
            int copeParamUID = -1;
            CopePattern patternToApply;

            patternToApply = CopeLibrary.Pattern(newPatternID);

            if (patternToApply != null)
            {
                List<CopeParameters> listOfPatternsAdded = new List<CopeParameters>();
                // Read by FindFacesWithEditedEdges during the next ResolveEdits, which clears it
                // again.
                mApplyingPatternChange = patternToApply;

                // Create non-parameterised cope
                CopeParameters copeParameters = new CopeParameters(this, patternToApply, side, Vector2.Zero, null, -1);
                CopeSide copeSide = copeParameters.CopeSide;
                List<CopeParameters> conflictingPatternList = new List<CopeParameters>();
                SideParameters sideParams = mSideParameters[copeSide];
                foreach (CopeParameters checkParam in sideParams.CopeParameters)
                {
                    if (patternToApply.ConflictsWith(checkParam.Pattern) && 
                        (!conflictingPatternList.Contains(checkParam)))
                    {
                        conflictingPatternList.Add(checkParam);
                    }
                }
                foreach (CopeParameters removeParam in conflictingPatternList)
                {
                    sideParams.CopeParameters.Remove(removeParam);
                }

                sideParams.CopeParameters.Add(copeParameters);
                listOfPatternsAdded.Add(copeParameters);

                // For each face without a Full span, Left and Right sides need both Top and Bot
                // halves and Top and Bot sides need a Mid span. A missing none-cut pattern in the
                // library throws.
                if (ApplyDefaultPatternToUndefinedFaces)
                {
                    foreach (FaceType faceType in Cope.AllFaces)
                    {
                        if (GetParametersForFace(copeSide, faceType, CopeSpan.Full) == null)
                        {
                            if (LeftRightSides.Contains(copeSide))
                            {
                                bool hasParamsTop = GetParametersForFace(copeSide, faceType, CopeSpan.Top) != null;
                                bool hasParamsBot = GetParametersForFace(copeSide, faceType, CopeSpan.Bot) != null;

                                if (!hasParamsTop)
                                {
                                    CopeSpan copeSpan = CopeSpan.Top;
                                    CopePattern copePattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
                                    if (copePattern == null)
                                        throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType.ToString() + " | " + copeSpan.ToString());
                                    CopeParameters cp = new CopeParameters(this, copePattern, side, Vector2.Zero, null, -1);
                                    sideParams.CopeParameters.Add(cp);
                                    listOfPatternsAdded.Add(cp);
                                }

                                if (!hasParamsBot)
                                {
                                    CopeSpan copeSpan = CopeSpan.Bot;
                                    CopePattern copePattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
                                    if (copePattern == null)
                                        throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType.ToString() + " | " + copeSpan.ToString());
                                    CopeParameters cp = new CopeParameters(this, copePattern, side, Vector2.Zero, null, -1);
                                    sideParams.CopeParameters.Add(cp);
                                    listOfPatternsAdded.Add(cp);
                                }
                            }
                            else if (GetParametersForFace(copeSide, faceType, CopeSpan.Mid) == null)
                            {
                                CopeSpan copeSpan = CopeSpan.Mid;
                                CopePattern copePattern = CopeLibrary.Impl.GetNoneCutPatternFor(faceType, copeSpan);
                                if (copePattern == null)
                                    throw new Exception("Cope::ApplyPatternWithDefaults - Library does not contain 'none' pattern for " + faceType.ToString() + " | " + copeSpan.ToString());
                                CopeParameters cp = new CopeParameters(this, copePattern, side, Vector2.Zero, null, -1);
                                sideParams.CopeParameters.Add(cp);
                                listOfPatternsAdded.Add(cp);
                            }
                        }
                    }
                }

                // Spans other than Bot reset the face origin to 0, so the new defaults start at
                // the side origin.
                foreach (CopeParameters cpp in listOfPatternsAdded)
                {
                    foreach (ProfilePattern pp in cpp.Pattern.ProfilePatterns.Values)
                    {
                        FaceType fxz = pp.FaceType;
                        if (pp.Span != CopeSpan.Bot)
                        {
                            sideParams.mFaceOrigins[fxz] = 0.0;
                        }
                    }
                }

                /* 
                 * In this block of code, when applying a default pattern we want to use the absolute maximum ranges possible so that the user gets a chance to backtrack before being constrained
                 * for each parameter in the pattern determine how much of the piece has been utilized by the existing parameters and use the rest for the default
                 */
                bool boundCheck = CopeVariable.BoundsCheckEnabled;
                CopeVariable.BoundsCheckEnabled = false;

                foreach (CopeParameters copeParams in listOfPatternsAdded)
                {
                    CopePattern pattern = copeParams.Pattern;

                    foreach (CopeVariablePattern varPattern in copeParams.Pattern.VariablePatterns.Values)
                    {
                        List<FaceType> aggregateAssociatedFaces = GetAllFacesAssociatedWithVariable(pattern.ID, varPattern.Name, copeSide);
                        // Angle variables take their default as it stands. All other variables
                        // treat the default as a fraction of a length chosen below.
                        if (CopeLibrary.AngleVariableNames.Contains(varPattern.Name))
                        {
                            SetVariable(copeParams, varPattern.Name, varPattern.DefaultValue);
                        }
                        else
                        {
                            CopeVariable variable;
                            if (GetVariable(copeParams, varPattern.Name, out variable))
                            {
                                /*
                                 * Acceptable edges lengths will vary depending on wether or not there are other internal plates 
                                 * which might occupy part of the profile face we want to work in. To set the value to the maxium useable
                                 * width of this face we can use the coord value of its primary edge component (as they sometimes lay on a structural profile axis)
                                 * and use that.
                                 */
                                double lengthOfUsedWidth = 0.0;

                                // The length depends on which edge component the variable
                                // primarily drives.
                                switch (variable.PrimaryEdgeComponent.ComponentType)
                                {
                                    case CopeEdgeComponent.Component.MidOrigin:
                                        lengthOfUsedWidth = midOrigin;
                                        break;
                                    case CopeEdgeComponent.Component.BevelDepthA:
                                    case CopeEdgeComponent.Component.BevelDepthB:
                                        // The web test is true when either web face is associated,
                                        // and the flange test likewise. When both are true there
                                        // is no single plate thickness to use, so the method
                                        // throws.
                                        bool allAssociatedFacesAreWebs = aggregateAssociatedFaces.Contains(FaceType.WebFront) || aggregateAssociatedFaces.Contains(FaceType.WebRear);
                                        bool allAssociatedFacesAreFlanges = aggregateAssociatedFaces.Contains(FaceType.TopFlange) || aggregateAssociatedFaces.Contains(FaceType.BotFlange);
                                        if (allAssociatedFacesAreWebs && allAssociatedFacesAreFlanges)
                                        {
                                            // Note - we don't really use depths internally for parameters like this, this variable is only specified as an external parameter due to how users would
                                            // like to interpret it. In our system the bevel depth is just the linear distance of it's vertex to the origin
                                            throw new Exception("ApplyPatternWithDefaults - Bevel depth variable effects web and flange. Do not know which plate to pull depth from");
                                        }
                                        else
                                        {
                                            if (allAssociatedFacesAreWebs)
                                            {
                                                lengthOfUsedWidth = mPieceView.OriginalPiece.Section.WebThickness;
                                            }
                                            else
                                            {
                                                lengthOfUsedWidth = mPieceView.OriginalPiece.Section.FlangeThickness;
                                            }
                                        }
                                        break;
                                    default:
                                        Vector3 profileSize = new Vector3(
                                        mPieceView.OriginalPiece.Section.Depth,
                                        mPieceView.OriginalPiece.Section.Width,
                                        mPieceView.PieceLength);

                                        Vector2 webSize = new Vector2(profileSize.Z, profileSize.X);
                                        Vector2 flangeSize = new Vector2(profileSize.Z, profileSize.Y);
                                        bool allAssociatedFacesAreWebs1 = aggregateAssociatedFaces.Contains(FaceType.WebFront) || aggregateAssociatedFaces.Contains(FaceType.WebRear);
                                        bool allAssociatedFacesAreFlanges1 = aggregateAssociatedFaces.Contains(FaceType.TopFlange) || aggregateAssociatedFaces.Contains(FaceType.BotFlange);

                                        if (side == CopeSide.Top || side == CopeSide.Bot)
                                        {
                                            lengthOfUsedWidth = profileSize.Z;
                                        }

                                        // The length depends on which faces the variable touches.
                                        // With both webs and flanges it is the smaller of web
                                        // depth and flange width, or web depth when there are no
                                        // flanges. With webs only it is web depth; otherwise it is
                                        // flange width.
                                        if (allAssociatedFacesAreWebs1 && allAssociatedFacesAreFlanges1)
                                        {
                                            lengthOfUsedWidth = (mPieceView.HasFlanges()) ? (Math.Min(webSize.Y, flangeSize.Y)) : (webSize.Y);
                                        }
                                        else if (allAssociatedFacesAreWebs1)
                                        {
                                            lengthOfUsedWidth = webSize.Y;
                                        }
                                        else
                                        {
                                            lengthOfUsedWidth = flangeSize.Y;
                                        }

                                        // Capped at half the piece length. For example, a default
                                        // of 0.25 on a web-only variable with depth 400 and length
                                        // 600 gives min(400, 300) = 300, so the value is 75.
                                        lengthOfUsedWidth = Math.Min(lengthOfUsedWidth, profileSize.Z * 0.5);

                                        break;
                                }

                                double newValue = varPattern.DefaultValue * lengthOfUsedWidth;
                                SetVariable(copeParams, varPattern.Name, newValue);
                            }
                        }
                    }
                }

                CopeVariable.BoundsCheckEnabled = boundCheck;

                // Prepare for default representation of edges - mirrored variables will also be mirroring radii and other required edge representation properties
                foreach (CopeParameters copeParams in listOfPatternsAdded)
                {
                    CopePattern pattern = copeParams.Pattern;

                    foreach (CopeVariablePattern varPattern in copeParams.Pattern.VariablePatterns.Values)
                    {
                        CopeVariable variable;
                        // Re-sets each variable to its current value with the restored bounds
                        // setting, then mirrors every face associated with it.
                        GetVariable(copeParams, varPattern.Name, out variable);
                        SetVariable(copeParams, varPattern.Name, variable.Value);
                        List<FaceType> faces = GetAllFacesAssociatedWithVariable(pattern.ID, varPattern.Name, copeSide);

                        foreach (FaceType face in faces)
                        {
                            MirrorSharedFaceParameters(face, side);
                        }
                    }
                }

                // Regenerates every face and side, including sides this pattern does not touch.
                foreach (FaceType face in Cope.AllFaces)
                {
                    foreach (CopeSide caw in Cope.AllSides)       // update gen edges regardless of span or side
                    {
                        UpdateGeneratedEdges(face, caw);
                    }
                }

                copeParamUID = copeParameters.UID;
            }

            return copeParamUID;
        }

        /// <summary>
        /// Must be an exact match in pattern & cope side for these too return true.
        /// Does not imply parameter variations.
        /// </summary>
        /// <param name="copeSide"></param>
        /// <param name="patternID"></param>
        /// <returns></returns>
        public bool ImplementsPattern(CopeSide copeSide, string patternID)
        {
            return GetParametersImplementingPattern(copeSide, patternID) != null;
        }

        /// <summary>
        /// Returns the first parameter set on the side whose pattern ID matches exactly, or null.
        /// </summary>
        public CopeParameters GetParametersImplementingPattern(CopeSide copeSide, string patternID)
        {
            CopeParameters parameters = null;

            foreach (CopeParameters checkParams in mSideParameters[copeSide].CopeParameters)
            {
                if (checkParams.Pattern.ID == patternID)
                {
                    parameters = checkParams;
                    break;
                }
            }

            return parameters;
        }

        /// <summary>
        /// The Right profile side gives (PieceLength, 0), and the Bot profile side gives (0,
        /// profile height). Left and Top give zero, as does a missing piece view. For example,
        /// TopFlange with CopeSide.Top maps to ProfileSide.Bot, so the origin sits on that face's
        /// bottom edge.
        /// </summary>
        public Vector2 SideOrigin(CopeSide copeSide, FaceType face)
        {
            ProfileSide profileSide = CopeSideToProfileSide(face, copeSide);
            Vector2 translation = new Vector2(0.0, 0.0);

            if (mPieceView != null)
            {
                if (profileSide == ProfileSide.Right)
                {
                    translation = new Vector2(mPieceView.PieceLength, 0.0);
                }
                else if (profileSide == ProfileSide.Bot)
                {
                    Vector2 profileSize = mPieceView.GetProfileView(face).ProfileSize;
                    translation = new Vector2(0.0, profileSize.Y);
                }
            }

            return translation;
        }

        public double FaceOrigin(CopeSide copeSide, FaceType faceType)
        {
            // FaceOrigins throws for a missing side, so the 0.0 fallback applies only to a null
            // dictionary. A face missing from the dictionary makes the indexer throw.
            var faceOrigins = this.FaceOrigins(copeSide);

            if (faceOrigins != null)
                return faceOrigins[faceType];
            return 0.0;
        }

        public bool SetFaceOrigin(FaceType faceType, CopeSide copeSide, double origin)
        {
            bool success = false;

            Dictionary<FaceType, double> faceOrigins = this.FaceOrigins(copeSide);
            if (faceOrigins != null)
            {
                faceOrigins[faceType] = origin;

                success = true;
            }

            return success;
        }

        /// <summary>
        /// The selection changes only when the UID exists on the given side; the face and span are
        /// not checked. On failure the previous selection stays.
        /// </summary>
        public bool SetSelection(CopeSide copeSide, FaceType faceType, CopeSpan span, int copeParamsUID)
        {
            bool success = false;

            if (mSideParameters.ContainsKey(copeSide))
            {
                foreach (CopeParameters param in mSideParameters[copeSide].CopeParameters)
                {
                    if (param.UID == copeParamsUID)
                    {
                        success = true;
                        break;
                    }
                }
            }

            if (success)
            {
                mSelectedSide = copeSide;
                mSelectedFace = faceType;
                mSelectedSpan = span;
                mSelectedUID = copeParamsUID;
            }

            return success;
        }

        public void ClearSelection()
        {
            mSelectedSide = CopeSide.Unknown;
            mSelectedFace = FaceType.Unknown;
            mSelectedSpan = CopeSpan.Unknown;
            mSelectedUID = -1;
        }

        // Includes span, face, and copeside
        public bool IsExactSelectedFace(CopeSide copeSide, FaceType faceType, CopeSpan span, int copeParamsUID)
        {
            return (mSelectedSide == copeSide && mSelectedFace == faceType && mSelectedSpan == span && mSelectedUID == copeParamsUID);
        }

        // Only copeparams, ignoring face info
        public bool IsPartOfSelectedPattern(int copeParamsUID)
        {
            return mSelectedUID == copeParamsUID;
        }

        /// <summary>
        /// Returns the first parameter set on the side that covers the face and whose pattern's
        /// span for that face equals span, or null.
        /// </summary>
        public ProfileParameters GetParametersForFace(CopeSide copeSide, FaceType faceType, CopeSpan span)
        {
            ProfileParameters ret = null;

            if (mSideParameters.ContainsKey(copeSide))
            {
                List<CopeParameters> copeParametersList = mSideParameters[copeSide].CopeParameters;
                if (copeParametersList != null)
                {
                    foreach (CopeParameters param in copeParametersList)
                    {
                        if (param.ProfileParameters.ContainsKey(faceType) && param.Pattern.ProfilePattern(faceType).Span == span)
                        {
                            ret = param.ProfileParameters[faceType];
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Searches all four sides for the UID and returns null when no side has it.
        /// </summary>
        public CopeParameters GetParametersWithUID(int uid)
        {
            CopeParameters ret = null;

            foreach (SideParameters params0 in mSideParameters.Values)
            {
                foreach (CopeParameters param in params0.CopeParameters)
                {
                    if (param.UID == uid)
                    {
                        ret = param;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, or null when the side has none for
        /// this face.
        /// </summary>
        public List<Edge2D> EdgesForFace(FaceType faceType, CopeSide copeSide)
        {
            Dictionary<FaceType, List<Edge2D>> edgeMap = mSideParameters[copeSide].GeneratedStitchedEdges;

            if (edgeMap != null && edgeMap.ContainsKey(faceType))
                return edgeMap[faceType];

            return null;
        }

        /// <summary>
        /// For each face with a profile view, clones the profile edges that this side's cope
        /// replaces. A range that cannot be found marks the cope uneditable unless that is
        /// expected, and the face is skipped. Edges on reversed sides are flipped to match the
        /// winding of the cope edges.
        /// </summary>
        internal Dictionary<FaceType, List<Edge2D>> ExtractCopeEdgesAndValidateEditable(CopeSide copeSide)
        {
            Dictionary<FaceType, List<Edge2D>> profileEdgeCopyMap = new Dictionary<FaceType, List<Edge2D>>();
            
            foreach (FaceType faceType in new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear })
            {
                if (mPieceView.GetProfileView(faceType) != null)
                {
                    int edgeStart, edgeStop;
                    Loop2D loopStart, loopStop;

                    FindCopeEndsInProfile(copeSide, faceType, out loopStart, out edgeStart, out loopStop, out edgeStop);
                    List<Edge2D> profileEdgeCopy = new List<Edge2D>();

                    if (edgeStart == -1 || edgeStop == -1)
                    {
                        // Check that we know this is ok to be false
                        // cuts through center of circle section only have 1 edge in flange profile
                        bool expectedMissing = ((faceType == FaceType.TopFlange || faceType == FaceType.BotFlange) && !mPieceView.HasFlanges());

                        // Top and Bot copes whose ends fall on different loops are expected to
                        // have no range.
                        if (copeSide == CopeSide.Top || copeSide == CopeSide.Bot)
                        {
                            if (loopStart != loopStop)
                            {
                                expectedMissing = true;
                            }
                        }

                        if (!expectedMissing)
                        {
                            mEditable = false;
                        }
                        continue;
                    }
                    else if (loopStart != loopStop)
                    {
                        throw new Exception("ExtractCopeEdgesAndValidateEditable: Profile loops for start & end are not same!");
                    }

                    Loop2D profileLoop = loopStart;
                    // The range is inclusive at both ends, and a start after the stop wraps past
                    // the end of the loop. For example, with 10 edges, start 8 and stop 1, edges
                    // 8, 9, 0 and 1 are copied.
                    if (edgeStart <= edgeStop)
                    {
                        for (int i = edgeStart; i <= edgeStop; ++i)
                        {
                            profileEdgeCopy.Add(profileLoop.Edges[i].Clone());
                        }
                    }
                    else
                    {
                        for (int i = edgeStart; i < profileLoop.Edges.Count; ++i)
                        {
                            profileEdgeCopy.Add(profileLoop.Edges[i].Clone());
                        }
                        for (int i = 0; i <= edgeStop; ++i)
                        {
                            profileEdgeCopy.Add(profileLoop.Edges[i].Clone());
                        }
                    }

                    // only needed for convex hull computation
                    if (CopeEdgesReversed(faceType, copeSide))
                    {
                        foreach (Edge2D edge in profileEdgeCopy)
                        {
                            edge.Reverse();
                        }
                        profileEdgeCopy.Reverse();
                    }

                    profileEdgeCopyMap.Add(faceType, profileEdgeCopy);
                }
            }

            return profileEdgeCopyMap;
        }

        /// <summary>
        /// Finds the inclusive range of loop edge indices that a side's cope replaces. Both indices
        /// are -1 unless found, and the method returns true only when both are found.
        /// </summary>
        public bool FindCopeEndsInProfile(CopeSide copeSide, FaceType faceType, out Loop2D firstLoop, out int first, out Loop2D lastLoop, out int last)
        {
            first = last = -1;
            firstLoop = lastLoop = null;

            ProfileView profileView = this.PieceView.GetProfileView(faceType);
            ProfileSide profileSide = CopeSideToProfileSide(faceType, copeSide);
            if (profileView != null)
            {
                // Top and Bot ranges are derived by recursion from the Left and Right ranges and
                // cover the edges between them.
                if ((copeSide == CopeSide.Top || copeSide == CopeSide.Bot))      // quick indexing for top and bot profiles
                {
                    int leftStart, leftEnd, rightStart, rightEnd;
                    Loop2D leftStartLoop, leftEndLoop, rightStartLoop, rightEndLoop;

                    this.FindCopeEndsInProfile(CopeSide.Left, faceType, out leftStartLoop, out leftStart, out leftEndLoop, out leftEnd);
                    this.FindCopeEndsInProfile(CopeSide.Right, faceType, out rightStartLoop, out rightStart, out rightEndLoop, out rightEnd);

                    if (leftStart != -1 && rightStart != -1 && leftEnd != -1 && rightEnd != -1)
                    {
                        // To gather the edges *in between* the left and the right (forexample)
                        // we would start at the End + 1 
                        // and conclude at Start - 1
                        // To make this 'natural' we have the invariant that the start and end indices
                        // are always index values where we include them, thus we are left to subtract values by 1
                        if (profileSide == ProfileSide.Top)
                        {
                            firstLoop = rightEndLoop;
                            first = firstLoop.AddToEdgeIndex(rightEnd, 1);
                            lastLoop = leftStartLoop;
                            last = lastLoop.AddToEdgeIndex(leftStart, -1);
                        }
                        else
                        {
                            firstLoop = leftEndLoop;
                            first = firstLoop.AddToEdgeIndex(leftEnd, 1);
                            lastLoop = rightStartLoop;
                            last = lastLoop.AddToEdgeIndex(rightStart, -1);
                        }

                        // If the top and bot cope are on different loops iterating between them would yield over the whole profile
                        // Currently cut length setting from parameters only supports this use case
                        if (firstLoop != lastLoop)
                        {
                            first = last = -1;
                        }
                    }
                }
                else            // left and right are specifying a valid edge range by themselves
                {
                    // Left and Right ranges come from the profile view and must lie on one loop.
                    profileView.FindCopeFirstEdgeIndex(profileSide, out firstLoop, out first);
                    profileView.FindCopeLastEdgeIndex(profileSide, out lastLoop, out last);

                    if (firstLoop != lastLoop)
                    {
                        first = last = -1;
                    }
                    
                    // if cut off by haunch, return the haunch edges
                    if (mHaunch[faceType].mAppliedToProfile)
                    {
                        // With a haunch applied and its apex at the top, the left range starts at
                        // the stored index and the right range ends one before it. Otherwise the
                        // left range ends at the stored index and the right range starts one after
                        // it.
                        if (mHaunch[faceType].mApexAtFaceTop)
                        {
                            if (profileSide == ProfileSide.Left)
                                first = mHaunch[faceType].mStartIndexOfLeftEdges;
                            else if (profileSide == ProfileSide.Right)
                            {
                                int leftEdgesEnd = mHaunch[faceType].mStartIndexOfLeftEdges;
                                Loop2D loop = profileView.GetExternalProfileLoop(ProfileSide.Left);
                                last = loop.AddToEdgeIndex(leftEdgesEnd, -1);
                            }
                        }
                        else
                        {
                            if (profileSide == ProfileSide.Left)
                                last = mHaunch[faceType].mStartIndexOfLeftEdges;
                            else if (profileSide == ProfileSide.Right)
                            {
                                int leftEdgesStart = mHaunch[faceType].mStartIndexOfLeftEdges;
                                Loop2D loop = profileView.GetExternalProfileLoop(ProfileSide.Left);
                                first = loop.AddToEdgeIndex(leftEdgesStart, 1);
                            }
                        }
                    }
                    else
                    {
                        // A face cut off with a stashed solid is searched by swapping that solid
                        // in temporarily. The current solid is put back afterwards so the view is
                        // left unchanged.
                        if (this.IsCutOffByHaunch(faceType) &&
                            mCutOffFaceGeometry.ContainsKey(faceType) && mCutOffFaceGeometry[faceType].mActive &&
                            mCutOffFaceGeometry[faceType].mSolid != null)
                        {
                            Solid2D currSolid = profileView.SolidGeometry;
                            profileView.SolidGeometry = mCutOffFaceGeometry[faceType].mSolid;

                            profileView.FindCopeFirstEdgeIndex(profileSide, out firstLoop, out first);
                            profileView.FindCopeLastEdgeIndex(profileSide, out lastLoop, out last);

                            profileView.SolidGeometry = currSolid;
                        }
                    }
                }
            }

            return (first != -1 && last != -1);
        }

        /// <summary>
        /// Clears detection and the cut-off list only. The applied flag and stored index stay so
        /// ApplyToProfileView can undo the applied haunch.
        /// </summary>
        public void ClearDetectedHaunch(FaceType editedFace)
        {
            mHaunch[editedFace].mDetected = false;
            mHaunch[editedFace].mFacesCutOff.Clear();
        }

        /// <summary>
        /// Records the haunch on the face. For non-circular sections, each internal plate whose Y
        /// range reaches the apex side of the intersection has both of its faces flagged as cut
        /// off. For example, with the apex at the top and an intersection Y of 120, a plate with
        /// yMin 100 is cut off and one with yMin 150 is not.
        /// </summary>
        public void OnDetectedHaunch(FaceType editedFace, Vector2 intersectionPoint, bool apexAtTop)
        {
            mHaunch[editedFace].mDetected = true;
            mHaunch[editedFace].mIntersectPos = mHaunch[editedFace].mIntersectPos = intersectionPoint;
            mHaunch[editedFace].mApexAtFaceTop = apexAtTop;

            if (this.PieceView.ShapeType != ShapeType.CircularHollowSection && this.PieceView.ShapeType != ShapeType.CircularSection)
            {
                ProfileView profileView = mPieceView.GetProfileView(editedFace);

                foreach (InternalPlateDef plate in this.PieceView.GetProfileView(editedFace).InternalPlates)
                {
                    double yMin, yMax;

                    if (profileView.GetInternalPlateYPositions(ProfileView.InternalFaceTypeToFaceType(plate.FaceTypes.First), out yMin, out yMax))
                    {
                        if (mHaunch[editedFace].mApexAtFaceTop ? yMin <= mHaunch[editedFace].mIntersectPos.Y : yMax >= mHaunch[editedFace].mIntersectPos.Y)
                        {
                            FaceType faceType = ProfileView.InternalFaceTypeToFaceType(plate.FaceTypes.First);
                            if (!mHaunch[editedFace].mFacesCutOff.Contains(faceType))
                                mHaunch[editedFace].mFacesCutOff.Add(faceType);

                            faceType = ProfileView.InternalFaceTypeToFaceType(plate.FaceTypes.Second);
                            if (!mHaunch[editedFace].mFacesCutOff.Contains(faceType))
                                mHaunch[editedFace].mFacesCutOff.Add(faceType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splices each side's generated edges into the profile loops of every face. A cut-off face
        /// stashes its solid and loses its loops. Any other face gets its stash restored; then each
        /// side, in AllSidesLeftRightLast order, has its cope range removed and its edges inserted.
        /// Haunch changes are applied on Left and Right.
        /// </summary>
        public void ApplyToProfileView()
        {
            foreach (FaceType faceType in new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear })
            {
                ProfileView profileView = this.PieceView.GetProfileView(faceType);
                if (profileView != null)
                {
                    if (IsCutOffByHaunch(faceType))
                    {
                        // Only a solid with geometry is stashed, so a repeat call does not
                        // overwrite the stash with the emptied solid.
                        if (profileView.SolidGeometry.HasAnyGeometry())
                        {
                            mCutOffFaceGeometry[faceType].mSolid = profileView.SolidGeometry.Clone();
                            mCutOffFaceGeometry[faceType].mActive = true;
                            profileView.RemoveAllProfileLoops();
                        }
                    }
                    else
                    {
                        // Captured before mActive is cleared. When the solid was just restored,
                        // the indices found below already refer to the restored loops and are not
                        // gathered again until the first insertion.
                        bool regenerateProfile = mCutOffFaceGeometry[faceType].mActive;
                        if (mCutOffFaceGeometry[faceType].mActive)
                        {
                            profileView.SolidGeometry = mCutOffFaceGeometry[faceType].mSolid;
                            mCutOffFaceGeometry[faceType].mActive = false;
                        }

                        // Find cut start/end edges
                        Dictionary<CopeSide, int> cutStartEdgeIdxMap = new Dictionary<CopeSide, int>();
                        Dictionary<CopeSide, int> cutStopEdgeIdxMap = new Dictionary<CopeSide, int>();
                        Dictionary<CopeSide, Loop2D> profileLoopMap = new Dictionary<CopeSide, Loop2D>();
                        foreach (CopeSide copeSide in Cope.AllSides)
                        {
                            int edgeStart;
                            int edgeStop;
                            Loop2D loopStart;
                            Loop2D loopStop;

                            FindCopeEndsInProfile(copeSide, faceType, out loopStart, out edgeStart, out loopStop, out edgeStop);
                            // A range whose ends lie on different loops is given a null loop.
                            profileLoopMap.Add(copeSide, (loopStart == loopStop) ? (loopStart) : (null));
                            cutStartEdgeIdxMap.Add(copeSide, edgeStart);
                            cutStopEdgeIdxMap.Add(copeSide, edgeStop);
                        }

                        // Do Top/Bot after Left/Right since haunches can affect this
                        foreach (CopeSide copeSide in Cope.AllSidesLeftRightLast)
                        {
                            ProfileSide profileSide = CopeSideToProfileSide(faceType, copeSide);

                            List<Edge2D> profileEdges = CloneEdgesForProfileInsertion(faceType, copeSide);

                            if (profileEdges != null)
                            {
                                // Each insertion shifts loop indices, so the ranges of all sides
                                // are found again before every insertion. The exception is the
                                // first insertion after a restore, which uses the ranges found
                                // above.
                                if (!regenerateProfile)
                                {
                                    foreach (CopeSide copeSide2 in Cope.AllSides)
                                    {
                                        int edgeStart;
                                        int edgeStop;
                                        Loop2D loopStart;
                                        Loop2D loopStop;

                                        FindCopeEndsInProfile(copeSide2, faceType, out loopStart, out edgeStart, out loopStop, out edgeStop);
                                        profileLoopMap[copeSide2] = (loopStart == loopStop) ? (loopStart) : (null);
                                        cutStartEdgeIdxMap[copeSide2] = edgeStart;
                                        cutStopEdgeIdxMap[copeSide2] = edgeStop;
                                    }
                                }

                                Loop2D profileLoop = profileLoopMap[copeSide];
                                int cutStartEdgeIdx = cutStartEdgeIdxMap[copeSide];
                                int cutStopEdgeIdx = cutStopEdgeIdxMap[copeSide];

                                if (Cope.LeftRightSides.Contains(copeSide))
                                {
                                    // With a detected haunch, the first cope edge is moved to the
                                    // intersection point, at its start when the apex is at the top
                                    // and at its end otherwise.
                                    if (this.Haunch[faceType].mDetected)
                                    {
                                        if (this.Haunch[faceType].mApexAtFaceTop)
                                            profileEdges[0].StartVertex.Position = this.Haunch[faceType].mIntersectPos;
                                        else
                                            profileEdges[0].EndVertex.Position = this.Haunch[faceType].mIntersectPos;

                                        if (!this.Haunch[faceType].mAppliedToProfile)
                                        {
                                            // On first application, the edges between the two
                                            // copes across the haunch are deleted. With the apex
                                            // at the top they run from one past the right start to
                                            // one before the left start. Otherwise they run from
                                            // one past the left stop to one before the right stop.
                                            // This side's range is remapped, its start is stored
                                            // and the haunch is marked applied.
                                            int delIdx0 = this.Haunch[faceType].mApexAtFaceTop ? 
                                                profileLoop.AddToEdgeIndex(cutStartEdgeIdxMap[CopeSide.Right], 1)
                                                : profileLoop.AddToEdgeIndex(cutStopEdgeIdxMap[CopeSide.Left], 1);
                                            int delIdx1 = this.Haunch[faceType].mApexAtFaceTop ?
                                                profileLoop.AddToEdgeIndex(cutStartEdgeIdxMap[CopeSide.Left], -1) :
                                                profileLoop.AddToEdgeIndex(cutStopEdgeIdxMap[CopeSide.Right], -1);

                                            // Track indices before deletion
                                            cutStartEdgeIdx =
                                                IndexAfterRemovingEdgesFromLoop(profileLoop, cutStartEdgeIdx, delIdx0, delIdx1);

                                            cutStopEdgeIdx =
                                                IndexAfterRemovingEdgesFromLoop(profileLoop, cutStopEdgeIdx, delIdx0, delIdx1);

                                            RemoveEdgesFromLoop(profileLoop, delIdx0, delIdx1);

                                            this.Haunch[faceType].mStartIndexOfLeftEdges = cutStartEdgeIdx;
                                            this.Haunch[faceType].mAppliedToProfile = true;
                                        }
                                    }
                                    else if (this.Haunch[faceType].mAppliedToProfile)
                                    {
                                        if (this.Haunch[faceType].mApexAtFaceTop)
                                        {
                                            // The haunch is gone but still applied, so a one-unit
                                            // edge along X is added to re-join the restored side.
                                            // The offset points toward the piece centre: for Left,
                                            // +X in the first half of the piece. For example, with
                                            // length 1000, Left and an apex-top position (200,
                                            // 50), the edge runs from (201, 50) to (200, 50).
                                            Vector2 lastPos = profileEdges[0].StartVertex.Position;
                                            Vector2 rightPos = lastPos;
                                            Vector2 leftPos = lastPos;
                                            if (lastPos.X < mPieceView.PieceLength * 0.5)
                                            {
                                                rightPos = lastPos + ((copeSide == CopeSide.Left) ? (Vector2.XAxis) : (-Vector2.XAxis));
                                            }
                                            else
                                            {
                                                leftPos = lastPos + ((copeSide == CopeSide.Left) ? (-Vector2.XAxis) : (Vector2.XAxis));
                                            }
                                            Edge2D compensationEdge = new Edge2D(new Vertex2D(rightPos), new Vertex2D(leftPos), new Bevel2D(), new Bevel2D());
                                            profileEdges.Insert(0, compensationEdge);
                                        }
                                        else
                                        {
                                            Vector2 lastPos = profileEdges[0].EndVertex.Position;
                                            Vector2 rightPos = lastPos;
                                            Vector2 leftPos = lastPos;
                                            if (lastPos.X < mPieceView.PieceLength * 0.5)
                                            {
                                                rightPos = lastPos + ((copeSide == CopeSide.Left) ? (Vector2.XAxis) : (-Vector2.XAxis));
                                            }
                                            else
                                            {
                                                leftPos = lastPos + ((copeSide == CopeSide.Left) ? (-Vector2.XAxis) : (Vector2.XAxis));
                                            }
                                            Edge2D compensationEdge = new Edge2D(new Vertex2D(leftPos), new Vertex2D(rightPos), new Bevel2D(), new Bevel2D());
                                            profileEdges.Add(compensationEdge);
                                        }

                                        // The range collapses to the stored index, so insertion
                                        // replaces only that edge, and the haunch is marked
                                        // unapplied.
                                        cutStartEdgeIdx = cutStopEdgeIdx = Haunch[faceType].mStartIndexOfLeftEdges;
                                        this.Haunch[faceType].mAppliedToProfile = false;
                                    }
                                }
                                else if (Cope.TopBotSides.Contains(copeSide))
                                {
                                    if ((this.Haunch[faceType].mDetected || this.Haunch[faceType].mAppliedToProfile))
                                    {
                                        // A Top or Bot side on the haunch apex side of the face
                                        // skips insertion entirely.
                                        if ((this.Haunch[faceType].mApexAtFaceTop && profileSide == ProfileSide.Top) ||
                                            (!this.Haunch[faceType].mApexAtFaceTop && profileSide == ProfileSide.Bot))
                                        {
                                            // WriteAllEdgesOnCutOffFace
                                            cutStartEdgeIdx = cutStopEdgeIdx = -1;
                                        }
                                    }
                                }

                                if (cutStartEdgeIdx != -1 && cutStopEdgeIdx != -1)
                                {
                                    if (Cope.CopeEdgesReversed(faceType, copeSide) && profileEdges != null)
                                    {
                                        foreach (Edge2D edge in profileEdges)
                                        {
                                            edge.Reverse();
                                        }

                                        profileEdges.Reverse();
                                    }

                                    // Removal returns the insertion point: the start index for a
                                    // plain range and 0 for a wrapped one.
                                    int insertionStart = RemoveEdgesFromLoop(profileLoop, cutStartEdgeIdx, cutStopEdgeIdx);

                                    profileLoop.Edges.InsertRange(insertionStart, profileEdges);
                                    // Later sides must find their ranges again because this
                                    // insertion shifted the indices.
                                    regenerateProfile = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clones each stored edge so the profile loop does not share edge objects with the stored
        /// lists. Returns null when nothing is stored.
        /// </summary>
        private List<Edge2D> CloneEdgesForProfileInsertion(FaceType faceType, CopeSide copeSide)
        {
            List<Edge2D> profileEdgeClones = EdgesForFace(faceType, copeSide);

            List<Edge2D> profileEdges = null;
            if (profileEdgeClones != null)
            {
                profileEdges = new List<Edge2D>();
                foreach (Edge2D edge in profileEdgeClones)
                {
                    profileEdges.Add(edge.Clone());
                }
            }

            return profileEdges;
        }

        /// <summary>
        /// True when the haunch record of any of the four faces lists this face.
        /// </summary>
        public bool IsCutOffByHaunch(FaceType faceType)
        {
            bool cutOff = false;
            foreach (FaceType parentFace in new FaceType[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear })
            {
                if (this.Haunch[parentFace].mFacesCutOff.Contains(faceType))
                {
                    cutOff = true;
                    break;
                }
            }

            return cutOff;
        }

        /// <summary>
        /// Maps an index to its position after RemoveEdgesFromLoop deletes startIndex to endIndex
        /// inclusive. In a wrapped range, an index inside the deleted part maps to the last edge of
        /// the shortened loop. Any other index moves down by the number removed from the front. For
        /// example, 10 edges with start 8 and end 1 remove 4, so index 5 maps to 3 and index 9 maps
        /// to 5.
        /// </summary>
        static int IndexAfterRemovingEdgesFromLoop(Loop2D profileLoop, int index, int startIndex, int endIndex)
        {
            int ret;
            if (endIndex < startIndex)
            {
                // delete begins at eof to eol & sof to endIndex (inclusive so add 1)
                int eofToeol = profileLoop.Edges.Count - startIndex;
                int tempSof = endIndex + 1;
                int sofToeol = tempSof + eofToeol;
                int sofToDeleteStart = profileLoop.Edges.Count - sofToeol;

                if (index <= endIndex || index >= startIndex)
                {
                    ret = sofToDeleteStart - 1;
                }
                else
                {
                    ret = index - tempSof;
                }
            }
            else
            {
                // Plain range example: with 10 edges, start 3 and end 5, index 7 maps to 4, index
                // 4 maps to 2 and index 1 stays 1. A removed index maps to the edge before the
                // range, or to the last edge when the range starts at 0.
                int numRemoved = (endIndex - startIndex) + 1;
                int endOfRemoved = profileLoop.Edges.Count - numRemoved;

                if (index > endIndex)
                {
                    ret = index - numRemoved;
                }
                else if (index >= startIndex)
                {
                    if (startIndex == 0)
                    {
                        ret = endOfRemoved - 1;
                    }
                    else
                    {
                        ret = startIndex - 1;
                    }
                }
                else
                {
                    ret = index;
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes an inclusive range and returns where replacement edges go. A wrapped range
        /// removes the tail first and then the head, returning 0. For example, 10 edges with start
        /// 8 and end 1 leave old edges 2 to 7, and new edges inserted at 0 sit before old edge 2.
        /// </summary>
        static int RemoveEdgesFromLoop(Loop2D profileLoop, int startIndex, int endIndex)
        {
            int insertionStart;
            if (endIndex >= startIndex)
            {
                int numRemoved = endIndex - startIndex + 1;

                profileLoop.Edges.RemoveRange(startIndex, numRemoved);
                insertionStart = startIndex;
            }
            else 
            {
                int numRemovedInProfileEnd = profileLoop.Edges.Count - startIndex;

                profileLoop.Edges.RemoveRange(startIndex, numRemovedInProfileEnd);
                profileLoop.Edges.RemoveRange(0, endIndex + 1);

                insertionStart = 0;
            }

            return insertionStart;
        }
    }
}
