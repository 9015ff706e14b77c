/*
 * Wraps an ECInstance as an abstract grid that has an origin, two in-plane direction vectors (R
 * and S) and reverse-referenced grid lines and stories. The static InitializePropertyHolderInfo
 * registers these properties; subclasses call it from their own setup before adding their own
 * properties. The T axis and the plan-grid test are computed from R and S on each read rather than
 * stored. Protected helpers filter, sort and take the minimum or maximum of grid lines by a named
 * property for subclasses. The shadow-copy methods pull axes and the origin Z from the shadow
 * object, and the explicit interface members at the end forward the 3.0, 4.0 and 5.0 APIs to the
 * public members.
 */
using System.Collections.Generic;


using Bentley.ECObjects.Instance;

using Bentley.Geometry;

using Bentley.Structural.Ism.Api_5_0;
using IApi = Bentley.Structural.Ism.Api_5_0.IIsmGrid;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>
    /// Base class for grids
    /// </summary>
    public abstract class IsmGrid : IsmObject, Bentley.Structural.Ism.Api_3_0.IIsmGrid, Bentley.Structural.Ism.Api_4_0.IIsmGrid, IIsmGrid {
        /// <summary>
        /// Initialize Ism property holder info
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
            // The base registration runs first, so a grid's property list extends the one
            // IsmObject defines.
            IsmObject.InitializePropertyHolderInfo(info);
            // Origin is stored in global coordinates and is editable, while RAxis and SAxis are
            // registered as readable global vectors, so ordinary SetProperty is not used for them;
            // SetRAxisSAxis writes them through ForceSetProperty.
            info.AddEcGeometryProperty("Origin", Api.V2, Api.V5, typeof(IsmPoint3D),
                                       PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable,
                                       "L");
            info.AddEcGeometryProperty("RAxis", Api.V2, Api.V5, typeof(IsmPoint3D),
                                       PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Readable);
            info.AddEcGeometryProperty("SAxis", Api.V2, Api.V5, typeof(IsmPoint3D),
                                       PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Readable);
            // Both lists are reverse references found through the named EC relationship classes,
            // so they are read-only here and change only when a grid line or story points at this
            // grid.
            info.AddReverseReferenceListPropertyWithEcClass("GridLines", Api.V2, Api.V5, "IsmGridLine_Grid", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmGridLine));
            info.AddReverseReferenceListPropertyWithEcClass("UsedByStories", Api.V2, Api.V5, "IsmStory_Grids", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmStory));
        }

        /// <summary>
        /// Create a new IsmGrid wrapper around the given ECInstance.
        /// </summary>
        /// <param name="ecInstance">ECInstance</param>
        /// <param name="ismModel">Ism model</param>
        public IsmGrid(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) {
        }

        /// <summary>
        /// CopyAllShadowProperties
        /// </summary>
        public override bool CopyAllShadowProperties() {
            // Without a shadow object the method returns false at once and the base copy is not
            // run.
            IsmObject shadowObject = ShadowObject();
            if (shadowObject == null) {
                return false;
            }
            List<string> propertyNames = new List<string>();
            propertyNames.Add("RAxis");
            propertyNames.Add("SAxis");
            // RAxis and SAxis are read-only, so they are force-copied, and only when the shadow
            // defines at least one of them; the base copy then handles the remaining properties,
            // and its result is returned.
            if (shadowObject.IsAnyPropertyDefined(propertyNames)) {
                ForceCopyShadowProperties(propertyNames);
            }
            return base.CopyAllShadowProperties();
        }

        /// <inheritdoc />
        public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
            base.StandardsCheck(checkResults);
            // Each check is reported to checkResults under the given rule key instead of throwing,
            // so every missing item is listed in one pass.
            checkResults.CheckNonNull("Origin.Required", this, Origin, "Origin must be set.");
            checkResults.CheckNonNull("RAxis.Required", this, RAxis, "RAxis must be set.");
            checkResults.CheckNonNull("SAxis.Required", this, SAxis, "SAxis must be set.");
            // A grid with no grid lines fails this rule even if its origin and axes are set.
            checkResults.CheckNonEmpty("GridLines.Required", this, GridLines, "At least one grid line is required.");
        }

        /// <inheritdoc />
        public override List<IsmStory> AssociatedStories() {
            // The stories that reference this grid are treated as its associated stories.
            return UsedByStories;
        }

        /// <summary>
        /// Get grid lines of given kind -- returned list can be modified
        /// </summary>
        protected List<IsmGridLine> GridLinesOfType(IsmGridLineKind gridLineKind) {
            // The list from GridLines is filtered in place; going from the end backwards keeps
            // RemoveAt from shifting items that have not yet been visited.
            List<IsmGridLine> gridLines = GridLines;
            for (int i = gridLines.Count - 1; i >= 0; --i) {
                IsmGridLine gridLine = gridLines[i];
                if (gridLine.GridLineKind != gridLineKind) {
                    gridLines.RemoveAt(i);
                }
            }
            return gridLines;
        }


        /// <summary>
        /// Sort list of grid lines according to values of given property
        /// </summary>
        protected void SortInPropertyValueOrder(List<IsmGridLine> gridLines, string propertyName) {
            // Nulls sort after every value and count as equal to each other; for example values 3,
            // null, 1 sort as 1, 3, null.
            System.Comparison<IsmGridLine> compare = delegate(IsmGridLine gridLine1, IsmGridLine gridLine2) {
                double? value1 = (double?)gridLine1.GetProperty(propertyName);
                double? value2 = (double?)gridLine2.GetProperty(propertyName);
                if (value1 == null) {
                    return value2 == null ? 0 : 1;  // push nills/nulls to end...
                }
                else if (value2 == null) {
                    return -1;
                }
                else {
                    if (value1.Value < value2.Value) {
                        return -1;
                    }
                    if (value1.Value > value2.Value) {
                        return 1;
                    }
                    return 0;
                }
            };
            // List.Sort is not stable, so lines with equal values may end up in any relative
            // order.
            gridLines.Sort(compare);
        }

        /// <summary>
        /// Get maximum property value of given grid lines
        /// </summary>
        protected double? MaximumPropertyValue(List<IsmGridLine> gridLines, string propertyName) {
            // Starts from null, so an empty list gives null; each line's value is folded in
            // through MaxConsideringNulls.
            double? max = null;
            foreach (IsmGridLine gridLine in gridLines) {
                double? value = (double?)gridLine.GetProperty(propertyName);
                max = IsmUtilities.MaxConsideringNulls(max, value);
            }
            return max;
        }

        /// <summary>
        /// Get minimum property value of given grid lines
        /// </summary>
        protected double? MinimumPropertyValue(List<IsmGridLine> gridLines, string propertyName) {
            // Same fold as MaximumPropertyValue, using MinConsideringNulls; an empty list gives
            // null.
            double? min = null;
            foreach (IsmGridLine gridLine in gridLines) {
                double? value = (double?)gridLine.GetProperty(propertyName);
                min = IsmUtilities.MinConsideringNulls(min, value);
            }
            return min;
        }

        /// <summary>
        /// Copy Z origin of shadow grid and project local origin onto plane Z of shadow.
        /// Returns false if failed to make copy.
        /// </summary>
        public bool CopyShadowPlanGridOriginZ() {
            // Returns false without changes unless this grid has an origin, a shadow exists, and
            // both grids are plan grids with origins.
            IsmGrid shadowObject = (IsmGrid)ShadowObject();
            IsmPoint3D origin = Origin;
            if (shadowObject == null || origin == null || !IsPlanGrid) {
                return false;
            }
            IsmPoint3D shadowOrigin = shadowObject.Origin;
            if (shadowOrigin == null || !shadowObject.IsPlanGrid) {
                return false;
            }
            // Only Z comes from the shadow; for example origin (10, 20, 0) with shadow origin (5,
            // 5, 3.5) becomes (10, 20, 3.5).
            Origin = new IsmPoint3D(origin.X, origin.Y, shadowOrigin.Z);
            return true;
        }

        //--------------------------------------------------
        // IIsmGrid API members


        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.GridLines" />
        public List<IsmGridLine> GridLines {
            // Returns an empty list instead of null when no grid lines reference this grid.
            get { return this.GetNeverNullListProperty<IsmGridLine>("GridLines"); }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.IsPlanGrid" />
        public bool IsPlanGrid {
            get {
                // A plan grid is one whose normal points straight up; with no R or S axis there is
                // no normal, so the answer is false.
                IsmPoint3D tAxis = TAxis;
                if (tAxis == null) {
                    return false;
                }
                const double tol = 0.001;
                const double r = 0.0;
                // X and Y of the normal must be exactly zero and Z within 0.001 of 1; for example
                // R = (1,0,0), S = (0,1,0) gives T = (0,0,1) and passes, while swapping R and S
                // gives (0,0,-1) and fails.
                if ((tAxis.X != 0.0) || (tAxis.Y != 0.0) || !IsmMath.DoubleEquals(tAxis.Z, 1.0, r, tol)) {
                    return false;
                }
                return true;
            }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.Origin" />
        public IsmPoint3D Origin {
            // Origin is read and written as the registered "Origin" property.
            get { return (IsmPoint3D)GetProperty("Origin"); }
            set { SetProperty("Origin", value); }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.RAxis" />
        public IsmPoint3D RAxis {
            get { return (IsmPoint3D)GetProperty("RAxis"); }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.SAxis" />
        public IsmPoint3D SAxis {
            get { return (IsmPoint3D)GetProperty("SAxis"); }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.SetRAxisSAxis" />
        public void SetRAxisSAxis(IsmPoint3D rAxis, IsmPoint3D sAxis) {
            // Each axis given must be a unit vector within the loose tolerance; a null axis skips
            // this check.
            if (rAxis != null && !rAxis.IsUnitVector(IsmTolerances.LooseUnitVectorTolerance)) {
                IsmExceptionHelper.ThrowArgumentInvalid("rAxis", "must be unit vector");
            }
            if (sAxis != null && !sAxis.IsUnitVector(IsmTolerances.LooseUnitVectorTolerance)) {
                IsmExceptionHelper.ThrowArgumentInvalid("sAxis", "must be unit vector");
            }
            if (rAxis != null && sAxis != null) {
                // Perpendicularity is only tested when both axes are given.
                if (!rAxis.IsPerpendicular(sAxis, IsmTolerances.VectorTolerance)) {
                    IsmExceptionHelper.ThrowArgumentInvalid("sAxis", "must be perpendicular to rAxis");
                }
            }
            // Giving exactly one axis is rejected, so the pair is either fully set or fully
            // cleared.
            if ((rAxis == null) != (sAxis == null)) {
                IsmExceptionHelper.ThrowArgumentInvalid("sAxis", "must be null if rAxis is null (and vis-versa)");
            }
            // Both properties are written only after every check has passed, so a rejected call
            // leaves the old axes in place; ForceSetProperty is used because the properties are
            // registered as read-only.
            ForceSetProperty("RAxis", rAxis);
            ForceSetProperty("SAxis", sAxis);
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.UsedByStories" />
        public List<IsmStory> UsedByStories {
            get { return this.GetNeverNullListProperty<IsmStory>("UsedByStories"); }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_3_0.IIsmGrid.TAxis" />
        public IsmPoint3D TAxis {
            get {
                // T is derived on every read as the normalized cross product R × S, so it follows
                // the right-hand rule and is null whenever either axis is missing.
                IsmPoint3D rAxis = RAxis;
                IsmPoint3D sAxis = SAxis;
                if (rAxis == null || sAxis == null) {
                    return null;
                }
                return rAxis.CrossProduct(sAxis).UnitVector();
            }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_4_0.IIsmGrid.AssignToSubStructure" />
        public void AssignToSubStructure(IsmSubStructure ismSubStructure, bool includeGridLines) {
            // The grid itself is assigned first; its grid lines follow only when includeGridLines
            // is true.
            AssignToSubStructure(ismSubStructure);
            if (includeGridLines) {
                AssignToSubStructure<IsmGridLine>(ismSubStructure, GridLines);
            }
        }

        #region AutoGenerated region - Do not modify
        /// <summary>
        /// Explicit 3.0 API members forward to the public members above, passing values through the
        /// SC cast helpers.
        /// </summary>
        bool Bentley.Structural.Ism.Api_3_0.IIsmGrid.CopyShadowPlanGridOriginZ() { return CopyShadowPlanGridOriginZ(); }
        IList<Bentley.Structural.Ism.Api_3_0.IIsmGridLine> Bentley.Structural.Ism.Api_3_0.IIsmGrid.GridLines { get { return SC.Cast3(GridLines); } }
        bool Bentley.Structural.Ism.Api_3_0.IIsmGrid.IsPlanGrid { get { return IsPlanGrid; } }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmGrid.Origin { get { return Origin; } set { Origin = SC.Cast(value); } }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmGrid.RAxis { get { return RAxis; } }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmGrid.SAxis { get { return SAxis; } }
        void Bentley.Structural.Ism.Api_3_0.IIsmGrid.SetRAxisSAxis(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_3_0.IIsmPoint3D sAxis) { SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis)); }
        IList<Bentley.Structural.Ism.Api_3_0.IIsmStory> Bentley.Structural.Ism.Api_3_0.IIsmGrid.UsedByStories { get { return SC.Cast3(UsedByStories); } }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmGrid.TAxis { get { return TAxis; } }
        /// <summary>
        /// Explicit 4.0 API members forward the same way and add AssignToSubStructure with the
        /// grid-line flag.
        /// </summary>
        bool Bentley.Structural.Ism.Api_4_0.IIsmGrid.CopyShadowPlanGridOriginZ() { return CopyShadowPlanGridOriginZ(); }
        IList<Bentley.Structural.Ism.Api_4_0.IIsmGridLine> Bentley.Structural.Ism.Api_4_0.IIsmGrid.GridLines { get { return SC.Cast4(GridLines); } }
        bool Bentley.Structural.Ism.Api_4_0.IIsmGrid.IsPlanGrid { get { return IsPlanGrid; } }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmGrid.Origin { get { return Origin; } set { Origin = SC.Cast(value); } }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmGrid.RAxis { get { return RAxis; } }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmGrid.SAxis { get { return SAxis; } }
        void Bentley.Structural.Ism.Api_4_0.IIsmGrid.SetRAxisSAxis(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_4_0.IIsmPoint3D sAxis) { SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis)); }
        IList<Bentley.Structural.Ism.Api_4_0.IIsmStory> Bentley.Structural.Ism.Api_4_0.IIsmGrid.UsedByStories { get { return SC.Cast4(UsedByStories); } }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmGrid.TAxis { get { return TAxis; } }
        void Bentley.Structural.Ism.Api_4_0.IIsmGrid.AssignToSubStructure(Bentley.Structural.Ism.Api_4_0.IIsmSubStructure ismSubStructure, bool includeGridLines) { AssignToSubStructure(SC.Cast(ismSubStructure), includeGridLines); }
        /// <summary>
        /// Explicit 5.0 API members forward to the same public members, so all three API versions
        /// share one implementation.
        /// </summary>
        bool Bentley.Structural.Ism.Api_5_0.IIsmGrid.CopyShadowPlanGridOriginZ() { return CopyShadowPlanGridOriginZ(); }
        IList<Bentley.Structural.Ism.Api_5_0.IIsmGridLine> Bentley.Structural.Ism.Api_5_0.IIsmGrid.GridLines { get { return SC.Cast5(GridLines); } }
        bool Bentley.Structural.Ism.Api_5_0.IIsmGrid.IsPlanGrid { get { return IsPlanGrid; } }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmGrid.Origin { get { return Origin; } set { Origin = SC.Cast(value); } }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmGrid.RAxis { get { return RAxis; } }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmGrid.SAxis { get { return SAxis; } }
        void Bentley.Structural.Ism.Api_5_0.IIsmGrid.SetRAxisSAxis(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_5_0.IIsmPoint3D sAxis) { SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis)); }
        IList<Bentley.Structural.Ism.Api_5_0.IIsmStory> Bentley.Structural.Ism.Api_5_0.IIsmGrid.UsedByStories { get { return SC.Cast5(UsedByStories); } }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmGrid.TAxis { get { return TAxis; } }
        /// <summary>
        /// The 5.0 sub-structure call keeps the includeGridLines flag, so lines are assigned only
        /// when it is true.
        /// </summary>
        void Bentley.Structural.Ism.Api_5_0.IIsmGrid.AssignToSubStructure(Bentley.Structural.Ism.Api_5_0.IIsmSubStructure ismSubStructure, bool includeGridLines) { AssignToSubStructure(SC.Cast(ismSubStructure), includeGridLines); }
        #endregion

    }
}
