using System;
using TALLENEX.StruCam;

namespace AC.DSTV
{
    /// <summary>
    /// A BO line: a hole on a face, with its reference, depth and slot size.
    /// </summary>
    public class DstvHole
    {
        private const double TOLD3 = 0.001;

        /// <summary>
        /// The hole kind given by the letter after the diameter: none a plain hole through the
        /// face, l a slot, s a countersink, g a thread, m a punch mark.
        /// </summary>
        public enum HoleType
        {
            Face,
            Slot,
            Countersunk,
            Thread,
            PunchMark
        }

        public Face Face { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public DimensionReference DimensionReference { get; set; }
        public double Diameter { get; set; }
        public HoleType TypeOfHole { get; set; }
        public double Depth { get; set; }
        public double SlotLength { get; set; }
        public double SlotHeight { get; set; }
        public double SlotAngle { get; set; }

        /// <summary>
        /// A punch mark, or a hole of no diameter.
        /// </summary>
        public bool IsAPopMark()
        {
            return TypeOfHole == HoleType.PunchMark || Math.Abs(Diameter) < TOLD3;
        }
    }
}
