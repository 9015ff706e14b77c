using System;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Tolerant comparison helpers. Every check uses the fixed absolute band ZERO (1e-8), so the
    /// results do not scale with the size of the values being compared.
    /// </summary>
    public static class MathEx
    {
        /// <summary>
        /// Zero value.
        /// </summary>
        public static readonly double ZERO = 0.00000001;

        /// <summary>
        /// Infinite value.
        /// </summary>

        public static readonly double INFINITE = 1.0 * 10.0e+29;

        /// <summary>
        /// This function indicates whether the value is zero.
        /// </summary>
        /// <param name="Value">Value.</param>
        /// <returns>True if it is zero else false.</returns>
        static public bool IsZero(double Value)
        {            
            // A value exactly ZERO away from 0 still counts as zero, because the test uses >
            // rather than >=.
            if (Math.Abs(Value) > ZERO)
                return false;
            else
                return true;            
        }

        /// <summary>
        /// This function indicates whether the value is equal to other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if they are equal else false.</returns>
        static public bool IsEqual(double Value1, double Value2)
        {
            // This is a strict < ZERO test, so a difference of exactly 1e-8 counts as equal in
            // IsZero terms but not here.
            if (Math.Abs(Value1 - Value2) < ZERO)
                return true;
            else
                return false;
        }

        /// <summary>
        /// This function indicates whether the value is less than other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if they Value 1 is less than Value 2 else False.</returns>
        static public bool IsLessThan(double Value1, double Value2)
        {
            // Values within ZERO of each other are never "less than". For example, 1.0 against
            // 1.000000005 returns false.
            if (Value1 < Value2 - ZERO)
                return true ;
            else
                return false ;
        }

        /// <summary>
        /// This function indicates whether the value is greater than other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if Value 1 is greater than Value 2 else False.</returns>
        static public bool IsGreaterThan(double Value1, double Value2)
        {
            if (Value1 > Value2 + ZERO)
                return true ;
            else
                return false ;
        }

        /// <summary>
        /// This function indicates whether the value is greater or equal than other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if Value 1 is greater than or equal to Value 2 else False.</returns>
        static public bool IsGreaterOrEqualThan(double Value1, double Value2)
        {
            // This is the complement of IsLessThan: values within ZERO count as greater or equal.
            if (Value1 >= Value2 - ZERO)
                return true;
            else
                return false;
        }

        /// <summary>
        /// This function indicates whether the value is less or equal than other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if they Value 1 is less than or is Value 2 else False.</returns>
        static public bool IsLessOrEqualThan(double Value1, double Value2)
        {
            if (Value1 <= (Value2 + ZERO))
                return true;
            else
                return false;
        }

        /// <summary>
        /// This function indicates whether the value is approximately equal to other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if they are equal else false.</returns>
        static public bool IsApproximatelyEqual(double Value1, double Value2, double tolerance)
        {
            // The relative test is used only when both values are clearly nonzero, which keeps the
            // division by Value2 from being a division by zero.
            if (Math.Abs(Value1) > ZERO && Math.Abs(Value2) > ZERO)
            {
                // The tolerance is relative to Value2, so the test is not symmetric. With a
                // tolerance of 0.005, 100.4 against 100 passes (0.004), while 0 against 1e-9 falls
                // to the absolute branch.
                if (Math.Abs((Value1 - Value2) / Value2) < tolerance)
                    return true;
                else
                    return false;
            }
            else
            {
                if (Math.Abs(Value1 - Value2) <= ZERO)
                    return true;
                else
                    return false;                
            }
        }

        /// <summary>
        /// This function indicates whether the value is approximately equal to other value.
        /// </summary>
        /// <param name="Value1">Value 1.</param>
        /// <param name="Value2">Value 2.</param>
        /// <returns>True if they are equal else false.</returns>
        static public bool IsApproximatelyEqual(double Value1, double Value2)
        {
            // The default relative tolerance is 0.5%.
            return IsApproximatelyEqual(Value1, Value2, 0.005);
        }

        /// <summary>
        /// This function returns a double value interpolated (in linear mode) between min value "Yleft" and max value "Yright" 
        /// in XLeft and XRight as double values.
        /// </summary>
        /// <param name="X">New X value.</param>
        /// <param name="Xleft">Min X value.</param>
        /// <param name="Xright">Max X value.</param>
        /// <param name="Yleft">Y value in min X.</param>
        /// <param name="Yright">Y value in max X.</param>
        /// <returns>Interpolated Y (double) value.</returns>
        public static double Interpolate(double X, double Xleft, double Xright, double Yleft, double Yright)
        {
            double Y = 0;

            // The endpoint checks come first, so X equal to either bound returns that Y exactly,
            // even when Xleft equals Xright.
            if (MathEx.IsEqual(X, Xleft))
                Y = Yleft;
            else if (MathEx.IsEqual(X, Xright))
                    Y = Yright;
            else if (MathEx.IsEqual(Xright, Xleft))
                Y = (Yleft + Yright) / 2;
            else
                Y = Yleft + ((Yright - Yleft) * (X - Xleft) / (Xright - Xleft));

            return Y;
        }

        /// <summary>
        /// This function calculates a double value interpolated by using the lagrange's interpolation polinomium.
        /// </summary>
        /// <param name="X">New X value.</param>
        /// <param name="XArray">Array of the X values.</param>
        /// <param name="FunctionX">Double value in the X.</param>
        /// <returns></returns>
        public static double InterpolationLagrange(double X, double[] XArray, double[] FunctionX)
        {
            double ValueF;
            int i, j;
            double InterpolatedValue = 0;

            // This is the classic Lagrange sum of FunctionX[j] times the product over i != j of (X
            // - Xi)/(Xj - Xi). Duplicate X values divide by zero, and the cost is O(n²).
            for (j = 0; j < XArray.Length; j++)
            {
                ValueF = FunctionX[j];

                for (i = 0; i < XArray.Length; i++)
                {
                    if (i != j)
                        ValueF = ValueF * (X - XArray[i]) / (XArray[j] - XArray[i]);
                }

                InterpolatedValue = InterpolatedValue + ValueF;
            }

            return InterpolatedValue;
        }

        /// <summary>
        /// This function calculates a double value interpolated by using the multiple line polinomium.
        /// </summary>
        /// <param name="X">New X value.</param>
        /// <param name="XArray">Array of the X values.</param>
        /// <param name="FunctionX">Double value in the X.</param>
        /// <returns></returns>
        public static double InterpolationMultipleLine(double X, double[] XArray, double[] FunctionX)
        {
            //Find the section linear of the multiple line that contains the 'x' value.
            double LinearSegmentValue = FunctionX[0];

            // The segments are tested in order with a ZERO margin, so an X on a shared knot is
            // taken by the earlier segment. The arrays must be sorted ascending and of equal
            // length, with at least one element.
            for (int i = 0; i < XArray.Length - 1; i++)
            {
                if (X > (XArray[i] - MathEx.ZERO) && X < (XArray[i + 1] + MathEx.ZERO))
                {
                    return MathEx.Interpolate(X, XArray[i], XArray[i + 1], FunctionX[i], FunctionX[i + 1]);
                }
            }

            //Verify if the value is beyond the maximum x value.
            if (X > XArray[XArray.Length - 1])
            {
                LinearSegmentValue = FunctionX[XArray.Length - 1];
            }
                        
            return LinearSegmentValue;
        }

        /// <summary>
        /// This function returns the Least Common Multiple of an array of integers.
        /// </summary>
        /// <param name="Numbers">The Array of Integers.</param>
        /// <returns>Least Common Multiple.</returns>
        public static int LeastCommonMultiple(int[] Numbers)
        {
            int iNumber;
            int i;
            int LowerValue;
            int HighValue;
            int ProductNumber;
            int iResult;
            int iArraySize;

            iArraySize = Numbers.Length;

            // find the higher number in the set
            HighValue = Numbers[0];
            for (iNumber = 0; iNumber < iArraySize; iNumber++)
            {
                if (Numbers[iNumber] >= HighValue)
                    HighValue = Numbers[iNumber];
            }

            //find the lower number in the set
            LowerValue = Numbers[0];
            for (iNumber = 0; iNumber < iArraySize; iNumber++)
            {
                if (Numbers[iNumber] < LowerValue)
                    LowerValue = Numbers[iNumber];
            }

            //calculate the maximum possible result and store it as ProductNumber
            ProductNumber = 1;
            for (iNumber = 0; iNumber < iArraySize; iNumber++)
            {
                ProductNumber = ProductNumber * Numbers[iNumber];
            }

            //iResult is the result number..start with higher number in the set
            iResult = HighValue;
            // Only multiples of the largest member are tried. For {4, 6} the values tried are 6
            // and then 12, and 12 is returned.
            while (iResult <= ProductNumber)
            {
                //begin searching for a number that divides into all set members with no remainder
                int iMod;
                iMod = 0;
                for (i = 0; i < iArraySize; i++)
                {
                    if (iResult % Numbers[i] == 0)
                        iMod++;
                }

                if (iMod == iArraySize)
                {
                    return iResult;
                }
                else
                {
                    iResult = iResult + HighValue;
                }
            }

            // Reached only when no multiple up to the product divides every member, for example
            // when the product overflowed.
            return 0;
        }

        /// <summary>
        /// This function calculates the sqr of the value.
        /// </summary>
        /// <param name="Value">Value.</param>
        /// <returns>The value multiplying self.</returns>
        static public double Sqr(double Value)
        {
            return Value * Value;
        }

        /// <summary>
        /// This function calculates the rotated coord X and Y by the angle.
        /// </summary>
        /// <param name="X">X coord.</param>
        /// <param name="Y">Y coord.</param>
        /// <param name="Angle">Angle in radians.</param>
        /// <param name="XRotated">X rotated.</param>
        /// <param name="YRotated">Y rotated.</param>
        static public void RotateCoords(double X, double Y, double Angle, out double XRotated, out double YRotated)
        {
            double CosineAngle = Math.Cos(Angle);
            double SineAngle = Math.Sin(Angle);

            // This is a standard counter-clockwise rotation by Angle. For example, (1, 0) rotated
            // by π/2 gives (0, 1).
            XRotated = X * CosineAngle + Y * (-SineAngle);
            YRotated = X * SineAngle + Y * CosineAngle;

        }
    }
}
