namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Graphics shown in a view: elements, wireframe or visible edges.
    /// </summary>
    public enum ViewGraphicsType
    {
        Elements = 0,
        WireFrame = 1,
        VisibleEdges = 2
    }
}
