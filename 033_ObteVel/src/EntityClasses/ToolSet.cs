using System;
using System.Collections.Generic;
using ObteVel.Enums;
using ObteVel.Tools;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// The tools of one machine face: its drills by tool code and diameter, and the scribing
    /// tool if the face has one. A new set has neither.
    /// </summary>
    public class ToolSet
    {
        private const double TOLD3 = 0.001;

        /// <summary>
        /// The punch that makes pop marks.
        /// </summary>
        public const string PopMarkToolCode = "TS37";

        public ToolSet(FeniceFace face)
        {
            Face = face;
            Drills = new Dictionary<string, double>();
        }

        public FeniceFace Face { get; private set; }

        public Dictionary<string, double> Drills { get; private set; }

        public ScribingTool ScribingTool { get; set; }

        public bool HasScribeTool
        {
            get { return ScribingTool != null; }
        }

        /// <summary>
        /// The code of the first drill of this diameter (within 0.001); a hole of no diameter is
        /// a pop mark, made by the punch. Null when no tool fits.
        /// </summary>
        public string GetToolCode(double diameter)
        {
            if (Math.Abs(diameter) < TOLD3)
            {
                return PopMarkToolCode;
            }

            foreach (KeyValuePair<string, double> drill in Drills)
            {
                if (Math.Abs(drill.Value - diameter) < TOLD3)
                {
                    return drill.Key;
                }
            }

            return null;
        }
    }
}
