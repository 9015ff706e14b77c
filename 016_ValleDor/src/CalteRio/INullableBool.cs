/*
 * Exposes an optional Boolean to COM as a Value, a HasValue flag and a Clear method, in place of
 * the generic Nullable<bool>.
 */
using System;
using System.Runtime.InteropServices;
using BO = Bentley.Structural.Ism;

namespace CalteRio
{
    [Guid("3137730A-8D11-46EB-96D9-7A63C99F35DE")]
    public interface INullableBool
    {
        bool Value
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
