namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// This structure defines different ways in which edges could match.
    /// </summary>
    public class EdgesMatch
    {
        private bool m_edgesMatchAll;
        private bool m_edgesMatchTop;
        private bool m_edgesMatchBottom;
        private bool m_edgesMatchLeft;
        private bool m_edgesMatchRight;
        private bool m_edgesMatchInterior;
        private bool m_edgesMatchExterior;
        private bool m_edgesMatchInteriorHorizontal;
        private bool m_edgesMatchInteriorVertical;
    }
}
