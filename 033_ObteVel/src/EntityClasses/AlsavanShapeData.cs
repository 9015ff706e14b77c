/*
 * Writes an outline of points, each with a radius, as either shape lines or cut lines. Write picks
 * the label from the output mode and writes nothing for an unlabelled mode or for fewer than three
 * points. In Cut mode the first point is also written as a lead-in before the loop.
 */
using System.Collections.Generic;
using System.IO;
using TALLENEX.StruCam;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// This is used to help build the shape and cut information for the finance.
    /// </summary>
    public class AlsavanShapeData
    {
        public AlsavanShapeData()
        {
            ShapePoints = new List<AlsavanShapePoint>();
        }

        public List<AlsavanShapePoint> ShapePoints { get; set; }

        public void Write(StreamWriter streamOutputFile, int numberOfDecimalPlaces, OutputMode mode)
        {
            var label = GetLabel(mode);
            if (string.IsNullOrEmpty(label))
            {
                return;
            }

            if (ShapePoints.Count < 3)
            {
                return;
            }

            // The loop below starts at index 0 again, so in Cut mode the first point appears
            // twice: once as [LEAD] and once as the first [CUT]. Three points therefore give four
            // lines.
            if (mode == OutputMode.Cut)
            {
                var xCord = Format.DblToString(ShapePoints[0].X, 0, ' ', numberOfDecimalPlaces);
                var yCord = Format.DblToString(ShapePoints[0].Y, 0, ' ', numberOfDecimalPlaces);
                var radius = Format.DblToString(ShapePoints[0].Radius, 0, ' ', numberOfDecimalPlaces);

                var lineFromFile = string.Format("[LEAD] X{0} Y{1} R{2}", xCord, yCord, radius);
                streamOutputFile.WriteLine(lineFromFile);
            }

            foreach (var point in ShapePoints)
            {
                var xCord = Format.DblToString(point.X, 0, ' ', numberOfDecimalPlaces);
                var yCord = Format.DblToString(point.Y, 0, ' ', numberOfDecimalPlaces);
                var radius = Format.DblToString(point.Radius, 0, ' ', numberOfDecimalPlaces);

                string lineFromFile = string.Format("{0} X{1} Y{2} R{3}", label, xCord, yCord, radius);
                streamOutputFile.WriteLine(lineFromFile);
            }
        }

        private static string GetLabel(OutputMode mode)
        {
            // Modes other than Shape and Cut keep the empty label, which makes Write return early
            // without output.
            string label = string.Empty;
            switch (mode)
            {
                case OutputMode.Shape:
                    label = "[SHAPE]";
                    break;
                case OutputMode.Cut:
                    label = "[CUT]";
                    break;
            }
            return label;
        }
    }
}
