using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {

    /// <summary>
    /// Identifies a face by node and entity.
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 16)]
    public struct FaceId
        {
        /// <summary>
        /// Node identifier.
        /// </summary>
        [FieldOffset (0)]
        public uint NodeId;
        /// <summary>
        /// Entity identifier.
        /// </summary>
        [FieldOffset (4)]
        public uint EntityId;
        }

    /// <summary>
    /// Identifies an edge by the two faces that meet there.
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 16)]
    public struct EdgeId
        {
        /// <summary>
        /// First face.
        /// </summary>
        [FieldOffset (0)]
        public FaceId Face0;
        /// <summary>
        /// Second face.
        /// </summary>
        [FieldOffset (8)]
        public FaceId Face1;
        }

    /// <summary>
    /// Identifies a vertex by three faces that meet there.
    /// </summary>
    [StructLayout (LayoutKind.Explicit, Pack = 16)]
    public struct VertexId
        {
        /// <summary>
        /// First face.
        /// </summary>
        [FieldOffset (0)]
        public FaceId Face0;
        /// <summary>
        /// Second face.
        /// </summary>
        [FieldOffset (8)]
        public FaceId Face1;
        /// <summary>
        /// Third face.
        /// </summary>
        [FieldOffset (16)]
        public FaceId Face2;
        }
    }
