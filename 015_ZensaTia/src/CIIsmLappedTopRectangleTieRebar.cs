/*
 * Adapts single nullable properties of a wrapped IIsmLappedTopRectangleTieRebar to the
 * nullable-value interfaces, with one small class per property. Each class keeps only the
 * reference passed to its constructor and reads or writes the property on that object directly. No
 * value is cached, so a change made through one wrapper, or on the object itself, shows at once in
 * every other wrapper over it. A safe read goes HasValue first, then Value: Value tests the
 * property for null, converts it and returns it, or throws when it is null. Assigning Value stores
 * the given value, and Clear stores null.
 */
using System;

using CI_0 = WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Exposes Spacing, reached through the IIsmPerpendicularRebar view of the tie rebar, as a
    /// nullable double.
    /// </summary>
    internal class CIIsmLappedTopRectangleTieRebar_Spacing : CI_0.INullableDouble
        {
        /// <summary>
        /// The only state. The constructor must receive a non-null object, because every member
        /// dereferences it and would otherwise throw NullReferenceException.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_Spacing (Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                // Reads Spacing twice, once to test for null and once to convert it. For example,
                // a stored 0.2 returns 0.2, while a cleared property falls through to the throw.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing;
                // Thrown as a plain System.Exception, so callers that want to avoid it check
                // HasValue first rather than catch a narrower type.
                throw new System.Exception ("Doesn't have value");
                }
            // Zero is stored as a real value: setting 0 makes HasValue true, which is not the same
            // as calling Clear.
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing); }
            }
        /// <summary>
        /// Stores null, after which HasValue is false and reading Value throws.
        /// </summary>
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = null;
            }
        }

    /// <summary>
    /// Same pattern for StartHook, read through IIsmRebar, with the value cast between the local
    /// IsmRebarHook and the API's IsmRebarHook in both directions.
    /// </summary>
    internal class CIIsmLappedTopRectangleTieRebar_StartHook : INullableIsmRebarHook
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_StartHook (Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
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
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
            }
        }

    /// <summary>
    /// StartHookDirection is reached through IIsmPerpendicularRebar and is handled as a double, not
    /// as a hook value.
    /// </summary>
    internal class CIIsmLappedTopRectangleTieRebar_StartHookDirection : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_StartHookDirection (Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = null;
            }
        }

    /// <summary>
    /// Use is converted between the local IsmRebarUse and the API's IsmRebarUse by a cast on both
    /// get and set.
    /// </summary>
    internal class CIIsmLappedTopRectangleTieRebar_Use : INullableIsmRebarUse
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_Use (Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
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
    /// Here the cast is to the wrapped type itself, so Width is read and written on
    /// IIsmLappedTopRectangleTieRebar directly.
    /// </summary>
    internal class CIIsmLappedTopRectangleTieRebar_Width : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_Width (Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar)mOriginal).Width)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar)mOriginal).Width;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar)mOriginal).Width = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar)mOriginal).Width); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar)mOriginal).Width = null;
            }
        }

    }
