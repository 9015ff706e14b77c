/*
 * A sub-object tied to one IIsmBuiltUpSection that places a constant section inside it through an
 * index, placement point, rotation, mirroring and offset. Only Offset and Section are settable;
 * the rest are read-only.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("029BC130-15C8-4FBC-B5F8-282E22764753")]
    public interface IIsmBuiltUpSectionComponent : IIsmSubObject
    {
        Int32 Index { get; }
        IIsmBuiltUpSection BuiltUpSection { get; }
        INullableIsmSectionPlacementPoint PlacementPoint { get; }
        INullableDouble Rotation { get; }
        INullableBool MirrorShapeAboutYAxis { get; }
        IIsmPoint2D Offset { get; set; }
        /// <summary>
        /// The chosen section lists this component back through
        /// IIsmConstantSection.UsedByBuiltUpSectionComponents.
        /// </summary>
        IIsmConstantSection Section { get; set; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmBuiltUpSectionComponent GetInterface();
    }
}
