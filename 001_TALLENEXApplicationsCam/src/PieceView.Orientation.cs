/*
 * Changes a piece's orientation and answers per-shape questions about its faces. The rotate and
 * mirror methods move every hole, scribe and split into the new frame, using the ProfileSize of
 * the profile view each item sat on before the move. They then flip each profile view's solid
 * geometry, swap face types and origin markers where a face changes, and finally refresh the
 * layout and rebuild the copes. The lookup tables convert face, tool and shape enums between the
 * two libraries, and the switch methods use them to give flip, sharing and internal-plate rules
 * for each section shape. Small data types for draw sections, measurements, internal plate sizes
 * and debug drawing sit at the end.
 */
using TALLENEX.DSTV;
using static TALLENEX.DSTV.DstvUtility;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.StruCad;
using TALLENEX.StruCam;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Properties;
using TALLENEX.Applications.Cam.Geometry;
using System.Xml.Linq;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        /// <summary>
        /// Maps five FaceType values to the matching StruCam Face; indexing it with any FaceType
        /// not listed throws KeyNotFoundException, as happens in FaceHasInternalPlates.
        /// </summary>
        public static readonly Dictionary<FaceType, Face> FaceTypeToStruCamFace = new Dictionary<FaceType, Face>()
        {
            {FaceType.Unknown,      Face.Unknown},
            {FaceType.WebFront,     Face.WebFront},
            {FaceType.BotFlange,    Face.BotFlange},
            {FaceType.TopFlange,    Face.TopFlange},
            {FaceType.WebRear,      Face.WebRear},
        };

        /// <summary>
        /// Inverse of FaceTypeToStruCamFace over the same five pairs, so a round trip through both
        /// tables returns the starting value.
        /// </summary>
        public static readonly Dictionary<Face, FaceType> StruCamFaceToFaceType = new Dictionary<Face, FaceType>()
        {
            {Face.Unknown,          FaceType.Unknown},
            {Face.WebFront,         FaceType.WebFront},
            {Face.BotFlange,        FaceType.BotFlange},
            {Face.TopFlange,        FaceType.TopFlange},
            {Face.WebRear,          FaceType.WebRear},
        };

        /// <summary>
        /// Two tool types, Pierce and Unknown, both map to HoleType.Unknown, so this table cannot
        /// be inverted to recover the tool type.
        /// </summary>
        private static readonly Dictionary<ToolType, HoleType> HoleTypeMap = new Dictionary<ToolType, HoleType>()
        {
            { ToolType.CounterSunk,      HoleType.CounterSunk },
            { ToolType.LeftThreaded,     HoleType.LeftThreaded },
            { ToolType.Pierce,           HoleType.Unknown },
            { ToolType.PopMark,          HoleType.PopMark },
            { ToolType.RightThreaded,    HoleType.RightThreaded },
            { ToolType.Regular,          HoleType.Regular },
            { ToolType.Square,           HoleType.Square },
            { ToolType.SquareSlot,       HoleType.SquareSlot },
            { ToolType.Unknown,          HoleType.Unknown },
            { ToolType.BlindHole,        HoleType.BlindHole }
        };

        /// <summary>
        /// Several shape types collapse onto one DSTV shape: all I-sections become HFroll, both
        /// channel types become UFroll, and both hollow rectangles become Box. Unknown and
        /// FlatSection both become Plate, and TeeSection becomes UshapeInverted.
        /// FaceHasInternalPlates indexes this table, so a shape type missing here would throw
        /// there.
        /// </summary>
        public static readonly Dictionary<ShapeType, DSTV.DstvUtility.Shape> StruCamShapeTypeToDSTVShapeType = new Dictionary<ShapeType, DSTV.DstvUtility.Shape>()
        {
            { ShapeType.Unknown,                    DstvUtility.Shape.Plate },
            { ShapeType.UniversalBeam,              DstvUtility.Shape.HFroll },
            { ShapeType.UniversalColumn,            DstvUtility.Shape.HFroll },
            { ShapeType.RolledSteelJoists,          DstvUtility.Shape.HFroll },
            { ShapeType.AsymmetricBeamSection,      DstvUtility.Shape.HFroll },
            { ShapeType.RolledSteelChannels,        DstvUtility.Shape.UFroll },
            { ShapeType.ParallelFlangeChannels,     DstvUtility.Shape.UFroll },
            { ShapeType.RightSquareAngle,           DstvUtility.Shape.Lshape },
            { ShapeType.CircularHollowSection,      DstvUtility.Shape.Pshape },
            { ShapeType.CircularSection,            DstvUtility.Shape.Rshape },
            { ShapeType.SquareHollowSection,        DstvUtility.Shape.Box },
            { ShapeType.RectangularHollowSection,   DstvUtility.Shape.Box },
            { ShapeType.TeeSection,                 DstvUtility.Shape.UshapeInverted },
            { ShapeType.FlatSection,                DstvUtility.Shape.Plate},
        };

        /// <summary>
        /// Static and mutable, so every PieceView instance shares this one per-face list of debug
        /// primitives.
        /// </summary>
        public static Dictionary<Face, List<PieceViewDebugRenderPrimitive>> ms_ConstructDebugRenderPrimitives = new Dictionary<Face, List<PieceViewDebugRenderPrimitive>>();

        #region Methods

        /// <summary>
        /// Rotate the piece 90 degrees along its length, in the plane of the flanges.
        /// </summary>
        internal void RotateInFlangePlane()
        {
            // The profile view is fetched before the hole's face is reassigned, so the mirror
            // below uses the size of the face the hole started on.
            foreach (HoleView hole in mHoles)
            {
                var profileView = GetProfileView(hole.Face);

                // Holes on the web move to the shared web face.
                if (hole.Face == FaceType.WebFront || hole.Face == FaceType.WebRear)
                {
                    hole.Face = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                }

                // The position of holes mirrored in x and y (relative to profile origin)
                hole.Position = profileView.ProfileSize - hole.Position;
                // Adding pi turns the slot direction by 180 degrees, which matches the point
                // reflection of its position.
                hole.SlotAngleRadians += Math.PI;
            }

            foreach (Scribe scribe in mScribes)
            {
                var profileView = GetProfileView(scribe.Face);

                // Only the scribes on the web will need adjustment here
                if (scribe.Face == FaceType.WebFront || scribe.Face == FaceType.WebRear)
                {
                    scribe.Face = FaceTypeFunctions.GetSharedFaceType(scribe.Face);
                }

                if (scribe.Text != null)
                {
                    scribe.Text.Position = profileView.ProfileSize - scribe.Text.Position;
                    // The text angle is held in degrees, so 180 is added here, while the hole slot
                    // above uses radians.
                    scribe.Text.Angle += 180;
                }

                foreach (ScribePart sp in scribe.Parts)
                {
                    // Flipping the contour about both face axes equals a 180 degree turn, the same
                    // transform that is applied to positions.
                    sp.Contour.FlipInFaceXAxis(false);
                    sp.Contour.FlipInFaceYAxis(false);
                }
            }

            foreach (Split split in Splits)
            {
                var profileView = GetProfileView(split.Face);

                // If the split is on the web, move it to the shared web face.
                if (split.Face == FaceType.WebFront || split.Face == FaceType.WebRear)
                {
                    split.Face = FaceTypeFunctions.GetSharedFaceType(split.Face);
                }

                for (int i = 0; i < split.Points.Count; ++i)
                {
                    split.Points[i].Position = profileView.ProfileSize - split.Points[i].Position;
                }
            }

            // Markers are captured before any face type changes, because the next loop reassigns
            // face types and would otherwise read values it has already overwritten. Add throws if
            // two views share a face type.
            var originMarkerPositions = new Dictionary<FaceType, PointF>();

            foreach (var profileView in mProfileViews)
            {
                originMarkerPositions.Add(profileView.FaceType, profileView.OriginMarker);
            }

            foreach (var profileView in mProfileViews)
            {
                profileView.FlipSolidGeometryXY();
                if (profileView.FaceType == FaceType.WebFront || profileView.FaceType == FaceType.WebRear)
                {
                    profileView.FaceType = FaceTypeFunctions.GetSharedFaceType(profileView.FaceType);
                    // The lookup uses the face type just assigned, so each web view takes the old
                    // marker of the face it became; for example, WebFront takes WebRear's marker.
                    // A view for that face must exist, or the indexer throws.
                    profileView.OriginMarker = originMarkerPositions[profileView.FaceType];
                }
            }

            // The layout is refreshed first and the copes are re-detected afterwards, so cope
            // detection runs on the flipped geometry.
            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>
        /// Rotate the piece 90 degrees along its length, in the plane of the web.
        /// </summary>
        internal void RotateInWebPlane()
        {
            foreach (HoleView hole in mHoles)
            {
                // As in RotateInFlangePlane, the size comes from the hole's original face, which
                // is read before a flange hole is reassigned.
                var profileView = GetProfileView(hole.Face);

                // Only the holes on flange will need adjustment here
                if (hole.Face == FaceType.BotFlange || hole.Face == FaceType.TopFlange)
                {
                    hole.Face = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                }

                // The position of holes mirrored in x and y (relative to profile origin)
                hole.Position = profileView.ProfileSize - hole.Position;
                hole.SlotAngleRadians += Math.PI;
            }

            foreach (Scribe scribe in mScribes)
            {
                var profileView = GetProfileView(scribe.Face);

                // Only the scribes on the fange will need adjustment.
                if (scribe.Face == FaceType.BotFlange || scribe.Face == FaceType.TopFlange)
                {
                    scribe.Face = FaceTypeFunctions.GetSharedFaceType(scribe.Face);
                }

                if (scribe.Text != null)
                {
                    scribe.Text.Position = profileView.ProfileSize - scribe.Text.Position;
                    scribe.Text.Angle += 180;
                }

                foreach (ScribePart sp in scribe.Parts)
                {
                    sp.Contour.FlipInFaceXAxis(false);
                    sp.Contour.FlipInFaceYAxis(false);
                }
            }

            foreach (Split split in Splits)
            {
                var profileView = GetProfileView(split.Face);

                // If the split is on a flange, move it to the shared flange.
                if (split.Face == FaceType.BotFlange || split.Face == FaceType.TopFlange)
                {
                    split.Face = FaceTypeFunctions.GetSharedFaceType(split.Face);
                }

                for (int i = 0; i < split.Points.Count; ++i)
                {
                    split.Points[i].Position = profileView.ProfileSize - split.Points[i].Position;
                }
            }

            var originMarkerPositions = new Dictionary<FaceType, PointF>();

            foreach (var profileView in mProfileViews)
            {
                originMarkerPositions.Add(profileView.FaceType, profileView.OriginMarker);
            }

            foreach (var profileView in mProfileViews)
            {
                profileView.FlipSolidGeometryXY();
                // Unlike the hole, scribe and split loops, which test for the two flanges by name,
                // this test passes every view that is not a web face to GetSharedFaceType.
                if (profileView.FaceType != FaceType.WebFront && profileView.FaceType != FaceType.WebRear)
                {
                    profileView.FaceType = FaceTypeFunctions.GetSharedFaceType(profileView.FaceType);
                    // The marker comes from the face the view has become, using the values
                    // captured before the loop began.
                    profileView.OriginMarker = originMarkerPositions[profileView.FaceType];
                }
            }

            RefreshLayout();
            ReDetectCopes();
        }

        /// <summary>
        /// Resets every profile to the overall length of the piece and applies that length.
        /// </summary>
        public void ResetView()
        {
            // The values start at opposite sentinels so that the first edge seen sets both. With
            // no profile views the loop is skipped and maxX minus minX overflows to negative
            // infinity.
            double minX = double.MaxValue, maxX = double.MinValue;

            foreach (var profile in mProfileViews)
            {
                // Only the start vertex of each edge is read. A view whose solid geometry has no
                // edges makes Min throw InvalidOperationException.
                minX = Math.Min(minX, profile.SolidGeometry.Edges.Min(x => x.StartVertex.Position.X));
                maxX = Math.Max(maxX, profile.SolidGeometry.Edges.Max(x => x.StartVertex.Position.X));
            }

            // The piece length is the X span over all views. For example, start vertices ranging
            // from X 0 to X 6000 give a length of 6000.
            var pieceLength = maxX - minX;
            foreach (var profile in mProfileViews)
            {
                profile.ResetProfile(pieceLength);
            }

            // Called only after every profile has been reset to the same length.
            SetPieceLength(pieceLength, true);
        }

        /// <summary>
        /// Mirror the piece vertically from the user's point of view as seen when the 
        /// piece is standing on its base in the viewer, mirroring holes and scribes and
        /// modifying related data.
        /// </summary>
        internal void MirrorHorizontal()
        {
            foreach (HoleView hole in mHoles)
            {
                var profileView = GetProfileView(hole.Face);

                // Simplifies to ProfileSize.X minus X, with Y unchanged: on a face 1000 wide, X
                // 300 becomes 700.
                hole.Position = new Vector2((profileView.ProfileSize.X / 2.0) - hole.Position.X + (profileView.ProfileSize.X / 2), hole.Position.Y);
                // Reflects the slot direction across the vertical axis, so 30 degrees becomes 150
                // degrees.
                hole.SlotAngleDegrees = 180 - hole.SlotAngleDegrees;
            }

            foreach (Scribe scribe in mScribes)
            {
                var profileView = GetProfileView(scribe.Face);

                if (scribe.Text != null)
                {
                    // Only the text's X is mirrored here, yet its angle is still turned by a full
                    // 180 degrees.
                    scribe.Text.Position = new Vector2((profileView.ProfileSize.X / 2.0) - scribe.Text.Position.X + (profileView.ProfileSize.X / 2), scribe.Text.Position.Y);
                    scribe.Text.Angle += 180;
                }

                foreach (ScribePart sp in scribe.Parts)
                {
                    sp.Contour.FlipInFaceXAxis(false);
                    sp.Contour.FlipInFaceYAxis(false);
                }
            }

            foreach (Split split in Splits)
            {
                var profileView = GetProfileView(split.Face);

                for (int x = 0; x < split.Points.Count; ++x)
                {
                    // Uses the same X-only mirror as the holes, applied to every point of the
                    // split.
                    split.Points[x].Position = new Vector2((profileView.ProfileSize.X / 2.0) - split.Points[x].Position.X + (profileView.ProfileSize.X / 2), split.Points[x].Position.Y);
                }
            }

            // No face types or origin markers change here, unlike in the rotations; only the solid
            // geometry of each view is flipped in Y.
            foreach (var profileView in mProfileViews)
            {
                profileView.FlipSolidGeometryY();
            }

            RefreshLayout();

            // Copes are rebuilt through InitializeCopes(true) here, whereas the rotations call
            // ReDetectCopes.
            InitializeCopes(true);
        }

        /// <summary>
        /// Returns whether a face shares its contours with a different face over its length.
        /// </summary>
        /// <param name="faceType"></param>
        /// <returns></returns>
        public bool IsSharedFace(FaceType faceType)
        {
            // I-sections and channels share only their web faces, while hollow rectangles share no
            // face. Angles return true for every face, and so does the default, which covers
            // RolledSteelJoists, tees, flats, round sections and Unknown.
            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    return (faceType == FaceType.WebFront || faceType == FaceType.WebRear);
                case ShapeType.RightSquareAngle:
                    return true;
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns whether this peice's faces are "fake" faces that are markers for internal stiffeners positioned
        /// the same depth as the face.
        /// </summary>
        /// <param name="faceType"></param>
        /// <returns></returns>
        public bool FaceHasInternalPlates(FaceType faceType)
        {
            bool retVal = false;
            // Throws KeyNotFoundException for a face type missing from the table, before the
            // switch is reached.
            var strucCamFaceType = FaceTypeToStruCamFace[faceType];
            // The switch is on the DSTV shape, so every shape mapped to HFroll shares one rule.
            // For example, TeeSection maps to UshapeInverted and returns true for WebFront,
            // WebRear and BotFlange. Plate, Pshape, Rshape and Box shapes fall through and return
            // false.
            switch (StruCamShapeTypeToDSTVShapeType[mShapeType])
            {
                case DstvUtility.Shape.HFroll:
                    retVal = ((faceType == FaceType.WebFront) || (faceType == FaceType.WebRear));
                    break;

                case DstvUtility.Shape.UFroll:
                    retVal = faceType == FaceType.WebFront;
                    break;

                case DstvUtility.Shape.Lshape:
                    retVal = (faceType == FaceType.WebFront) || (faceType == FaceType.BotFlange);
                    break;

                case DstvUtility.Shape.UshapeInverted:
                    retVal = (faceType == FaceType.WebFront) || (faceType == FaceType.WebRear) || (faceType == FaceType.BotFlange);
                    break;
            }

            return retVal;

        }

        public bool HasFlanges()
        {
            // Unknown and all profiled sections count as having flanges; only flat, circular
            // hollow and solid circular sections return false.
            return mShapeType != ShapeType.FlatSection && mShapeType != ShapeType.CircularHollowSection && mShapeType != ShapeType.CircularSection;            
        }

        /// <summary>
        /// Checks the user and settings is such that the piece needs to have its orientation flipped when processing feature data.
        /// </summary>
        /// <returns></returns>
        internal bool FlipOrigin(FaceType faceType)
        {
            // Shapes not named below, such as the circular sections and Unknown, keep this true
            // for every face.
            bool retVal = true; // always true for section info default

            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.RolledSteelJoists:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    // For a UniversalBeam, TopFlange and WebFront return false and the other faces
                    // return true.
                    if (faceType == FaceType.TopFlange || faceType == FaceType.WebFront)
                    {
                        retVal = false;
                    }
                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    // Channels and angles use the opposite pair to the I-sections: WebRear and
                    // BotFlange are not flipped.
                    if (faceType == FaceType.WebRear || faceType == FaceType.BotFlange)
                    {
                        retVal = false;
                    }
                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebRear || faceType == FaceType.BotFlange)
                    {
                        retVal = false;
                    }
                    break;

            }

            return retVal;
        }

        /// <summary>
        /// Returns true if the hole should be flipped vertically when processing the identified face.
        /// </summary>
        /// <param name="faceType"></param>
        /// <returns></returns>
        public bool FlipHoleVertically(FaceType faceType)
        {
            // Defaults to false. RolledSteelJoists is not listed, so it returns false for every
            // face here, although FlipOrigin groups it with the beams.
            bool retVal = false;
            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    // For the beam group this picks WebFront and BotFlange, whereas
                    // FlipHoleForDisplay picks WebRear and BotFlange.
                    if (faceType == FaceType.WebFront || faceType == FaceType.BotFlange)
                    {
                        retVal = true;
                    }

                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebFront || faceType == FaceType.TopFlange)
                    {
                        retVal = true;
                    }

                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    // For channels, the faces flipped for processing are WebRear and TopFlange;
                    // for display they are TopFlange and WebFront.
                    if (faceType == FaceType.WebRear || faceType == FaceType.TopFlange)
                    {
                        retVal = true;
                    }

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Similar to <see cref="FlipHoleVertically"/> except that internally in the viewer these flip settings can be
        /// different in order to present data to the user in the same manner that they will see when working with the beam in real life.
        /// </summary>
        /// <param name="faceType"></param>
        /// <returns></returns>
        public bool FlipHoleForDisplay(FaceType faceType)
        {
            bool retVal = false;
            switch (mShapeType)
            {
                case ShapeType.UniversalBeam:
                case ShapeType.UniversalColumn:
                case ShapeType.AsymmetricBeamSection:
                case ShapeType.SquareHollowSection:
                case ShapeType.RectangularHollowSection:
                case ShapeType.TeeSection:
                case ShapeType.FlatSection:
                    // The display rule differs from FlipHoleVertically only for the beam group and
                    // the channels; the angle rule is the same in both.
                    if (faceType == FaceType.WebRear || faceType == FaceType.BotFlange)
                    {
                        retVal = true;
                    }

                    break;

                case ShapeType.RightSquareAngle:
                    if (faceType == FaceType.WebFront || faceType == FaceType.TopFlange)
                    {
                        retVal = true;
                    }

                    break;

                case ShapeType.RolledSteelChannels:
                case ShapeType.ParallelFlangeChannels:
                    if (faceType == FaceType.TopFlange || faceType == FaceType.WebFront)
                    {
                        retVal = true;
                    }

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Sets the selected cope to pattern associated with newPatternId. If Pattern is different
        /// then create a copy of the current cope, change the pattern and inserts the new cope in place
        /// in the same side set of parameters, removing the old one once edits have been resolved back
        /// into the cut geometry.
        /// </summary>
        /// <param name="newPatternId"></param>
        /// <returns></returns>
        internal int ApplyNewPatternToSelectedCope(string newPatternId, bool isUserEdit)
        {
            // Stays -1 when nothing is selected, when the cope is not editable, when the pattern
            // is unchanged, or when applying the pattern fails.
            int retVal = -1;

            if (mCope.SelectedParameters != null)
            {
                if (!mCope.Editable)
                {
                    // Shows a modal error and leaves the cope untouched; the caller receives -1.
                    MessageBox.Show(CamViewerStrings.CopeErrorUnableToDetermineCopeOrigin, CamViewerStrings.CopeInvalidParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    var side = mCope.SelectedSide;
                    if (mCope.SelectedParameters.Pattern.ID != newPatternId)
                    {
                        bool isNonePattern = false;
                        // The previous origin defaults to MidOrigin.X. For top and bottom sides it
                        // is replaced by the midpoint of the first profile's bounds, so bounds at
                        // X 100 and X 300 give 200.
                        double prevOriginX = mCope.SelectedParameters.MidOrigin.X;
                        if(Cope.TopBotSides.Contains(side))
                        {
                            mCope.SelectedParameters.ProfileParameters.Values.First().GetBounds(out Vector2[] bounds, false);
                            prevOriginX = bounds[0].X + (bounds[1].X - bounds[0].X) * 0.5;
                            // Only top and bottom sides can be treated as a none pattern; every
                            // other side always goes through ApplyPatternWithDefaults.
                            isNonePattern = CopeLibrary.Pattern(newPatternId).IsNoneCutPattern();
                        }

                        // Called before the side's parameter list is modified, so that
                        // ResolveEdits can later fold the changes back into the cut geometry.
                        mCope.PrepareToEdit();

                        if(isNonePattern)
                        {
                            // The selected cope is removed, the first remaining one is rebuilt,
                            // and its UID is returned. First throws if the removed cope was the
                            // only one on that side.
                            mCope.GetSideParameters(side).CopeParameters.Remove(mCope.SelectedParameters);
                            mCope.GetSideParameters(side).CopeParameters.First().RebuildMidCopeSequence(true);
                            retVal = mCope.GetSideParameters(side).CopeParameters.First().UID;
                        }
                        else
                        {
                            retVal = mCope.ApplyPatternWithDefaults(newPatternId, side, true, prevOriginX);
                        }

                        // Because of short-circuit evaluation, ResolveEdits runs only when a cope
                        // id was produced. If it returns false, the selection and copes are not
                        // refreshed, but the id is still returned.
                        if (retVal != -1 && mCope.ResolveEdits(isUserEdit))
                        {
                            // Selects the cope whose UID was just returned, on the side, face and
                            // span that were selected before.
                            mCope.SetSelection(mCope.SelectedSide, mCope.SelectedFace, mCope.SelectedSpan, retVal);
                            RefreshCopes(null);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Restores the geometry of all views to their uncut state.
        /// </summary>
        internal void RemoveAllCuts(bool removeInternalCutsAlso = false)
        {
            foreach (var view in mProfileViews)
            {
                // The flag is passed through so that internal cuts are restored only when the
                // caller asks for it.
                view.RestoreUncutGeometry(removeInternalCutsAlso);
            }
            // Copes are re-detected after every view has been restored, so detection runs on the
            // uncut geometry.
            ReDetectCopes();
        }
        #endregion
    }

    /// <summary>
    /// A horizontal span from Start to End, with an Offset that the containment test does not read.
    /// </summary>
    public struct DrawSection
    {
        public float Start;
        public float End;
        public float Offset;

        private bool PointInSection(PointF point)
        {
            // Inclusive at both ends and tests only X: with Start 10 and End 20, points at X 10
            // and X 20 are inside, whatever their Y.
            if(point.X >= Start && point.X <= End)
            { return true; }

            return false;
        }
    }

    public class Measurement
    {
        public Vector2 StartPosition;
        public Vector2 EndPosition;
        public double Offset;
        public FaceType Face;
        public MeasurementType Type;

        public Measurement Clone()
        {
            // MemberwiseClone makes a shallow copy of the five fields.
            return (Measurement)MemberwiseClone();
        }
    }

    /// <summary>
    /// An immutable record of an internal plate's Y origin, Y size and position on a face; the
    /// values are set only by the constructor and are not checked.
    /// </summary>
    public class InternalPlateDimension
    {
        public enum LocationOnFace
        {
            Top,
            Mid,
            Bot
        }

        private double mOriginY;
        private double mSizeY;
        private LocationOnFace mLocation;

        public InternalPlateDimension(double originY, double sizeY, LocationOnFace location)
        {
            this.mOriginY = originY;
            this.mSizeY = sizeY;
            this.mLocation = location;
        }

        public double OriginY { get { return mOriginY; } }
        public double SizeY { get { return mSizeY; } }
        public LocationOnFace Location { get { return mLocation; } }
    }

    /// <summary>
    /// One debug shape to draw. Each constructor sets the kind and only the fields that kind uses,
    /// and the rest keep their defaults. The nested ShapeType enum hides any outer ShapeType inside
    /// this class.
    /// </summary>
    public class PieceViewDebugRenderPrimitive
    {
        public enum ShapeType
        {
            Unknown = 0,
            Rectangle,
            Circle,
            Line,
            Poly,
        }

        public PieceViewDebugRenderPrimitive(Color color, RectangleF rect)
        {
            this.mColor = color;
            this.mShapeType = ShapeType.Rectangle;
            this.mRectangle = rect;
        }

        public PieceViewDebugRenderPrimitive(Color color, Vector2 origin, double radius)
        {
            this.mColor = color;
            this.mShapeType = ShapeType.Circle;
            this.mCircleOrigin = origin;
            this.mCircleRadius = radius;
        }

        public PieceViewDebugRenderPrimitive(Color color, Vector2 lineStart, Vector2 lineEnd)
        {
            this.mColor = color;
            this.mShapeType = ShapeType.Line;
            this.mLineStart = lineStart;
            this.mLineEnd = lineEnd;
        }

        public PieceViewDebugRenderPrimitive(Color color, List<Vector2> poly)
        {
            this.mColor = color;
            this.mShapeType = ShapeType.Poly;
            // The caller's list reference is stored, so later changes the caller makes to that
            // list show up in this primitive.
            this.mPoly = poly;
        }

        private ShapeType mShapeType;
        /// <summary>
        /// Every constructor overwrites this default with the colour passed in.
        /// </summary>
        private Color mColor = Color.Black;
        private RectangleF mRectangle;
        private Vector2 mCircleOrigin;
        private double mCircleRadius;
        private Vector2 mLineStart;
        private Vector2 mLineEnd;
        private List<Vector2> mPoly;

        /// <summary>
        /// Readers should check this kind first and read only the matching fields, since the others
        /// are left at their default values.
        /// </summary>
        public ShapeType shapeType      { get { return mShapeType; } }
        public Color color              { get { return mColor; } }              
        public RectangleF rectangle     { get { return mRectangle; } }
        public Vector2 circleOrigin     { get { return mCircleOrigin; } }
        public double circleRadius      { get { return mCircleRadius; } }
        public Vector2 lineStart        { get { return mLineStart; } }
        public Vector2 lineEnd          { get { return mLineEnd; } }
        public List<Vector2> poly       { get { return mPoly; } }
        
    }
}
