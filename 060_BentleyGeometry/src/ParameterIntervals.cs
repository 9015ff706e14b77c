using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Geometry
{
    /// <summary>
    /// set theory oriented static methods to work with parameter pairs.
    /// Parameters are generic numerals with an orginal begin/end meaning. They are arranged sequentially in a list.
    /// </summary>
    public static class ParameterIntervals
    {
        /// <summary>
        /// Test a list of paired parameters.
        /// If the list has an even count, return it.
        /// If the list has an odd count return the highest even count that fits.
        /// </summary>
        public static int EvenCount(IList<double> parameterList)
        {
            // A null list is treated as empty, so callers may pass null and get 0 back.
            if (parameterList == null)
                return 0;
            int n = parameterList.Count;
            // An odd count drops the trailing parameter; e.g. 5 values give 4, meaning two
            // complete pairs.
            if ((n & 1) != 0)
                n--;
            return n;
        }
        /// <summary>
        /// Intersect the intervals described by two lists.
        /// Store the result in the output list.
        /// Assume (and preserve, if possible) the orientations of the two lists.
        /// </summary>
        /// <param name="parameterListA"></param>
        /// <param name="parameterListB"></param>
        /// <param name="result"></param>
        public static void Intersect(IList<double> parameterListA, IList<double> parameterListB, IList<double> result)
        {
            // The output is cleared first, so result must not be the same list as either input.
            result.Clear();
            int indexA, indexB;
            // Using Count - 1 as the bound keeps both indexA + 1 and indexB + 1 in range; a
            // trailing odd value is never read.
            int aMax = parameterListA.Count - 1;
            int bMax = parameterListB.Count - 1;
            indexA = indexB = 0;
            // standard strict ascending paramter intervals..
            while (indexA < aMax && indexB < bMax)
            {
                double a0 = parameterListA[indexA];
                double b0 = parameterListB[indexB];
                double a1 = parameterListA[indexA + 1];
                double b1 = parameterListB[indexB + 1];
                // Both lists are assumed ascending and non-overlapping within themselves. The
                // branch picks whichever interval starts first.
                if (a0 <= b0)
                {
                    // B lies inside A, so all of B is output and only B advances; A may still
                    // overlap the next B.
                    if (b1 <= a1)
                    {
                        result.Add(b0);
                        result.Add(b1);
                        indexB += 2;
                    }
                    else if (b0 <= a1)
                    {
                        result.Add(b0);
                        result.Add(a1);
                        indexA += 2;
                    }
                    else
                    {
                        //no overlap
                        indexA += 2;
                    }
                }
                else
                {
                    // This mirrors the a0 <= b0 case with the roles of A and B swapped.
                    if (a1 <= b1)
                    {
                        result.Add(a0);
                        result.Add(a1);
                        indexA += 2;
                    }
                    else if (a0 <= b1)
                    {
                        result.Add(a0);
                        result.Add(b1);
                        indexB += 2;
                    }
                    else
                    {
                        indexB += 2;
                    }
                }
            }
        }
        /// <summary>
        /// Compute the union of the parameter intervals indicated by two arrays of parameter values.
        /// Nominally, A B parameter pairs are sorted ascending.
        /// If either contains a descending pair, pass it through with the other array's orientation.
        /// </summary>
        /// <param name="parameterListA">First parameter interval.  Any extra trailing parameter is ignored</param>
        /// <param name="parameterListB">Second interval list</param>
        /// <param name="result">Output list, cleared and then filled with the union intervals.</param>
        public static void Union(IList<double> parameterListA, IList<double> parameterListB, IList<double> result)
        {
            result.Clear();
            int indexA, indexB;
            // Any odd trailing value in either list is ignored; e.g. [0,1,5] counts as the single
            // pair [0,1].
            int aCount = EvenCount(parameterListA);
            int bCount = EvenCount(parameterListB);
            indexA = indexB = 0;
            double a0, a1, b0, b1;
            double begin, end;
            while (indexA + 1 < aCount && indexB + 1 < bCount)
            {
                a0 = parameterListA[indexA];
                b0 = parameterListB[indexB];
                a1 = parameterListA[indexA + 1];
                b1 = parameterListB[indexB + 1];
                // The output interval starts from whichever current pair begins first, so output
                // begins stay in ascending order.
                if (a0 <= b0)
                {
                    begin = a0;
                    end = a1;
                    indexA += 2;
                }
                else
                {
                    begin = b0;
                    end = b1;
                    indexB += 2;
                }
                // absorb overlapping intervals from A and B until neither extends the end.
                int numOverlap;
                // The loop repeats until a full pass over both lists adds nothing. One list's
                // interval can extend end enough to reach more intervals in the other list.
                do
                {
                    numOverlap = 0;
                    while (indexA < aCount && parameterListA[indexA] <= end)
                    {
                        // Only an interval that reaches past end extends it; an interval nested
                        // inside is absorbed with no change.
                        if (parameterListA[indexA + 1] > end)
                            end = parameterListA[indexA + 1];
                        indexA += 2;
                        numOverlap++;
                    }
                    while (indexB < bCount && parameterListB[indexB] <= end)
                    {
                        if (parameterListB[indexB + 1] > end)
                            end = parameterListB[indexB + 1];
                        indexB += 2;
                        numOverlap++;
                    }
                } while (numOverlap > 0);
                result.Add(begin);
                result.Add(end);
                // assume each of A and B has exceeded end and needs a new interval on the next loop.
            }
            // Once either list runs out, the rest of the other list is copied unchanged. Those
            // intervals start after the last end and do not overlap it.
            while (indexA < aCount)
            {
                result.Add(parameterListA[indexA]);
                indexA++;
            }
            while (indexB < bCount)
            {
                result.Add(parameterListB[indexB]);
                indexB++;
            }
        }
        /// <summary>
        /// Return the minimum and maximum over all parameters in the list.
        /// Return true if anything present.
        /// </summary>
        public static bool Range(IList<double> parameterList, out double min, out double max)
        {
            int n = parameterList.Count;
            // For an empty list the method returns false and sets both outputs to 0. Callers must
            // check the return value before using min or max.
            if (n == 0)
            {
                min = max = 0.0;
                return false;
            }
            min = max = parameterList[0];
            // The loop starts at index 0 and compares the first value with itself, which does no
            // harm.
            for (var i = 0; i < n; i++)
                if (parameterList[i] < min)
                    min = parameterList[i];
                else if (parameterList[i] > max)
                    max = parameterList[i];
            return true;
        }

        // discard (collapse) intervals or gaps shorter than the tolerances.
        /// <summary>
        /// Delete points from a list where intervals or gaps (of the pair parameters) are considered insignificant in length.
        ///  <remarks>
        ///<para>
        /// For example, on entry,
        ///
        ///<list type="bullet">
        ///  <item>
        ///  If the pair (parameterList[0],parameterList[1]) has small difference, the pair is deleted.
        ///</item>
        ///<item>
        ///  If the gap between parameterList[1] and parameterList[2] is small, the two intervals are merged.
        ///</item>
        ///</list>
        ///</para>
        ///</remarks>
        /// </summary>
        /// <param name="parameterList">array of parameter intervals</param>
        /// <param name="intervalTolerance">begin and end points satisifying this criterion are collapsed</param>
        /// <param name="gapTolerance">small gaps are ignored.</param>
        public static void Regularize(IList<double> parameterList, double intervalTolerance, double gapTolerance)
        {
            // Pass 1 compacts the list in place, keeping only pairs longer than intervalTolerance.
            // i1 is the write position, and it never passes the read position i.
            int n = EvenCount(parameterList);
            int i1 = 0;
            int i, i0, i2;
            double a, b, gap;
            for (i = 0; i < n; i += 2)
            {
                a = parameterList[i];
                b = parameterList[i + 1];
                gap = b - a;
                // A descending pair has a negative length, so it is always dropped here.
                if (gap > intervalTolerance)
                    if (i1 < i)
                    {
                        parameterList[i1++] = a;
                        parameterList[i1++] = b;
                    }
                    else
                        i1 += 2;
            }
            int numAccept = i1;
            if (i1 > 0)
            {
                // Pass 2 merges neighbors whose gap is below gapTolerance. i0 is the write
                // position after the last kept pair, and b0 is that pair's end.
                i0 = 2;
                double b0 = parameterList[1];
                for (i2 = 2; i2 < i1; i2 += 2)
                {
                    double a2 = parameterList[i2];
                    double b2 = parameterList[i2 + 1];
                    gap = a2 - b0;
                    // With a gap below tolerance, e.g. [0,1] and [1.0000001,2], the two merge into
                    // [0,2] by overwriting the kept pair's end.
                    if (gap < gapTolerance)
                        parameterList[i0 - 1] = b0 = Math.Max(b0, b2);
                    else if (i0 < i2)
                    {
                        parameterList[i0++] = a2;
                        parameterList[i0++] = b0 = b2;
                    }
                    else
                    {
                        i0 += 2;
                        b0 = b2;
                    }
                }
                numAccept = i0;
            }
            // Values past numAccept are removed from the end, so each RemoveAt call is cheap, and
            // an odd trailing value is removed too.
            n = parameterList.Count;
            while (n > numAccept)
                parameterList.RemoveAt(--n);
        }
        /// <summary>
        /// Regularize with global tolerances.
        /// </summary>
        /// <param name="parameterList"></param>
        public static void Regularize(IList<double> parameterList)
        {
            // The tolerance scales with the data, e.g. max |value| 1000 gives 1e-14 + 1e-9.
            double tol = Tolerance(parameterList, s_abstol, s_reltol);
            Regularize(parameterList, tol, tol);
        }

        /// <summary>
        /// Maximum magnitude of any value in the list.
        /// </summary>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        public static double MaxAbs(IList<double> parameterList)
        {
            double max = 0.0;
            int n = parameterList.Count;
            for (var i = 0; i < n; i++)
            {
                var a = Math.Abs(parameterList[i]);
                if (a > max)
                    max = a;
            }
            return max;
        }


        /// <summary>
        /// Compute an absolute tolerance value as 
        ///   simple_absoluteTolerance + relativeTolerance * MaxAbs (parameterList).
        /// </summary>
        /// <param name="parameterList"></param>
        /// <param name="absoluteTolerance"></param>
        /// <param name="relativeTolerance"></param>
        /// <returns></returns>
        public static double Tolerance(IList<double> parameterList, double absoluteTolerance, double relativeTolerance)
        {
            return absoluteTolerance + relativeTolerance * MaxAbs(parameterList);
        }
        /// <summary>
        /// Simple model of a parameter Range [begin, end).  Compute the sum of all parameter intervals.
        /// </summary>
        /// <param name="parameterList">The interval parameters array</param>
        /// <returns>Sum over all (each pair parameterList[even_index],parameterList[even_index+1])</returns>
        public static double SumIntervalLengths(IList<double> parameterList)
        {
            // A descending pair adds a negative length to the sum.
            int n = EvenCount(parameterList);
            double sum = 0.0;
            for (var i = 0; i < n; i += 2)
            {
                sum
                    += parameterList[i + 1] - parameterList[i];
            }
            return sum;
        }
        /// <summary>
        /// Test (for debug purposes) that parameters are strictly increasing.
        /// </summary>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        public static bool IsStrictIncreasing(IList<double> parameterList)
        {
            for (int i = 1; i < parameterList.Count; i++)
                if (parameterList[i - 1] >= parameterList[i])
                    return false;
            return true;
        }
        /// <summary>
        /// Assuming a list of parameter pairs, compute the sum of the lengths of intervals that overlap a specified interval
        /// </summary>
        /// <param name="parameterList"></param>
        /// <param name="parameterA0"></param>
        /// <param name="parameterA1"></param>
        /// <returns></returns>
        public static double OverlapLength(IList<double> parameterList, double parameterA0, double parameterA1)
        {
            int n = EvenCount(parameterList);
            double sum = 0.0;
            for (var i = 0; i < n; i += 2)
            {
                double b0 = Math.Max(parameterA0, parameterList[i]);
                double b1 = Math.Min(parameterA1, parameterList[i + 1]);
                if (b0 < b1)
                    sum += b1 - b0;
            }
            return sum;
        }
        /// <summary>
        /// Assuming a list of parameter pairs, compute the sum of the lengths of gaps that overlap a specified interval
        /// </summary>
        /// <param name="parameterList"></param>
        /// <param name="parameterA0"></param>
        /// <param name="parameterA1"></param>
        /// <returns></returns>
        public static double OverlapGapLength(IList<double> parameterList, double parameterA0, double parameterA1)
        {
            int n = EvenCount(parameterList);
            double sum = 0.0;
            // Gaps lie between one pair's end (i-1) and the next pair's start (i); with fewer than
            // two pairs the sum is 0.
            for (var i = 2; i < n; i += 2)
            {
                double b0 = Math.Max(parameterA0, parameterList[i - 1]);
                double b1 = Math.Min(parameterA1, parameterList[i]);
                if (b0 < b1)
                    sum += b1 - b0;
            }
            return sum;
        }
        /// <summary>
        /// Return the number of complete parameter pairs.  Any extra trailing parameter is ignored.
        /// </summary>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        public static int IntervalCount(IList<double> parameterList)
        {
            return EvenCount(parameterList) / 2;
        }
        static double s_abstol = 1.0e-14;
        static double s_reltol = 1.0e-12;
        /// <summary>
        /// This orders intervals by start, then by end, so runs of overlapping intervals become
        /// contiguous for SortAndSimplify.
        /// </summary>
        static int CompareIntervals(DInterval1d x, DInterval1d y)
        {
            if (x.a < y.a)
                return -1;
            if (x.a > y.a)
                return 1;
            if (x.b < y.b)
                return -1;
            if (x.b > y.b)
                return 1;
            return 0;

        }
        /// <summary>
        /// Sort by first element, then second element.
        /// Collect into overlapping runs.
        /// </summary>
        /// <param name="intervals"></param>
        public static void SortAndSimplify(IList<DInterval1d> intervals)
        {
            int n = intervals.Count;
            int i;
            DInterval1d interval;
            for (i = 0; i < n; i++)
            {
                interval = intervals[i];
                // Each interval is copied, sorted and written back, because DInterval1d is used as
                // a value here and a change to the copy alone would be lost.
                interval.Sort();
                intervals[i] = interval;
            }
            // The copy is taken after the in-place sort, because intervals is cleared and rebuilt
            // from it.
            List<DInterval1d> localCopy = new List<DInterval1d>(intervals);
            localCopy.Sort(CompareIntervals);
            intervals.Clear();
            for (i = 0; i < n; i++)
            {
                DInterval1d a = localCopy[i];
                // Touching intervals (next.a == a.b) also merge, so [0,1],[1,2] becomes [0,2].
                while (i + 1 < n && localCopy[i + 1].a <= a.b)
                {
                    a.b = Math.Max(localCopy[i + 1].b, a.b);
                    i++;
                }
                intervals.Add(a);
            }
        }
        /// <summary>
        /// Copy intervals to the paramters list.
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="parameters"></param>
        public static void CopyTo(IList<DInterval1d> intervals, IList<double> parameters)
        {
            parameters.Clear();
            for (int i = 0, n = intervals.Count; i < n; i++)
            {
                parameters.Add(intervals[i].a);
                parameters.Add(intervals[i].b);
            }
        }
    }
}
