namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// nullGeometry type for a single coordinate point.
    /// </summary>
    [Serializable]
    public class Coordinate : NullGeometry, ICoordinate
        {
        /// <summary>
        /// Set only by the constructor; this class has no setter.
        /// </summary>
        DPoint3d mXYZ;
        public Coordinate([Description("Point coordinates.")] DPoint3d xyz)
            {
            mXYZ = xyz;
            }

        /// <summary>
        /// Returns point as a single DPoint3d
        /// </summary>
        public void GetCoordinate([Description("Point coordinates.")] out DPoint3d xyz)
            {
            // Hands the point back through an out parameter instead of a return value, matching
            // the ICoordinate signature.
            xyz = mXYZ;
            }

        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
