/*
 * A straight curve segment between two Pair end points, which can also carry a first and second
 * bevel value in fields it inherits from Curve. The start and end points feed the Curve start/end
 * accessors, and Reverse swaps them in place.
 */
using System.Xml.Serialization;

namespace TALLENEX.StruCam
{
    public class Line : Curve
    {
        private Pair mlineStart;

        private Pair mlineEnd;

        public Line(Pair lineStart, Pair lineEnd)
        {
            this.mlineStart = lineStart;
            this.mlineEnd = lineEnd;
        }

        /// <summary>
        /// Used for profile edges, where the bevels of the starting vertex describe the whole
        /// segment.
        /// </summary>
        public Line(Pair lineStart, Pair lineEnd, Pair firstBevel, Pair secondBevel)
        {
            this.mlineStart = lineStart;
            this.mlineEnd = lineEnd;
            this.mFirstBevel = firstBevel;
            this.mSecondBevel = secondBevel;
            
        }

        public Line(double startX, double startY, double endX, double endY)
        {
            this.mlineStart = new Pair( startX, startY );
            this.mlineEnd = new Pair( endX, endY );
        }


        public Pair LineStart
        {
            get
            {
                return mlineStart;
            }
            set
            {
                mlineStart = value;
            }
        }

        public Pair LineEnd
        {
            get
            {
                return mlineEnd;
            }
            set
            {
                mlineEnd = value;
            }
        }


        public override Pair GetStartPoint
        { 
            get
            {
                return LineStart;
            }
        }

        public override Pair GetEndPoint
        {
            get
            {
                return LineEnd;
            }
        }

        /// <summary>
        /// Swaps the end points but leaves the bevel values unchanged.
        /// </summary>
        public override void Reverse()
        {
            Pair temp = new Pair();

            temp = this.LineStart;
            this.LineStart = this.LineEnd;
            this.LineEnd = temp;
        }       
    }
}
