/*
 * Builds the straight-line geometry for a Cartesian grid line. CreateBasicGridLine reads the
 * line's kind and coordinate. If an extent is missing, FindGridLineExtent fills it from the spread
 * of the perpendicular lines in the same grid. The values are then scaled to DGN units and
 * returned as a segment in the XY plane. X lines run parallel to the Y axis at x = coordinate, and
 * Y lines run parallel to the X axis. A missing or unreadable required property yields null.
 */
using System;
using System.Collections.Generic;

using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class IsmCartesianGridLineGraphics : IsmGridLineGraphics
    {
        /// <summary>
        /// Gets the ECClass name of the instances for which this type manages
        /// graphic representations.
        /// </summary>
        public override string ECClassName
        {
            get { return IsmSchemaConstants.CartesianGridLine; }
        }

        /// <summary>
        /// Creates a core representation of a grid line.
        /// </summary>
        protected override CurvePrimitive CreateBasicGridLine(DgnModel dgnModel, IECInstance instance, IECInstance grid)
        {
            // Get grid line kind.
            IECPropertyValue propValue = instance.GetPropertyValue(IsmSchemaConstants.GridLineKind);
            Int32 gridLineKind;
            if (null == propValue || !propValue.TryGetIntValue(out gridLineKind))
                return null;
            // Make sure this grid line type is one which has a definition.
            if ((Int32)IsmGridLineInformation.IsmGridLineKind.X != gridLineKind && (Int32)IsmGridLineInformation.IsmGridLineKind.Y != gridLineKind)
                return null;
            // Read general properties.
            IECPropertyValue coordinateValue = instance.GetPropertyValue(IsmSchemaConstants.Coordinate);
            Double coordinate;
            if (null == coordinateValue || !coordinateValue.TryGetDoubleValue(out coordinate))
                return null;
            // Each extent keeps its read value only if the property exists and parses as a double;
            // otherwise it is flagged as null for the grid-based fallback below.
            Double minimumExtent = 0;
            Double maximumExtent = 0;
            IECPropertyValue minimumExtentValue = instance.GetPropertyValue(IsmSchemaConstants.MinimumExtent);
            Boolean minimumExtentIsNull = null == minimumExtentValue || !minimumExtentValue.TryGetDoubleValue(out minimumExtent);
            IECPropertyValue maximumExtentValue = instance.GetPropertyValue(IsmSchemaConstants.MaximumExtent);
            Boolean maximumExtentIsNull = null == maximumExtentValue || !maximumExtentValue.TryGetDoubleValue(out maximumExtent);
            // See if the minimum or maximum extents are null and we need to find extends.
            if( minimumExtentIsNull || maximumExtentIsNull )
            {
                Double minGridExtent;
                Double maxGridExtent;
                // One lookup fills whichever extents are missing. If no perpendicular line has a
                // readable coordinate, the whole grid line is dropped, even when the other extent
                // was given.
                if (!FindGridLineExtent(grid, gridLineKind, out minGridExtent, out maxGridExtent))
                    return null;
                if( minimumExtentIsNull)
                    minimumExtent = minGridExtent;
                if( maximumExtentIsNull)
                    maximumExtent = maxGridExtent;
            }

            // The coordinate and extents are in ISM length units, and all three get the same
            // factor. For example, coordinate 3 with extents 0..10 and factor 1000 gives x = 3000
            // running from y = 0 to y = 10000.
            Double lengthUOM = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);

            coordinate *= lengthUOM;
            minimumExtent *= lengthUOM;
            maximumExtent *= lengthUOM;

            DSegment3d segment;
            segment = new DSegment3d();
            // An X line fixes x at the coordinate and spans y between the extents; a Y line swaps
            // the roles. Z is 0 in both cases.
            if ((Int32)IsmGridLineInformation.IsmGridLineKind.X == gridLineKind)
            {
                segment.Set(coordinate, minimumExtent, 0, coordinate, maximumExtent, 0);
            }
            else
            {
                segment.Set(minimumExtent, coordinate, 0, maximumExtent, coordinate, 0);
            }
            return CurvePrimitive.CreateLine(ref segment);
        }

        /// <summary>
        /// Finds the min/max extents of cartesian sister grids lines for the specified grid.
        /// </summary>
        private bool FindGridLineExtent(IECInstance grid, Int32 gridLineKind, out Double minExtnet, out Double maxExtent)
        {
            // A null related-instance list gives false with both extents at 0.
            IList<IECInstance> gridLineInstances = RelationshipHelper.FindRelatedInstances(grid, IsmSchemaConstants.GridLine_Grid);
            if (null == gridLineInstances)
            {
                minExtnet = 0;
                maxExtent = 0;
                return false;
            }
            // An X line takes its extents from the coordinates of Y lines, and a Y line from X
            // lines, because those are the lines that cross it.
            Int32 otherGridLineKind = (Int32)IsmGridLineInformation.IsmGridLineKind.X;
            if ((Int32)IsmGridLineInformation.IsmGridLineKind.X == gridLineKind)
                otherGridLineKind = (Int32)IsmGridLineInformation.IsmGridLineKind.Y;
            Boolean extentComputed = false;
            maxExtent = 0;
            minExtnet = 0;
            foreach (IECInstance gridLine in gridLineInstances)
            {
                // Get the type
                IECPropertyValue gridLineKindProp = gridLine.GetPropertyValue(IsmSchemaConstants.GridLineKind);
                Int32 currentGridLineKind;
                if (null == gridLineKindProp || !gridLineKindProp.TryGetIntValue(out currentGridLineKind))
                    continue;
                // Lines of the same kind are skipped, as are lines whose kind or coordinate cannot
                // be read.
                if(currentGridLineKind != otherGridLineKind)
                    continue;
                // Read general properties.
                IECPropertyValue coordinateValue = gridLine.GetPropertyValue(IsmSchemaConstants.Coordinate);
                Double coordinate;
                if (null == coordinateValue || !coordinateValue.TryGetDoubleValue(out coordinate))
                    continue;
                // The first accepted coordinate seeds both min and max.
                if (!extentComputed)
                {
                    maxExtent = coordinate;
                    minExtnet = coordinate;
                    extentComputed = true;
                    continue;
                }
                // A new minimum skips the max test. This holds because min <= max after seeding,
                // so a value below min cannot exceed max.
                if (coordinate < minExtnet)
                {
                    minExtnet = coordinate;
                    continue;
                }
                else if (coordinate > maxExtent)
                {
                    maxExtent = coordinate;
                }
            }
            // Returns false when no perpendicular line was accepted, including an empty list,
            // leaving both extents at 0.
            return extentComputed;
        }
    }
}
