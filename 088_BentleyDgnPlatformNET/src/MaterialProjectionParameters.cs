/*
 * Holds a material's projection settings in fields that only code in this assembly can set;
 * outside code reads them through get-only properties.
 */
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Sequential layout keeps the fields in declared order in memory, so reordering, adding or
    /// removing one changes the layout that any code reading the struct as raw memory relies on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MaterialProjectionParameters
        {
        internal DPoint3d         m_offset;
        internal DPoint3d         m_scale;
        /// <summary>
        /// These angles are stored apart from m_rMatrix, and nothing here derives one from the
        /// other, so they agree only if the code filling them keeps them in step.
        /// </summary>
        internal DPoint3d         m_rotation;
        internal DMatrix3d        m_rMatrix;
        /// <summary>
        /// The three absolute fields form a second set beside offset, scale and rotation.
        /// </summary>
        internal DPoint3d         m_absoluteSize;
        internal DPoint3d         m_absoluteOrigin;
        internal DMatrix3d        m_absoluteRMatrix;
        internal MapMode          m_mode;
        internal ProjectionVariant  m_variant;

        /// <summary>
        /// Offset
        /// </summary>
        public DPoint3d Offset { get { return m_offset;} }
        /// <summary>
        /// Scale
        /// </summary>
        public DPoint3d Scale { get { return m_scale;} }
        /// <summary>
        /// Rotation Angles
        /// </summary>
        public DPoint3d XYZRotations { get { return m_rotation;} }
        /// <summary>
        /// Rotation
        /// </summary>
        public DMatrix3d Rotation { get { return m_rMatrix;} }
        /// <summary>
        /// Absolute Size
        /// </summary>
        public DPoint3d AbsoluteSize { get { return m_absoluteSize;} }
        /// <summary>
        /// Absolute Origin
        /// </summary>
        public DPoint3d AbsoluteOrigin { get { return m_absoluteOrigin; } }
        /// <summary>
        /// Absolute Rotation
        /// </summary>
        public DMatrix3d AbsoluteRotation { get { return m_absoluteRMatrix;} }
        /// <summary>
        /// Mode
        /// </summary>
        public MapMode MapMode { get { return m_mode;} }
        /// <summary>
        /// Variant
        /// </summary>
        public ProjectionVariant ProjectionVariant { get { return m_variant;} }
        }
    }
