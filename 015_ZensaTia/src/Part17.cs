/*
 * Wraps sixteen nullable properties of an ISM perpendicular rebar as WellaNor and ZensaTia
 * nullable values; each wrapper holds the rebar and forwards to it on every access. Ten are
 * writable: spacing, both hook directions, the four custom hook extensions and radii, both hooks
 * and the use. For these, setting Value stores a non-null value and Clear stores null. Six are
 * read-only: actual spacing, space count, the auto bar count and the three other Auto values;
 * their setter and Clear always throw. Hooks, custom hook sizes and use go through IIsmRebar, and
 * the rest are read directly from the perpendicular rebar interface.
 */
namespace ZensaTia
{
    /// <summary>
    /// Read-only view of the actual spacing, which is a separate property from the one the writable
    /// Spacing wrapper further down sets; this wrapper never writes either property.
    /// </summary>
    internal class CIIsmPerpendicularRebar_ActualSpacing : WellaNor.INullableDouble
    {
        /// <summary>
        /// Rebar given at construction. The wrapper keeps no copy of any value, so each read
        /// reflects the rebar's state at that moment.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ActualSpacing != null)
                {
                    return (double)mOriginal.ActualSpacing.Value;
                }
                // Reached only when the actual spacing is null; while HasValue is false, Value
                // always throws.
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Any assignment throws, even of the value already stored. To change spacing, a
                // caller goes through the writable Spacing wrapper.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.ActualSpacing != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Exposes the auto bar count as a WellaNor nullable int, one of two integer wrappers here
    /// alongside SpaceCount.
    /// </summary>
    internal class CIIsmPerpendicularRebar_AutoBarCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.AutoBarCount != null)
                {
                    // The int cast returns the count as stored, so a count of 0 is returned as 0
                    // with HasValue true; it is not treated as missing.
                    return (int)mOriginal.AutoBarCount.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Nothing can be stored through this wrapper, so HasValue changes only when the
                // rebar's own count does.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.AutoBarCount != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Read-only double wrapper for the auto detailed length, read directly from the rebar without
    /// the IIsmRebar cast.
    /// </summary>
    internal class CIIsmPerpendicularRebar_AutoDetailedLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AutoDetailedLength != null)
                {
                    // The double cast returns the value unchanged, so a stored 3.2 reads back as
                    // 3.2.
                    return (double)mOriginal.AutoDetailedLength.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.AutoDetailedLength != null;
            }
        }
        public void Clear()
        {
            // Clear throws, so as far as this wrapper is concerned a length that is present stays
            // present.
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Read-only double wrapper for the auto group bar weight; it returns the value or throws, and
    /// it refuses writes.
    /// </summary>
    internal class CIIsmPerpendicularRebar_AutoGroupBarWeight : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AutoGroupBarWeight != null)
                {
                    return (double)mOriginal.AutoGroupBarWeight.Value;
                }
                // Callers should guard with HasValue. The exception type is the base
                // System.Exception, so a catch for a narrower type will not see it.
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.AutoGroupBarWeight != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Read-only double wrapper for the auto layout length, the last of the Auto values.
    /// </summary>
    internal class CIIsmPerpendicularRebar_AutoLayoutLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AutoLayoutLength != null)
                {
                    return (double)mOriginal.AutoLayoutLength.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                // Presence is decided only by null, so a layout length of 0.0 still counts as
                // present.
                return mOriginal.AutoLayoutLength != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Writable wrapper over the custom end hook extension, reached through IIsmRebar; set and
    /// Clear change the rebar at once.
    /// </summary>
    internal class CIIsmPerpendicularRebar_CustomEndHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            // Assigning 0.15 stores a double? holding 0.15. After that, HasValue is true and Value
            // returns 0.15 until Clear runs or another value is set.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension != null;
            }
        }
        /// <summary>
        /// Clear writes null rather than zero, so afterwards HasValue is false and Value throws
        /// instead of returning 0.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = null;
        }
    }

    /// <summary>
    /// Writable wrapper over the custom end hook radius, with the same set and clear rules as the
    /// extension wrapper above.
    /// </summary>
    internal class CIIsmPerpendicularRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            // No range check is made here; any double, including a negative one or NaN, is passed
            // straight to the rebar.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius != null;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = null;
        }
    }

    /// <summary>
    /// Start-side counterpart of the end hook extension wrapper, forwarding through IIsmRebar in
    /// the same way.
    /// </summary>
    internal class CIIsmPerpendicularRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension != null;
            }
        }
        /// <summary>
        /// After Clear, the next Value read throws until a new value is set.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookExtension = null;
        }
    }

    /// <summary>
    /// Writable wrapper over the custom start hook radius, read and written through IIsmRebar.
    /// </summary>
    internal class CIIsmPerpendicularRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.Value;
                }
                // Thrown whenever the radius is null, including right after Clear.
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius != null;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = null;
        }
    }

    /// <summary>
    /// Exposes the end hook enum as a writable ZensaTia nullable, in the same form as the start
    /// hook wrapper further down.
    /// </summary>
    internal class CIIsmPerpendicularRebar_EndHook : ZensaTia.INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            // The value is wrapped in a nullable enum before it is stored, so any assignment,
            // including the enum's zero member, makes HasValue true.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = (Bentley.Structural.Ism.Api_5_0.IsmRebarHook?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook != null;
            }
        }
        /// <summary>
        /// Clearing sets the hook to null, which is distinct from assigning any hook value.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = null;
        }
    }

    /// <summary>
    /// Writable double wrapper for the end hook direction, read and written directly on the
    /// perpendicular rebar interface rather than through IIsmRebar.
    /// </summary>
    internal class CIIsmPerpendicularRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.EndHookDirection != null)
                {
                    return (double)mOriginal.EndHookDirection.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Stores the number as given; 90.0 is kept as 90.0, and the wrapper does not
                // normalise or convert it.
                mOriginal.EndHookDirection = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.EndHookDirection != null;
            }
        }
        public void Clear()
        {
            // Null here makes HasValue false for every later read until a new direction is set.
            mOriginal.EndHookDirection = null;
        }
    }

    /// <summary>
    /// Read-only integer wrapper for the space count; unlike the Spacing wrapper right after it,
    /// nothing can be written here.
    /// </summary>
    internal class CIIsmPerpendicularRebar_SpaceCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.SpaceCount != null)
                {
                    // A count of 0 is a present value; only null makes this getter throw.
                    return (int)mOriginal.SpaceCount.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.SpaceCount != null;
            }
        }
        public void Clear()
        {
            // Clear is refused in the same way as the setter.
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Writable spacing wrapper; unlike ActualSpacing, it stores and clears the value on the rebar.
    /// </summary>
    internal class CIIsmPerpendicularRebar_Spacing : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.Spacing != null)
                {
                    return (double)mOriginal.Spacing.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Setting 0.2 stores 0.2 as a non-null double?, so HasValue becomes true. This
                // wrapper writes only Spacing, not ActualSpacing or SpaceCount.
                mOriginal.Spacing = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Spacing != null;
            }
        }
        public void Clear()
        {
            // Writes null, not 0, so a cleared spacing reads as absent.
            mOriginal.Spacing = null;
        }
    }

    /// <summary>
    /// Writable start hook wrapper; it matches the parallel rebar start hook wrapper but holds a
    /// perpendicular rebar.
    /// </summary>
    internal class CIIsmPerpendicularRebar_StartHook : ZensaTia.INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook)((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.Value;
                }
                // An unset start hook fails here rather than yielding a default enum member.
                throw new System.Exception("Doesn't have value");
            }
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
        /// <summary>
        /// Clearing leaves the hook absent, so HasValue returns false until a new hook is assigned.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
        }
    }

    /// <summary>
    /// Writable double wrapper for the start hook direction, mirroring the end hook direction
    /// wrapper on the same interface.
    /// </summary>
    internal class CIIsmPerpendicularRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.StartHookDirection != null)
                {
                    return (double)mOriginal.StartHookDirection.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // The value is stored as given, with no range check in this wrapper.
                mOriginal.StartHookDirection = (double?)value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.StartHookDirection != null;
            }
        }
        public void Clear()
        {
            mOriginal.StartHookDirection = null;
        }
    }

    /// <summary>
    /// Writable wrapper over the rebar's Use enum, reached through IIsmRebar like the hooks.
    /// </summary>
    internal class CIIsmPerpendicularRebar_Use : ZensaTia.INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar mOriginal;
        public CIIsmPerpendicularRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar Original)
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
                // Last get-or-throw path; as everywhere here, test HasValue before reading Value.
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
        /// <summary>
        /// Clear stores null, returning Use to the unset state.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = null;
        }
    }

}
