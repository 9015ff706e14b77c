using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnECPlugin
    {
    /// <summary>The depths of a steel deck over its base plane, as the surface-region graphics measure them.</summary>
    public struct DeckParameters
        {
        public DPlane3d basePlane;
        public double profileDepth;
        public double fillDepth;
        public bool isCompositeDeck;
        }
    }
