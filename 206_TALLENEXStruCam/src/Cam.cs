namespace TALLENEX.StruCam
{
    /// <summary>
    /// Maps the one-letter codes of a cam file to tool and scribe types.
    /// </summary>
    public static class Cam
    {
        /// <summary>
        /// R regular, S square, C countersunk, L line, M pop mark, in either case; any other
        /// letter is Unknown.
        /// </summary>
        public static ToolType ConvertToolCodeToType(string toolCode)
        {
            switch ((toolCode ?? string.Empty).ToUpperInvariant())
            {
                case "R": return ToolType.Regular;
                case "S": return ToolType.Square;
                case "C": return ToolType.Countersunk;
                case "L": return ToolType.Line;
                case "M": return ToolType.PopMark;
                default: return ToolType.Unknown;
            }
        }

        /// <summary>
        /// R, in either case, is a regular scribe; any other letter is Unknown.
        /// </summary>
        public static ScribeType ConvertScribeCodeToType(string scribeCode)
        {
            return string.Equals(scribeCode, "R", System.StringComparison.OrdinalIgnoreCase) ? ScribeType.Regular : ScribeType.Unknown;
        }
    }
}
