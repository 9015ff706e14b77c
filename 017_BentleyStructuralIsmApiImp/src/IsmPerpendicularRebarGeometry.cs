using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

using Bentley.Geometry.Common;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Query;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Checks one perpendicular rebar instance, builds its first, typical and last detailed shapes
    /// in local coordinates, and places them along the layout path. Shape properties are valid only
    /// when IsUseable is true.
    /// </summary>
    public class IsmPerpendicularRebarGeometry
    {
        #region Private Fields
        
        private bool m_useable = false;
        private IsmRebarDetailingParameters m_detailingParameters = null;
        private bool m_isContinuousBar = false;
        private bool m_hasSpecialFirstBar = false;
        private bool m_hasSpecialLastBar = false;
        private IsmCurve3D m_firstBarShape = null;
        private IsmCurve3D m_typicalBarShape = null;
        private IsmCurve3D m_lastBarShape = null;
        private double m_actualBarSpacing;
        private IsmCurve3D m_layoutPath = null;
        private IsmPoint3D m_sAxis = null;
        private IsmPoint3D m_tAxis = null;

        #endregion Private Fields

        #region Public Properties
        public bool IsUseable
        {
            get { return m_useable; }
        }
        public bool IsContinuousBar
        {
            get { return m_isContinuousBar; }
        }
        public double BarArea
        {
            get { return m_detailingParameters.BarArea ?? 0.0; }
        }
        public double BarDiameter
        {
            get { return m_detailingParameters.BarDiameter ?? 0.0; }
        }
        public bool HasSpecialFirstBar
        {
            get { return m_hasSpecialFirstBar; }
        }
        public bool HasSpecialLastBar
        {
            get { return m_hasSpecialLastBar; }
        }
        public IGeometry FirstBarShape
        {
            get { return m_firstBarShape.CommonGeometry(); }
        }
        public IGeometry TypicalBarShape
        {
            get { return m_typicalBarShape.CommonGeometry(); }
        }
        public IGeometry LastBarShape
        {
            get { return m_lastBarShape.CommonGeometry(); }
        }
        public double DetailedBarLength
        {
            get { return m_typicalBarShape.Length; }
        }
        public IGeometry LayoutPath
        {
            get { return m_layoutPath.CommonGeometry(); }
        }
        public double LayoutPathLength
        {
            get { return m_layoutPath.Length; }
        }
        public IGeometry SAxis
        {
            get { return m_sAxis.CommonGeometry(); }
        }
        public IGeometry TAxis
        {
            get { return m_tAxis.CommonGeometry(); }
        }
        public double ActualBarSpacing
        {
            get { return m_actualBarSpacing; }
        }
        public int SpaceCount
        {
            // Rounds rather than truncates, so a spacing that divides the path length almost
            // exactly still counts every space. Throws nothing when the object is unusable,
            // because spacing stays 0.0 and the division gives infinity or NaN before the cast.
            get { return (int)Math.Round(LayoutPathLength / ActualBarSpacing); }
        }
        public int BarCount
        {
            // A non-continuous layout has a bar at each end of the path, so bars are one more than
            // spaces, e.g. a 3.0 path at 0.5 spacing gives 6 spaces and 7 bars.
            get { return SpaceCount + 1; }
        }
        public double IndividualBarMass
        {
            // Mass is length times cross-section area times the default unit mass. Bar length is
            // the detailed typical shape, so hook lengths are included but first/last special
            // shapes are not.
            get { return DetailedBarLength * BarArea * IsmRebarMaterial.DefaultUnitMass; }
        }
        public double GroupBarMass
        {
            // For a continuous bar this multiplies the typical length by SpaceCount, matching the
            // spiral drawn as a single chain with one piece per space.
            get { return (IndividualBarMass * (m_isContinuousBar ? SpaceCount : BarCount)); }
        }
        #endregion Public Properties
        
        #region Constructors
        
        public IsmPerpendicularRebarGeometry(IECInstance perpendicularRebar)
        {
            // Every early return below leaves the object unusable with the shapes null, so the
            // shape properties would throw if read.
            m_useable = false;
            string label = IsmObject.GenerateShortId(IsmEcPropertyHelper.ReadStringProperty(perpendicularRebar, "Id"));
            m_layoutPath = IsmEcPropertyHelper.ReadCurve3DProperty(perpendicularRebar, "LayoutPath");
            m_sAxis = IsmEcPropertyHelper.ReadPoint3DProperty(perpendicularRebar, "SAxis");
            m_tAxis = IsmEcPropertyHelper.ReadPoint3DProperty(perpendicularRebar, "TAxis");
            
            // Catch missing geometry
            if (m_layoutPath == null)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because LayoutPath is null", label));
                m_useable = false;
                return;
            }
            if (m_sAxis == null)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because SAxis is null", label));
                m_useable = false;
                return;
            }
            if (m_tAxis == null)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because TAxis is null", label));
                m_useable = false;
                return;
            }
            
            // Catch invalid directions
            if (m_sAxis.Magnitude() == 0.0)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because SAxis is (0,0,0)", label));
                m_useable = false;
                return;
            }
            if (m_tAxis.Magnitude() == 0.0)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because TAxis is (0,0,0)", label));
                m_useable = false;
                return;
            }
            // Both axes are normalized before the perpendicular and parallel checks so the
            // tolerance compares directions, not lengths.
            m_sAxis = m_sAxis.UnitVector();
            m_tAxis = m_tAxis.UnitVector();
            if (!m_sAxis.IsPerpendicular(m_tAxis, IsmTolerances.LooseVectorTolerance))
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because SAxis and TAxis are not perpendicular", label));
                m_useable = false;
                return;
            }
            // Only the start direction is checked, so a curved path that later turns parallel to
            // an axis is not caught here.
            IsmPoint3D directionAtStart = m_layoutPath.StartDirection;
            if (directionAtStart.IsParallel(m_sAxis, IsmTolerances.LooseVectorTolerance))
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because LayoutPath is parallel with SAxis", label));
                m_useable = false;
                return;
            }
            if (directionAtStart.IsParallel(m_tAxis, IsmTolerances.LooseVectorTolerance))
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because LayoutPath is parallel with TAxis", label));
                m_useable = false;
                return;
            }
            
            // Catch invalid Spacing
            double requestedBarSpacing = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Spacing") ?? 0.0;
            if (requestedBarSpacing <= 0.0)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because Spacing is not positive", label));
                m_useable = false;
                return;
            }
            // Spacing must be set before the plain shape is made, because the spiral shape uses it
            // as its pitch.
            m_actualBarSpacing = IsmRebarGeometryBuilder.EffectiveSpacing(m_layoutPath.Length, requestedBarSpacing);
            
            // Catch unknown BarShape
            IsmCurve3D plainBarShape = CreatePlainBarGeometry(perpendicularRebar);
            if (plainBarShape == null)
            {
                IsmLogger.warning(string.Format("Cannot draw perpendicular rebar ({0}) because there is no BarShape", label));
                m_useable = false;
                return;
            }
            // Detailing reads the bar shape and the hook settings, and must run before m_useable
            // is set so a failure there leaves the object unusable.
            CalcDetailedBarShapes(perpendicularRebar, plainBarShape);
            m_useable = true;
        }
        
        #endregion Constructors
        
        #region Public Methods
        
        public List<IsmCurve3D> DetailedGlobalBarGeometries
        ()
        {
            List<IsmCurve3D> results = new List<IsmCurve3D>();
            if (m_isContinuousBar)
            {
                results.Add(DetailedGlobalContinuousBarGeometry());
                return results;
            }
            
            // Use axes, origins and local-to-global transforms throughout to allow for ...
            // bars that cannot be represented by a 2D drawing in a single plane in the global coordinate system
            # region Calculate detailed bars in each location
            
            // Get the bar orientation at the start of the layout path
            IsmPoint3D s = m_sAxis;
            IsmPoint3D t = m_tAxis;
            IsmPoint3D r = s.CrossProduct(t);
            IsmAxesOrientation3D barAxesOrientation = new IsmAxesOrientation3D(r, s); // X is r (into page) and Y is s (to left of page, along bar)
            
            // Get the bar geometry at the start of the layout path - it is drawn in the local coordinate system
            IsmCurve3D barGeometry = m_typicalBarShape;
            
            // Create the bar coordinate system for each spacing location and transform bar from local to global
            double barSpacing = ActualBarSpacing;
            // Same rounding as SpaceCount, so the list length always equals BarCount.
            int numberOfSpaces = (int)Math.Round(m_layoutPath.Length / m_actualBarSpacing);
            int numberOfBars = numberOfSpaces + 1;
            for (int barIndex = 0; barIndex < numberOfBars; barIndex++)
            {
                // Ratio runs from 0 at the first bar to 1 at the last. Min guards against
                // floating-point drift past the path end. With zero spaces the single bar gets 0/0
                // = NaN, which Min keeps as NaN.
                double ratio = (double)barIndex / (double)numberOfSpaces;
                ratio = Math.Min(ratio, 1.0);
                IsmPoint3D barOrigin = m_layoutPath.PointAlongRatio(ratio);
                // The start orientation is carried along the path so each bar keeps the same
                // orientation relative to a curved path.
                IsmAxesOrientation3D axes = m_layoutPath.TransformAxesFromStartToRatio(barAxesOrientation, ratio);
                IsmCoordinateSystem3D barCoordinatesSystem = new IsmCoordinateSystem3D(barOrigin, axes);
                IsmCurve3D globalBarGeometry = barCoordinatesSystem.ToGlobalCoordinates(barGeometry);
                results.Add(globalBarGeometry);
            }
            # endregion Calculate detailed bars in each location
            
            return results;
        }
        /// <summary>
        /// Builds a spiral-like bar as one chain: one pitch segment per space, with the start hook
        /// only on the first piece and the end hook only on the last.
        /// </summary>
        public IsmCurve3D DetailedGlobalContinuousBarGeometry()
        {
            // Use axes, origins and local-to-global transforms throughout to allow for ...
            // bars that cannot be represented by a 2D drawing in a single plane in the global coordinate system
            # region Calculate detailed bars in each location
            
            // Get the bar orientation at the start of the layout path
            IsmPoint3D s = m_sAxis;
            IsmPoint3D t = m_tAxis;
            IsmPoint3D r = s.CrossProduct(t);
            IsmAxesOrientation3D barAxesOrientation = new IsmAxesOrientation3D(r, s); // X is r (into page) and Y is s (to left of page, along bar)
            
            // Get the bar geometries at the start of the layout path - they are drawn in the local coordinate system
            IsmCurve3D firstBarGeometry = m_firstBarShape;
            IsmCurve3D typicalBarGeometry = m_typicalBarShape;
            IsmCurve3D lastBarGeometry = m_lastBarShape;
            
            // Create the bar coordinate system for each spacing location and transform bar from local to global
            double barSpacing = ActualBarSpacing;
            int numberOfSpaces = (int)Math.Round(m_layoutPath.Length / barSpacing);
            // One piece per space, not per bar, since each piece spans one pitch of the continuous
            // bar. With one space the single piece takes the first shape and loses the end hook.
            // With zero spaces the array is empty.
            int numberOfBars = numberOfSpaces;
            IsmCurve3D[] globalBarCurves = new IsmCurve3D[numberOfBars];
            for (int barIndex = 0; barIndex < numberOfBars; barIndex++)
            {
                double ratio = (double)barIndex / (double)numberOfSpaces;
                ratio = Math.Min(ratio, 1.0);
                IsmPoint3D barOrigin = m_layoutPath.PointAlongRatio(ratio);
                IsmAxesOrientation3D axes = m_layoutPath.TransformAxesFromStartToRatio(barAxesOrientation, ratio);
                IsmCoordinateSystem3D barCoordinatesSystem = new IsmCoordinateSystem3D(barOrigin, axes);
                if (barIndex == 0)
                {
                    globalBarCurves[barIndex] = barCoordinatesSystem.ToGlobalCoordinates(firstBarGeometry);
                }
                else if (barIndex == numberOfBars - 1)
                {
                    globalBarCurves[barIndex] = barCoordinatesSystem.ToGlobalCoordinates(lastBarGeometry);
                }
                else
                {
                    globalBarCurves[barIndex] = barCoordinatesSystem.ToGlobalCoordinates(typicalBarGeometry);
                }
            }
            # endregion Calculate detailed bars in each location
            IsmCurveChain3D globalBarCurveChain = new IsmCurveChain3D(globalBarCurves);
            return globalBarCurveChain;
        }
        
        #endregion Public Methods
        
        #region Private Methods
        
        /// <summary>
        /// Returns the undetailed shape for the instance's class, or null when the class is unknown
        /// or a required dimension is missing. The callers treat null as unusable.
        /// </summary>
        private IsmCurve3D CreatePlainBarGeometry(IECInstance perpendicularRebar)
        {
            // get diameter from the Material
            double? barDiameter = null;
            string materialRelationshipClassName = IsmRelationshipHelper.CreateRelationshipClassName("Rebar", "Material");
            // A missing material relationship leaves barDiameter null, which the shape builders
            // receive as is.
            IECInstance materialRelationship = IsmRelationshipHelper.GetRelationship(materialRelationshipClassName, RelatedInstanceDirection.Forward, perpendicularRebar, null);  //if the relationship doesn't exist, it's UNDEFINED, which means we should use the default
            if (materialRelationship != null) barDiameter = IsmEcPropertyHelper.ReadDoubleProperty(materialRelationship, "Diameter");

            string classType = perpendicularRebar.ClassDefinition.Name;
            switch (classType)
            {
                case "IsmCustomPerpendicularRebar":
                    return IsmEcPropertyHelper.ReadCurve3DProperty(perpendicularRebar, "BarShape");

                case "IsmCircleTieRebar":
                    double? diameter = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Diameter");
                    // Break falls through to the final null return rather than returning a shape
                    // with a default size.
                    if (diameter == null) {break;}
                    return IsmRebarGeometryBuilder.CircleTieShape((double)diameter, barDiameter);

                case "IsmDiamondTieRebar":
                    double? depth = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Depth");
                    double? width = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Width");
                    if ((depth == null) || (width == null)) {break;}
                    return IsmRebarGeometryBuilder.DiamondTieShape((double)depth, (double)width, barDiameter);

                case "IsmLappedTopRectangleTieRebar":
                    depth = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Depth");
                    width = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Width");
                    if ((depth == null) || (width == null)) {break;}
                    return IsmRebarGeometryBuilder.LappedTopRectangleTieShape((double)depth, (double)width, barDiameter);

                case "IsmOpenUTieRebar":
                    depth = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Depth");
                    width = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Width");
                    if ((depth == null) || (width == null)) {break;}
                    // The open U shape is built without the bar diameter, unlike the closed ties.
                    return IsmRebarGeometryBuilder.OpenUTieShape((double)depth, (double)width);

                case "IsmRectangleTieRebar":
                    depth = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Depth");
                    width = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Width");
                    if ((depth == null) || (width == null)) {break;}
                    return IsmRebarGeometryBuilder.RectangleTieShape((double)depth, (double)width, barDiameter);

                case "IsmSpiralTieRebar":
                    diameter = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Diameter");
                    if (diameter == null) {break;}
                    // The spiral pitch equals the effective spacing, so the constructor must
                    // compute spacing first.
                    return IsmRebarGeometryBuilder.SpiralTieShape((double)diameter, this.m_actualBarSpacing);

                case "IsmStraightPerpendicularRebar":
                    double? length = IsmEcPropertyHelper.ReadDoubleProperty(perpendicularRebar, "Length");
                    if (length == null) {break;}
                    return IsmRebarGeometryBuilder.StraightShape((double)length);

                default:
                    IsmLogger.error("Unknown perpendicular rebar type " + classType + " in IsmPerpendicularRebarGeometry.CreatePlainBarGeometry");
                    break;
            }
            
            return null;
        }
        /// <summary>
        /// Sets all three detailed shapes and the special-bar flags. For non-continuous bars all
        /// three point to the same curve instance.
        /// </summary>
        private void CalcDetailedBarShapes(IECInstance perpendicularRebar, IsmCurve3D plainBarShape)
        {
            // Detail the plain shape with hooks, heels, etc. at the ends. Since this isn't a polar bar, it 
            // doesn't have hooks or a heel on the inner face of the bar (the face that is included in the polar bar).
            this.m_detailingParameters = IsmRebarDetailingParameters.NewForPerpendicularRebar(perpendicularRebar, plainBarShape);
            
            // Check for a continuous bar, e.g., a Spiral
            m_isContinuousBar = IsOneContinuousBar(perpendicularRebar);
            if (m_isContinuousBar)
            {
                // It is a single, continuous bar, so hooks are present only at the start of the first bar and at the end of the last bar
                // Remember the saved end condition hooks as well as the first/last bar hooks at the beginning and end of the curve
                Api_5_0.IsmRebarHook startHook = this.m_detailingParameters.EffectiveStartHook;
                Api_5_0.IsmRebarHook endHook = this.m_detailingParameters.EffectiveEndHook;
                
                // Create the typical bar shape - no hooks at either end
                this.m_detailingParameters.StartHook = Api_5_0.IsmRebarHook.None;
                this.m_detailingParameters.EndHook = Api_5_0.IsmRebarHook.None;
                this.m_typicalBarShape = IsmRebarGeometryBuilder.DetailBar(plainBarShape, this.m_detailingParameters);
                
                // Create the first bar shape if it is different from the typical shape
                if (startHook != Api_5_0.IsmRebarHook.None)
                {
                    // The firstBarShape is different from the typicalBarShape
                    this.m_detailingParameters.StartHook = startHook;
                    this.m_firstBarShape = IsmRebarGeometryBuilder.DetailBar(plainBarShape, this.m_detailingParameters);
                    // Clears the start hook again so the last-bar shape gets only the end hook.
                    this.m_detailingParameters.StartHook = Api_5_0.IsmRebarHook.None; // reset for next use
                    this.m_hasSpecialFirstBar = true;
                }
                else
                {
                    // The firstBarShape is the same as the typicalBarShape
                    this.m_firstBarShape = this.m_typicalBarShape;
                    this.m_hasSpecialFirstBar = false;
                }
                
                // Create the last bar shape if it is different from the typical shape
                if (endHook != Api_5_0.IsmRebarHook.None)
                {
                    // The lastBarShape is different from the typicalBarShape
                    this.m_detailingParameters.EndHook = endHook;
                    this.m_lastBarShape = IsmRebarGeometryBuilder.DetailBar(plainBarShape, this.m_detailingParameters);
                    // This resets StartHook, not EndHook, and the restore below sets both values
                    // anyway.
                    this.m_detailingParameters.StartHook = startHook;
                    this.m_hasSpecialLastBar = true;
                }
                else
                {
                    // The lastBarShape is the same as the typicalBarShape
                    this.m_lastBarShape = this.m_typicalBarShape;
                    this.m_hasSpecialLastBar = false;
                }
                
                // Restore original hook values
                this.m_detailingParameters.StartHook = startHook;
                this.m_detailingParameters.EndHook = endHook;
            }
            else
            {
                this.m_typicalBarShape = IsmRebarGeometryBuilder.DetailBar(plainBarShape, this.m_detailingParameters);
                this.m_firstBarShape = this.m_typicalBarShape;
                this.m_lastBarShape = this.m_typicalBarShape;
                this.m_hasSpecialFirstBar = false;
                this.m_hasSpecialLastBar = false;
            }
        }
        /// <summary>
        /// Only spiral ties are treated as one continuous bar. All other classes give separate
        /// identical bars.
        /// </summary>
        private bool IsOneContinuousBar(IECInstance perpendicularRebar)
        {
            string classType = perpendicularRebar.ClassDefinition.Name;
            
            switch (classType)
            {
                case "IsmSpiralTieRebar":
                    return true;

                default:
                    return false;
            }
        }
        
        #endregion Private Methods
    }
}
