/*
 * Exposes an optional integer to COM as a Value, a HasValue flag and a Clear method, in place of
 * Nullable<int>.
 */
using System;
using System.Runtime.InteropServices;
using BO = Bentley.Structural.Ism;

namespace CalteRio
{
    [Guid("AD8BE146-3455-4123-8AA1-4B1730565BC8")]
    public interface INullableInt
    {
        int Value
        {
            get;
            set;
        }
        bool HasValue
        {
            get;
        }
        void Clear();
    }
}
