/*
 * Wraps nullable properties of an IIsmLayerParallelRebar behind the int, double, hook and use
 * nullable interfaces, with one class per property. Every class holds only the rebar reference
 * from its constructor and forwards each call to the property on it, so values are never cached.
 * There are two kinds. The four Auto wrappers (AutoBarCount, AutoDetailedLength,
 * AutoGroupBarWeight, AutoLayoutLength) read through IIsmParallelRebar and throw on any write or
 * Clear. The rest write straight through and clear by storing null. In both kinds HasValue only
 * tests for null and Value throws when the property is null, so HasValue should be checked first.
 */
using System;

using CI_0 = WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Read-only view of AutoBarCount, obtained through the IIsmParallelRebar interface. Unlike the
    /// BarCount wrapper below, it offers no way to store a count.
    /// </summary>
    internal class CIIsmLayerParallelRebar_AutoBarCount : CI_0.INullableInt
        {
        /// <summary>
        /// The sole state. It must be non-null, because every member dereferences it.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_AutoBarCount (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public int Value
            {
            get 
                {
                // If AutoBarCount holds 6, Value returns 6. If it is null, the throw below runs
                // instead.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoBarCount)
                    return (int)((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoBarCount;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                // Every assignment throws, whatever the value, and leaves the property untouched.
                // Only reading is supported.
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoBarCount); }
            }
        public void Clear ()
            {
            // Clear throws as well, so this property cannot be reset to null through the wrapper.
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Same read-only pattern for AutoDetailedLength, read through IIsmParallelRebar as a double.
    /// </summary>
    internal class CIIsmLayerParallelRebar_AutoDetailedLength : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_AutoDetailedLength (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                // A stored 0.0 counts as a value: the null test passes and 0.0 is returned.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoDetailedLength)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoDetailedLength;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                // Throws for every value, including one equal to the current length.
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoDetailedLength); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Read-only double wrapper for AutoGroupBarWeight. Writes and Clear both throw the same
    /// readonly exception.
    /// </summary>
    internal class CIIsmLayerParallelRebar_AutoGroupBarWeight : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_AutoGroupBarWeight (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoGroupBarWeight)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoGroupBarWeight;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            // HasValue still works on this read-only property and is the way to avoid the getter's
            // exception.
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoGroupBarWeight); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Read-only double wrapper for AutoLayoutLength, following the same get-only pattern as the
    /// other Auto wrappers.
    /// </summary>
    internal class CIIsmLayerParallelRebar_AutoLayoutLength : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_AutoLayoutLength (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoLayoutLength)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoLayoutLength;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mOriginal).AutoLayoutLength); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Unlike AutoBarCount, BarCount is read and written on the IIsmLayerParallelRebar interface
    /// itself, and Clear sets it to null.
    /// </summary>
    internal class CIIsmLayerParallelRebar_BarCount : CI_0.INullableInt
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_BarCount (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public int Value
            {
            get 
                {
                // For a stored 4, Value returns 4. After Clear the null test fails and the getter
                // throws.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).BarCount)
                    return (int)((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).BarCount;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).BarCount = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).BarCount); }
            }
        /// <summary>
        /// Stores null, so a following HasValue returns false.
        /// </summary>
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).BarCount = null;
            }
        }

    /// <summary>
    /// CustomEndHookExtension is reached by casting the layer rebar to IIsmRebar. Reads, writes and
    /// Clear all go through that interface.
    /// </summary>
    internal class CIIsmLayerParallelRebar_CustomEndHookExtension : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_CustomEndHookExtension (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = null;
            }
        }

    /// <summary>
    /// Same writable double pattern for CustomEndHookRadius on IIsmRebar.
    /// </summary>
    internal class CIIsmLayerParallelRebar_CustomEndHookRadius : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_CustomEndHookRadius (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                // Null means the radius is unset. For example, after Clear HasValue is false and
                // this test sends the getter to the throw.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = null;
            }
        }

    /// <summary>
    /// Writable double wrapper for CustomStartHookExtension on IIsmRebar, built the same way as the
    /// end-hook extension wrapper above.
    /// </summary>
    internal class CIIsmLayerParallelRebar_CustomStartHookExtension : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_CustomStartHookExtension (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension = null;
            }
        }

    /// <summary>
    /// Writable double wrapper for CustomStartHookRadius on IIsmRebar. Set, Clear and HasValue
    /// behave as in the end-hook radius wrapper.
    /// </summary>
    internal class CIIsmLayerParallelRebar_CustomStartHookRadius : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_CustomStartHookRadius (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = null;
            }
        }

    /// <summary>
    /// Wraps EndHook on IIsmRebar, converting by cast between the API's IsmRebarHook and the local
    /// IsmRebarHook.
    /// </summary>
    internal class CIIsmLayerParallelRebar_EndHook : INullableIsmRebarHook
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_EndHook (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public IsmRebarHook Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook)
                    return (IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = null;
            }
        }

    /// <summary>
    /// StartHook wrapper on IIsmRebar, with the same casts in each direction as the EndHook
    /// wrapper.
    /// </summary>
    internal class CIIsmLayerParallelRebar_StartHook : INullableIsmRebarHook
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_StartHook (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public IsmRebarHook Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook)
                    return (IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook)value;
                return;
                }
            }
        public bool HasValue
            {
            // HasValue tests the API property itself, so a hook set by other code on the same
            // rebar also shows here.
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
            }
        }

    /// <summary>
    /// Wraps Use on IIsmRebar, cast between the API's IsmRebarUse and the local IsmRebarUse in both
    /// directions.
    /// </summary>
    internal class CIIsmLayerParallelRebar_Use : INullableIsmRebarUse
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_Use (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public IsmRebarUse Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use)
                    return (IsmRebarUse)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = (Bentley.Structural.Ism.Api_5_0.IsmRebarUse)value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = null;
            }
        }

    /// <summary>
    /// Width is read and written through the wrapped type itself, so the cast does not change the
    /// interface being used.
    /// </summary>
    internal class CIIsmLayerParallelRebar_Width : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar mOriginal;

        public CIIsmLayerParallelRebar_Width (Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                // Returns the stored width converted to double. A null width reaches the throw.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).Width)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).Width;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).Width = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).Width); }
            }
        /// <summary>
        /// Sets Width to null. To keep a zero width instead, assign 0 through Value.
        /// </summary>
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar)mOriginal).Width = null;
            }
        }

    }
