using System;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// The MinMaxIndexedPoint tracks the minimum and maximum values associated with other stuff
    /// (e.g things described by point index and maybe xyz)
    /// </summary>
    public struct MinMaxIndexedPoint
        {
        /// <summary>
        /// Record a (double) value with an associated index and point.
        /// If this is the first call to Extend, the stored values are all set equal to the parameters
        /// Subsequent calls update the struct to account for minima and maxima.
        /// </summary>
        public void Extend(double value, int index, DPoint3d Point)
            {
            // The first value seeds both extremes, so a single call leaves min and max equal with
            // the same index and point.
            if (numData == 0)
                {
                minValue = maxValue = value;
                minIndex = maxIndex = index;
                minPoint = maxPoint = Point;
                }
            else
                {
                // Strict comparisons keep the earliest of equal values; NaN never compares, so it
                // is counted but can only be stored as the first value.
                if (value < minValue)
                    {
                    minValue = value;
                    minIndex = index;
                    minPoint = Point;
                    }
                if (value > maxValue)
                    {
                    maxValue = value;
                    maxIndex = index;
                    maxPoint = Point;
                    }
                }
            // Counts every call, including values that changed neither extreme.
            numData++;
            }
        /// <summary>
        /// Descibes the number of values that have been in added to the structure.
        /// </summary>
        public int Count
            {
            get { return numData; }
            }
        /// <summary>
        /// Return true if any values have been added.
        /// </summary>
        public bool HasData
            { get {return  numData != 0; } }

        /// <summary>
        /// A default struct has numData zero, so the min and max fields hold zeros until the first
        /// Extend; check HasData before reading them.
        /// </summary>
        private int numData;
        private double minValue;
        private double maxValue;
        private int minIndex;
        private int maxIndex;
        private DPoint3d minPoint;
        private DPoint3d maxPoint;
        /// <summary>
        /// Smallest value added (first value added among equal ones).
        /// </summary>
        public double MinValue
            { get { return minValue; } }

        /// <summary>
        /// Largest value added (first value added among equal ones).
        /// </summary>
        public double MaxValue
            { get { return maxValue; } }

        /// <summary>
        /// Index of the minValue point.
        /// </summary>
        public int MinIndex
            { get { return minIndex; } }

        /// <summary>
        /// Index of the maxValue point.
        /// </summary>
        public int MaxIndex
            { get { return maxIndex; } }
        /// <summary>
        /// Returns the point associated with the minValue.
        /// <para></para>
        /// The point may be garbage if no values have been installed.
        /// A best practice would be to use the MinIndex value from a loop with an explicit index value.
        /// </summary>
        public DPoint3d MinPoint
            {get { return minPoint; } }
        /// <summary>
        /// Returns the point associated with the maxValue.
        /// <para></para>
        /// The point may be garbage if no values have been installed.
        /// A best practice would be to use the MaxIndex value from a loop with an explicit index value.
        /// </summary>
        public DPoint3d MaxPoint
            {get { return maxPoint; } }
    };

}
