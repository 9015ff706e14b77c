namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Special color codes; negative values mark ByLevel (-1) and ByCell (-2).
    /// </summary>
    public enum SpecialColor
    {
        None = 0,

        ByLevel = -1,
   
        ByCell = -2
    }
}
