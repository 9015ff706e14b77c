/*
 * Creating a dimension draws its settings from an implementation of DimensionCreateData: dimension
 * and text styles, symbology, level, view number, dimension and view rotations, and a direction
 * formatter. DimensionQuery's static methods take a native query handler and element handle and
 * pass both straight to native entry points. They return the dimension's type, point count,
 * segment count, and whether an angular dimension sweeps clockwise.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract class DimensionCreateData
        {
        public abstract DimensionStyle          GetDimensionStyle ();
        public abstract DgnTextStyle            GetTextStyle ();
        public abstract Symbology               GetSymbology ();
        public abstract LevelId                 GetLevelId ();
        public abstract int                     GetViewNumber ();
        public abstract Bentley.GeometryNET.DMatrix3d GetDimensionRotation ();
        public abstract Bentley.GeometryNET.DMatrix3d GetViewRotation ();
        public abstract DirectionFormatter      GetDirectionFormatter ();
        }

    /*=================================================================================**//**
    * Represents a dimension
    +===============+===============+===============+===============+===============+======*/
    public partial class DimensionQuery : DisplayableElement
        {
        /// <summary>
        /// Native handler held per instance; the static methods below take their handler as an
        /// argument instead of reading this field.
        /// </summary>
        private unsafe Bentley.DgnPlatform.IDimensionQuery* m_handler;

        public static unsafe DimensionType GetDimensionType(Bentley.DgnPlatform.IDimensionQuery* handler, Bentley.DgnPlatform.ElementHandle* dimElement)
            {
            // The native type code is cast straight to DimensionType, so both enumerations must
            // share numeric values.
            return (DimensionType) Elements.DimensionQuery.EntryPointAccessors.DimensionQuery_GetDimensionType(handler, dimElement);
            }

        public static unsafe int GetNumPoints(Bentley.DgnPlatform.IDimensionQuery* handler, Bentley.DgnPlatform.ElementHandle* dimElement)
            {
            return (Elements.DimensionQuery.EntryPointAccessors.DimensionQuery_GetNumPoints(handler, dimElement));
            }

        public static unsafe int GetNumSegments(Bentley.DgnPlatform.IDimensionQuery* handler, Bentley.DgnPlatform.ElementHandle* dimElement)
            {
            return (Elements.DimensionQuery.EntryPointAccessors.DimensionQuery_GetNumSegments(handler, dimElement));
            }

        public static unsafe bool GetAngularDimensionClockWiseSweep(Bentley.DgnPlatform.IDimensionQuery* handler, Bentley.DgnPlatform.ElementHandle* dimElement)
            {
            // Only meaningful for angular dimensions; the native boolean is returned as is.
            return Elements.DimensionQuery.EntryPointAccessors.DimensionQuery_AngularDimensionClockWiseSweep(handler, dimElement);
            }
        }
}
