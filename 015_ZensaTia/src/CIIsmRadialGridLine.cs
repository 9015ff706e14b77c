/*
 * Wraps one native radial grid line so it can be used through the ZensaTia grid-line, object and
 * property-holder interfaces. The constructor stores the native reference and builds one
 * nullable-value wrapper per scalar property, and the matching getters hand back those same
 * wrappers on every call. Properties that yield other native objects are null-checked and wrapped
 * in a fresh adapter on each read. Enums are cast, and strings, booleans and plain method results
 * pass straight through. Adapter arguments are unwrapped through their GetInterface before being
 * forwarded, and other adapters unwrap this one the same way.
 */
using ZensaTia;

namespace ZensaTia
{
    /// <summary>
    /// Adapter that exposes a native radial grid line through the ZensaTia interfaces. It holds
    /// only the native reference and forwards every call, so whatever it reports is read from the
    /// native object at the time of the call.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmRadialGridLine : ZensaTia.ITypeCast, ZensaTia.IIsmRadialGridLine, ZensaTia.IIsmGridLine, ZensaTia.IIsmSubObject, ZensaTia.IIsmObject, ZensaTia.IIsmPropertyHolder
    {
        /// <summary>
        /// The only reference to the native object; every member reads or writes through it, and it
        /// is assigned only in the constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mIIsmRadialGridLine;
        /// <summary>
        /// One wrapper per scalar property, each built from the same native reference in the
        /// constructor, so each getter returns the identical instance for the life of this adapter.
        /// </summary>
        private CIIsmRadialGridLine_Angle mAngle;
        private CIIsmRadialGridLine_EffectiveMaximumRadius mEffectiveMaximumRadius;
        private CIIsmRadialGridLine_EffectiveMinimumRadius mEffectiveMinimumRadius;
        private CIIsmRadialGridLine_MaximumRadius mMaximumRadius;
        private CIIsmRadialGridLine_MinimumRadius mMinimumRadius;
        private CIIsmRadialGridLine_EndBubble mEndBubble;
        private CIIsmRadialGridLine_StartBubble mStartBubble;
        private CIIsmRadialGridLine_IsMajor mIsMajor;
        private CIIsmRadialGridLine_StartBubbleOffset mStartBubbleOffset;
        private CIIsmRadialGridLine_EndBubbleOffset mEndBubbleOffset;

        /// <summary>
        /// The argument is not checked for null here; the same reference is stored and handed to
        /// all ten property wrappers, so they and this adapter share one native object.
        /// </summary>
        public CIIsmRadialGridLine(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine IIsmRadialGridLine)
        {
            this.mIIsmRadialGridLine = IIsmRadialGridLine;
            this.mAngle = new CIIsmRadialGridLine_Angle(IIsmRadialGridLine);
            this.mEffectiveMaximumRadius = new CIIsmRadialGridLine_EffectiveMaximumRadius(IIsmRadialGridLine);
            this.mEffectiveMinimumRadius = new CIIsmRadialGridLine_EffectiveMinimumRadius(IIsmRadialGridLine);
            this.mMaximumRadius = new CIIsmRadialGridLine_MaximumRadius(IIsmRadialGridLine);
            this.mMinimumRadius = new CIIsmRadialGridLine_MinimumRadius(IIsmRadialGridLine);
            this.mEndBubble = new CIIsmRadialGridLine_EndBubble(IIsmRadialGridLine);
            this.mStartBubble = new CIIsmRadialGridLine_StartBubble(IIsmRadialGridLine);
            this.mIsMajor = new CIIsmRadialGridLine_IsMajor(IIsmRadialGridLine);
            this.mStartBubbleOffset = new CIIsmRadialGridLine_StartBubbleOffset(IIsmRadialGridLine);
            this.mEndBubbleOffset = new CIIsmRadialGridLine_EndBubbleOffset(IIsmRadialGridLine);
        }

        /// <summary>
        /// Returns the wrapper made in the constructor rather than a double, so repeated reads
        /// yield the same object and no new allocation.
        /// </summary>
        public WellaNor.INullableDouble Angle
        {
            get
            {
                return mAngle;
            }
        }


        /// <summary>
        /// Explicit implementation, reachable only through an IIsmRadialGridLine reference; the
        /// other Grid member, for IIsmGridLine, returns the base grid type.
        /// </summary>
        ZensaTia.IIsmRadialGrid ZensaTia.IIsmRadialGridLine.Grid
        {
            get
            {
                // The native Grid is read twice, once for the test and once to wrap it. A new
                // CIIsmRadialGrid is built on every call, so two reads never give the same adapter
                // instance and must not be compared by reference.
                if (mIIsmRadialGridLine.Grid == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmRadialGrid(mIIsmRadialGridLine.Grid);
                }
            }
        }


        public WellaNor.INullableDouble EffectiveMaximumRadius
        {
            get
            {
                return mEffectiveMaximumRadius;
            }
        }


        public WellaNor.INullableDouble EffectiveMinimumRadius
        {
            get
            {
                return mEffectiveMinimumRadius;
            }
        }


        /// <summary>
        /// Same null-or-wrap pattern: a null native segment gives null, otherwise a new
        /// CIIsmLineSegment3D on each read.
        /// </summary>
        ZensaTia.IIsmLineSegment3D ZensaTia.IIsmRadialGridLine.Line
        {
            get
            {
                if (mIIsmRadialGridLine.Line == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmLineSegment3D(mIIsmRadialGridLine.Line);
                }
            }
        }


        public WellaNor.INullableDouble MaximumRadius
        {
            get
            {
                return mMaximumRadius;
            }
        }


        public WellaNor.INullableDouble MinimumRadius
        {
            get
            {
                return mMinimumRadius;
            }
        }


        /// <summary>
        /// Reachable through IIsmGridLine only; wraps the native curve in a fresh CIIsmCurve3D per
        /// call, or returns null when the native curve is null.
        /// </summary>
        ZensaTia.IIsmCurve3D ZensaTia.IIsmGridLine.Curve
        {
            get
            {
                if (mIIsmRadialGridLine.Curve == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmCurve3D(mIIsmRadialGridLine.Curve);
                }
            }
        }


        /// <summary>
        /// Boolean properties follow the scalar pattern, returning INullableBool wrappers created
        /// once in the constructor.
        /// </summary>
        public WellaNor.INullableBool EndBubble
        {
            get
            {
                return mEndBubble;
            }
        }


        /// <summary>
        /// Serves the base IIsmGridLine interface, so the result is wrapped as CIIsmGrid rather
        /// than CIIsmRadialGrid.
        /// </summary>
        ZensaTia.IIsmGrid ZensaTia.IIsmGridLine.Grid
        {
            get
            {
                if (mIIsmRadialGridLine.Grid == null)
                {
                    return null;
                }
                else
                {
                    // The null test above reads the radial-typed Grid, while the value wrapped
                    // here is read through a cast to the native IIsmGridLine, which selects the
                    // base interface's Grid member.
                    return new CIIsmGrid(((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmRadialGridLine).Grid);
                }
            }
        }


        /// <summary>
        /// The native enum is cast to the ZensaTia enum by its underlying value. This relies on the
        /// two enums sharing numbering, and an unmatched value passes through unchecked.
        /// </summary>
        global::Bentley.Structural.Ism.Api_5_0.IsmGridLineKind ZensaTia.IIsmGridLine.GridLineKind
        {
            get
            {
                return ((global::Bentley.Structural.Ism.Api_5_0.IsmGridLineKind)(mIIsmRadialGridLine.GridLineKind));
            }
        }


        public WellaNor.INullableBool StartBubble
        {
            get
            {
                return mStartBubble;
            }
        }


        public WellaNor.INullableBool IsMajor
        {
            get
            {
                return mIsMajor;
            }
        }


        public WellaNor.INullableDouble StartBubbleOffset
        {
            get
            {
                return mStartBubbleOffset;
            }
        }


        public WellaNor.INullableDouble EndBubbleOffset
        {
            get
            {
                return mEndBubbleOffset;
            }
        }


        /// <summary>
        /// Id, ShortId and IsValid are read from the native object on every access; nothing is
        /// stored in the adapter.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmRadialGridLine.Id;
            }
        }


