/*
 * Adapts two nullable properties of an ISM parallel rebar, its start hook and its use, to ZensaTia
 * nullable interfaces. Each wrapper holds the rebar object and forwards every read and write to it
 * through the IIsmRebar interface, so a change made through a wrapper shows on the rebar itself
 * and in any other wrapper over the same object. Callers should test HasValue before reading
 * Value, because Value throws when the property is null.
 */
namespace ZensaTia
{
    internal class CIIsmParallelRebar_StartHook : ZensaTia.INullableIsmRebarHook
    {
        /// <summary>
        /// Held for the wrapper's lifetime and never replaced or null-checked; a null Original
        /// surfaces as a NullReferenceException on the first member access.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook != null)
                {
                    // The enum is cast across to the ZensaTia type by its underlying value, so
                    // both enums must keep matching values for every member.
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.Value;
                }
                // A generic System.Exception rather than a default enum member, so reading an
                // unset hook is an error.
                throw new System.Exception("Doesn't have value");
            }
            // Assigning any hook stores it as a non-null nullable, after which HasValue reports
            // true until Clear runs.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook != null;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
        }
    }

    /// <summary>
    /// Applies the start hook wrapper's forwarding pattern to the rebar's Use property.
    /// </summary>
    internal class CIIsmParallelRebar_Use : ZensaTia.INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mOriginal;
        public CIIsmParallelRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = (Bentley.Structural.Ism.Api_5_0.IsmRebarUse?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use != null;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = null;
        }
    }

}
