/*
 * Converts rebar sets, proxies and grids from the structural model into IFC instances through the
 * session's AddInstance, AddRelationship and Set helpers. For rebar, the bar centre-line curves
 * are scaled, each becomes a swept-disk item in an IfcShapeRepresentation, that representation is
 * wrapped in an IfcProductRepresentation, and an IfcReinforcingBar is then filled with placement,
 * host decomposition and material data. Proxies follow a similar path through a body
 * representation. For grids, each line is moved into the grid's local coordinate system with
 * spherical-coordinate helpers, wrapped as an IfcGridAxis, and assigned to a U, V or W axis group;
 * custom groups are numbered in first-seen order within a list shared across one grid's lines.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Geometry;
namespace Bentley.Structural.Ism.IfcIO {
    internal partial class ExportSession : IDisposable {
        
        /// <summary>
        /// Returns null when the geometry yields no detailed bar curves or when no representation
        /// can be built, so no IfcReinforcingBar is created in either case. Curves and bar diameter
        /// are multiplied by the same IsmUnits.OneMeterInApiUnits() factor so that the radius
        /// matches the curve coordinates. With a diameter of 0.02 and a factor of 1, for example,
        /// the swept-disk radius is 0.01.
        /// </summary>
        private IECInstance AddConcentratedSurfaceBarSet(IsmConcentratedSurfaceRebarGeometry geometry, IsmConcentratedSurfaceRebar concentratedSurfaceRebar) {
            List<IsmCurve3D> curves = geometry.DetailedGlobalBarGeometries();
            int             count   = curves.Count;
            
            if (count <= 0) {
                return null;
            }
            
            double ApiPerIfc;
            
            ApiPerIfc = IsmUnits.OneMeterInApiUnits();
            
            double BarDiameter = geometry.BarDiameter * ApiPerIfc;
            
            List<IsmCurve3D> curvesScaled = IsmCurve3D.ScaleCurves(curves, ApiPerIfc);

            IECInstance swp = AddBarProductRepresentation(curvesScaled, BarDiameter / 2.0);

            if (null == swp) {
                return null;
            }
            
            IECInstance reinforcingBar = AddInstance("IfcReinforcingBar");
            
            SetReinforcingBarCommonData(reinforcingBar, swp, concentratedSurfaceRebar);
            
            return reinforcingBar;

        }
        private IECInstance AddAreaSurfaceRebar(IsmAreaSurfaceRebar areaSurfaceRebar) {
            // The geometry is generated from the rebar's ECInstance on every call; an unusable
            // result ends the export of this rebar with null, before any IFC instance is created.
            IsmAreaSurfaceRebarGeometry geometry = IsmRebarGeometryBuilder.GenerateAreaSurfaceRebarGeometry (areaSurfaceRebar.EcInstance);

            if (!geometry.IsUseable) {
                return null;
            }

            return AddAreaSurfaceBarSet(geometry, areaSurfaceRebar);
        }

        private IECInstance AddAreaSurfaceBarSet (IsmAreaSurfaceRebarGeometry geometry, IsmAreaSurfaceRebar areaSurfaceRebar) {

            // Follows the same scale, represent and create path as the concentrated bar set,
            // except that the bar curves are produced with the rebar's HookGlobalAxes.
            List<IsmCurve3D>    curves = geometry.DetailedGlobalBarGeometries(areaSurfaceRebar.HookGlobalAxes);
            int                 count  = curves.Count;
            
            if (count <= 0) {
                return null;
            }
            
            double ApiPerIfc;
            
            ApiPerIfc = IsmUnits.OneMeterInApiUnits();
            
            double BarDiameter = geometry.BarDiameter * ApiPerIfc;
            
            List<IsmCurve3D> curvesScaled = IsmCurve3D.ScaleCurves(curves, ApiPerIfc);

            IECInstance swp = AddBarProductRepresentation(curvesScaled, BarDiameter / 2.0);

            if (null == swp) {
                return null;
            }
            
            IECInstance reinforcingBar = AddInstance ("IfcReinforcingBar");
            
            SetReinforcingBarCommonData (reinforcingBar, swp, areaSurfaceRebar);
            
            return reinforcingBar;
        }
        /// <summary>
        /// A null shape representation is passed straight through as null, so callers see one
        /// failure value for either level.
        /// </summary>
        private IECInstance AddBarProductRepresentation (List<IsmCurve3D> barGeometries, double barRadius) {
            IECInstance swp = AddBarShapeRepresentation (barGeometries, barRadius);
            
            if (null == swp) {
                return null;
            }
            
            IECInstance productRepresentation = AddInstance ("IfcProductRepresentation");
            
            AddRelationship ("IfcProductRepresentation_Representations", productRepresentation, swp);
            
            return productRepresentation;
        
        }
        /// <summary>
        /// The representation is created and typed before any items exist, and it is returned even
        /// if every curve fails, in which case it has no items. Each curve becomes at most one
        /// swept-disk item of the given radius; curves for which AddSweptDiskItem returns null are
        /// skipped. RepresentationType is fixed here rather than left to
        /// DetectShapeRepresentationType.
        /// </summary>
        private IECInstance AddBarShapeRepresentation (List <IsmCurve3D> barGeometries, double barRadius) {
            IECInstance shapeRepresentation = AddInstance ("IfcShapeRepresentation");

            SetContextOfItems (shapeRepresentation);
            SetString (shapeRepresentation, "RepresentationIdentifier", "Body");
            SetString (shapeRepresentation, "RepresentationType", "AdvancedSweptSolid");
            
            int count = barGeometries.Count;
            
            for (int i=0; i< count; ++i) {
                IsmCurve3D curve       = barGeometries[i];
                IECInstance sweptDisk = AddSweptDiskItem (curve, barRadius);
                
                if (null != sweptDisk) {
                    AddRelationship ("IfcRepresentation_Items", shapeRepresentation, sweptDisk);
                }
            }
            
            return shapeRepresentation;
        }
        
        /// <summary>
        /// The host element is the first member in rebar.Members that already has an entry in
        /// m_ismToIfcDictionary; for members A (not exported), B and C (both exported), B is used.
        /// A found host receives both the placement and the decomposition relationship. With no
        /// host, the bar is placed in the building and no decomposition is written, so the members
        /// must be exported before their rebar for the bar to attach to them.
        /// </summary>
        private void SetReinforcingBarCommonData (IECInstance reinforcingBar, IECInstance productRepresentation, IsmRebar rebar) {
            double ApiPerIfc = IsmUnits.OneMeterInApiUnits();
            
            SetGlobalId (reinforcingBar, rebar);
            SetOwnerHistory (reinforcingBar);
            SetName (reinforcingBar, rebar);
            
            IECInstance ifcStructElement = null;
            IsmSpanningMember first = null;
            foreach (IsmSpanningMember ismMember in rebar.Members) {
                if (m_ismToIfcDictionary.ContainsKey (ismMember)) {
                    ifcStructElement = m_ismToIfcDictionary [ismMember];
                    first = ismMember;
                    break;
                }
            }
            
            if (null != ifcStructElement) {
                PlaceInProduct (reinforcingBar, ifcStructElement);
            } else {
                PlaceInBuilding (reinforcingBar);
            }
            
            if (null != ifcStructElement) {
                SetPartOfDecomposition (reinforcingBar, ifcStructElement, first);
            }
            
            AddRelationship ("IfcProduct_Representation", reinforcingBar, productRepresentation);
            
            IsmRebarMaterial rebarMaterial = rebar.Material;
            
            // SteelGrade is the yield stress as a user-facing string followed by its user units; a
            // value string of 500 with units MPa gives "500 MPa".
            if (null != rebarMaterial.YieldStress) {
                string yieldStress = rebarMaterial.GetUserValueString ("YieldStress");
                string yieldStressUnits = rebarMaterial.GetPropertyInfo("YieldStress").UserUnits;
                string steelGrade = String.Format(
                                                                        "{0} {1}", 
                                                                        yieldStress, 
                                                                        yieldStressUnits
                                                                        );
                SetString (reinforcingBar, "SteelGrade", steelGrade);
            }
            
            if (null != rebarMaterial.Diameter) {
                SetDouble (reinforcingBar, "NominalDiameter", rebarMaterial.Diameter);
            }

            if (null != rebarMaterial.Area) {
                SetDouble (reinforcingBar, "CrossSectionArea", rebarMaterial.Area);
            }

            // Only longitudinal, shear and torsion-shear uses set BarRole: longitudinal maps to
            // MAIN, and both shear kinds map to SHEAR. Every other use leaves BarRole unset.
            if (null != rebar.Use) {
                switch (rebar.Use ?? default(IsmRebarUse)) {
                  
                case IsmRebarUse.ISM_REBAR_USE_LONGITUDINAL:
                    SetInt (reinforcingBar, "BarRole", (int)IfcReinforcingBarRole.MAIN);
                    break;
                    
                case IsmRebarUse.ISM_REBAR_USE_SHEAR:
                case IsmRebarUse.ISM_REBAR_USE_TORSION_SHEAR:
                    SetInt (reinforcingBar, "BarRole", (int)IfcReinforcingBarRole.SHEAR);
                    break;

                }
            }
            
            
            // Plain surfaces are written as PLAIN and coated surfaces as TEXTURED; any other
            // surface value leaves BarSurface unset.
            if (null != rebarMaterial.Surface) {
                switch (rebarMaterial.Surface ?? default(IsmRebarSurface)) {
                    
                case IsmRebarSurface.ISM_REBAR_SURFACE_PLAIN:
                    SetInt (reinforcingBar, "BarSurface", (int)IfcReinforcingBarSurface.PLAIN);
                    break;

                case IsmRebarSurface.ISM_REBAR_SURFACE_COATED:
                    SetInt (reinforcingBar, "BarSurface", (int)IfcReinforcingBarSurface.TEXTURED);
                    break;
                }
            }
            return;
        }

        /// <summary>
        /// The progress phase is sized by the proxy count. The counter is advanced before AddProxy,
        /// so a proxy that throws still moves progress forward. Each exception is logged against
        /// its proxy and the loop continues with the next proxy.
        /// </summary>
        private void ProcessProxies() {
            List<IsmProxy> proxies = m_model.GetProxies();
            
            m_modelWriter.Progress.StartPhase (Resources.Progress_ExpProxies, proxies.Count);
            
            foreach (IsmProxy proxy in proxies) {
                try {
                    m_modelWriter.Progress.IncPahseCounter();
                    AddProxy (proxy);
                }
                catch (Exception ex) {
                    LogException (proxy, ex);
                }
            }
        }
        
        /// <summary>
        /// No IfcBuildingElementProxy is created when the proxy geometry gives no body
        /// representation. Otherwise the element is placed in the building, typed by ProxyType,
        /// linked to its representation and spatial structure, and marked as a single ELEMENT.
        /// </summary>
        private IECInstance AddProxy (IsmProxy proxy) {
            IECInstance productRepresentation = AddProxyProductRepresentation (proxy);
            
            if (null == productRepresentation) {
                return null;
            }
            
            IECInstance ifcBuildingElementProxy = AddInstance ("IfcBuildingElementProxy");
    
            SetGlobalId (ifcBuildingElementProxy, proxy);
            SetOwnerHistory (ifcBuildingElementProxy);
            SetName (ifcBuildingElementProxy, proxy);
            SetString (ifcBuildingElementProxy, "ObjectType", proxy.ProxyType);
            
            PlaceInBuilding (ifcBuildingElementProxy);
            
            AddRelationship ("IfcProduct_Representation", ifcBuildingElementProxy, productRepresentation);
            
            SetInSpatialStructure (ifcBuildingElementProxy, proxy);
            
            SetInt (ifcBuildingElementProxy, "CompositionType", (int) IfcElementCompositionEnum.ELEMENT);

            return ifcBuildingElementProxy;
        }

        private IECInstance AddProxyProductRepresentation (IsmProxy proxy) {
            // A null body from the proxy geometry stops the wrapping and returns null, which
            // AddProxy treats as "skip this proxy".
            IECInstance body = AddBodyRepresentation (proxy.Geometry);
            
            if (null == body) {
                return null;
            }
            
            IECInstance productRepresntation = AddInstance ("IfcProductRepresentation");
            
            AddRelationship ("IfcProductRepresentation_Representations", productRepresntation, body);
            
            return productRepresntation;
        }
        
        private void ProcessGrids () {
            // Null is passed as the object-type argument, and every grid returned is exported.
            // Each grid is handled in its own try block, so one failing grid is logged and the
            // others still export.
            List<IsmGrid> grids = m_model.GetObjects<IsmGrid>((IsmObjectType?)null);
            m_modelWriter.Progress.StartPhase (Resources.Progress_ExpGrids, grids.Count);
            
            foreach (IsmGrid grid in grids) {
                try {
                    m_modelWriter.Progress.IncPahseCounter();
                    ProcessGrid (grid);
                }
                catch (Exception ex) {
                    LogException (grid, ex);
                }
            }
        }
        
        /// <summary>
        /// The grid is placed using its origin, RAxis and TAxis, and its lines are then
        /// re-expressed in that same local system by AddGridLines. The two steps must agree on the
        /// axes or the lines would be offset from the placement. The curves returned for the lines
        /// become the grid's FootPrint geometric curve set.
        /// </summary>
        private void ProcessGrid (IsmGrid ismGrid) {
            IECInstance ifcGrid = AddInstance ("IfcGrid");
            SetGlobalId (ifcGrid, ismGrid);
            SetOwnerHistory (ifcGrid);
            SetName (ifcGrid, ismGrid);
            SetString (ifcGrid, "ObjectType", ismGrid.UserTypeName);
            PlaceInBuilding (ifcGrid, ismGrid.Origin, ismGrid.RAxis, ismGrid.TAxis);
            SetInSpatialStructure (ifcGrid, ismGrid);
            var gridLines = AddGridLines (ifcGrid, ismGrid);
            AddGeomCurveSetRepresentation (ifcGrid, gridLines, "FootPrint");
        }
        /// <summary>
        /// A new axisGroups list is created for each grid, so custom axis-group numbering starts
        /// again at U for every grid. Lines that produce no curve are logged as lost and left out
        /// of the footprint, while the remaining lines are still exported.
        /// </summary>
        private List<IECInstance> AddGridLines (IECInstance ifcGrid, IsmGrid ismGrid) {
            var ismGridLines = ismGrid.GridLines;
            var gridLines = new List<IECInstance>();
            var axisGroups = new List<string>();
            if (null != ismGridLines) {
                foreach (IsmGridLine ismGridLine in ismGridLines) {
                    IECInstance gridLine = AddGridLine(ifcGrid, ismGridLine, axisGroups, ismGrid);
                    if (null != gridLine) {
                        gridLines.Add(gridLine);
                    } else {
                        AddLogMessage(ismGridLine, Resources.Log_GridLineLost);
                    }
                }
            }
            return gridLines;
        }
        private IECInstance AddGridLine (IECInstance ifcGrid, IsmGridLine ismGridLine, List<string> axisGroups, IsmGrid ismGrid) {

            // Arcs and straight segments are moved into the grid's local system here; a null
            // result ends this line with null, which the caller logs.
            var curve = SetGridLineToLCS(ismGrid, ismGridLine.Curve);
            if (curve == null) {
                return null;
            }
            // The axis curve is written two-dimensional, which relies on the transformed curve
            // lying in the grid's local XY plane.
            IECInstance curve3D = AddCurve3D (curve, Dim._2);
            if (null == curve3D) {
                return null;
            }
            
            // The AxisTag comes from the line's Name, falls back to its ShortId, and is omitted
            // when both are null or empty.
            string name = ismGridLine.Name;
            
            if (String.IsNullOrEmpty (name)) {
                name = ismGridLine.ShortId;
            }

            IECInstance ifcGridAxis = AddInstance ("IfcGridAxis");
            AddRelationship ("IfcGridAxis_AxisCurve", ifcGridAxis, curve3D);
            
            if (!String.IsNullOrEmpty (name)) {
                SetString (ifcGridAxis, "AxisTag", name);
            }
                
            // The initial value is replaced in every branch of the switch. R and Radial lines go
            // to U, S and Circular lines go to V, custom lines are grouped by their axis group,
            // and unknown kinds are logged as not implemented and placed in W.
            string gridGroup = "IfcGrid_UAxes";
            switch (ismGridLine.GridLineKind) {

            case Api_5_0.IsmGridLineKind.R:
            case Api_5_0.IsmGridLineKind.Radial:
                gridGroup = "IfcGrid_UAxes";
                break;

            case Api_5_0.IsmGridLineKind.S:
            case Api_5_0.IsmGridLineKind.Circular:
                gridGroup = "IfcGrid_VAxes";
                break;

            case Api_5_0.IsmGridLineKind.Custom:
                gridGroup = GetCustomGridLineAxes (ismGridLine, axisGroups);
                break;
            
            default:
                AddLogMessage (ismGridLine, Resources.Log_NotImpl, ismGridLine.GridLineKind.ToString());
                gridGroup = "IfcGrid_WAxes";
                break;
            }
            // The axis curve instance is returned, not the IfcGridAxis, because the caller gathers
            // these curves for the grid's footprint representation.
            AddRelationship(gridGroup, ifcGrid, ifcGridAxis);
            return curve3D;
        }
        /// <summary>
        /// Only circular arcs and line segments are transformed. Any other curve type is returned
        /// unchanged and so stays in global API coordinates.
        /// </summary>
        private IsmCurve3D SetGridLineToLCS (IsmGrid grid, IsmCurve3D curve) {
            IsmCurve3D returnCurve;
            if (curve is IsmCircularArc3D) {
                returnCurve = GetCurveInGridsLCS ((IsmCircularArc3D) curve, grid);
            }
            else if (curve is IsmLineSegment3D) {
                returnCurve = GetCurveInGridsLCS ((IsmLineSegment3D) curve, grid);
            }
            else {
                returnCurve = curve;
            }
            return returnCurve;
        }
        
        private IsmCurve3D GetCurveInGridsLCS (IsmLineSegment3D line, IsmGrid grid) {
            // The gridline is in the global API coordinate system.
            // Because the Ifc grid local coordinate system
            // origin and axes can be arbitrary
            // the gridline is transformed to the LCS.
            IsmPoint3D startPoint, endPoint;
            // First reflect gridline about the grid R axis if the grid T axis points downwards.
            if (grid.TAxis.Z < 0.0) {
                // The grid origin is subtracted first, so the reflection is done about an axis
                // through the grid origin.
                var mirroredStartPoint = GetMirroredPointAboutAxis (line.StartPoint.Minus(grid.Origin), grid.RAxis);
                var mirroredEndPoint = GetMirroredPointAboutAxis (line.EndPoint.Minus(grid.Origin), grid.RAxis);
                startPoint = mirroredStartPoint;
                endPoint = mirroredEndPoint;
            }
            else {
                startPoint = line.StartPoint.Minus(grid.Origin);
                endPoint = line.EndPoint.Minus (grid.Origin);
            }
            
            // Next rotate the line to LCS if RAxis and TAxis are not global axes.
            IsmPoint3D gAzimuth = new IsmPoint3D (1.0, 0.0, 0.0); // global x-axis
            IsmPoint3D gInclination = new IsmPoint3D (0.0, 0.0, 1.0); // global z-axis
            // When RAxis lies along global X and TAxis along global Z within VectorTolerance, the
            // translated and possibly mirrored points are already in local coordinates, so no
            // rotation is applied.
            if (grid.RAxis.IsAligned (gAzimuth, IsmTolerances.VectorTolerance)
                && grid.TAxis.IsAligned (gInclination, IsmTolerances.VectorTolerance)) {
                return new IsmLineSegment3D (startPoint, endPoint);
            }
            
            double azimuth, inclination, radius;
            TransformPointToSpherical (startPoint.X, startPoint.Y, startPoint.Z, out azimuth, out inclination, out radius);
            double azimuth2, inclination2, radius2;
            TransformPointToSpherical (endPoint.X, endPoint.Y, endPoint.Z, out azimuth2, out inclination2, out radius2);

            // Both offsets come from the arccosine of a dot product with a global axis, which
            // treats RAxis and TAxis as unit vectors and gives an angle between 0 and PI. The sign
            // is flipped when RAxis.Y is positive so that adding the offset rotates points back
            // toward global X. For example, RAxis (0,1,0) gives PI/2, flipped to -PI/2; the point
            // (0,5,0), with azimuth PI/2, then ends at azimuth 0, which is (5,0,0).
            double azimuthOffset = System.Math.Abs(System.Math.Acos (grid.RAxis.DotProduct (gAzimuth)));
            double inclinationOffset = System.Math.Abs (System.Math.Acos (grid.TAxis.DotProduct (gInclination)));
            azimuthOffset *= grid.RAxis.Y > 0.0 ? -1 : 1;

            IsmPoint3D finalStartPoint;
            // The rotation is done by shifting angles in spherical coordinates, so each point
            // keeps its distance from the grid origin. The inclination offset is subtracted while
            // the azimuth offset is added.
            TransformPointFromSpherical(azimuth + azimuthOffset, inclination - inclinationOffset, radius, out finalStartPoint);
            IsmPoint3D finalEndPoint;
            TransformPointFromSpherical(azimuth2 + azimuthOffset, inclination2 - inclinationOffset, radius2, out finalEndPoint);
            return new IsmLineSegment3D (finalStartPoint, finalEndPoint);
        }

        /// <summary>
        /// Reflects the point across the vertical plane that contains the axis: the azimuth φ
        /// becomes 2α − φ, and inclination and radius are unchanged. For axis (1,0,0), α is 0, so
        /// (1,1,0) at azimuth PI/4 becomes azimuth −PI/4, which is (1,−1,0). The axis is converted
        /// with the unit-vector helper, so it is expected to have length 1.
        /// </summary>
        private IsmPoint3D GetMirroredPointAboutAxis (IsmPoint3D point, IsmPoint3D axis) {
            double azimuth, inclination, radius;
            TransformPointToSpherical (point.X, point.Y, point.Z, out azimuth, out inclination, out radius);
            double axisAzimuth, axisInclination;
            TransformUnitVectorToSpherical (axis.X, axis.Y, axis.Z, out axisAzimuth, out axisInclination);
            double newAzimuth = 2.0 * axisAzimuth - azimuth;
            IsmPoint3D mirroredPoint;
            TransformPointFromSpherical (newAzimuth, inclination, radius, out mirroredPoint);
            return mirroredPoint;
        }

        /// <summary>
        /// Uses the physics convention: inclination is measured from +Z and azimuth from +X in the
        /// XY plane. Radius 5, azimuth 0 and inclination PI/2 give (5,0,0).
        /// </summary>
        private void TransformPointFromSpherical(double azimuth, double inclination, double radius, out IsmPoint3D cartesianPoint) {
            cartesianPoint = new IsmPoint3D (radius * System.Math.Cos (azimuth) * System.Math.Sin (inclination), 
                radius * System.Math.Sin (azimuth) * System.Math.Sin (inclination), 
                radius * System.Math.Cos (inclination));
        }

        private void TransformPointToSpherical (double x, double y, double z, out double azimuth, out double inclination, out double radius) {
            // The origin is handled separately because z / radius would divide by zero; it maps to
            // all-zero angles and radius, and converting back gives the origin again.
            if (x == 0.0 && y == 0.0 && z == 0.0) {
                azimuth = 0.0;
                inclination = 0.0;
                radius = 0.0;
                return;
            }

            radius = System.Math.Sqrt (x * x + y * y + z * z);
            // Atan of y/x covers only (−PI/2, PI/2), so PI is added for negative x; the point
            // (−1,0,0) gives 0 + PI = PI. With x zero, the azimuth is ±PI/2 by the sign of y, or 0
            // on the Z axis. Results therefore range from −PI/2 up to but not including 3PI/2.
            azimuth = x != 0.0 ? (System.Math.Atan (y / x) + (x < 0.0 ? System.Math.PI : 0.0)) : ((System.Math.PI / 2.0) * System.Math.Sign (y));
            inclination = System.Math.Acos (z / radius);
        }
        private IsmCurve3D GetCurveInGridsLCS(IsmCircularArc3D ismCircularArc3D, IsmGrid grid) {
            // The curve is in the global API coordinate system.
            // Because the Ifc grid local coordinate system
            // origin and axes can be arbitrary
            // the curve is transformed to the LCS.

            IsmPoint3D finalTAxis = ShiftAxis(ismCircularArc3D.TAxis, grid.TAxis, 0.0);
            // The arc's TAxis has the grid TAxis azimuth removed. Its RAxis has the grid RAxis
            // azimuth removed, plus the sweep angle when the shifted TAxis points downward. The
            // centre is only translated by the grid origin, and the radius, start angle and sweep
            // angle are copied unchanged.
            IsmPoint3D finalRAxis = ShiftAxis(ismCircularArc3D.RAxis, grid.RAxis, finalTAxis.Z < 0.0 ? ismCircularArc3D.SweepAngle : 0.0);

            return new IsmCircularArc3D (ismCircularArc3D.Center.Minus(grid.Origin),
                ismCircularArc3D.Radius, finalRAxis, finalTAxis, ismCircularArc3D.StartAngle, ismCircularArc3D.SweepAngle);
        }

        /// <summary>
        /// Rotates a unit vector about global Z by subtracting the azimuth of axisOffset and adding
        /// azimuthOffset2. The vector's inclination is kept, and only the azimuth of axisOffset is
        /// used. For axis (1,0,0) and offset (0,1,0), 0 − PI/2 gives (0,−1,0) once the near-zero X
        /// component is snapped.
        /// </summary>
        private IsmPoint3D ShiftAxis(IsmPoint3D axis, IsmPoint3D axisOffset, double azimuthOffset2) {
            double azimuthAngle, inclinationAngle;

            TransformUnitVectorToSpherical(axis.X, axis.Y, axis.Z, out azimuthAngle, out inclinationAngle);

            double azimuthAngleOffset, inclinationAngleOffset;
            TransformUnitVectorToSpherical(axisOffset.X, axisOffset.Y, axisOffset.Z, out azimuthAngleOffset, out inclinationAngleOffset);

            double adjustedAzimuthAngle = azimuthAngle - azimuthAngleOffset + azimuthOffset2;
            IsmPoint3D shiftedAxis;
            TransformUnitVectorFromSpherical(adjustedAzimuthAngle, inclinationAngle, out shiftedAxis);

            return shiftedAxis;
        }

        /// <summary>
        /// Components smaller than PlanarTolerance are set to exactly zero. This removes rounding
        /// residue such as cos(PI/2) evaluating to about 6e-17, as long as that residue is below
        /// the tolerance, so that later Z sign checks and alignment tests see clean axes.
        /// </summary>
        private void TransformUnitVectorFromSpherical(double Azimuth, double Inclination, out IsmPoint3D shiftedAxis) {
            double adjustedX = System.Math.Sin(Inclination) * System.Math.Cos(Azimuth);
            double adjustedY = System.Math.Sin(Inclination) * System.Math.Sin(Azimuth);
            double adjustedZ = System.Math.Cos(Inclination);
            if (System.Math.Abs(adjustedX) < IsmTolerances.PlanarTolerance)
                adjustedX = 0.0;
            if (System.Math.Abs(adjustedY) < IsmTolerances.PlanarTolerance)
                adjustedY = 0.0;
            if (System.Math.Abs(adjustedZ) < IsmTolerances.PlanarTolerance)
                adjustedZ = 0.0;

            shiftedAxis = new IsmPoint3D(adjustedX, adjustedY, adjustedZ);
        }

        private void TransformUnitVectorToSpherical(double x, double y, double z, out double azimuth, out double inclination){
            // A unit vector along +Y gives PI/2 and one along -Y gives -PI/2, as in
            // TransformPointToSpherical. PI is added when x is negative so that the azimuth lands
            // in the correct half-plane.
            if (x == 0.0)
                azimuth = (System.Math.PI / 2.0) * System.Math.Sign(y);
            else
                azimuth = System.Math.Atan(y / x) + (x < 0.0 ? System.Math.PI : 0.0);
            // Acos(z) equals the inclination only when the vector has length 1; longer vectors
            // would give NaN or wrong angles.
            inclination = System.Math.Acos(z);
        }

        /// <summary>
        /// Lines that are not IsmCustomGridLine go to W. A null AxisGroup is keyed as "(null)", so
        /// all such lines share one group. Groups receive an index in the order they are first seen
        /// on this grid: index 0 maps to U, 1 to V, and every later index to W. For groups A, B, A,
        /// C the result is U, V, U, W.
        /// </summary>
        private string GetCustomGridLineAxes (IsmGridLine ismGridLine, List<string> axisGroups) {
            IsmCustomGridLine ismCustomGridLine = ismGridLine as IsmCustomGridLine;

            if (null == ismCustomGridLine) {
                return "IfcGrid_WAxes";
            }
            
            string axisGroup = (null != ismCustomGridLine.AxisGroup) ? ismCustomGridLine.AxisGroup : "(null)";
            int axis = -1;
            int i = 0;
            foreach (string group in axisGroups) {
                if (group.Equals(axisGroup)) {
                    axis = i;
                    break;
                }
                ++i;
            }
            if (axis < 0) {
                axis = axisGroups.Count;
                axisGroups.Add(axisGroup);
            }
            
            switch (axis) {
            case 0:
                return "IfcGrid_UAxes";
            case 1:
                return "IfcGrid_VAxes";
            default:
                return "IfcGrid_WAxes";
            }
        }

        /// <summary>
        /// The categories overlap because Is also matches subclasses; a curve, for example, counts
        /// toward both the point-curve-surface count and the geometric-set count. The
        /// representation type is the first category in the fixed priority order below whose count
        /// equals the number of items, and Mixed3D is used when none covers all of them. Two
        /// swept-disk items, for example, give an advanced-swept-solid count of 2 and are typed
        /// AdvancedSweptSolid before SolidModel is checked.
        /// </summary>
        private void DetectShapeRepresentationType (IECInstance shapeRepresentation) {
            List<IECInstance> items = FindRelationshipTargets (shapeRepresentation, "IfcRepresentation_Items");

            int pointCurveSurfaceCount          = 0;
            int geomSetCount                    = 0;
            int surfaceModelCount               = 0;
            int csgCount                        = 0;
            int clippingCount                   = 0;
            int advancedSweptSolidCount         = 0;
            int solidModelCount                 = 0;
            int sweptSolidCount                 = 0;
            int sectionedSpineCount             = 0;
            int mappedItemCount                 = 0;
            
            IECClass ifcPointClass                      = IfcSchema["IfcPoint"];
            IECClass ifcCurveClass                      = IfcSchema["IfcCurve"];
            IECClass ifcSurfaceClass                    = IfcSchema["IfcSurface"];
            IECClass ifcGeometricCurveSetClass          = IfcSchema["IfcGeometricCurveSet"];
            IECClass ifcGeometricSetClass               = IfcSchema["IfcGeometricSet"];
            IECClass ifcShellBasedSurfaceModelClass     = IfcSchema["IfcShellBasedSurfaceModel"];
            IECClass ifcFaceBasedSurfaceModelClass      = IfcSchema["IfcFaceBasedSurfaceModel"];
            IECClass ifcFacetedBrepClass                = IfcSchema["IfcFacetedBrep"];
            IECClass ifcFacetedBrepWithVoidsClass       = IfcSchema["IfcFacetedBrepWithVoids"];
            IECClass ifcSolidModelClass                 = IfcSchema["IfcSolidModel"];
            IECClass ifcSweptAreaSolidClass             = IfcSchema["IfcSweptAreaSolid"];
            IECClass ifcBooleanResultClass              = IfcSchema["IfcBooleanResult"];
            IECClass ifcBooleanClippingResultClass      = IfcSchema["IfcBooleanClippingResult"];
            IECClass ifcSurfaceCurveSweptAreaSolidClass = IfcSchema["IfcSurfaceCurveSweptAreaSolid"];
            IECClass ifcSweptDiskSolidClass             = IfcSchema["IfcSweptDiskSolid"];
            IECClass ifcSectionedSpineClass             = IfcSchema["IfcSectionedSpine"];
            IECClass ifcMappedItemClass                 = IfcSchema["IfcMappedItem"];
            foreach (IECInstance item in items) {
                
                IECClass itemClass = item.ClassDefinition; 

                if (itemClass.Is (ifcPointClass) || itemClass.Is (ifcCurveClass) || itemClass.Is (ifcSurfaceClass)) {
                    ++ pointCurveSurfaceCount;
                }
                if (itemClass.Is (ifcGeometricCurveSetClass) || itemClass.Is (ifcGeometricSetClass) || itemClass.Is (ifcPointClass) || itemClass.Is (ifcCurveClass)) {
                    ++ geomSetCount;
                }
                if (itemClass.Is (ifcShellBasedSurfaceModelClass) || itemClass.Is (ifcFaceBasedSurfaceModelClass) || itemClass.Is (ifcFacetedBrepClass) || itemClass.Is (ifcFacetedBrepWithVoidsClass)) {
                    ++ surfaceModelCount;
                }
                if (itemClass.Is (ifcSolidModelClass)) {
                    ++ solidModelCount;
                }
                if (itemClass.Is (ifcSweptAreaSolidClass)) {
                    ++ sweptSolidCount;
                }
                if (itemClass.Is (ifcBooleanResultClass)) {
                    ++ csgCount;
                }
                if (itemClass.Is (ifcBooleanClippingResultClass)) {
                    ++ clippingCount;
                }
                if (itemClass.Is (ifcSurfaceCurveSweptAreaSolidClass) || itemClass.Is (ifcSweptDiskSolidClass)) {
                    ++ advancedSweptSolidCount;
                }
                if (itemClass.Is (ifcSectionedSpineClass)) {
                    ++ sectionedSpineCount;
                }
                if (itemClass.Is (ifcMappedItemClass)) {
                    ++ mappedItemCount;
                }
            }
            
            int totalCount = items.Count;
            
            string repType = null;
            
            // With no items at all, the total is 0 and equals the first count tested, so an empty
            // representation is typed MappedRepresentation.
            if (mappedItemCount == totalCount) {
                repType = "MappedRepresentation";
            }
            else if (sectionedSpineCount == totalCount) {
                repType = "SectionedSpine";
            }
            else if (clippingCount == totalCount) {
                repType = "Clipping";
            }
            else if (csgCount == totalCount) {
                repType = "CSG";
            }
            else if (advancedSweptSolidCount == totalCount) {
                repType = "AdvancedSweptSolid";
            }
            else if (sweptSolidCount == totalCount) {
                repType = "SweptSolid";
            }
            else if (surfaceModelCount == totalCount) {
                repType = "SurfaceModel";
            }
            else if (solidModelCount == totalCount) {
                repType = "SolidModel";
            }
            else if (geomSetCount == totalCount) {
                repType = "GeometricCurveSet";
            }
            else if (pointCurveSurfaceCount == totalCount) {
                repType = "GeometricSet";
            }
            else {
                repType = "Mixed3D";
            }
            
            if (null != repType) {
                SetString (shapeRepresentation, "RepresentationType", repType);
            }
        }

        /// <summary>
        /// Items are taken from both the collection and the single item, and either may be null.
        /// The type is detected only when reprType is null, and detection reads the items back
        /// through relationship targets, so it has to run after all the Items relationships are
        /// added, as it does here.
        /// </summary>
        private IECInstance AddShapeRepresentation (string reprID, string reprType, IEnumerable<IECInstance> reprItems, IECInstance repItem) {
            IECInstance shapeRepresentation = AddInstance ("IfcShapeRepresentation");
            
            SetContextOfItems (shapeRepresentation);

            if (null != reprItems) {
                foreach (IECInstance item in reprItems) {
                    AddRelationship ("IfcRepresentation_Items", shapeRepresentation, item);
                }
            }
            if (null != repItem) {
                AddRelationship ("IfcRepresentation_Items", shapeRepresentation, repItem);
            }
            if (null != reprID) {
                SetString (shapeRepresentation, "RepresentationIdentifier", reprID);
            }
            if (null != reprType) {
                SetString (shapeRepresentation, "RepresentationType", reprType);
            }
            else {
                DetectShapeRepresentationType (shapeRepresentation);
            }
            
            return shapeRepresentation;
        }
    }
}
