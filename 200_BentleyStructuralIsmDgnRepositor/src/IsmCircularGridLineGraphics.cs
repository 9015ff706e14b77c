using System;
using System.Collections.Generic;

using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class IsmCircularGridLineGraphics : IsmGridLineGraphics
    {
        /// <summary>
        /// Gets the ECClass name of the instances for which this type manages
        /// graphic representations.
        /// </summary>
        public override string ECClassName
        {
            get { return IsmSchemaConstants.CircularGridLine; }
        }

        /// <summary>
        /// Creates a core representation of a grid line.
        /// </summary>
        protected override CurvePrimitive CreateBasicGridLine(DgnModel dgnModel, IECInstance instance, IECInstance grid)
        {
            // Read general properties.
            IECPropertyValue radiusProperty = instance.GetPropertyValue(IsmSchemaConstants.Radius);
            Double radius;
            // Radii below 0.001 in ISM units, including zero and negatives, give no arc.
            if (null == radiusProperty || !radiusProperty.TryGetDoubleValue(out radius) || radius < 0.001)
                return null;
            Double minAngle = 0;
            Double maxAngle = 0;
            IECPropertyValue minAngleValue = instance.GetPropertyValue(IsmSchemaConstants.MinimumAngle);
            // An unreadable angle counts as unset and is filled from the radial lines' angles;
            // explicit ones are kept.
            Boolean minAngleIsNull = null == minAngleValue || !minAngleValue.TryGetDoubleValue(out minAngle);
            IECPropertyValue maxAngleValue = instance.GetPropertyValue(IsmSchemaConstants.MaximumAngle);
            Boolean maxAngleIsNull = null == maxAngleValue || !maxAngleValue.TryGetDoubleValue(out maxAngle);
            // See if the minimum or maximum extents are null and we need to find extends.
            if (minAngleIsNull || maxAngleIsNull)
            {
                Double minGridAngle;
                Double maxGridAngle;
                // With no radial line angle found, the arc is dropped even when one angle was set.
                if (!FindCircularLineExtent(grid, out minGridAngle, out maxGridAngle))
                    return null;
                if (minAngleIsNull)
                    minAngle = minGridAngle;
                if (maxAngleIsNull)
                    maxAngle = maxGridAngle;
            }

            radius = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel) * radius;
            // The sweep is max minus min in radians; e.g. min 0 and max π/2 gives a quarter arc
            // starting on +X.
            Bentley.GeometryNET.Angle spanAngle = Bentley.GeometryNET.Angle.FromRadians(maxAngle - minAngle);
            Bentley.GeometryNET.Angle startAngle = Bentley.GeometryNET.Angle.FromRadians(minAngle);

            // Center at origin with equal X and Y vectors of length radius gives a circular arc in
            // the XY plane.
            DEllipse3d arc = new DEllipse3d(0,0,0,radius,0,0,0,radius,0,startAngle,spanAngle);
            return CurvePrimitive.CreateArc(ref arc);
        }

        /// <summary>
        /// Finds the min/max angles of radial grid lines for the specified grid.
        /// </summary>
        /// <param name="grid">The grid whose radial grid lines are examined.</param>
        /// <param name="minAngle">The smallest angle found.</param>
        /// <param name="maxAngle">The largest angle found.</param>
        /// <returns>True if at least one radial grid line angle was found.</returns>
        private bool FindCircularLineExtent(IECInstance grid, out Double minAngle, out Double maxAngle)
        {
            IList<IECInstance> gridLineInstances = RelationshipHelper.FindRelatedInstances(grid, IsmSchemaConstants.GridLine_Grid);
            if (null == gridLineInstances)
            {
                maxAngle = 0;
                minAngle = 0;
                return false;
            }
            Boolean extentComputed = false;
            maxAngle = 0;
            minAngle = 0;
            foreach (IECInstance gridLine in gridLineInstances)
            {
                // Get the type
                if( !gridLine.ClassDefinition.Name.Equals(IsmSchemaConstants.RadialGridLine))
                    continue;
                // Read general properties.
                IECPropertyValue angleProperty = gridLine.GetPropertyValue(IsmSchemaConstants.Angle);
                Double angle;
                if (null == angleProperty || !angleProperty.TryGetDoubleValue(out angle))
                    continue;
                // The first valid angle seeds both bounds.
                if (!extentComputed)
                {
                    maxAngle = angle;
                    minAngle = angle;
                    extentComputed = true;
                    continue;
                }
                // Angles are compared as plain numbers with no wrap around 2π.
                if (angle < minAngle)
                {
                    minAngle = angle;
                    continue;
                }
                else if (angle > maxAngle)
                {
                    maxAngle = angle;
                }
            }
            return extentComputed;
        }
    }
}
