/*
 * Read-only nullable view of a table steel joist's Bearing, casting the library
 * IsmSteelJoistBearing enum to this namespace's enum of the same name.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelJoist_Bearing : INullableIsmSteelJoistBearing
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist mOriginal;

        public CIIsmTableSteelJoist_Bearing(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist Original)
        {
            mOriginal = Original;
        }

        public IsmSteelJoistBearing Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing? lValue = mOriginal.Bearing;
                // The cast keeps the numeric value, so both enums must number their members alike;
                // an unset bearing throws.
                if (lValue.HasValue)
                    return (IsmSteelJoistBearing)mOriginal.Bearing.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Setting Value and calling Clear both throw.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Bearing.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
