namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleParallelRebar_Depth: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        /// <summary>
        /// The wrapper holds the model object and copies nothing, so every read and write goes
        /// straight to the live bar layout.
        /// </summary>
        public CIIsmRectangleParallelRebar_Depth(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty depth raises an exception rather than returning 0, so clients must
                // check HasValue first to tell "not set" from a real zero.
                double? v = mOriginal.Depth;
                if (v.HasValue)
                    return mOriginal.Depth.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Any double is passed straight to the model, including 0 and negative values;
                // this wrapper adds no range check.
                mOriginal.Depth= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.Depth.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After this, HasValue is false and reading Value throws until a new value is set.
            mOriginal.Depth = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarHook that may be blank.
    internal class CIIsmRectangleParallelRebar_EndHook: 
		INullableIsmRebarHook
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarHook Value
        {
            get
            {
                // An empty hook raises an exception instead of returning a default hook, so
                // clients must test HasValue first.
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? v = mOriginal.EndHook;
                if (v.HasValue)
                    return mOriginal.EndHook.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Assigning always stores a hook, so HasValue is true afterwards; use Clear to
                // empty the setting.
                mOriginal.EndHook = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.EndHook.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // Clearing the end hook leaves the start hook unchanged; each hook is a separate
            // setting.
            mOriginal.EndHook = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Integer types that can be blank.
    //     Corresponds to OLE Automation Integer?  
    internal class CIIsmRectangleParallelRebar_LeftBarCount: 
        WellaNor.INullableInt
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_LeftBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public int Value
        {
            get
            {
                // A missing count raises an exception instead of returning 0, because 0 could be a
                // real count.
                int? v = mOriginal.LeftBarCount;
                if (v.HasValue)
                    return mOriginal.LeftBarCount.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // The count is passed on as given; negative or zero counts are not rejected here.
                mOriginal.LeftBarCount= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.LeftBarCount.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the left count reads as empty and Value throws until it is set
            // again.
            mOriginal.LeftBarCount = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Integer types that can be blank.
    //     Corresponds to OLE Automation Integer?  
    internal class CIIsmRectangleParallelRebar_RightBarCount: 
        WellaNor.INullableInt
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_RightBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public int Value
        {
            get
            {
                // An empty right count raises an exception, so check HasValue before reading.
                int? v = mOriginal.RightBarCount;
                if (v.HasValue)
                    return mOriginal.RightBarCount.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // No range check is made here; the model receives the value unchanged.
                mOriginal.RightBarCount= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.RightBarCount.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // Only the right count is emptied; the left and top counts are separate settings.
            mOriginal.RightBarCount = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarHook that may be blank.
    internal class CIIsmRectangleParallelRebar_StartHook: 
		INullableIsmRebarHook
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarHook Value
        {
            get
            {
                // An empty start hook raises an exception rather than returning a default hook.
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? v = mOriginal.StartHook;
                if (v.HasValue)
                    return mOriginal.StartHook.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Setting a hook always makes HasValue true; only Clear returns it to empty.
                mOriginal.StartHook = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.StartHook.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // Only the start hook is emptied; the end hook keeps its value.
            mOriginal.StartHook = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Integer types that can be blank.
    //     Corresponds to OLE Automation Integer?  
    internal class CIIsmRectangleParallelRebar_TopBarCount: 
        WellaNor.INullableInt
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_TopBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public int Value
        {
            get
            {
                // An empty top count raises an exception, since 0 could be a real count.
                int? v = mOriginal.TopBarCount;
                if (v.HasValue)
                    return mOriginal.TopBarCount.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // The count goes to the model unchanged; this wrapper does not validate it.
                mOriginal.TopBarCount= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.TopBarCount.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, reading Value throws until a new count is set.
            mOriginal.TopBarCount = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarUse that may be blank.
    internal class CIIsmRectangleParallelRebar_Use: 
		INullableIsmRebarUse
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarUse Value
        {
            get
            {
                // An empty usage setting raises an exception instead of returning a default usage.
                Bentley.Structural.Ism.Api_5_0.IsmRebarUse? v = mOriginal.Use;
                if (v.HasValue)
                    return mOriginal.Use.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Assigning a usage always leaves the setting filled; use Clear to empty it.
                mOriginal.Use = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // After this, HasValue is false and reading Value throws.
            mOriginal.Use = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleParallelRebar_Width: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;

        public CIIsmRectangleParallelRebar_Width(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty width raises an exception, so a real width of 0 can be told apart from
                // "not set".
                double? v = mOriginal.Width;
                if (v.HasValue)
                    return mOriginal.Width.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Any double, including 0 or a negative value, is passed to the model without a
                // check.
                mOriginal.Width= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.Width.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the width reads as empty until it is set again.
            mOriginal.Width = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_ActualSpacing: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        /// <summary>
        /// Calculated settings share the same nullable interface as editable ones, so clients must
        /// rely on the thrown exception to learn that writing is not allowed.
        /// </summary>
        public CIIsmRectangleTieRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // Reading a calculated value works like the editable settings: it throws when the
                // model has not produced a value.
                double? v = mOriginal.ActualSpacing;
                if (v.HasValue)
                    return mOriginal.ActualSpacing.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// Calculated settings reject every write with this exception, so scripting clients
				// can read them but never set them.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.ActualSpacing.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// Clearing is refused as well, so a calculated setting can only become empty through
			// the model itself and never through this wrapper.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Integer types that can be blank.
    //     Corresponds to OLE Automation Integer?  
    internal class CIIsmRectangleTieRebar_AutoBarCount: 
        WellaNor.INullableInt
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public int Value
        {
            get
            {
                // The calculated count may be empty until the model fills it; reading it then
                // throws.
                int? v = mOriginal.AutoBarCount;
                if (v.HasValue)
                    return mOriginal.AutoBarCount.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// The bar count is calculated, so any assignment from a client fails here and the
				// model keeps its own value.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.AutoBarCount.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// The calculated count cannot be emptied from a client; call HasValue before Value
			// instead of trying to clear it.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_AutoDetailedLength: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                double? v = mOriginal.AutoDetailedLength;
                if (v.HasValue)
                    return mOriginal.AutoDetailedLength.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// The calculated length is read-only here; the value shown to clients only changes
				// when the model changes it.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.AutoDetailedLength.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// The calculated length cannot be cleared from a client, which keeps HasValue under
			// the model's control.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_AutoGroupBarWeight: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                double? v = mOriginal.AutoGroupBarWeight;
                if (v.HasValue)
                    return mOriginal.AutoGroupBarWeight.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// The calculated weight is read-only; assignments throw before the model is
				// touched.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.AutoGroupBarWeight.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// The calculated weight cannot be cleared; this throws the same exception as the
			// setter.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_AutoLayoutLength: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                double? v = mOriginal.AutoLayoutLength;
                if (v.HasValue)
                    return mOriginal.AutoLayoutLength.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// The calculated layout length is read-only; assignments always throw.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.AutoLayoutLength.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// The calculated layout length cannot be cleared from a client.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_CustomEndHookExtension: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty extension raises an exception instead of returning 0.
                double? v = mOriginal.CustomEndHookExtension;
                if (v.HasValue)
                    return mOriginal.CustomEndHookExtension.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Unlike the calculated settings of the tie layout, this custom value can be
                // written by clients.
                mOriginal.CustomEndHookExtension= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.CustomEndHookExtension.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the extension reads as empty and Value throws.
            mOriginal.CustomEndHookExtension = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_CustomEndHookRadius: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty radius raises an exception, so check HasValue before reading.
                double? v = mOriginal.CustomEndHookRadius;
                if (v.HasValue)
                    return mOriginal.CustomEndHookRadius.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // The radius goes to the model unchanged; no range check is made here.
                mOriginal.CustomEndHookRadius= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.CustomEndHookRadius.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // Only the end hook radius is emptied; the start hook radius is separate.
            mOriginal.CustomEndHookRadius = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_CustomStartHookExtension: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty extension raises an exception instead of returning 0.
                double? v = mOriginal.CustomStartHookExtension;
                if (v.HasValue)
                    return mOriginal.CustomStartHookExtension.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.CustomStartHookExtension= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.CustomStartHookExtension.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, reading Value throws until a new extension is set.
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_CustomStartHookRadius: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty radius raises an exception, so check HasValue first.
                double? v = mOriginal.CustomStartHookRadius;
                if (v.HasValue)
                    return mOriginal.CustomStartHookRadius.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.CustomStartHookRadius= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.CustomStartHookRadius.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // Only the start hook radius is emptied; the end hook radius keeps its value.
            mOriginal.CustomStartHookRadius = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_Depth: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_Depth(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty tie depth raises an exception rather than returning 0.
                double? v = mOriginal.Depth;
                if (v.HasValue)
                    return mOriginal.Depth.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.Depth= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.Depth.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the tie depth reads as empty.
            mOriginal.Depth = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarHook that may be blank.
    internal class CIIsmRectangleTieRebar_EndHook: 
		INullableIsmRebarHook
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarHook Value
        {
            get
            {
                // An empty end hook raises an exception instead of returning a default hook.
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? v = mOriginal.EndHook;
                if (v.HasValue)
                    return mOriginal.EndHook.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.EndHook = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.EndHook.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // Only the end hook is emptied; the start hook and the hook directions are separate
            // settings.
            mOriginal.EndHook = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_EndHookDirection: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty direction raises an exception, so a real direction of 0 can be told
                // apart from "not set".
                double? v = mOriginal.EndHookDirection;
                if (v.HasValue)
                    return mOriginal.EndHookDirection.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // The direction is passed on as given; this wrapper does not limit its range.
                mOriginal.EndHookDirection= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.EndHookDirection.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Integer types that can be blank.
    //     Corresponds to OLE Automation Integer?  
    internal class CIIsmRectangleTieRebar_SpaceCount: 
        WellaNor.INullableInt
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets the Value of this nullable type; setting it throws (read-only)
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public int Value
        {
            get
            {
                int? v = mOriginal.SpaceCount;
                if (v.HasValue)
                    return mOriginal.SpaceCount.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
				// The space count is calculated and read-only, so any assignment throws.
				throw new System.Exception("It's readonly");
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.SpaceCount.HasValue; }
        }

        // Summary:
        //     Throws, as the value is read-only
        public void Clear()
        {
			// The calculated space count cannot be cleared from a client.
			throw new System.Exception("It's readonly");
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_Spacing: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty spacing raises an exception; ActualSpacing is a separate calculated
                // value that cannot be written.
                double? v = mOriginal.Spacing;
                if (v.HasValue)
                    return mOriginal.Spacing.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                // This is the editable spacing; writing it does not write ActualSpacing, which
                // stays read-only here.
                mOriginal.Spacing= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.Spacing.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the spacing reads as empty and Value throws.
            mOriginal.Spacing = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarHook that may be blank.
    internal class CIIsmRectangleTieRebar_StartHook: 
		INullableIsmRebarHook
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarHook Value
        {
            get
            {
                // An empty start hook raises an exception instead of returning a default hook.
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? v = mOriginal.StartHook;
                if (v.HasValue)
                    return mOriginal.StartHook.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.StartHook = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.StartHook.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // Only the start hook is emptied; the end hook keeps its value.
            mOriginal.StartHook = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_StartHookDirection: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty direction raises an exception, since 0 could be a real direction.
                double? v = mOriginal.StartHookDirection;
                if (v.HasValue)
                    return mOriginal.StartHookDirection.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.StartHookDirection= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.StartHookDirection.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // Only the start hook direction is emptied; the end hook direction is separate.
            mOriginal.StartHookDirection = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for IsmRebarUse that may be blank.
    internal class CIIsmRectangleTieRebar_Use: 
		INullableIsmRebarUse
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the value of this nullable type
        //     Will throw an exception if this has no value.
        //
        // Exceptions:
        //   System.Exception:
        //     Throws when there is no value (HasValue is false).
        public IsmRebarUse Value
        {
            get
            {
                // An empty usage setting raises an exception, so check HasValue before reading.
                Bentley.Structural.Ism.Api_5_0.IsmRebarUse? v = mOriginal.Use;
                if (v.HasValue)
                    return mOriginal.Use.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.Use = value;
            }
        }

        // Summary:
        //     If true, the Value of this object is not null.
        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }

        // Summary:
        //     Sets the value back to null.
        public void Clear()
        {
            // After this, HasValue is false and reading Value throws.
            mOriginal.Use = null;
        }
    }
}
namespace ZensaTia
{
    // Summary:
    //     Interface for Double types that can be blank.
    //     Corresponds to OLE Automation Double? 
    internal class CIIsmRectangleTieRebar_Width: 
        WellaNor.INullableDouble
    {
		// Underlying Managed type
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mOriginal;

        public CIIsmRectangleTieRebar_Width(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar Original)
        {
            mOriginal = Original;
        }

        // Summary:
        //     Gets or sets the Value of this nullable type
        //     Will throw an exception if this is null
        //
        // Exceptions:
        //   System.Exception:
        //     Thrown when there is no value (HasValue is false).
        public double Value
        {
            get
            {
                // An empty tie width raises an exception rather than returning 0.
                double? v = mOriginal.Width;
                if (v.HasValue)
                    return mOriginal.Width.Value;
                else
                    throw new System.Exception("Doesn't have value");
            }
            set
            {
                mOriginal.Width= value;
            }
        }

        // Summary:
        //     If true, Value is not null
        public bool HasValue
        {
            get { return mOriginal.Width.HasValue; }
        }

        // Summary:
        //     Sets Value back to null
        public void Clear()
        {
            // After clearing, the tie width reads as empty until it is set again.
            mOriginal.Width = null;
        }
    }
}
