/*
 * Read-only INullableDouble view of a table steel joist's MassPerLength, read from the library
 * object on each access.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelJoist_MassPerLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist mOriginal;

        public CIIsmTableSteelJoist_MassPerLength(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                double? lValue = mOriginal.MassPerLength;
                // An unset mass throws an Exception rather than returning 0, so test HasValue
                // first.
                if (lValue.HasValue)
                    return mOriginal.MassPerLength.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // The setter and Clear both throw, so this view cannot change the joist.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.MassPerLength.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
