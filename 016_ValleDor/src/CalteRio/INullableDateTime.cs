/*
 * Exposes an optional DateTime to COM through a Value, a HasValue flag and Clear, standing in for
 * the generic Nullable<DateTime>.
 */
using System;
using System.Runtime.InteropServices;
using BO = Bentley.Structural.Ism;

namespace CalteRio
{
    [Guid("A10BEB32-7F00-42ED-B9AF-2EAC00E6E09F")]
    public interface INullableDateTime
    {
        DateTime Value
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