        public string ShortId
        {
            get
            {
                return mIIsmRadialGridLine.ShortId;
            }
        }


        public bool IsValid
        {
            get
            {
                return mIIsmRadialGridLine.IsValid;
            }
        }


        ZensaTia.IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                if (mIIsmRadialGridLine.Model == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmModel(mIIsmRadialGridLine.Model);
                }
            }
        }


        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                // Cast by underlying value in the same way as GridLineKind, without a range check.
                return ((global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)(mIIsmRadialGridLine.IsmType));
            }
        }


        public string Name
        {
            get
            {
                return mIIsmRadialGridLine.Name;
            }
            // The setter writes straight to the native object; this adapter adds no validation of
            // its own.
            set
            {
                mIIsmRadialGridLine.Name = value;
            }
        }


        public bool IsSubObject
        {
            get
            {
                return mIIsmRadialGridLine.IsSubObject;
            }
        }


        /// <summary>
        /// The shadow is wrapped as the general CIIsmObject rather than as a radial grid line
        /// adapter, so callers get only the IIsmObject surface.
        /// </summary>
        ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmRadialGridLine.ShadowObject == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmObject(mIIsmRadialGridLine.ShadowObject);
                }
            }
        }


        ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Tests for non-null first, the reverse of the other wrapping getters, with the
                // same outcome: null stays null and a list gets a new CIList_IIsmSubStructure_
                // wrapper.
                if (mIIsmRadialGridLine.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmRadialGridLine.AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Typed public accessor for the wrapped native reference; ComVisible(false) hides it from
        /// COM clients.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine GetInterface()
        {
            return mIIsmRadialGridLine;
        }


        /// <summary>
        /// The tolerance is forwarded unchanged and the boolean result comes from the native call.
        /// </summary>
        bool ZensaTia.IIsmRadialGridLine.CopyShadowId(double tolerance)
        {
            return mIIsmRadialGridLine.CopyShadowId(tolerance);
        }

        /// <summary>
        /// Only the native object is removed; this adapter keeps its reference afterwards and is
        /// not altered by the call.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmRadialGridLine.RemoveFromModel();
        }


        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmRadialGridLine.ErrorReportingTag(longTag);
        }


        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmRadialGridLine.CopyShadowProperty(propertyName);
        }


        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmRadialGridLine.CopyAllShadowProperties();
        }


        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmRadialGridLine.SupportsCommand(command);
        }


        /// <summary>
        /// GetInterface is called on parameters before forwarding, so a null array throws here; the
        /// native result is returned as a bare object, not wrapped.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmRadialGridLine.Command(command, parameters.GetInterface());
        }


        /// <summary>
        /// otherObject is unwrapped with its GetInterface, so it must be a non-null adapter; a null
        /// argument throws before the native call is made.
        /// </summary>
        bool IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmRadialGridLine.EquivalentTo(otherObject.GetInterface());
        }


        string IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmRadialGridLine.DifferencesFrom(otherObject.GetInterface());
        }


        /// <summary>
        /// Unlike AssignedToSubStructures, the native result goes to the list wrapper without a
        /// null test, and skipChecks must be non-null for the unwrap.
        /// </summary>
        ZensaTia.IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmRadialGridLine.StandardsCheck(skipChecks.GetInterface()));
        }


        /// <summary>
        /// The substructure is unwrapped before the call, so it must be a ZensaTia adapter that
        /// exposes GetInterface.
        /// </summary>
        void IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmRadialGridLine.AssignToSubStructure(subStructure.GetInterface());
        }


        void IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmRadialGridLine.RemoveFromSubStructure(subStructure.GetInterface());
        }


        /// <summary>
        /// Property values come back as plain objects from the native side, with no adapter
        /// wrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmRadialGridLine.GetProperty(propertyName);
        }


        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmRadialGridLine.GetPropertyOrDefault(propertyName, defaultValue);
        }


        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmRadialGridLine.SetProperty(propertyName, value);
        }


        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmRadialGridLine.IsPropertySupported(propertyName);
        }


        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmRadialGridLine.IsPropertyDefined(propertyName);
        }


        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmRadialGridLine.ClearProperty(propertyName);
        }


        ZensaTia.IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The native result is held in a local so the lookup runs once, unlike the getters
            // above that read the native property twice.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmRadialGridLine.GetPropertyInfo(propertyName);
            if (propertyInfo == null)
            {
                return null;
            }
            else
            {
                return new CIIsmPropertyInfo(propertyInfo);
            }
        }


        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // Each call builds a new CIList_string_ around the native list; the wrapper is not
            // cached.
            return new WellaNor.CIList_string_(mIIsmRadialGridLine.SupportedProperties());
        }


        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmRadialGridLine.DefinedProperties());
        }


        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmRadialGridLine.GetUserValueString(propertyName);
        }


        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmRadialGridLine.SetUserValueString(propertyName, userValue);
        }


        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmRadialGridLine.GetCustomProperty(propertyName);
        }


        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmRadialGridLine.SetCustomProperty(propertyName, value);
        }


        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmRadialGridLine.ClearCustomProperty(propertyName);
        }


        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmRadialGridLine.ClearAllCustomProperties();
        }


        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmRadialGridLine.DefinedCustomProperties());
        }


        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            // propertiesToKeep is unwrapped before forwarding, so a null list throws here before
            // anything is cleared.
            mIIsmRadialGridLine.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Each explicit GetInterface returns the same native reference typed as the base interface
        /// that the matching ZensaTia interface expects. This is what lets the other adapters
        /// unwrap this object when it is passed to them.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGridLine ZensaTia.IIsmGridLine.GetInterface()
        {
            return mIIsmRadialGridLine;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
        {
            return mIIsmRadialGridLine;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return mIIsmRadialGridLine;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmRadialGridLine;
        }

        /// <summary>
        /// Returns the same native reference as GetInterface, typed as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmRadialGridLine;
        }
    }
}
