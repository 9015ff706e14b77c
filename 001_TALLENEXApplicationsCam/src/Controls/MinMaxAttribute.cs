/*
 * Attribute that gives a numeric property its allowed range, step and decimal places, read by
 * NumericUpDownTypeEditor. It also offers range checks that first convert the value to decimal.
 */
using System;

namespace TALLENEX.Applications.Cam.Controls
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
	public class MinMaxAttribute : Attribute
	{
		public decimal Min { get; private set; }
		public decimal Max { get; private set; }
		public decimal Increment { get; private set; }
		public int DecimalPlaces { get; private set; }

		/// <summary>
		/// Chains to the int constructor, so the range starts at 0 with a step of 1 and no
		/// decimals.
		/// </summary>
		public MinMaxAttribute(ushort max):
            this(0, max)
		{
		}

		public MinMaxAttribute(int min, int max, int increment = 1) :
            this(min, max, increment, 0)
		{
		}

		public MinMaxAttribute(decimal min, decimal max, decimal increment = 1, int decimalPlaces = 0)
		{
			Min = min;
			Max = max;
			Increment = increment;
			DecimalPlaces = decimalPlaces;
		}

		public bool IsInRange(object value)
		{
			decimal ctValue = (decimal)Convert.ChangeType(value, typeof(decimal));
			return (ctValue <= Max && ctValue >= Min);
		}

		/// <summary>
		/// Clamps instead of rejecting: with a range of 1 to 64, 70 gives 64 and 0 gives 1.
		/// </summary>
		public decimal PutInRange(object value)
		{
			decimal ctValue = (decimal)Convert.ChangeType(value, typeof(decimal));
			if (ctValue > Max)
				ctValue = Max;
			else if (ctValue < Min)
				ctValue = Min;
			return ctValue;
		}
	}
}
