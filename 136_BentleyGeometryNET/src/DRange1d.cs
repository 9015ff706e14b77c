using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Range for doubles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Serializable()]
    public struct DRange1d
    {
        private double m_low;
        private double m_high;

        /// <summary>
        ///  A range object that is null (ready for range extensions to occur)
        /// </summary>
        public static readonly DRange1d NullRange = new DRange1d(double.MaxValue, double.MinValue);

        /// <summary>
        /// Low and high are stored as given with no ordering check. This is how the crossed
        /// NullRange sentinel is built.
        /// </summary>
        private DRange1d(double a, double b)
        {
          m_low = a;
          m_high = b;
        }

        /// <summary>
        /// This builds a single-point range [a,a], the starting state for the From overloads.
        /// </summary>
        private DRange1d(double a)
        {
            m_high = a;
            m_low = a;
        }
        /// <summary>
        /// Access to low value.
        /// </summary>
        public double Low { get { return m_low; } }
        /// <summary>
        /// Access to high value.
        /// </summary>
        public double High { get { return m_high; } }

        /// <summary>
        /// Return true if 'first' and 'second' are equivalent.
        /// </summary>
        /// <param name="first">First range.</param>
        /// <param name="second">Second range.</param>
        public static bool operator ==(DRange1d first, DRange1d second)
        {
            double lowA = first.m_low;
            double highA = first.m_high;
            // All ranges with low above high compare equal to each other, whatever their stored
            // values. Non-empty ranges compare by exact low and high.
            if (lowA > highA)
                return second.m_low > second.m_high;
            return (lowA == second.m_low && highA == second.m_high);
        }
        /// <summary>
        /// Return true if 'first' and 'second' are not equivalent.
        /// </summary>
        /// <param name="first">First range.</param>
        /// <param name="second">Second range.</param>
        public static bool operator !=(DRange1d first, DRange1d second)
        {
            return !(first == second);
        }
        /// <summary>
        /// Return true if 'other' structure is equivalent to 'this'.
        /// </summary>
        /// <param name="other">Other structure.</param>
        public bool Equals(DRange1d other)
        {
            return this == other;
        }
        /// <summary>
        /// Return true if 'first' structure is equivalent to 'second'.
        /// </summary>
        /// <param name="first">First structure.</param>
        /// <param name="second">Second structure.</param>
        public static bool Equals(DRange1d first, DRange1d second)
        {
            return first == second;
        }
        /// <summary>
        /// Return this objects hash code.
        /// </summary>
        public override int GetHashCode()
        {
            double lowA = m_low; double highA = m_high;
            return highA.GetHashCode() + lowA.GetHashCode();
        }

        /// <summary>
        /// Initialize the range to a null range (ready for extensions).
        /// </summary>
        public void InitNull()
        {
            // These are the same sentinels as NullRange. Low above high marks the range as empty,
            // so the first Extend call overwrites both ends.
            m_low = Double.MaxValue;
            m_high = Double.MinValue;
        }

        /// <summary>
        /// Extend this range by another ranges.
        /// </summary>
        /// <param name="other">Range to use to extend this range.</param>
        public void Extend(DRange1d other)
        {
            double low = other.m_low;
            double high = other.m_high;
            if (low <= high)
            {
                // high is read into a local before the first Extend call, so the second call uses
                // the other range's original high. Ranges with low above high are ignored, so
                // extending by an empty range leaves this range unchanged.
                double savedHigh = high;
                this.Extend(low);
                this.Extend(savedHigh);
            }
        }

        /// <summary>
        /// Extend this range by values in given list.
        /// </summary>
        /// <param name="values">Values to extend with.</param>
        public void Extend(IList<double> values)
        {
            foreach(double value in values)
            {
                this.Extend(value);
            }
        }

        /// <summary>
        /// Extend this range by values in a, b and c.
        /// </summary>
        /// <param name="a">Value a.</param>
        /// <param name="b">Value b.</param>
        /// <param name="c">Value c.</param>
        public void Extend(double a, double b, double c)
        {
            this.Extend(a);
            this.Extend(b);
            this.Extend(c);
        }

        /// <summary>
        /// Extend this range by values in a and b.
        /// </summary>
        /// <param name="a">Value a.</param>
        /// <param name="b">Value b.</param>
        public void Extend(double a, double b)
        {
            this.Extend(a);
            this.Extend(b);
        }

        /// <summary>
        /// Extend this range by values in a.
        /// </summary>
        /// <param name="a">Value a.</param>
        public void Extend(double a)
        {
            double high = this.m_high;
            double low = this.m_low;
            // An empty range is replaced by the single point a rather than compared against,
            // because the MaxValue/MinValue sentinels would otherwise win both comparisons. For
            // example, an empty range extended by 5 becomes [5,5].
            if (high < low)
            {
                // Lazy cascade the new point to alow high and low.
                this.m_low = a;
                this.m_high = a;
            }
            else
            {
                // Do two lazy conditional assignments to low and hi.
                if (a < low)
                    this.m_low = a;
                if (a > high)
                    this.m_high = a;
            }
        }

        /// <summary>
        /// Create range and extend this range by values in a, b and c.
        /// </summary>
        /// <param name="a">Value a.</param>
        /// <param name="b">Value b.</param>
        /// <param name="c">Value c.</param>
        public static DRange1d From(double a, double b, double c)
        {
          // Lazy cascade the first point into all slots
          DRange1d result = new DRange1d(a);

          // Apply the other two lazy conditional assignments 
          result.Extend(b);
          result.Extend(c);
          return result;
        }

        /// <summary>
        /// Create range and extend this range by values in a and b.
        /// </summary>
        /// <param name="a">Value a.</param>
        /// <param name="b">Value b.</param>
        public static DRange1d From(double a, double b)
        {
          // Lazy cascade the first point into all slots
          DRange1d result = new DRange1d(a);

          // Apply the other lazy conditional assignment
          result.Extend(b);
          return result;
        }

        /// <summary>
        /// Create range and extend it by value in a.
        /// </summary>
        /// <param name="a">Value a.</param>
        public static DRange1d From(double a)
        {
          // Lazy cascade the first point into all slots
          DRange1d result = new DRange1d(a);

          return result;
        }

        /// <summary>
        /// Return true if this range is still null (and ready for range extensions).
        /// </summary>
        public bool IsExactNull
        {
          get
          {
            // This is stricter than IsEmpty. Only the exact sentinel pair counts, so a range such
            // as [3,1] is empty but not exact null.
            return m_low == Double.MaxValue && m_high == Double.MinValue;
          }
        }

        /// <summary>
        /// Return true if low is greater than high in this range.
        /// </summary>
        public bool IsEmpty
        {
          get
          {
            return m_low > m_high;
          }
        }

        /// <summary>
        /// Return true if low is greater than or equal to high in this range.
        /// </summary>
        public bool IsEmptyOrSinglePoint
        {
          get
          {
            // This is true for empty ranges as well as single points.
            return m_low >= m_high;
          }
        }

        /// <summary>
        /// Return true if low is equal to high in this range.
        /// </summary>
        public bool IsSinglePoint
        {
          get
          {
            // Empty ranges are never single points, because their low is always above their high.
            return m_low == m_high;
          }
        }

        /// <summary>
        /// Return true if low is less than high in this range.
        /// </summary>
        public bool IsPositiveLength
        {
          get
          {
            return m_low < m_high;
          }
        }
        /// <summary>
        /// Compute and return length of this range.  Returns 0.0 if the range is empty.
        /// </summary>
        public double Length
        {
          get
          {
            double low = m_low;
            double high = m_high;
            // Crossed (empty) ranges report zero length rather than a negative value.
            return (high >= low) ? high-low : 0.0;
          }
        }

        /// <summary>
        /// Return true if a is between low and high of this range.
        /// </summary>
        /// <param name="a">Double to test.</param>
        public bool Contains(double a)
        {
          // Both ends are inclusive. An empty range contains nothing, because no value can be at
          // least MaxValue and at most MinValue at the same time.
          return (a >= m_low) && (a <= m_high);
        }

        /// <summary>
        /// Update this range by intersecting with other range.
        /// </summary>
        /// <param name="other">Range to intersect.</param>
        public void IntersectInPlace(DRange1d other)
        {
            double low = other.m_low;
            double high;
            if (low > m_low)
                m_low = low;
            high = other.m_high;
            if (high < m_high)
                m_high = high;
            // When the overlap is empty the range is reset to the exact null sentinels, not left
            // with crossed low and high. This keeps IsExactNull true after a disjoint
            // intersection, and later Extend calls start fresh. For example, [0,1] intersected
            // with [2,3] becomes null.
            if (m_high < m_low)
            {
                // just flip to the null range
                m_low = Double.MaxValue;
                m_high = Double.MinValue;
            }
        }

        /// <summary>
        /// Copy first range and extend it with second range.
        /// </summary>
        /// <param name="rangeA">First range.</param>
        /// <param name="rangeB">Second range.</param>
        public static DRange1d FromUnion(DRange1d rangeA, DRange1d rangeB)
        {
            DRange1d result = rangeA;
            // An empty rangeB is skipped and rangeA is returned unchanged. If rangeA is empty, the
            // result is simply rangeB.
            if (rangeB.m_low <= rangeB.m_high)
                result.Extend(rangeB);
            return result;
        }

        /// <summary>
        /// Copy first range and intersect it with second range.
        /// </summary>
        /// <param name="rangeA">First range.</param>
        /// <param name="rangeB">Second range.</param>
        public static DRange1d FromIntersection(DRange1d rangeA, DRange1d rangeB)
        {
          DRange1d result = rangeA;
          result.IntersectInPlace (rangeB);
          return result;
        }

        /// <summary>
        /// Return true if this range is entirely contained in other range.
        /// </summary>
        /// <param name="other">The other range.</param>
        public bool IsSubsetOf(DRange1d other)
        {
            double low, high;
                
            double thisLow = m_low;
            double thisHigh = m_high;
            // An empty range is a subset of anything, including another empty range. A non-empty
            // range is never a subset of an empty one.
            if (thisLow > thisHigh)         // this is empty
                return true;

            low = other.m_low;
            high = other.m_high;
            if (low > high)                 // other is empty, this is not empty.
                return false;

            return (thisLow >= low) && (thisHigh <= high);
        }

        /// <summary>
        /// Return true if intersection of this and other ranges is not empty.
        /// </summary>
        /// <param name="other">The other range.</param>
        public bool HasNonemptyIntersectionWith(DRange1d other)
        {
            double low, high;

            double thisLow = m_low;
            double thisHigh = m_high;
            if (thisLow <= thisHigh)        // this is not empty
            {
                low = other.m_low;
                high = other.m_high;
                // The tests are inclusive, so ranges that share just an endpoint count as
                // intersecting. Either range being empty gives false.
                return (low <= high)
                        && thisLow <= high && thisHigh >= low;
            }
            return false;
        }

        /// <summary>
        /// Return true if intersection of the interiors of this and other ranges is not empty.
        /// </summary>
        /// <param name="other">The other range.</param>
        public bool HasPositiveLengthIntersectionWith(DRange1d other)
        {
            double low, high;

            double thisLow = m_low;
            if (!(thisLow > m_high))
            {
              low = other.m_low;
              high = other.m_high;
              return (low <= high)
                      && (thisLow < high) && (m_high > low);
            }
            return false;
        }
        /// <summary>
        /// Compute the largest absolute value among the high and low coordinates.
        /// (and hence, the largest absolute value anywhere in the range).
        /// </summary>
        public double MaxAbs()
        {
            double high = m_high;
            // An empty range returns MinValue, a very negative value, rather than 0.
            if (m_low > high)
                return Double.MinValue;
            return Math.Max(Math.Abs(m_low), Math.Abs(high));
        }

        /// <summary>
        /// Test if range equals other.
        /// </summary>
        /// <param name="other">Range to test.</param>
        public bool IsEqualInterval(DRange1d other)
        {
            double thisLow, thisHigh;
            thisLow = m_low;
            thisHigh = m_high;
            // This test agrees with the == operator: empty ranges all match each other.
            if (thisLow > thisHigh)
                return other.m_low > other.m_high;
            return thisLow == other.m_low && thisHigh == other.m_high;
        }

        /// <summary>
        /// Test if range is same as other.
        /// </summary>
        /// <param name="other">Range to test.</param>
        public bool IsEqualLowHigh(DRange1d other)
        {
          // This is a raw field comparison with no empty-range rule, so [3,1] and [5,0] differ
          // here although == treats them as equal.
          return (m_low == other.m_low) && (m_high == other.m_high);
        }

        /// <summary>
        /// Extend (or shrink) the high and low values of the range by the given (signed) shift.
        /// It is the callers responsibility to avoid reducing the range to have negative length.
        /// </summary>
        /// <param name="shift">The amount to shift the high and low (signed) coordinates by.</param>
        public void ExtendBySignedShift(double shift)
        {
            double vLow = m_low;
            double vHigh = m_high;
            // Both ends move by the same amount, so a non-empty range keeps its length and an
            // empty range stays untouched.
            if (vLow <= vHigh)    // quietly refuse to do anything with a null range.
            {
                m_high = vHigh + shift;
                m_low = vLow + shift;
            }
        }
        /// <summary>
        /// Interpolate within the interval, based on a fraction.
        /// </summary>
        /// <param name="fraction">Fraction to interpolate.</param>
        /// <param name="x">Output: coordinate.</param>
        /// <param name="defaultReturnX">Value to return as x if interval is empty.</param>
        /// <returns>Returns false if x is from the defaultReturnX argument.  
        /// Returns true if x is from the fraction.</returns>
        public bool FractionToDouble
          (
          double fraction,
          [Description("computed coordinate within range")] out double x,
          double defaultReturnX
          )
        {
            double low = m_low;
            double high = m_high;
            if (low > high)
            {
                x = defaultReturnX;
                return false;
            }
            // The fraction is not clamped, so the result can lie outside the range. For example,
            // in [2,6], fraction 0.25 gives 3 and fraction 1.5 gives 8. A single-point range
            // returns low for any fraction.
            x = (high - low) * fraction + low;
            return true;
        }

        /// <summary>
        /// Compute the fractional position of x within the range.
        /// </summary>
        /// <param name="x">Coordinate to compute fraction.</param>
        /// <param name="fraction">OUtput fraction.</param>
        /// <param name="defaultReturnX">A value to return as the fraction if the range is empty/single point.</param>
        /// <returns>Returns false if the range is (nearly) a single point, and the 
        /// defaultX is returned. </returns>
        public bool DoubleToFraction
          (
          double x,
          [Description("computed fractional coordinate within the range")] out double fraction,
          double defaultReturnX
          )
        {
            double low = m_low;
            double high = m_high;
            // A single-point range is rejected here as well as an empty one, because high - low
            // would be zero in the division.
            if (low >= high)
            {
                fraction = defaultReturnX;
                return false;
            }
            // The fraction is not clamped, so an x outside the range gives a value below 0 or
            // above 1. For example, in [2,6], x = 3 gives 0.25 and x = 8 gives 1.5.
            fraction = (x - low) / (high - low);
            return true;
        }

        /// <summary>
        /// Compute a tolerance based on both local and global range dimensions.
        /// The local term is applied only if the local range has positive length.
        /// The global tolerance is zero if all 3 range values are zero (def are for point or 0 length) .
        /// Use this when both local and overall range size may be appropriate, e.g. when 
        ///   compare coordinates or parameters within a curve.
        ///</summary>
        public double GetTolerance(double absoluteTolerance, double localRelativeTolerance, double globalRelativeTolerance)
        {
            double result = absoluteTolerance;
            double low = m_low;
            double high = m_high;
            // An empty range contributes no size terms, so only the absolute tolerance comes back.
            if (low > high)           // the simplest case first.
                return absoluteTolerance;
            if (localRelativeTolerance > 0.0)
                result = Math.Abs(high - low) * localRelativeTolerance + absoluteTolerance;
            if (globalRelativeTolerance > 0.0)
                result = this.MaxAbs() *globalRelativeTolerance + result;
            return result;
        }
    };
}
