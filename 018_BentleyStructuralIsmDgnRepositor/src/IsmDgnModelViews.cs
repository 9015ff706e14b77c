/*
 * Fits DGN views so that the model's whole range fills them, and saves the results.
 * SetupDefaultView refits every view of the file's first view group, creating a group if there is
 * none. CreateStandardView and CreatePhysicalModelView copy view 0 of that group, give the copy a
 * standard rotation, fit it and store it as a named view. FitView pads thin ranges in Z and
 * measures the range in view axes through GetRotatedRange. It then enlarges that range and centres
 * the view on it. DrawWireframeRectangle builds line elements along the edges of a box.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.DgnRepository.Support;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;
using Bentley.Structural.Ism.ApiImp;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
#endregion

namespace Bentley.Structural.Ism.DgnRepository
    {
    using DPoint2d = Bentley.GeometryNET.DPoint2d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    public static class IsmDgnModelViews
        {
        /// <summary>
        /// Visits view slots 0 to 7 and fits each to the model with aspect ratio 1, then writes the
        /// group. The result reflects only the write status: FitView's result is ignored, so a view
        /// whose rotation cannot be inverted is written back unchanged.
        /// </summary>
        public static bool SetupDefaultView (DgnModel dgnModel)
            {
            ViewGroupCollection collection = dgnModel.GetDgnFile().GetViewGroups();
            ViewGroup viewGroup = collection.FirstOrDefault() ?? ViewGroup.Create (dgnModel, false, null, true);

            // The loop stops at the first empty slot, so any slots after a gap are left untouched.
            for (int viewNum = 0; viewNum < 8; ++viewNum)
                {
                ViewInfo viewInfo = viewGroup.GetViewInfo (viewNum);
                if (null == viewInfo)
                    break;

                const double aspectRatio = 1.0;
                FitView (dgnModel, viewInfo, aspectRatio);

                viewGroup.SetViewInfo (viewInfo, viewNum);
                }

            ViewGroupStatus status = viewGroup.WriteImmediatelyToFile ();

            return status == ViewGroupStatus.Success;
            }

        /// <summary>
        /// Returns null if the named view cannot be created; User and NotInitialized throw inside
        /// GetStandardViewProperties before any view exists.
        /// </summary>
        public static NamedView CreateStandardView (DgnModel dgnModel, StandardView standardView)
            {
            ViewInfo viewInfo = CreateStandardViewViewInfo (dgnModel, standardView);
            if (null == viewInfo)
                return null;

            string name = String.Format ("Standard - {0}", ViewInfo.GetStandardViewName (standardView));
            NamedView namedView = CreateNamedView (dgnModel, name, viewInfo);
            if (null == namedView)
                return null;

            namedView.WriteToFile ();

            return namedView;
            }

        public static NamedView CreatePhysicalModelView (DgnModel dgnModel)
            {
            // start with isometric view
            ViewInfo viewInfo = CreateStandardViewViewInfo (dgnModel, StandardView.Iso);
            if (null == viewInfo)
                return null;

            NamedView namedView = CreateNamedView (dgnModel, "ISM - Physical Model", viewInfo);
            if (null == namedView)
                return null;

            // The view is stored before its level display is changed, and the change is then
            // addressed by the view's name rather than by the object.
            namedView.WriteToFile ();            

            // turn off display of analytical levels in namedView
            FileLevelCache fileLevelCache = dgnModel.GetDgnFile ().GetDictionaryModel ().GetFileLevelCache ();
            LevelDefinitionHandleCollection levels = new LevelDefinitionHandleCollection (fileLevelCache);

            // Only analytical levels get an entry, each mapped to false, and other levels get
            // none. The key is the level id narrowed to UInt32.
            Dictionary<UInt32,bool> levelToIsVisible = new Dictionary<UInt32,bool>();
            foreach (LevelDefinitionHandle levelDef in levels)
                {
                if (IsAnalyticalLevel (levelDef))
                    levelToIsVisible[(UInt32)levelDef.GetLevelId()] = false;
                }

            LevelHelper.SetLevelDisplayForNamedView (dgnModel, namedView.Name, levelToIsVisible);
       
            return namedView;
            }

        /// <summary>
        /// Uses plain, case-sensitive substring tests: "Loads" and "Wind Load" both match because
        /// they contain "Load", while "load case" does not.
        /// </summary>
        private static bool IsAnalyticalLevel (LevelDefinitionHandle levelDef)
            {
            string name = levelDef.Name;
            if (name.Contains ("Analysis"))
                return true;
            if (name.Contains ("Stick Model"))
                return true;
            if (name.Contains ("Load"))
                return true;
            if (name.Contains ("Reaction"))
                return true;

            return false;
            }

        /// <summary>
        /// Starts from a copy of the default view 0, including a copy of its level mask, so display
        /// settings carry over. Only the rotation is replaced before fitting. The name produced by
        /// GetStandardViewProperties is not used here.
        /// </summary>
        private static ViewInfo CreateStandardViewViewInfo(DgnModel dgnModel, StandardView standardView)
            {
            string viewName;
            DMatrix3d rotation;
            GetStandardViewProperties(standardView, out viewName, out rotation);

            ViewInfo defaultViewInfo = GetDefaultViewInfo(dgnModel);
            ViewInfo viewInfo = ViewInfo.Create(true);
            viewInfo.From(defaultViewInfo, ViewInfo.LevelMaskCloneOption.Copy, true, true);

            viewInfo.GetGeomInfo().SetRotation(ref rotation);
            
            const double aspectRatio = 1.0;
            FitView(dgnModel, viewInfo, aspectRatio);

            return viewInfo;
            }

        private static NamedView CreateNamedView(DgnModel dgnModel, string viewName, ViewInfo viewInfo)
            {
            // create the view
            NamedView namedView = null;
            NamedViewStatus status = NamedView.Create(out namedView, dgnModel.GetDgnFile(), viewName);
            // Any nonzero status counts as failure and yields null instead of a partly built view.
            if (0 != status)
                return null;

            // set its ViewInfo
            namedView.SetViewInfo(viewInfo);

            return namedView;
            }

        /// <summary>
        /// Uses the same first-group-or-create rule as SetupDefaultView, so both read the same
        /// group. It throws rather than returning null when slot 0 is empty.
        /// </summary>
        private static ViewInfo GetDefaultViewInfo (DgnModel dgnModel)
            {
            ViewGroupCollection collection = dgnModel.GetDgnFile().GetViewGroups();
            ViewGroup viewGroup = collection.FirstOrDefault() ?? ViewGroup.Create(dgnModel, false, null, true);

            const int viewNum = 0;
            ViewInfo viewInfo = viewGroup.GetViewInfo(viewNum);

            if (null == viewInfo)
                IsmExceptionHelper.ThrowInternalError ("Failed to obtain default ViewInfo");

            return viewInfo;
            }

        /// <summary>
        /// Maps the enum to its standard name and back again, and so obtains the rotation matrix
        /// for that name. A nonzero status from the lookup throws.
        /// </summary>
        private static void GetStandardViewProperties (StandardView standardView, out string viewName, out DMatrix3d rotation)
            {
            if (StandardView.User == standardView || StandardView.NotInitialized == standardView)
                IsmExceptionHelper.ThrowInternalError ("Unexpected StandardView");

            viewName = ViewInfo.GetStandardViewName (standardView);
            
            StandardView temp;
            if (0 != ViewInfo.GetStandardViewByName(out rotation, out temp, viewName))
                IsmExceptionHelper.ThrowInternalError ("Failed to get standard view information");
            }

        /// <summary>
        /// Returns false, leaving the view as it was, if the rotation has no inverse. Otherwise it
        /// sets delta, aspect ratio, origin and active Z, in that order.
        /// </summary>
        private static bool FitView(DgnModel dgnModel, ViewInfo viewInfo, double aspectRatio)
            {
            DRange3d modelRange;
            dgnModel.GetRange(out modelRange);

            // check for small ranges
            const double minViewHeight = 990.09900990099;
            // Thin models are padded equally above and below. For example, a ZSize of 200 adds
            // (990.099 - 200) / 2 ≈ 395.05 to each side, so the height becomes about 990.099.
            if (modelRange.ZSize < minViewHeight)
                {
                double addedZRange = (minViewHeight - modelRange.ZSize) / 2.0;
                DPoint3d minPt = modelRange.Low;
                minPt.Z -= addedZRange;
                DPoint3d PtHigh = modelRange.High;
                PtHigh.Z += addedZRange;

                modelRange.Low = minPt;
                modelRange.High = PtHigh;
                }

            DMatrix3d rotation = viewInfo.GetRotation();
            DMatrix3d invertRotation;
            // The inverse is needed later to carry the origin, which is worked out in view axes,
            // back into model coordinates.
            if (!rotation.TryInvert(out invertRotation))
                return false;

            // Calculate the overall range in terms of the view orientation
            DRange3d rotatedRange = GetRotatedRange(modelRange, rotation);

            // Add a fudge factor of the overall range
            DPoint3d origin = rotatedRange.Low;
            DPoint3d extents = (DPoint3d)rotatedRange.DiagonalVector;
            // delta is the rotated diagonal scaled by 1.04, so a 100-unit extent becomes 104 and
            // leaves 2 units of margin per side. The origin passed to SetGeometry is only
            // temporary and is replaced below.
            DPoint3d delta = (DPoint3d)DVector3d.Multiply(rotatedRange.DiagonalVector, 1.04);

            if (StatusInt.Success != viewInfo.SetGeometry(viewInfo.GetOrigin(), delta, rotation))
                return false;

            // Adjusting the aspect ratio can enlarge one axis of delta, which is why delta is read
            // back before centring.
            viewInfo.AdjustAspectRatio(aspectRatio, true);

            // Need to retrieve the delta in case it was changed for the view aspect ratio
            delta = viewInfo.GetDelta();

            // Find center of range in x-y
            DPoint3d diff = (DPoint3d)((delta - extents) * 0.5);
            // Moves the origin back by half the slack on each axis so that the range sits centred.
            // For example, an extent of 100 with delta 104 gives diff 2. If the aspect adjustment
            // widened Y from 100 to 150, diff.Y is 25.
            DPoint3d rotOrg = (DPoint3d)(origin - diff);

            // The origin is computed in view axes, and multiplying by the inverse rotation
            // converts it to model coordinates.
            DPoint3d viewOrigin = (DPoint3d)DMatrix3d.Multiply(invertRotation, rotOrg.X, rotOrg.Y, rotOrg.Z);
            viewInfo.GetGeomInfo().SetOrigin(ref viewOrigin);

            // Set the active z to the center
            double activeZ = delta.Z / 2.0;
            // Active Z is half of the view's Z delta.
            viewInfo.GetGeomInfo().SetActiveZ(activeZ);

            return true;
            }

        /// <summary>
        /// Rotates all eight corners of the box and takes their range. The result is axis-aligned
        /// in view coordinates and encloses the rotated box, which can be larger than the original
        /// box.
        /// </summary>
        private static DRange3d GetRotatedRange(DRange3d range, DMatrix3d rotation)
            {
            DPoint3d ptLow = range.Low;
            DPoint3d ptHigh = range.High;

            // The four XY corners are listed in order around the rectangle and are reused for both
            // the low and the high Z plane.
            DPoint2d[] ptsLow = { DPoint2d.FromXY(ptLow.X, ptLow.Y), DPoint2d.FromXY(ptHigh.X, ptLow
                .Y), DPoint2d.FromXY(ptHigh.X, ptHigh.Y), DPoint2d.FromXY(ptLow .X, ptHigh.Y)
  };

            DPoint3d[] pts = new DPoint3d[8];

            // Calculate the corners in terms of the wanted rotation.
            int ptIndex = 0;
            for (int planeNum = 0; planeNum < 2; planeNum++)
                {
                // Check which corner
                double zVal = 0 == planeNum ? range.Low.Z : range.High.Z;

                for (int ptNum = 0; ptNum < 4; ptNum++)
                    {
                    DPoint3d temp = DPoint3d.FromXYZ(ptsLow[ptNum].X, ptsLow[ptNum].Y, zVal);

                    temp = (DPoint3d)DMatrix3d.Multiply(rotation, temp.X, temp.Y, temp.Z);

                    pts[ptIndex++] = temp;
                    }
                }

            // Get the overall range of the corners.
            DRange3d rotatedRange = DRange3d.FromArray(pts);

            return rotatedRange;
            }

        /// <summary>
        /// Builds the twelve edges of a box. Pass 0 creates the four bottom edges at zLow, pass 1
        /// the four top edges at zHigh, and pass 2 the four vertical edges.
        /// </summary>
        private static void DrawWireframeRectangle(DgnModel dgnModel, DPoint3d origin, DPoint3d extents, bool drawOriginMarker)
            {
            // draw a box of arbitrary size at origin to mark it.
            if (drawOriginMarker)
                {
                // The marker is a 1000-unit box at the origin, drawn through a recursive call with
                // the flag off, so recursion goes only one level deep.
                DrawWireframeRectangle(dgnModel, origin, DPoint3d.FromXYZ(1000.0, 1000.0, 1000.0), false);
                }
            // Five points are listed, the last repeating the first, so ptsLow[ptNum + 1] stays in
            // bounds for ptNum 3 and closes the loop.
            DPoint2d[] ptsLow = { DPoint2d.FromXY(origin.X, origin.Y), DPoint2d.FromXY(origin.X + extents.X, origin.Y),
                DPoint2d.FromXY(origin.X + extents.X, origin.Y + extents.Y), DPoint2d.FromXY(origin.X, origin.Y + extents.Y),
                DPoint2d.FromXY(origin.X, origin.Y)};

            const int faceCount = 3;

            double zLow = origin.Z;
            double zHigh = zLow + extents.Z;

            for (int faceNum = 0; faceNum < faceCount; faceNum++)
                {
                // Check which corner
                for (int ptNum = 0; ptNum < 4; ptNum++)
                    {
                    DPoint3d endPt1, endPt2;
                    // The first two passes draw horizontal edges between neighbouring corners, and
                    // the last pass joins each corner straight up from zLow to zHigh.
                    if (faceNum < faceCount - 1)
                        {
                        double zVal = 0 == faceNum ? zLow : zHigh;

                        endPt1 = DPoint3d.FromXYZ(ptsLow[ptNum].X, ptsLow[ptNum].Y, zVal);
                        endPt2 = DPoint3d.FromXYZ(ptsLow[ptNum + 1].X, ptsLow[ptNum +
                            1].Y, zVal);
                        }
                    else
                        {
                        endPt1 = DPoint3d.FromXYZ(ptsLow[ptNum].X, ptsLow[ptNum].Y, zLow);
                        endPt2 = DPoint3d.FromXYZ(ptsLow[ptNum ].X, ptsLow[ptNum].Y, zHigh);
                        }

                    DSegment3d segment = new DSegment3d(endPt1, endPt2);
                    new LineElement(dgnModel, null, segment);
                    }
                }
            }
        }
    }
