/*
 * Exposes a two-component point value by name, handing each named coordinate to a component value
 * object that refers back to this value.
 */
using Bentley.Geometry.Common;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
{
    ///<summary>
    /// A structure with named X, Y double fields which will be represented as a P2D.
    ///</summary>
    internal class LightweightDPoint2dValue : LightweightValue, IECPrimitiveStructValue
    {
        internal LightweightDPoint2dValue (IECLightweightContainer container, LightweightProperty property, int arrayIndex)
        : base (container, property, arrayIndex)
        {
        }

        public IECPropertyValue this [string accessString]
        {
            get
            {
                // Only the listed spellings match: "X" or "x" gives 1, "Y" or "y" gives 2, and
                // anything else, such as "Z", leaves 0 and yields null.
                int member = 0;
                switch (accessString)
                    {
                    case "X": case "x":
                        member = 1; break;
                    case "Y": case "y":
                        member = 2; break;
                    default:
                        break;
                    }
                if (0 == member)
                    return null;

                return new ECDPoint2dComponentValue (this, member);
            }
        }
    }
}
