/*
 * Groups one bar header with its list of pieces; both start empty and non-null.
 */
using System.Collections.Generic;

namespace ObteVel.EntityClasses
{
    public class Bar
    {
        public BarHeader BarHeader { get; set; }

        public List<PieceBarData> Pieces { get; set; }

        public Bar()
        {
            BarHeader = new BarHeader();
            Pieces = new List<PieceBarData>();
        }
    }
}
