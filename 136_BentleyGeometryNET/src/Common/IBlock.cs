namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Interface for "block" carrier
    /// </summary>
    public interface IBlock : IAnalyticSolid
        {
        /// <summary>
        /// Get data of the block.
        /// </summary>
        void GetBlock(
                [System.ComponentModel.Description ("Origin and orientation")] out IPlacement placement,
                [System.ComponentModel.Description ("Corner points in local coordinates")] out DPoint3d cornerA,
                [System.ComponentModel.Description ("Opposite corner point in local coordinates")] out DPoint3d cornerB,
                [System.ComponentModel.Description ("true for closed ends")] out bool bSolidFlag
                );
        }
    }
