/*
 * Handles both directions of IFC exchange. On export, the EC instances are written to a temporary
 * DGN file, which is reopened read-only, and the native handle of its default model is passed with
 * the instances to an IfcWriter. On import, surface members are built from swept solids, and walls
 * extruded from a side profile are rewritten as a face swept through its thickness. Voids and
 * projections related to an element become openings, modifiers or additions on the ISM objects
 * already created. Profile names are matched to table sections by perimeter mismatch, and boolean
 * results become operand trees whose swept solids are wrapped so the boolean operation is applied
 * to their members afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Structural.Ism.ApiImp;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using System.IO;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class IFCModelWriter : IFCModelIO
    {
        /// <summary>
        /// Returns true only when IfcWriter.Write returns 0. A DGN load failure throws instead of
        /// returning false. The instances go to WriteEcToDgnFile only when KeepTemporaryDgnFile is
        /// set, and null is passed otherwise. They are always passed to the IFC writer.
        /// </summary>
        public bool WriteIFC(IEnumerable<IECInstance> instances, string ifcPath)
            {
            Progress.StartPhase(Resources.Progress_WriteFile);            

            IsmExceptionHelper.CheckForNullArgument(instances, "instances");
            ValidateState();

            // The temporary DGN path is derived from the target IFC path. The DGN file must be
            // fully written before it is reopened below.
            string dgnPath = GetTemporaryDgnPath(ifcPath);

            WriteEcToDgnFile(dgnPath, KeepTemporaryDgnFile ? instances : null);

            // Declared outside the try so the finally block can dispose it even when loading or
            // writing throws. It stays null if DgnFile.Create itself throws, which is why the
            // finally block checks it.
            DgnFileOwner dgnFileOwner = null;
            try
                {
                DgnDocument dgnDoc = DgnDocument.CreateForLocalFile(dgnPath);
                dgnFileOwner = DgnFile.Create(dgnDoc, DgnFileOpenMode.ReadOnly);
                DgnFile dgnFile = dgnFileOwner.DgnFile;

                DgnFileStatus dgnStatus = dgnFile.LoadDgnFile(out var statInt);
                if (dgnStatus != DgnFileStatus.Success)
                    IsmExceptionHelper.Throw("Failed to open dgn");

                // Only the file's default root model is exported. Its native handle is what
                // IfcWriter consumes.
                var model = dgnFile.LoadRootModelById(out var loadModelStat, dgnFile.DefaultModelId);

                var nativeModel = model.GetNative();

                // Write file
                var ifcWriter = new IfcWriter(Schema, GetIFCSchemaTransformFilePath(GetIFCVersion()), GetIFCSchemaRoseFolderPath());
                int ret = ifcWriter.Write(ifcPath, nativeModel, GetIFCVersion(), Progress, instances);

                return 0 == ret;
                }
            finally
                {
                if (dgnFileOwner != null)
                    dgnFileOwner.Dispose();
                }
            }

        } // class IFCModelWriter

    internal class ImpAsProxy : ImpAsIsmObject
        {
        public ImpAsProxy (ImportSession session, IECInstance ifcEntity, int use)
            : base (session, ifcEntity, use)
            { }

        protected override void CreateObjects()
            {
            Trace.WriteLine("TODO: Proxy creation for " + IfcEntity.ClassDefinition.Name);
            return;
            }
    }

    internal class ImpAsSurfaceMember : ImpAsIsmObject
        {
        public ImpAsSurfaceMember(ImportSession session, IECInstance ifcEntity, int use)
            : base(session, ifcEntity, use)
            { }

        /// <summary>
        /// Chooses how to read the swept solid. base1 is the diagonal of the profile's XY-flattened
        /// bounding box and base2 is the sweep length. When the profile is the larger of the two,
        /// it is used directly as the member surface and the sweep as its thickness. Example: a 0.2
        /// x 3 side profile (diagonal about 3.007) swept 5 units gives base1 &lt; base2, so the
        /// solid is treated as a wall drawn from its side and is rewritten first.
        /// </summary>
        protected override void CreateObjects(ImpRepresentationItem.ISweptSolidModel solid)
            {
            // Only the first boundary is measured, after flattening to XY. The flattened copy is
            // used only for this size check.
            var baseRect = (IsmGeometric2D)solid.CreateBaseSurface().Boundaries[0].FlattenedToXYPlane();
            var rectBox = baseRect.BoundingBox;
            double base1 = rectBox.MinPoint.Distance(rectBox.MaxPoint);

            IsmPlacementSurface placement; 
            IsmCurve3D curve; 
            solid.CreateSweptPath(null, out curve, out placement);
            double base2 = curve.EndPoint.Distance(curve.StartPoint);

            // Fetched again so the member gets the unflattened surface rather than the
            // XY-flattened one used for measuring.
            var basePlane = solid.CreateBaseSurface();
            IsmPoint3D rAxis = solid.GetLCSAxis(0);

            if(base1 < base2) //creation of wall with axis offset (solid from extruded side area)
                { 
                // because surf isn't allways perpendicular to it's z-axis
                // it needs to be changed according to sweept axis
                TransformSurfaceMemberSideProfile(ref basePlane, ref curve, solid);
                }

            CreateSurfaceMember(basePlane, placement, rAxis, curve, solid);
            }

        /// <summary>
        /// Replaces the side profile with the wall face and the sweep with a thickness segment. The
        /// new face is one profile edge (rectPoints row 0) extended by the sweep vector. The sweep
        /// vector is oriented away from the base surface: if the first path point lies on it, the
        /// vector runs from point 0 to point 1, otherwise the reverse. Throws when the profile is
        /// not an accepted quadrilateral.
        /// </summary>
        private void TransformSurfaceMemberSideProfile(ref IsmTrimmedSurface3D surf, ref IsmCurve3D swept, ImpRepresentationItem.ISweptSolidModel solid)
            {
            IsmPoint3D[,] rectPoints;
            if (!isAllowedSideProfileWall(surf.Boundaries, solid.GetPrecision(), out rectPoints))
                throw new Exception("Not supported profile");

            var points = swept.ControlPoints();

            IsmPoint3D normal;
            if (surf.Surface.IsPointOnSurface(points[0], solid.GetPrecision()))
                normal = points[1].Minus(points[0]);
            else normal = points[0].Minus(points[1]);

            // The fifth point repeats the first so the polyline closes. The plane is spanned by
            // the first three corners.
            var newPoints = new IsmPoint3D[] { rectPoints[0, 0], rectPoints[0, 1], rectPoints[0, 1].Plus(normal), rectPoints[0, 0].Plus(normal), rectPoints[0, 0] };
            var polyline = new IsmPolyline3D(newPoints, IsmPolylineCreationFlags.None);
            var pl = new IsmPlane3D(newPoints[0], newPoints[1], newPoints[2]);
            surf = new IsmTrimmedSurface3D(pl, polyline);

            // The new sweep starts at the XY midpoint of the old path, at the mid-height of the
            // chosen edge.
            var newPointWall = new IsmPoint3D((points[0].X + points[1].X) / 2, (points[0].Y + points[1].Y) / 2, (rectPoints[0,0].Z + rectPoints[0,1].Z) / 2);
            // rectPoint is the edge from corner [1,1] to [0,0] and secPoint the edge from [1,1] to
            // [1,0]. rectPoint is scaled by the cosine between the two edges and the result is
            // subtracted from it. In a rectangle they are perpendicular, so the cosine is 0 and
            // axisVec is the full edge. Example: corners (0,0,3),(0,0,0),(0.2,0,0),(0.2,0,3) give
            // rectPoint (-0.2,0,0), secPoint (0,0,-3) and axisVec (-0.2,0,0), a 0.2-thick sweep.
            var rectPoint = rectPoints[0, 0].Minus(rectPoints[1, 1]);
            var secPoint = rectPoints[1, 0].Minus(rectPoints[1, 1]);
            var projectedPoint = rectPoint.Times(rectPoint.DotProduct(secPoint) / rectPoint.Distance(new IsmPoint3D(0,0,0)) / secPoint.Distance(new IsmPoint3D(0,0,0)));
            var axisVec = rectPoint.Minus(projectedPoint);
            swept = new IsmLineSegment3D(newPointWall, newPointWall.Plus(axisVec));
            }

        /// <summary>
        /// Accepts only a single boundary with exactly five control points, read as four
        /// consecutive edges. Opposite edges must match in length within precision, and only the
        /// edge lengths are compared. The output array is allocated before any return, so on false
        /// it holds nulls.
        /// </summary>
        private bool isAllowedSideProfileWall(IsmCurve3D[] curves, double precission, out IsmPoint3D[,] heightCurveSet)
            {
            heightCurveSet = new IsmPoint3D[2, 2];

            if (curves.Count() != 1) return false;

            var points = curves[0].ControlPoints();
            if (points.Count != 5) return false;

            var dist = new double[]
                {   points[0].Distance(points[1]),
                    points[1].Distance(points[2]),
                    points[2].Distance(points[3]),
                    points[3].Distance(points[4]),
                    };

            bool firstEqual = Math.Abs(dist[0]- dist[2]) < precission; 
            bool secondEqual = Math.Abs(dist[1] - dist[3]) < precission; 

            if (!firstEqual || !secondEqual) return false;

            // Row 0 gets edge p0-p1 when that edge is the longer one and p0 lies above p1.
            // Otherwise every index shifts by one, so edge p1-p2 becomes row 0. Row 1 is always
            // the next two points, which is the opposite edge.
            if (dist[0] > dist[1] && (points[0].Z - points[1].Z) > precission)
                {
                heightCurveSet[0, 0] = points[0];
                heightCurveSet[0, 1] = points[1];
                heightCurveSet[1, 0] = points[2];
                heightCurveSet[1, 1] = points[3];
                }
            else
                {
                heightCurveSet[0, 0] = points[1];
                heightCurveSet[0, 1] = points[2];
                heightCurveSet[1, 0] = points[3];
                heightCurveSet[1, 1] = points[4];
                }

            return true;
            }

        /// <summary>
        /// A non-line sweep or a non-orthogonal extrusion is only logged, and the member is still
        /// created. The extrusion counts as orthogonal when the cross product of the surface normal
        /// at the sweep start and the sweep direction stays within precision. A missing normal is
        /// logged the same way.
        /// </summary>
        protected void CreateSurfaceMember(IsmTrimmedSurface3D surf, IsmPlacementSurface placement, IsmPoint3D rAxis, IsmCurve3D sweep, ImpRepresentationItem.ISweptSolidModel solid)
            {
            if (sweep as IsmLineSegment3D == null)
                Session.AddLogMessage(null, Resources.Log_NotImplSurfExtrusion, new Object[] { sweep.GetType().Name });
            else // sweep is line segment
                {
                // verify orthogonal extrusion
                var n = surf.Surface.NormalVectorAt(sweep.StartPoint);
                if (n == null || n.CrossProduct(sweep.StartDirection).Magnitude() > solid.GetPrecision())
                    Session.AddLogMessage(null, Resources.Log_NotImplSurfSloped);
                }

            // The new member is added to CreatedObjects before its properties are set.
            string memberName = GetID();
            var ismMember = Session.IsmModel.AddSurfaceMember(memberName);
            CreatedObjects.Add(ismMember);

            // Any placement other than Middle is converted to Middle by shifting the surface half
            // the sweep vector. Bottom moves it forward and any other placement moves it backward.
            // Example: sweep (0,0,0.2) with Bottom moves the surface up 0.1. The identity
            // orientation makes this a pure translation.
            if (placement != IsmPlacementSurface.Middle)
                {
                var down = sweep.EndPoint.Minus(sweep.StartPoint);
                if (placement == IsmPlacementSurface.Bottom)
                    down = down.Scaled(0.5);
                else
                    down = down.Scaled(-0.5);

                var trans = new IsmCoordinateSystem3D(down, ImpPlacement.IdentityOrientation);
                surf = surf.InGlobalCoordinates(trans);
                placement = IsmPlacementSurface.Middle;
                }

            ismMember.Location = surf;
            // The thickness is the full sweep length, for example 0.2 for the segment built in
            // TransformSurfaceMemberSideProfile.
            ismMember.Thickness = sweep.Length;
            ismMember.PlacementSurface = placement;
            ismMember.RAxisOrientation = rAxis;

            // UseParam comes from the constructor's int use. Undefined lets the member derive its
            // use from its boundary.
            var use = (IsmSurfaceMemberUse)UseParam;
            if (use != IsmSurfaceMemberUse.Undefined)
                ismMember.Use = use;
            else
                ismMember.SetUseBasedOnBoundary();
            }
        }

    /// <summary>
    /// Applies an IFC element's openings and projections to every ISM object created from it.
    /// Import runs voids before additions.
    /// </summary>
    internal class ImpFeatureElements
        {
        ImportSession Session;
        IECInstance IfcEntity;
        IEnumerable<IsmObject> IsmObjects;

        public ImpFeatureElements(ImportSession session, IECInstance ifcEntity, IEnumerable<IsmObject> ismObjects)
            {
            Session = session;
            IfcEntity = ifcEntity;
            IsmObjects = ismObjects;
            }

        public void Import()
            {
            ImportVoids();
            ImportAdditions();
            }

        private void ImportVoids()
            {
            // Follows the voids relationship from the building element to its opening elements.
            var voids = Session.IfcModel.GetAllRelated(IfcEntity, "IfcRelVoidsElementProperties_RelatingBuildingElement", "IfcRelVoidsElementProperties_RelatedOpeningElement");

            // A failure is logged against that void element and the loop goes on. Cancellation is
            // rethrown so a user cancel still ends the whole import.
            foreach (IECInstance voidElem in voids)
                try
                    {
                    ImportVoidElem(voidElem);
                    }
                catch (OperationCanceledException ex)
                    {
                    throw ex;
                    }
                catch (Exception e)
                    {
                    Trace.WriteLine(e.ToString());
                    Session.AddLogMessage(voidElem, Resources.Log_ElementException, new Object[] { e.Message });
                    }
            }

        private void ImportVoidElem(IECInstance voidElem)
            {
            // Each void is applied to every ISM object of the element, not only the first.
            foreach (var ismObj in IsmObjects)
                {
                ImportVoidElem(ismObj, voidElem);
                }
            }

        private void ImportVoidElem(IsmObject ismObj, IECInstance voidElem)
            {
            // A missing ObjectType reads as an empty string, giving an Opening. Only "Recess", in
            // any letter case, gives a Modifier.
            var use = IsmFeatureSubtractionUse.Opening;

            string objType = IfcSchema.GetString(voidElem["ObjectType"], "");
            if (objType.Equals("Recess", StringComparison.OrdinalIgnoreCase))
                use = IsmFeatureSubtractionUse.Modifier;

            // Surface members get a surface opening or modifier. Spanning members get a feature
            // subtraction built from the void's product representation. Other object types are
            // left unchanged.
            var ismMember = ismObj as IsmSurfaceMember;
            if (ismMember != null)
                {
                var opening = new ImpAsSurfaceOpeningOrModifier(Session, voidElem, ismMember, use);
                opening.Execute();
                return;
                }

            var ismSpan = ismObj as IsmSpanningMember;
            if (ismSpan != null)
                {
                var opening = new ImpAsFeatureSubtraction(Session, voidElem, ismSpan, use);
                opening.FromIfcProductRepresentation();
                opening.Execute();
                }

            }

        private void ImportAdditions()
            {
            var relProjects = Session.IfcModel.GetAllRelated(IfcEntity, "IfcRelProjectsElementProperties_RelatingElement", "IfcRelProjectsElementProperties_RelatedFeatureElement");

            // Same per-element error handling as the voids loop: log and continue, but rethrow
            // cancellation.
            foreach (IECInstance featElem in relProjects)
                {
                IfcSchema.TraceInfo(featElem);
                try
                    {
                    ImportAdditionElem(featElem);
                    }
                catch (OperationCanceledException ex)
                    {
                    throw ex;
                    }
                catch (Exception e)
                    {
                    Trace.WriteLine(e.ToString());
                    Session.AddLogMessage(featElem, Resources.Log_ElementException, new Object[] { e.Message });
                    }
                }
            }

        /// <summary>
        /// Additions are applied only to spanning members. Surface members and other objects are
        /// skipped.
        /// </summary>
        private void ImportAdditionElem(IECInstance elem)
            {
            foreach (var ismObj in IsmObjects)
                {
                var ismMember = ismObj as IsmSpanningMember;
                if (ismMember != null)
                    {
                    var feature = new ImpAsFeatureAddition(Session, elem, ismMember);
                    feature.FromIfcProductRepresentation();
                    feature.Execute();
                    }
                }
            }
        }

    internal class ImpAsTableSection
        {
        /*************************************************************
         * Evaluates which IsmSection from known standard corresponds 
         * most to profileShape created from IfcProfileDef
         *************************************************************/
        private ImportSession Session;
        private ImpProfile.IfcProfileDef Profile;
        private IEnumerable<ProfileShape> Geom;

        public ImpAsTableSection(ImpProfile.IfcProfileDef profile, IEnumerable<ProfileShape> geom)
            {
            Session = profile.Session;
            Profile = profile;
            Geom = geom;
            }

        /// <summary>
        /// Returns null when the profile has no name, no enabled standard supports it, or geometry
        /// verification fails. The result never carries an offset.
        /// </summary>
        public ImportSection.Data Execute()
            {
            var lstSect = SearchStandard(Profile.ProfileName);

            IsmSection resSect; double? mismatch;
            FindBestMatch(lstSect, out resSect, out mismatch);

            if (resSect == null) return null;

            if (Settings.Default.VerifyTableSectionGeometry &&
                !GeometryEqual(resSect, mismatch))
                return null;

            return new ImportSection.Data() { Section = resSect, Offset = null };
            }

        /// <summary>
        /// The first candidate is taken without measuring it. Its mismatch is computed only when a
        /// second candidate appears, so with a single candidate mismatch stays null and
        /// GeometryEqual computes it. Only a strictly smaller mismatch replaces the pick, so ties
        /// keep the earlier standard. Example: mismatches 0.05, 0.02, 0.02 select the second.
        /// </summary>
        private void FindBestMatch(IEnumerable<IsmSection> lstSect, out IsmSection sect, out double? mismatch)
            {
            sect = null;
            mismatch = null;

            foreach (var currSect in lstSect)
                {
                if (sect == null) // first
                    {
                    sect = currSect;
                    continue;
                    }

                if (!mismatch.HasValue)
                    mismatch = GetMismatch(sect);

                double mis = GetMismatch(currSect);
                if (mis < mismatch && mismatch != null)
                    {
                    sect = currSect;
                    mismatch = mis;
                    }
                }
            }

        private IEnumerable<IsmSection> SearchStandard(string sectionName)
            {
            var foundSections = new List<IsmSection>();

            if (string.IsNullOrEmpty(sectionName))
                return foundSections;

            System.Collections.IEnumerable standards;
            // Setting 1 uses the configured standard list and setting 2 uses every organization
            // the ISM model offers. Any other value disables table matching.
            switch (Settings.Default.UseTableSectionStandards)
                {
                case 1:
                    standards = Settings.Default.TableSectionsStandards;
                    break;
                case 2:
                    standards = Session.IsmModel.AvailableTableSectionStandardsOrganizations();
                    break;
                default:
                    return foundSections;
                }

            foreach (string standard in standards)
                {
                if (!Session.IsmModel.IsTableSectionSupported(standard, sectionName))
                    continue;

                // Each supporting standard's section is added to the ISM model during the search,
                // not only the one finally chosen.
                var sect = Session.IsmModel.AddTableSection(standard, sectionName);
                foundSections.Add(sect);
                }

            return foundSections;
            }

        /// <summary>
        /// A negative tolerance disables the check and accepts any match. Otherwise the mismatch
        /// must be strictly below the tolerance.
        /// </summary>
        private bool GeometryEqual(IIsmSection sect, double? mismatch)
            {
            double tolerance = Settings.Default.TableSectionGeometryTolerance;

            if (tolerance < 0) return true;

            if (!mismatch.HasValue)
                mismatch = GetMismatch(sect);

            return (mismatch < tolerance && mismatch != null);
            }

        /// <summary>
        /// Returns double.MaxValue when the section is not constant, or when its surface count or
        /// any surface's hole count differs. Otherwise it sums each surface's relative perimeter
        /// difference, pairing surfaces by enumeration order. Example: perimeters 400 and 420 give
        /// 20/820, about 0.024. Two zero perimeters give NaN, which fails every &lt; comparison.
        /// </summary>
        private double GetMismatch(IIsmSection sect)
            {
            var constSect = sect as IsmConstantSection;
            if (constSect == null)
                return double.MaxValue;

            if (Geom.Count() != constSect.Shape.SurfaceCount)
                return double.MaxValue;

            double mismatch = 0.0;
            int i = 0;
            foreach (var currGeom in Geom)
                {
                var currShape = constSect.Shape.Surface(i++);
                if (currShape.HoleCount != currGeom.HolesCount)
                    return double.MaxValue;

                double currPerim = 0.0, wantedPerim = 0.0;
                if (currShape.Perimeter != null)
                    currPerim = currShape.Perimeter.Length;

                if (currGeom.Perimiter2D != null)
                    wantedPerim = currGeom.Perimiter2D.Length;

                mismatch += Math.Abs(currPerim - wantedPerim) / Math.Abs(currPerim + wantedPerim);
                }

            return mismatch;
            }
        }

    internal class ImpBooleanResult : ImpRepresentationItem
        {
        /*************************************************************
         * Set operations, lowest representation of geometry solids
         *************************************************************/
        public enum TOperator
            {
            Undef = 0,
            UNION = 1,
            INTERSECTION = 2,
            DIFFERENCE = 3,
            }

        public TOperator Operator;

        public ImpRepresentationItem Operand1;
        public ImpRepresentationItem Operand2;

        /// <summary>
        /// Holds one wrapper per swept solid of the first operand. GetSweptSolidModels hands out
        /// only these.
        /// </summary>
        List<Featurator> Featurators = new List<Featurator>();

        public ImpBooleanResult(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            : base(session, representation, item, placement, precision)
            { }

        /// <summary>
        /// An unknown operator is logged and the method returns with both operands unset. When only
        /// the second operand exists, it is promoted to first and ApplyOperation then does nothing.
        /// For INTERSECTION, or with no operands, no wrappers are made, so this item yields no
        /// swept solids.
        /// </summary>
        public override void Import()
            {
            string inOperator = IfcSchema.GetEnum(ReprItem["Operator"], "NULL_ENUM");
            if (inOperator == (TOperator.DIFFERENCE).ToString())
                {
                Operator = TOperator.DIFFERENCE;
                }
            else if (inOperator == (TOperator.UNION).ToString())
                {
                Operator = TOperator.UNION;
                }
            else if (inOperator == (TOperator.INTERSECTION).ToString())
                {
                Operator = TOperator.INTERSECTION;
                }
            else
                {
                Session.AddLogMessage(ReprItem, IfcIO.Resources.Log_NotImpl, inOperator);
                return;
                }

            Operand1 = GetOperand("FirstOperand");
            Operand2 = GetOperand("SecondOperand");

            if (Operand1 == null)
                {
                Operand1 = Operand2;
                Operand2 = null;
                }

            if (Operand1 != null && Operator != TOperator.INTERSECTION)
                {
                var solids = new List<ImpRepresentationItem.ISweptSolidModel>();
                Operand1.GetSweptSolidModels(solids);

                foreach (var solid in solids)
                    {
                    var featurator = new Featurator(solid, this);
                    Featurators.Add(featurator);
                    }
                }
            }

        public override void GetSweptSolidModels(List<ImpRepresentationItem.ISweptSolidModel> solids)
            {
            solids.AddRange(Featurators);
            }

        /// <summary>
        /// Each operand is imported as soon as it is created, so nested boolean trees are built
        /// depth-first during Import. Unsupported operand classes are logged and give null.
        /// </summary>
        private ImpRepresentationItem GetOperand(string operandName)
            {
            ImpRepresentationItem retVal; 

            var operand = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcBooleanResult_" + operandName);
            if (IfcSchema.isa(operand, "IfcSweptAreaSolid", true))
                retVal = new ImpSweptAreaSolid(Session, Representation, operand, Placement, Precision);
            else if (IfcSchema.isa(operand, "IfcBooleanResult", true)) // recursive tree
                retVal = new ImpBooleanResult(Session, Representation, operand, Placement, Precision);
            else if (IfcSchema.isa(operand, "IfcHalfSpaceSolid", true)) // volume void
                retVal = new ImpHalfSpaceSolid(Session, Representation, operand, Placement, Precision);
            else 
                {
                Session.AddLogMessage(ReprItem, IfcIO.Resources.Log_NotImpl, ReprItem.ClassDefinition.Name + "." + operandName + ": " + operand.ClassDefinition.Name);
                return null;
                }
            
            retVal.Import();

            return retVal;
            }

        /*********************************************
         * To add feature, subtraction or all 
         * back to created spanning member from
         * about parent BooleanResult Solids.
         *********************************************/
        public void ApplyOperation(IsmSpanningMember ismMember, ImpCartesianTransform transform)
            {
            if (Operand2 == null)
                return;

            var localSpace = Operand2.CreateSpace3D(ismMember);
            if (localSpace == null)
                return;

            if (transform != null)
                localSpace = transform.Transform(localSpace, Precision);

            ImpAsFeature feature = null;
            switch (Operator)
                {
                case TOperator.DIFFERENCE:
                    feature = new ImpAsFeatureSubtraction(Session, Operand2.ReprItem, ismMember);
                    break;
                case TOperator.UNION:
                    feature = new ImpAsFeatureAddition(Session, Operand2.ReprItem, ismMember);
                    break;
                case TOperator.INTERSECTION:
                default:
                    Session.AddLogMessage(ReprItem, Resources.Log_NotImpl, new Object[] { "Feature " + Operator.ToString() });
                    break;
                }

            if (feature != null)
                {
                feature.From(localSpace);
                feature.Execute();
                }
            }

        /// <summary>
        /// Combines the operands' spaces recursively down to the leaf solids. With no second
        /// operand, the first operand's space is returned as it is. An Undef operator yields null.
        /// </summary>
        public override IsmSpace3D CreateSpace3D(IsmObject boxedObj)
            {
            // recursive calls to simplest component
            IsmSpace3D firstArg = null;
            if (Operand1 != null)
                firstArg = Operand1.CreateSpace3D(boxedObj);

            if (Operand2 == null)
                return firstArg;

            var secondArg = Operand2.CreateSpace3D(boxedObj);

            // perform operation
            switch (Operator)
                {
                case TOperator.INTERSECTION:
                    return firstArg.Intersection(secondArg);

                case TOperator.UNION:
                    return firstArg.Union(secondArg);

                case TOperator.DIFFERENCE:
                    return firstArg.Difference(secondArg);

                default:
                    return null;
                }
            }

        /*********************************************
         * Need to change feature use according to transform
         * from parent BooleanResult Solids.
         *********************************************/
        private class Featurator : ISweptSolidModel
            {
            ISweptSolidModel Solid;
            ImpBooleanResult Res;

            public Featurator(ISweptSolidModel solid, ImpBooleanResult res)
                {
                Solid = solid;
                Res = res;
                }

            public ImportSection.Data GetSection(out bool mirrored)
                { return Solid.GetSection(out mirrored); }

            public void CreateSweptPath(ImportSection.Data forSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement)
                { Solid.CreateSweptPath(forSection, out path, out baseSurfacePlacement); }

            public IsmTrimmedSurface3D CreateBaseSurface()
                { return Solid.CreateBaseSurface(); }

            public IsmPoint3D GetLCSAxis(int dim)
                { return Solid.GetLCSAxis(dim); }

            /// <summary>
            /// The wrapped solid's own features are imported first, then the parent's second
            /// operand is applied. Every wrapper does this, so the second operand is applied once
            /// for each wrapped solid whose features are imported.
            /// </summary>
            public void ImportFeatures(IsmSpanningMember ismMember, ImpCartesianTransform transform = null)
                {

                // Execute except for the potential IntersectOrUnite
                Solid.ImportFeatures(ismMember, transform);
                // Add at later time via booleanResult
                Res.ApplyOperation(ismMember, transform);
                }

            public double GetPrecision()
                {
                return Solid.GetPrecision();
                }
            } // class Featurator

        } // class ImpBooleanResult
    }
