using System;
using System.Collections.Generic;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Provides graphics for custom grid instances
    /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class IsmCustomGridGraphics : IsmGridGraphics
    {
        /// <summary>
        /// Gets the ECClass name of the instances for which this type manages
        /// graphic representations.
        /// </summary>
        public override string ECClassName
        {
            get { return IsmSchemaConstants.CustomGrid; }
        }

        /// <summary>
        /// Finds any elements in the dgn model that need to be updated to reflect the
        /// changes represented by the specified change set.
        /// </summary>
        /// <param name="changeSet">The change set for which to find elements that need their graphical representation updated.</param>
        /// <param name="dgnModel">The DgnModel to search for elements that could possibly need to be updated.</param>
        /// <param name="ismSchema">The ISM ECSchema in which the instances exist.</param>
        /// <returns>Possibility null, a list of element ids of elements that need to be updated.</returns>
        public override IList<string> FindWhatNeedsUpdating(Bentley.EC.Persistence.ChangeSet changeSet, DgnModel dgnModel, Bentley.ECObjects.Schema.IECSchema ismSchema)
        {
            // Returning null means no dependent elements are reported for a change set, so custom
            // grids never trigger updates from this search.
            return null;
        }

        /// <summary>
        /// Creates a curve vector that is used to represent the grid origin.
        /// </summary>
        protected override CurveVector CreateOriginSymbol(DgnModel dgnModel)
        {
            // The square is one ISM length unit on a side, scaled into design units, so the origin
            // mark keeps a fixed model size whatever the file's units.
            Double halfSize = 0.5 * MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);
            List<DPoint3d> points = new List<DPoint3d>(5);
            Double negativeHalfSize = -halfSize;
            // Five points with the first repeated last close the loop, which an Outer boundary
            // needs; dropping the fifth point leaves an open outline.
            points.Add(DPoint3d.FromXYZ(negativeHalfSize,negativeHalfSize,0));
            points.Add(DPoint3d.FromXYZ(halfSize,negativeHalfSize,0));
            points.Add(DPoint3d.FromXYZ(halfSize,halfSize,0));
            points.Add(DPoint3d.FromXYZ(negativeHalfSize,halfSize,0));
            points.Add(DPoint3d.FromXYZ(negativeHalfSize,negativeHalfSize,0));
            CurvePrimitive lineString = CurvePrimitive.CreateLineString(points);
            if (null == lineString)
                return null;
            // Outer boundary type makes the square a closed region rather than a plain open path.
            CurveVector curveVector = CurveVector.Create(CurveVector.BoundaryType.Outer);
            if (null == curveVector)
                return null;
            curveVector.Add(lineString);
            return curveVector;
        }
    }
}
