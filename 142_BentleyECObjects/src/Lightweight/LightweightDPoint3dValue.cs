using Bentley.Geometry.Common;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
    {
    ///<summary>
    /// A structure with named X, Y, Z double fields which will be represented as a P3D.  Note 
    /// that it is NOT backed by an IECValueContainer (both because it isn't primitive, and because we
    /// want it to be cheaper than that.)
    ///</summary>
    internal class LightweightDPoint3dValue : LightweightValue, IECPrimitiveStructValue
        {
        internal LightweightDPoint3dValue (IECLightweightContainer container, LightweightProperty property, int arrayIndex)
            : base(container, property, arrayIndex)
            {
            }

        /// <summary>
        /// Works like the 2D point, with Z added as member 3. Only single letters in either case
        /// match, so names such as "Pos" or "xy" return null, and each access builds a new
        /// component value tied to this point.
        /// </summary>
        public IECPropertyValue this [string accessString]
            {
            get
                {
                int member = 0;
                switch (accessString)
                    {
                    case "X": case "x":
                        member = 1; break;
                    case "Y": case "y":
                        member = 2; break;
                    case "Z": case "z":
                        member = 3; break;
                    default:
                        break;
                    }
                if (0 == member)
                    return null;

                return new ECDPoint3dComponentValue (this, member);
            }
        }
    }
}
