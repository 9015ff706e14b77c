/*
 * Exposes an optional double to COM through a Value, a HasValue flag and Clear, standing in for
 * the generic Nullable<double>.
 */
using System;
using System.Runtime.InteropServices;
using BO = Bentley.Structural.Ism;

namespace CalteRio
{
    [Guid("22C0E8DC-50BD-4412-90D6-1F3C08C896D0")]
    public interface INullableDouble
    {
        double Value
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
