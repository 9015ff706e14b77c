namespace Bentley.Geometry.Common
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// nullGeometry type for a single Vector points.
    /// </summary>
    [Serializable]
    public class Vector: NullGeometry, IVector
        {
        DPoint3d mXYZ;
        /// <summary>
        /// The vector is stored apart from its reference point, so the vector's values do not
        /// depend on that point.
        /// </summary>
        DVector3d mVector;

        public Vector([Description("Reference point")] DPoint3d xyz,
            [Description("Vector data")] DVector3d vector)
            {
            // Both values are set only here; this class has no setters.
            mXYZ = xyz;
            mVector = vector;
            }

        /// <summary>
        /// Returns reference point and vector data.
        /// </summary>
        public void GetVector([Description("Reference point")] out DPoint3d xyz,
                [Description("Vector data")] out DVector3d vector)
            {
            // Both parts are returned together through out parameters, in the order the
            // constructor takes them.
            xyz = mXYZ;
            vector = mVector;
            }

        }
    }
