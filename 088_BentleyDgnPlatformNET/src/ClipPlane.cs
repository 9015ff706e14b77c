using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <para> A lightweight coordinate-free geometric plane class. It is often useful to separate normal and distance from
    /// a single homogeneous vector, as is done here.  The individual components are readily accessible as public double
    /// data members. </para>
    /// <para> Instances of DLOGPLANE3D are used in the CLIPPLANESET structure. </para>
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 16)]
    public struct ClipPlane
        {
        /// <summary>
        /// Normal vector. Need not be a unit vector. See also the normalize method.
        /// </summary>
        [FieldOffset (0)]
        Bentley.GeometryNET.DVector3d m_normal;
        /// <summary>
        /// Distance from origin to plane, measured along the normal vector.
        /// </summary>
        [FieldOffset (24)]
        double m_distance;
        /// <summary>
        /// True for interior side (yes, this should not be stored in the class).
        /// </summary>
        [FieldOffset (32), MarshalAs (UnmanagedType.U1)]
        bool m_interior;
        /// <summary>
        /// Reserved for id to tie to other logical data (yes, this should not be stored in the class).
        /// </summary>
        [FieldOffset (36)]
        int m_id;

        /// <summary>
        /// Constructor parameterized by normal and distance
        /// </summary>
        public ClipPlane (Bentley.GeometryNET.DVector3d normal, double distance, [MarshalAs (UnmanagedType.U1)]bool interior)
            {
            // The field offsets must match the native plane layout: 24 bytes of normal, the
            // distance at 24, the interior flag at 32 and the id at 36.
            m_normal = normal;
            m_distance = distance;
            m_interior = interior;
            // The id is always zeroed here because no parameter supplies it.
            m_id = 0;
            }

        /// <summary>
        /// gets or sets the normal of the clip plane.
        /// </summary>
        public Bentley.GeometryNET.DVector3d Normal
            {
            get { return m_normal; }
            // The normal need not be a unit vector, so Distance is measured in the units of
            // whatever normal is stored.
            set { m_normal = value; }
            }

        /// <summary>
        /// gets or sets the distance from the origin to the plane.
        /// </summary>
        public double Distance
            {
            get { return m_distance; }
            set { m_distance = value; }
            }

        /// <summary>
        /// gets or sets whether the interior or the exterior must be clipped off.
        /// </summary>
        public bool Interior
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return m_interior; }
            // The interior flag is one byte wide at offset 32, so it must keep U1 marshalling.
            [param: MarshalAs (UnmanagedType.U1)]
            set { m_interior = value; }
            }
        }
    }
