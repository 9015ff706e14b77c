using System;
using System.Collections.Generic;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.GeometryNET;

using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    #region IsmGridGraphics
    /// <summary>
    /// Base class for Ism gird graphics producers.
    /// </summary>
    public partial class IsmGridGraphics : IsmGraphicsProducer, IIsmRootInstanceGraphicsProducer
    {
        #region IsmGridGraphics Overrides
        /// <summary>
        /// Property accessor of the type IsmInstanceGraphicsProducer
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this; } }
        #endregion

        #region IIsmRootInstanceGraphicsProducer Implementations
        /// <summary>
        /// If any updates attributed to grids are detected, the method
        /// triggers an update request. The grid graphics and panel loading
        /// functionality dependent on grids will be updated accordingly.
        /// </summary>
        /// <param name="eeh">The resulting edit element.</param>
        /// <param name="existingEh">The current element.</param>
        /// <param name="dgnModel">The model containing the element referenced by existingEh, needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="changeSet">The ECChange set.</param>
        /// <returns>True if an update is required, false otherwise.</returns>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        unsafe public virtual bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            // This is a container instance, grid line geometry changes are handled by its related instances
            if (s_graphicProperties.AllProperties) {
                // Converts the above to a list of properties that we are interested in
                s_graphicProperties.AllProperties = false;
                // The property filter is built lazily on first use and then kept in static state,
                // so later calls skip this block.
                s_graphicProperties.PropertyNames.Add (IsmSchemaConstants.Origin);
                s_graphicProperties.PropertyNames.Add (IsmSchemaConstants.RAxis);
                s_graphicProperties.PropertyNames.Add (IsmSchemaConstants.SAxis);
            }

            // Only Origin, RAxis and SAxis changes rebuild the grid; other property changes give
            // false.
            if (ChangeSetHelper.IsModifiedInstance (changeSet, instance.InstanceId, s_graphicProperties)) {
                return CreateGraphicRepresentation (eeh, dgnModel, instance);
            }

            return false;
        }

        /// <summary>
        /// Searches for all instances with which this instance has or may have a dependent modification.
        /// All instanceIDs returned must have a corresponding element in the model and will have
        /// UpdateGraphicRepresentation called on them in the same order if needed.
        /// </summary>
        /// <param name="changeSet">The ECChange set.</param>
        /// <param name="dgnModel">The model containing elements, needed only for geometry scaling.</param>
        /// <param name="ismSchema">The Ism ECSchema.</param>
        /// <returns>A list of instances which need a computed property updated and/or a notification, null if none</returns>
        public virtual System.Collections.Generic.IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
        {
            // Return instance IDs of the instances which were affected by the change set.
            // In extreme cases this could be all or most of the instances in the set/model.
            ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
            // Grids count as changed when added, when one of the three placement properties
            // changes, or when their grid line relationship changes.
            instancesToFind.ClassNames.Add (IsmSchemaConstants.CartesianGrid);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.RadialGrid);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.CustomGrid);
            instancesToFind.AnyModifiedProperty = false;
            instancesToFind.PropertyNames.Add (IsmSchemaConstants.Origin);
            instancesToFind.PropertyNames.Add (IsmSchemaConstants.RAxis);
            instancesToFind.PropertyNames.Add (IsmSchemaConstants.SAxis);
            instancesToFind.RelationshipNames.Add (IsmSchemaConstants.GridLine_Grid);

            IList<string> containersModified = ChangeSetHelper.FindInstances (changeSet, instancesToFind);

            // If grids have been modified, make sure they are added to the ones from the grid lines
            IList<string> gridsWithModifiedGridLines = FindGridsWithModifiedGridLines (changeSet, dgnModel, ismSchema);
            // The union drops IDs present in both lists, so a grid is updated only once.
            if (null != gridsWithModifiedGridLines && 0 != gridsWithModifiedGridLines.Count) {
                if (null != containersModified && 0 != containersModified.Count) {
                    return System.Linq.Enumerable.ToList (System.Linq.Enumerable.Union (containersModified, gridsWithModifiedGridLines));
                } else {
                    // This list may be returned as is; null or empty inputs never produce a new
                    // list.
                    return gridsWithModifiedGridLines;
                }
            }
            
            // May be null when nothing matched.
            return containersModified;
        }

        /// <summary>
        /// Builds a list of relationship classes from this instance to
        /// other instances whose properties will determine the state
        /// of Bentley_Structural_Ism attributes.
        /// </summary>
        /// <param name="ismSchema">The Ism ECSchema.</param>
        /// <returns>The criteria, null if none.</returns>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
        {
            // The criteria are built once from the first schema passed and reused after that.
            if (null == s_relatedInstanceCriteria) {
                s_relatedInstanceCriteria = new SelectCriteria (true);
                RelatedInstanceSelectCriteria relationships = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.GridLine_Grid, false, IsmSchemaConstants.GridLine, true, true);
                if (null != relationships) {
                    s_relatedInstanceCriteria.SelectedRelatedInstances.Add (relationships);
                }
            }

            return s_relatedInstanceCriteria;
        }

        /// <summary>
        /// Returns all instances linked to the given instance via
        /// the GridLine_Grid relationship as grid lines are linked to grids, thus Grid is the dependent.
        /// </summary>
        /// <param name="instance">The instance to look at.</param>
        /// <returns>The dependent instance list, null if there are none</returns>
        public virtual List<IECInstance> GetDependentInstances (IECInstance instance)
        {
            // Grid lines depend on grids, grids are the dependent instances
            return RelationshipHelper.FindRelatedInstances (instance, IsmSchemaConstants.GridLine_Grid, true);
        }

        /// <summary>
        /// A notification callback for when we finished modifying the grid.
        /// </summary>
        public virtual void NotifyProcessingDependentInstances ()
        {
            // Nothing to do here
        }

        /// <summary>
        /// A notification callback for when we finished processing a dependent instance.
        /// </summary>
        public virtual void NotifyProcessedDependentInstances ()
        {
            // Nothing to do here
        }
        #endregion

        /// <summary>
        /// Creates grid origin symbol which later will be put into a shared cell.
        /// </summary>
        /// <param name="dgnModel">The model containing the element representing this grid, needed only for geometry scaling.</param>
        /// <returns>The curve vector defining the grid origin symbol, null if cannot be created.</returns>
        protected virtual CurveVector CreateOriginSymbol (DgnModel dgnModel)
        {
            // The base grid has no origin symbol; derived grid classes supply the shape.
            return null;
        }

        #region IsmGridGraphics Private Members
        private IList<string> FindGridsWithModifiedGridLines (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
        {
            // First, find all grid lines that were modified (other then id or custom data)
            // all grid lines affect computation for Grids, call those instances
            ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.CartesianGridLine);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.RadialGridLine);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.CircularGridLine);
            instancesToFind.ClassNames.Add (IsmSchemaConstants.CustomGridLine);
            instancesToFind.AnyModifiedProperty = false;
            // Changes only to Id or custom properties do not count as grid line modifications.
            instancesToFind.PropertyNamesToIgnore.Add (IsmSchemaConstants.Id);
            instancesToFind.PropertyNamesToIgnore.Add (IsmSchemaConstants.CustomProperties);
            IList<string> gridLinesModified = ChangeSetHelper.FindInstances (changeSet, instancesToFind);

            // Without modified grid lines there is nothing to query, and null is returned.
            if (null != gridLinesModified && 0 != gridLinesModified.Count) {
                // Now, find all grids which are related to the grid lines
                return DgnQueryHelper.FindRelatedInstances (gridLinesModified, dgnModel, ismSchema, IsmSchemaConstants.GridLine_Grid, true, IsmSchemaConstants.Grid, true, true);
            }

            return null;
        }

        /// <summary>
        /// Read-only only for the reference; its contents are changed on first update.
        /// </summary>
        private static readonly ChangeSetHelper.PropertiesToExamine s_graphicProperties = new ChangeSetHelper.PropertiesToExamine ();

        // As a symbol is no longer customizable in Ism, its size is now set in code.
        // The size is specified in decimal inches (same as all geometry in the .ism file)
        private static double s_symbolSize = 0.05;

        private static SelectCriteria s_relatedInstanceCriteria;
        #endregion
    }
    #endregion
    #region IsmCartesianGridGraphics
    /// <summary>
    /// Ism graphics producer for cartesian grids.
    /// </summary>
    [ECExtension]
    public class IsmCartesianGridGraphics : IsmGridGraphics
    {
        # region IsmCartesianGridGraphics Overrides
        /// <summary>
        /// Gets the name of the ECClass corresponding to this instance.
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.CartesianGrid; } }

        /// <summary>
        /// Creates grid origin symbol which later will be put into a shared cell.
        /// The origin symbol is a square centered at the grid origin, 
        /// sized by the Ism to Dgn scale factor, drawn in the R,S plane.
        /// </summary>
        /// <param name="dgnModel">The model containing the element representing this grid, needed only for geometry scaling.</param>
        /// <returns>The curve vector defining the grid origin symbol, null if cannot be created.</returns>
        protected override CurveVector CreateOriginSymbol (DgnModel dgnModel)
        {
            // For example, a scale factor of 1000 gives a half size of 500, so the square is 1000
            // units wide.
            double halfSymbolSize = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel) * 0.5;
            // Five points, with the first repeated at the end, close the square for an outer
            // boundary.
            List<DPoint3d> originSymbolPoints = new List<DPoint3d> (5);
            DPoint3d linePoint = DPoint3d.FromXYZ (-halfSymbolSize, -halfSymbolSize, 0.0);
            originSymbolPoints.Add (linePoint);
            linePoint = DPoint3d.FromXYZ (halfSymbolSize, -halfSymbolSize, 0.0);
            originSymbolPoints.Add (linePoint);
            linePoint = DPoint3d.FromXYZ (halfSymbolSize, halfSymbolSize, 0.0);
            originSymbolPoints.Add (linePoint);
            linePoint = DPoint3d.FromXYZ (-halfSymbolSize, halfSymbolSize, 0.0);
            originSymbolPoints.Add (linePoint);
            linePoint = DPoint3d.FromXYZ (-halfSymbolSize, -halfSymbolSize, 0.0);
            originSymbolPoints.Add (linePoint);
            CurvePrimitive lineString = CurvePrimitive.CreateLineString (originSymbolPoints);
            if (null == lineString) {
                return null;
            }

            CurveVector originCurveVector = CurveVector.Create (CurveVector.BoundaryType.Outer);
            if (null == originCurveVector) {
                return null;
            }

            originCurveVector.Add (lineString);

            return originCurveVector;
        }
        #endregion
    }
    #endregion
    #region IsmRadialGridGraphics
    /// <summary>
    /// Ism graphics producer for radial grids.
    /// </summary>
    [ECExtension]
    public class IsmRadialGridGraphics : IsmGridGraphics
    {
        #region IsmRadialGridGraphics Overrides
        /// <summary>
        /// Gets the name of the ECClass corresponding to this instance.
        /// This allows reduction of the switch scope in calls to methods in this class.
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.RadialGrid; } }

        /// <summary>
        /// No updates are issued/needed to radial grids.
        /// </summary>
        /// <param name="changeSet">The current change set.</param>
        /// <param name="dgnModel">The model containing the element representing this grid, needed only for geometry scaling.</param>
        /// <param name="ismSchema">The Ism ECSchema.</param>
        /// <returns>Null always</returns>
        public override IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
        {
            // Radial grids never report dependent updates, even when their grid lines change.
            return null;
        }

        /// <summary>
        /// Creates grid origin symbol which later will be put into a shared cell.
        /// The origin symbol is an elliptical arc centered at the grid origin, 
        /// sized by the Ism to Dgn scale factor, drawn in the R,S plane.
        /// </summary>
        /// <param name="dgnModel">The model containing the element representing this grid, needed only for geometry scaling.</param>
        /// <returns>The curve vector defining the grid origin symbol, null if cannot be created.</returns>
        protected override CurveVector CreateOriginSymbol (DgnModel dgnModel)
        {
            double halfSymbolSize = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel) * 0.5;
            // Equal perpendicular vectors make this a full circle of radius halfSymbolSize in the
            // XY plane.
            DEllipse3d originArc = new DEllipse3d (0.0, 0.0, 0.0,
                                                    halfSymbolSize, 0.0, 0.0,
                                                    0.0, halfSymbolSize, 0.0);
            CurvePrimitive arcCurve = CurvePrimitive.CreateArc (ref (originArc));
            if (null == arcCurve) {
                return null;
            }

            CurveVector originCurveVector = CurveVector.Create (CurveVector.BoundaryType.Outer);
            if (null == originCurveVector) {
                return null;
            }

            originCurveVector.Add (arcCurve);

            return originCurveVector;
        }
        #endregion
    }
    #endregion
}
