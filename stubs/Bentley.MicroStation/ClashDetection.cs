// Stands in for the CAD host's managed element colours (Bentley.Internal.MicroStation.Elements.ElementColor) as the
// clash-detection parts (050, 158) use them: an RGB colour.
namespace Bentley.Internal.MicroStation.Elements
    {
    public partial class ElementColor
        {
        public ElementColor (byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; private set; }
        public byte Green { get; private set; }
        public byte Blue { get; private set; }
        /// <summary>Whether the host's colour picker offers "by level" for this colour.</summary>
        public bool ShowByLevelButton { get; set; }
        }
    }
