using System;
using System.Collections.Generic;

using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class IsmRadialGridLineGraphics : IsmGridLineGraphics
    {
        /// <summary>
        /// Gets the ECClass name of the instances for which this type manages
        /// graphic representations.
        /// </summary>
        public override string ECClassName
        {
            get { return IsmSchemaConstants.RadialGridLine; }
        }

        /// <summary>
        /// Creates a core representation of a grid line.
        /// </summary>
        protected override CurvePrimitive CreateBasicGridLine(DgnModel dgnModel, IECInstance instance, IECInstance grid)
        {
            // Read general properties.
            IECPropertyValue angleProperty = instance.GetPropertyValue(IsmSchemaConstants.Angle);
            Double angle;
            // The angle is read as radians; without it no line is drawn.
            if (null == angleProperty || !angleProperty.TryGetDoubleValue(out angle))
                return null;
            Double minimumRadius = 0;
            Double maximumRadius = 0;
            IECPropertyValue minimumRadiusValue = instance.GetPropertyValue(IsmSchemaConstants.MinimumRadius);
            // An unreadable radius counts as unset and is filled from the circular lines of the
            // same grid; explicit values are kept.
            Boolean minimumRadiusIsNull = null == minimumRadiusValue || !minimumRadiusValue.TryGetDoubleValue(out minimumRadius);
            IECPropertyValue maximumRadiusValue = instance.GetPropertyValue(IsmSchemaConstants.MaximumRadius);
            Boolean maximumRadiusIsNull = null == maximumRadiusValue || !maximumRadiusValue.TryGetDoubleValue(out maximumRadius);
            // See if the minimum or maximum extents are null and we need to find extends.
            if (minimumRadiusIsNull || maximumRadiusIsNull)
            {
                Double minLineRadius;
                Double maxLineRadius;
                // With no circular line radius found, the line is dropped even when one radius was
                // set.
                if (!FindRadialLineExtent(grid, out minLineRadius, out maxLineRadius))
                    return null;
                if (minimumRadiusIsNull)
                    minimumRadius = minLineRadius;
                if (maximumRadiusIsNull)
                    maximumRadius = maxLineRadius;
            }
            Double lengthUOM = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);

            minimumRadius = lengthUOM * minimumRadius;
            maximumRadius = lengthUOM * maximumRadius;

            Bentley.GeometryNET.Angle polarAngle;
            polarAngle = Bentley.GeometryNET.Angle.FromRadians(angle);
            // Both ends lie on the same ray from the grid origin; e.g. angle 0 with radii 2 and 6
            // gives (2,0,0) to (6,0,0) before scaling.
            DPoint3d minPoint = DPoint3d.Polar(minimumRadius, polarAngle);

            polarAngle = Bentley.GeometryNET.Angle.FromRadians(angle);
            DPoint3d maxPoint = DPoint3d.Polar(maximumRadius, polarAngle);

            DSegment3d segment = new DSegment3d(minPoint, maxPoint);
            return CurvePrimitive.CreateLine(ref segment);
        }

        /// <summary>
        /// Finds the min/max extents of circular grid lines for the specified grid.
        /// </summary>
        /// <param name="grid">The grid whose circular grid lines are examined.</param>
        /// <param name="minRadius">The smallest radius found.</param>
        /// <param name="maxRadius">The largest radius found.</param>
        /// <returns>True if at least one circular grid line radius was found.</returns>
        private bool FindRadialLineExtent(IECInstance grid, out Double minRadius, out Double maxRadius)
        {
            IList<IECInstance> gridLineInstances = RelationshipHelper.FindRelatedInstances(grid, IsmSchemaConstants.GridLine_Grid);
            if (null == gridLineInstances)
            {
                maxRadius = 0;
                minRadius = 0;
                return false;
            }
            Boolean extentComputed = false;
            maxRadius = 0;
            minRadius = 0;
            foreach (IECInstance gridLine in gridLineInstances)
            {
                // Get the type
                if (!gridLine.ClassDefinition.Name.Equals(IsmSchemaConstants.CircularGridLine))
                    continue;
                // Read general properties.
                IECPropertyValue radiusProperty = gridLine.GetPropertyValue(IsmSchemaConstants.Radius);
                Double radius;
                // Negative radii are ignored so they cannot become a bound.
                if (null == radiusProperty || !radiusProperty.TryGetDoubleValue(out radius) || radius < 0)
                    continue;
                // The first valid radius seeds both bounds.
                if (!extentComputed)
                {
                    maxRadius = radius;
                    minRadius = radius;
                    extentComputed = true;
                    continue;
                }
                // Radii 4, 2, 9 give min 2 and max 9.
                if (radius < minRadius)
                {
                    minRadius = radius;
                    continue;
                }
                else if (radius > maxRadius)
                {
                    maxRadius = radius;
                }
            }
            return extentComputed;
        }
    }
}
