using System.Collections.Generic;
using System.IO;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// A piece as the machine takes it: header, profile, material, holes, plate outline, mark,
    /// scribe lines and macros.
    /// </summary>
    public class FenicePiece : IOutput
    {
        public FenicePiece()
        {
            Header = new PieceHeader();
            Profile = new FeniceProfile();
            Material = new ParameterData();
            HoleList = new List<FeniceHole>();
            ScribeData = new List<FeniceScribeData>();
            Macros = new List<FeniceMacro>();
        }

        public PieceHeader Header { get; set; }
        public FeniceProfile Profile { get; set; }
        public ParameterData Material { get; set; }
        public List<FeniceHole> HoleList { get; set; }

        /// <summary>
        /// The outline of a plate; null for other pieces.
        /// </summary>
        public FeniceShapeData ShapePointList { get; set; }

        public FeniceMark Mark { get; set; }
        public List<FeniceScribeData> ScribeData { get; set; }
        public List<FeniceMacro> Macros { get; set; }

        /// <summary>
        /// Writes the piece's lines in machine order: header, profile, holes, outline (as shape
        /// lines), scribe lines, then macros. The material and mark are carried in the header.
        /// </summary>
        public void Write(StreamWriter streamOutput, int numberOfDecimalPlaces)
        {
            Header.Write(streamOutput, numberOfDecimalPlaces);
            Profile.Write(streamOutput, numberOfDecimalPlaces);
            foreach (FeniceHole hole in HoleList)
            {
                hole.Write(streamOutput, numberOfDecimalPlaces);
            }

            if (ShapePointList != null)
            {
                ShapePointList.Write(streamOutput, numberOfDecimalPlaces, OutputMode.Shape);
            }

            foreach (FeniceScribeData scribe in ScribeData)
            {
                scribe.Write(streamOutput, numberOfDecimalPlaces);
            }

            foreach (FeniceMacro macro in Macros)
            {
                macro.Write(streamOutput, numberOfDecimalPlaces);
            }
        }
    }
}
