/*
 * Read-only nullable view of a table steel joist's JoistKind, mapped by enum cast to this
 * namespace's IsmSteelJoistKind.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelJoist_JoistKind : INullableIsmSteelJoistKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist mOriginal;

        public CIIsmTableSteelJoist_JoistKind(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist Original)
        {
            mOriginal = Original;
        }

        public IsmSteelJoistKind Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind? lValue = mOriginal.JoistKind;
                // The cast copies the underlying number, so matching member order in both enums is
                // required; an unset kind throws rather than defaulting.
                if (lValue.HasValue)
                    return (IsmSteelJoistKind)mOriginal.JoistKind.Value;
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
                return mOriginal.JoistKind.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
