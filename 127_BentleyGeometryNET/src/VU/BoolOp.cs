using Bentley.GeometryNET;

namespace Bentley.GeometryNET.VU
{
    //! Enumeration of constants that can be used in boolean operations
    public enum BoolOp 
    {
        /// <summary>
        /// These values are what BinaryBoolOp tests to choose which faces are exterior.
        /// </summary>
        Union		= 0,
        Intersect	= 1,
        Minus		= 2,
    };
}
