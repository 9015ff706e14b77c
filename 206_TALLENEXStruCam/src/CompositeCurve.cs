/*
 * Keeps an ordered list of Curve segments and checks whether they form a connected chain and
 * whether that chain closes on itself. Both checks compare endpoints per axis within 0.01, and
 * IsClosed builds on IsContinuous. Index helpers wrap around the list ends so a closed chain can
 * be walked cyclically. Reverse flips every segment and the list order together so that continuity
 * is preserved.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
	/// <summary>
	/// Summary description for CompositeCurve.
	/// </summary>
	public class CompositeCurve
	{
        private List<Curve> mCurveList ;

		public CompositeCurve()
		{
            this.mCurveList = new List<Curve>();
		}

		public IList<Curve> CurveList 
		{
			get{return mCurveList; }
			set{this.mCurveList = value as List<Curve>;}
		}

        //The curve list is continuous when each curve starts
        //where the previous curve ends

        public Boolean IsContinuous()
        {
            Boolean p_bContinuous = true;

            // An empty list is neither continuous nor closed. A single curve counts as continuous
            // because the loop below never runs.
            if (mCurveList.Count < 1)
            {
                //if there are no children then return false
                return false;
            }


            double preX = mCurveList[0].GetEndPoint.X;
            double preY = mCurveList[0].GetEndPoint.Y;

            double currentX;
            double currentY;

            for (int i = 1; p_bContinuous && i < mCurveList.Count; i++)
            {
                currentX = mCurveList[i].GetStartPoint.X;
                currentY = mCurveList[i].GetStartPoint.Y;
                // Each coordinate is checked separately against 0.01, so an offset of (0.009,
                // 0.009) still joins. The loop stops at the first gap.
                if ((Math.Abs(preX - currentX) > 0.01) || (Math.Abs(preY - currentY) > 0.01))
                {
                    p_bContinuous = false;
                }
                else
                {
                    preX = mCurveList[i].GetEndPoint.X;
                    preY = mCurveList[i].GetEndPoint.Y;
                }

            }

            return p_bContinuous;
        }
        /// <summary>
        /// Closed means continuous plus the last curve's end meeting the first curve's start within
        /// the same 0.01 per-axis tolerance. An empty list returns false without indexing, because
        /// IsContinuous is false.
        /// </summary>
        public Boolean IsClosed()
        {
            Boolean p_bClosed = IsContinuous();
            if (p_bClosed)
            {
                int thislast = mCurveList.Count - 1;
                double lastX = mCurveList[thislast].GetEndPoint.X;
                double lastY = mCurveList[thislast].GetEndPoint.Y;

                double firstX = mCurveList[0].GetStartPoint.X;
                double firstY = mCurveList[0].GetStartPoint.Y;

                if ((Math.Abs(lastX - firstX) > 0.01) || (Math.Abs(lastY - firstY) > 0.01))
                {
                    p_bClosed = false;
                }
            }

            return p_bClosed;
        }

        /// <summary>
        /// Wraps at the end of the list. With 4 curves, GetNextIndex(3) gives 0 and
        /// GetPreviousIndex(0) gives 3.
        /// </summary>
        public int GetNextIndex(int index)
        {
            int nextIndex;
            if (index == mCurveList.Count - 1)
            {
                nextIndex = 0;
            }
            else
            {
                nextIndex = index + 1;
            }
            return nextIndex;
        }
        public int GetPreviousIndex(int index)
        {
            int previousIndex;
            if (index == 0)
            {
                previousIndex = mCurveList.Count - 1;
            }
            else
            {
                previousIndex = index - 1;
            }
            return previousIndex;
        }

        /// <summary>
        /// Curves A(p→q) and B(q→r) become B(r→q) then A(q→p), which is still continuous. Both
        /// steps are needed: reversing only the order would break the chain.
        /// </summary>
        public void Reverse()
        {
            foreach (Curve aCurve in this.mCurveList)
            {
                aCurve.Reverse();
            }
            this.mCurveList.Reverse();
        }


	}
}
