/*
 * Writes a scribe path on one face as a lead-in to its first point, followed by a cut move to each
 * later point. The constructor supplies an empty point list and a default tool, so Write can run
 * straight away.
 */
using System.Collections.Generic;
using System.IO;
using TALLENEX.StruCam;
using ObteVel.Enums;
using ObteVel.Interfaces;
using ObteVel.Tools;

namespace ObteVel.EntityClasses
{
    public class AlsavanScribeData : IOutput
    {
        public AlsavanFace Face { get; set; }

        public List<AlsavanScribePoints> ScribePoints { get; set; }

        public ScribingTool ScribingTool { get; set; }

        public AlsavanScribeData()
        {
            ScribePoints = new List<AlsavanScribePoints>();
            ScribingTool = new ScribingTool();
        }

        public void Write(StreamWriter streamOutput, int numberOfDecimalPlaces)
        {
            // A path needs at least two points; with zero or one, nothing is written. With three
            // points the output is one [LEAD] line and two [CUT] lines.
            if (ScribePoints.Count > 1)
            {
                var xCord = Format.DblToString(ScribePoints[0].X, 0, ' ', numberOfDecimalPlaces);
                var yCord = Format.DblToString(ScribePoints[0].Y, 0, ' ', numberOfDecimalPlaces);

                // Tool diameter and depth are written with their default string form, not the
                // decimal-place formatting used for the coordinates.
                var line = string.Format("[LEAD]   {0} D{1}  X{2} Y{3} DN{4}  EC-{5}",
                    ScribingTool.ToolCode, Face, xCord, yCord, ScribingTool.Diameter, ScribingTool.Depth);
                streamOutput.WriteLine(line);

                for (int i = 1; i < ScribePoints.Count; i++)
                {
                    xCord = Format.DblToString(ScribePoints[i].X, 0, ' ', numberOfDecimalPlaces);
                    yCord = Format.DblToString(ScribePoints[i].Y, 0, ' ', numberOfDecimalPlaces);

                    var scribeLine = string.Format("[CUT]   D{0} X{1} Y{2}", Face, xCord, yCord);

                    streamOutput.WriteLine(scribeLine);
                }
            }
        }
    }
}
