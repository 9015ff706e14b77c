/*
 * Writes one drilled hole or popmark as a [HOL] line. A diameter under the TOLD3 tolerance marks a
 * popmark, which is written with a fixed tool and a diameter of 0. Any other hole is written only
 * when a tool is set, and otherwise produces no output.
 */
using System;
using System.IO;
using TALLENEX.StruCam;
using ObteVel.Enums;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    public class AlsavanHole : IOutput
    {
        private const double TOLD3 = 0.001;

        public string Tool { get; set; }

        public AlsavanFace Face { get; set; }

        public double Diameter { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public void Write(StreamWriter streamOutputFile, int numberOfDecimalPlaces)
        {
            var xCord = Format.DblToString(X, 0, ' ', numberOfDecimalPlaces);
            var yCord = Format.DblToString(Y, 0, ' ', numberOfDecimalPlaces);
            var strDiameter = Format.DblToString(Diameter, 0, ' ', numberOfDecimalPlaces);
        
            if (IsAPopmark())
            {
                // Face and diameter are placed directly after D with no separator, so the face
                // text is immediately followed by 0 here.
                string lineFromFile = string.Format("[HOL]   {0}   D{1}{2} X{3} Y{4}", "TS37", Face, 0, xCord, yCord);
                streamOutputFile.WriteLine(lineFromFile);
            }
            else
            {
                if (!string.IsNullOrEmpty(Tool))
                {
                    string lineFromFile = string.Format("[HOL]   {0}   D{1}{2} X{3} Y{4}", Tool, Face, strDiameter, xCord, yCord);
                    streamOutputFile.WriteLine(lineFromFile);
                }
            }
        }

        /// <summary>
        /// Check if input is from a popmark file. This is a feature scribe originating from popmark.
        /// Try to tell by diameter
        /// </summary>
        public bool IsAPopmark()
        {
            // The absolute value makes small negative diameters count too: 0.0005 and -0.0005 are
            // popmarks, but 0.001 is not.
            return Math.Abs(Diameter) < TOLD3;
        }
    }
}
