using System;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// A base class for IsmGridLineGraphics types.  Provides graphics creation support appropriate for any GridLine instance.
    /// </summary>
    public partial class IsmGridLineGraphics : IsmGraphicsProducer, IIsmDependentInstanceGraphicsProducer
    {
        /// <summary>
        /// Bubble size in ISM length units, before conversion to design units.
        /// </summary>
        private static double s_bubbleSize = 0.5;

        /// <summary>
        /// Gets the interface for producing graphic elements.
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
        {
            get { return this; }
        }

        /// <summary>
        /// Updates a graphic representation for the ISM instance.
        /// </summary>
        /// <param name="eeh">On sucess, the caller is expected populate the element handle with graphics.</param>
        /// <param name="existingEh">The existing element handle, if any, that is to be updated.</param>
        /// <param name="dgnModel">The DgnModel to which the element will be added.</param>
        /// <param name="instance">The instance for which to create a graphic representation.</param>
        /// <param name="changeSet">The ChangeSet from which the instance was obtained from the underlying IDgnDataRepository.</param>
        /// <returns>True of the graphic representation can be produced.</returns>
        public virtual unsafe bool UpdateGraphicRepresentation(EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            // Updating rebuilds the graphics from scratch; the existing element and change set are
            // not consulted.
            return CreateGraphicRepresentation(eeh, dgnModel, instance);
        }

        /// <summary>
        /// Creates a core representation of a grid line.
        /// </summary>
        protected virtual CurvePrimitive CreateBasicGridLine(DgnModel dgnModel, IECInstance instance, IECInstance grid)
        {
            // Base version has no geometry; each grid line subclass overrides this and null means
            // no line can be drawn.
            return null;
        }

        /// <summary>
        /// Creates a circle in the X,Y plane of the grid.
        /// </summary>
        private unsafe bool CreateCircleXY(EditElementHandle* eeh, DgnModel dgnModel, ref DPoint3d center, Double radius)
        {
            // The circle lies flat in the XY plane at the given center; radius is expected in
            // design units already.
            DEllipse3d ellipse = DEllipse3d.FromCenterRadiusXY(center, radius);
            CurvePrimitive arc = CurvePrimitive.CreateArc(ref ellipse);
            if (null == arc)
                return false;
            // Open boundary type is used so the full circle is handled as a curve, not a filled
            // region.
            CurveVector curveVector = CurveVector.Create(CurveVector.BoundaryType.Open);
            if (null == curveVector)
                return false;
            curveVector.Add(arc);
            return MSElementHelper.ConstructFromCurveVector(eeh, dgnModel, curveVector);
        }
    }
}
