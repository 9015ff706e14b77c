
/*
 * A curve vector for a single-loop region, converting primitives directly. A native pointer is
 * wrapped in a new CurvePrimitive, and a wrapped primitive gives back its m_native pointer.
 */
namespace Bentley.GeometryNET
{
  unsafe public class SingleLoopRegion : CurveVector
    {
        internal override unsafe Bentley.GeometryNET.CurvePrimitive PromoteNativeEntryToWrappedType (Bentley.ICurvePrimitive * nativeCP)
		{
            return new CurvePrimitive(nativeCP);
        }

        internal override unsafe Bentley.ICurvePrimitive * ConvertWrappedTypeToICurvePrimitiveP (CurvePrimitive wrapped)
        {
            return wrapped.m_native;
        }

        public override SingleLoopRegion AsSingleLoopRegion { get { return this; } }
    };
}
