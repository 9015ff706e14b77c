using System;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.ApiImp;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    /// <summary>
    /// This is a base class for a set of classes that produce graphical representations. The base class is never complete
    /// because each producer has specific requirement as to what class is being implemented. It also provides static helper functions
    /// that the producers use — in case several producers require the same services.
    /// </summary>
    public partial class IsmParallelRebarGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
        {
        /// <summary>
        /// Use this to handle complex data
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this as IIsmInstanceGraphicsProducer; } }

        #region IIsmComplexInstanceGraphicsProducer Members

        /// <summary>
        /// Updates the IECInstance graphical representation with new EditElementHandle
        /// </summary>
        /// <param name="eeh">The new EditElementHandle that should represent the IECInstance</param>
        /// <param name="existingEh">The existing ElementHandle that currently represents the IECInstance</param>
        /// <param name="dgnModel">The DgnModel in which to place the new continuation element</param>
        /// <param name="instance">The IECInstance to create graphics for</param>
        /// <param name="changeSet">The ChangeSet data set that is persisted as each iteration.</param>
        /// <returns>True if able to produce graphical representation for the IECInstance. False otherwise.</returns>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
            {
            // Updating always rebuilds from scratch; the existing element and the change set are
            // not consulted.
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
            }

        /// <summary>
        /// Determines if the specified ChangeSet contains something that prevents producing graphical representation from the context of the ChangeSet. 
        /// </summary>
        /// <param name="changeSet">The ChangeSet to investigate.</param>
        /// <param name="dgnModel">The DgnModel that holds the element graphics are being generated for.</param>
        /// <param name="ismSchema">The Ism ECSchema that provides the ECClass definitions for this ECInstance.</param>
        /// <returns>A list of Ism.Application.Repository.Instance_Id strings to find in the repository that need graphics updated that are not represented in the ChangeSet.</returns>
        public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            // DO NOT create graphical representations ab initio. Graphics are special and always in model space.
            // This limitation applies to all classes in the rebar topoloy (i.e., IsmRebar*Graphics)
            return null;
            }

        /// <summary>
        /// Returns a SelectCriteria for a Bentley.ECObjects.IECInstance that will find the related IECInstances needed to generate the graphics. 
        /// </summary>
        /// <param name="ismSchema">IECSchema to use for resolving IsmSchemaConstants</param>
        /// <returns>The criteria to use to find related instances</returns>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
            {
            // The criteria are built on every call by the shared rebar helper.
            return IsmRebarGraphics.GetRelatedMaterialAndMemberCriteria (ismSchema);
            }

        #endregion

        #region Complext Bar Methods

        /// <summary>
        /// Constructs rebar and its template from a sample layout geometry.
        /// </summary>
        /// <param name="eeh">The EditElementHandle to fill out.</param>
        /// <param name="dgnModel">The dgn model these graphics apply to.</param>
        /// <param name="ismGeometry">A geometry with a list of bar placements, e.g., IsmParallelRebar derived interface</param>
        /// <returns>True if EditElementHandle graphics could be produced, false otherwise.</returns>
        private unsafe bool CreateTypicalBarTemplate(EditElementHandle* eeh, DgnModel dgnModel, IsmParallelRebarGeometry ismGeometry)
            {
            // Generate layout of bars in one segment at the origin.
            IGeometry barShape = ismGeometry.TypicalDetailedBarGeometry ();
            // A null typical shape counts as failure before any drawing is attempted.
            if (null == barShape || !IsmRebarGraphics.ConstructFull3dRepresentation(eeh, dgnModel, barShape, ismGeometry.BarDiameter, true /*usePattern*/))
                return false;

            return true;
            }

        /// <summary>
        /// Constructs rebar and its template from a sample layout geometry.
        /// </summary>
        /// <param name="eeh">The EditElementHandle to fill out.</param>
        /// <param name="dgnModel">The dgn model these graphics apply to.</param>
        /// <param name="ismGeometry">A geometry with a list of bar placements, e.g., IsmParallelRebar derived interface</param>
        /// <returns>True if EditElementHandle graphics could be produced, false otherwise.</returns>
        private unsafe bool CreateSimpleBarTemplate (EditElementHandle* eeh, DgnModel dgnModel, IsmParallelRebarGeometry ismGeometry)
            {
            // This "gross" length will get trimmed down to the fit area.
            DSegment3d shape = new DSegment3d (0.0, 0.0, 0.0, ismGeometry.LayoutPathLength, 0.0, 0.0);
            CurvePrimitive curvePrimitive = CurvePrimitive.CreateLine (ref shape);
            if (null == curvePrimitive)
                return false;

            CurveVector curveVector = CurveVector.Create (CurveVector.BoundaryType.Open);
            if (null == curveVector)
                return false;

            curveVector.Add (curvePrimitive);

            // Passing false to the transform leaves out the origin, so the bar stays at the origin
            // and is only converted to DgnModel units.
            DTransform3d ismToDgn = MSElementHelper.GetIsmToDgnTransform (dgnModel, false);
            curveVector.Transform ( ref ismToDgn );

            // Note that we are better off centering a sample bar in the surface if there is an opening.
            double barRadius = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel) * ismGeometry.BarDiameter;
            if (!IsmRebarGraphics.ConstructFull3dRepresentation (eeh, dgnModel, curveVector, barRadius))
                return false;

            return true;
            }

        /// <summary>
        /// Gets the list of DPoint3D bar positions for a given IsmParallelRebarGeometry.
        /// </summary>
        /// <param name="ismGeometry">The IsmParallelRebarGeometry interface to get bar positions from.</param>
        /// <returns>A list of DPoint3D positions, or null.</returns>
        private IList<DPoint3d> GetBarPositions (IsmParallelRebarGeometry ismGeometry)
            {
            // The list is sized up front from BarCount, which is also the number of positions
            // read.
            int barCount = ismGeometry.BarCount;

            // Build up the bar positions in DPoint3d space;
            IList<DPoint3d> barPositions = new List<DPoint3d> (barCount);
            for (int ii=0; ii<barCount; ++ii)
                {
                IGeometry barPosition = ismGeometry.BarPosition (ii);
                // One missing or non-point position voids the whole list, so callers never see a
                // partial set of positions.
                if (null == barPosition)
                    return null;

                ValueType v = GeometryPropertyHelper.GetPoint (barPosition);
                if (null == v)
                    return null;

                // GetPoint returns a boxed value, so this cast relies on it being a DPoint3d
                // whenever it is non-null.
                barPositions.Add ((DPoint3d)v);
                }

            return barPositions;
            }
        #endregion
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM CircleParallelRebar.
    /// </summary>
    [ECExtension (Name = "IsmCircleParallelRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM CircleParallelRebar")]
    public class IsmCircleParallelRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.CircleParallelRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM GridParallelRebar.
    /// </summary>
    [ECExtension (Name = "IsmGridParallelRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM GridParallelRebar")]
    public class IsmGridParallelRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.GridParallelRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM LayerParallelRebar
    /// </summary>
    [ECExtension (Name = "IsmLayerParallelRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM LayerParallelRebar")]
    public class IsmLayerParallelRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.LayerParallelRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM RectangleParallelRebar
    /// </summary>
    [ECExtension (Name = "IsmRectangleParallelRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM RectangleParallelRebar")]
    public class IsmRectangleParallelRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.RectangleParallelRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM SingleRebar
    /// </summary>
    [ECExtension (Name = "IsmSingleRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM SingleRebar")]
    public class IsmSingleRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.SingleRebar; } }
        }
    
    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM CustomParallelRebar
    /// </summary>
    [ECExtension (Name = "IsmCustomParallelRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM CustomParallelRebar")]
    public class IsmCustomParallelRebarGraphics : IsmParallelRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.CustomParallelRebar; } }
        }
    }
