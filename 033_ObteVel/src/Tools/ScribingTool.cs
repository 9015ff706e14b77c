namespace ObteVel.Tools
{
    /// <summary>
    /// The tool that scribes marking lines: its code, diameter and cutting depth.
    /// </summary>
    public class ScribingTool
    {
        public string ToolCode { get; set; }
        public double Diameter { get; set; }
        public double Depth { get; set; }
    }
}
