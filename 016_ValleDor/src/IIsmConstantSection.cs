/*
 * A section with one shape and its section properties, each also given in mirrored form. It
 * reports which built-up components and varying segments, at their start or end, use it. Placement
 * points map to 2D locations on the plain or mirrored shape.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("0F6A394C-ED99-4563-94D9-F25C1C7AB739")]
    public interface IIsmConstantSection : IIsmSection
    {
        IIsmSectionProperties SectionProperties { get; }
        IIsmSectionProperties MirroredSectionProperties { get; }
        IIsmShape2D Shape { get; }
        IIsmShape2D MirroredShape { get; }
        /// <summary>
        /// These back-reference lists match IIsmBuiltUpSectionComponent.Section and the two ends of
        /// a varying section segment.
        /// </summary>
        IList_IIsmBuiltUpSectionComponent_ UsedByBuiltUpSectionComponents { get; }
        IList_IIsmVaryingSectionSegment_ UsedByVaryingSectionSegmentsAtStart { get; }
        IList_IIsmVaryingSectionSegment_ UsedByVaryingSectionSegmentsAtEnd { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmConstantSection GetInterface();
        IIsmPoint2D PlacementPointLocation(IsmSectionPlacementPoint placementPoint);
        /// <summary>
        /// Same enum input as PlacementPointLocation, measured on MirroredShape instead of Shape.
        /// </summary>
        IIsmPoint2D MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint);
    }
}
