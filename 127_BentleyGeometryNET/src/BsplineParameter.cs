using System;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Counts and flags describing a BSpline curve.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    public struct BsplineParameter
        {
        /// <summary>
        /// The order of the curve (replace 'k')
        /// Actual POLYNOMIAL DEGREE IS order-1!!!
        /// </summary>
        [FieldOffset(0)]
        public Int32 Order;

        /// <summary>
        /// 1 for closed recurrance 
        /// </summary>
        [FieldOffset(4)]
        public Int32 Closed;

        /// <summary>
        /// The number of poles in the curve  (replace 'n')
        /// </summary>
        [FieldOffset(8)]
        public Int32 NumberPoles;

        /// <summary>
        /// The number of knots in the curve  (replace 'n+k')
        /// </summary>
        [FieldOffset(12)]
        public Int32 NumberKnots;


        /// <summary>
        /// May be set by calculation.
        /// ** WARNING.  The pole array is nominally 1 higher to leave room for
        /// closed recurrence.  This will parameter will be different (lower) if closed==true !!
        /// </summary>
        [FieldOffset(16)]
        public Int32 NumberRules;


        /// <summary>
        /// Asks the native library for the knot count needed for this pole count, order and closure
        /// flag. Closed is passed as an integer flag.
        /// </summary>
        public static Int32 NumberAllocatedKnots (Int32 numPoles, Int32 order, Int32 closed)
            {
            return NativeMethods.BsplineParameterSetByPoleCount(numPoles, order, closed);
            }

        /// <summary>
        /// Returns 0 regardless of the field values.
        /// </summary>
        public Int32 NumberAllocatedKnots ()
            {
            return 0;
            }
        // No verbose marshaling here -- all parameters are plain old numerics.
        }
    }
