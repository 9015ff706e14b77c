/*
 * Wraps one native support reaction so it can be used through the ZensaTia reaction, object and
 * property-holder interfaces. Unlike CIIsmRadialGridLine, it keeps only the native reference, with
 * no per-property wrappers. Object-valued properties such as the load case, member, model and
 * shadow are null-checked and wrapped in a new adapter on each read. Strings, booleans and plain
 * method results are returned as the native side gives them. Adapter arguments are unwrapped
 * through GetInterface before forwarding, and the explicit GetInterface members let other adapters
 * unwrap this one.
 */
using ZensaTia;

namespace ZensaTia
{
    /// <summary>
    /// Adapter that exposes a native support reaction through the ZensaTia interfaces. Every call
    /// is forwarded to the single wrapped native object, and no state is cached here.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmReaction : ZensaTia.ITypeCast, ZensaTia.IIsmReaction, ZensaTia.IIsmSubObject, ZensaTia.IIsmObject, ZensaTia.IIsmPropertyHolder
    {
        /// <summary>
        /// The sole state of the adapter; it is assigned only in the constructor and used by every
        /// member.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmReaction mIIsmReaction;

        /// <summary>
        /// The argument is stored without a null check.
        /// </summary>
        public CIIsmReaction(Bentley.Structural.Ism.Api_5_0.IIsmReaction IIsmReaction)
        {
            this.mIIsmReaction = IIsmReaction;
        }


        ZensaTia.IIsmLoadCase ZensaTia.IIsmReaction.LoadCase
        {
            get
            {
                // The native LoadCase is read twice, once to test and once to wrap, and a new
                // CIIsmLoadCase is returned each time, so repeated reads are distinct adapter
                // instances.
                if (mIIsmReaction.LoadCase == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmLoadCase(mIIsmReaction.LoadCase);
                }
            }
        }


        /// <summary>
        /// Same pattern for the member, which is wrapped as CIIsmMember.
        /// </summary>
        ZensaTia.IIsmMember ZensaTia.IIsmReaction.Member
        {
            get
            {
                if (mIIsmReaction.Member == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmMember(mIIsmReaction.Member);
                }
            }
        }


        /// <summary>
        /// Id, ShortId and IsValid are read live from the native object on each access.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmReaction.Id;
            }
        }


        public string ShortId
        {
            get
            {
                return mIIsmReaction.ShortId;
            }
        }


        public bool IsValid
        {
            get
            {
                return mIIsmReaction.IsValid;
            }
        }


        ZensaTia.IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                // A new CIIsmModel is built per read, and the result is null when the native
                // reaction reports no model.
                if (mIIsmReaction.Model == null)
                {
                    return null;
                }
                else
                {
                    return new CIIsmModel(mIIsmReaction.Model);
                }
            }
        }


        /// <summary>
        /// The native enum is cast to the ZensaTia enum by its underlying value, with no range
        /// check.
        /// </summary>
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                return ((global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)(mIIsmReaction.IsmType));
            }
        }


        public string Name
        {
            get
            {
                return mIIsmReaction.Name;
            }
            // The setter forwards the value as is; the adapter applies no checks.
            set
            {
                mIIsmReaction.Name = value;
            }
        }


        public bool IsSubObject
        {
            get
            {
                return mIIsmReaction.IsSubObject;
            }
        }


        ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmReaction.ShadowObject == null)
                {
                    return null;
                }
                else
                {
                    // The shadow is wrapped as the generic CIIsmObject, not as a CIIsmReaction.
                    return new CIIsmObject(mIIsmReaction.ShadowObject);
                }
            }
        }


        ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get
            {
                // A non-null native list gets a new CIList_IIsmSubStructure_ wrapper, and null
                // passes through as null.
                if (mIIsmReaction.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmReaction.AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Typed accessor for the native reaction, hidden from COM clients by ComVisible(false).
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmReaction GetInterface()
        {
            return mIIsmReaction;
        }


        /// <summary>
        /// Removes the native object only; the adapter still holds its reference afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmReaction.RemoveFromModel();
        }


        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmReaction.ErrorReportingTag(longTag);
        }


        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmReaction.CopyShadowProperty(propertyName);
        }


        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmReaction.CopyAllShadowProperties();
        }


        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmReaction.SupportsCommand(command);
        }


        /// <summary>
        /// parameters is unwrapped before the call, so it must not be null; the native return value
        /// is handed back unwrapped.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmReaction.Command(command, parameters.GetInterface());
        }


        /// <summary>
        /// Compares native objects. The argument must be a ZensaTia adapter and must not be null.
        /// </summary>
        bool IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmReaction.EquivalentTo(otherObject.GetInterface());
        }


        /// <summary>
        /// As with EquivalentTo, otherObject is unwrapped first and must be a non-null adapter; the
        /// returned text comes from the native side.
        /// </summary>
        string IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmReaction.DifferencesFrom(otherObject.GetInterface());
        }


        /// <summary>
        /// skipChecks is unwrapped, so it must be non-null; the native error list is wrapped
        /// without a null test.
        /// </summary>
        ZensaTia.IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmReaction.StandardsCheck(skipChecks.GetInterface()));
        }


        /// <summary>
        /// Both substructure calls unwrap their argument, which must therefore be a non-null
        /// adapter exposing GetInterface.
        /// </summary>
        void IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmReaction.AssignToSubStructure(subStructure.GetInterface());
        }


        void IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmReaction.RemoveFromSubStructure(subStructure.GetInterface());
        }


        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmReaction.GetProperty(propertyName);
        }


        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmReaction.GetPropertyOrDefault(propertyName, defaultValue);
        }


        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmReaction.SetProperty(propertyName, value);
        }


        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmReaction.IsPropertySupported(propertyName);
        }


        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmReaction.IsPropertyDefined(propertyName);
        }


        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmReaction.ClearProperty(propertyName);
        }


        ZensaTia.IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // Held in a local so the native lookup runs once; a null result is returned as null
            // and any other result gets a new CIIsmPropertyInfo.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmReaction.GetPropertyInfo(propertyName);
            if (propertyInfo == null)
            {
                return null;
            }
            else
            {
                return new CIIsmPropertyInfo(propertyInfo);
            }
        }


        /// <summary>
        /// A fresh CIList_string_ wrapper is made on every call around the native name list.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmReaction.SupportedProperties());
        }


        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmReaction.DefinedProperties());
        }


        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmReaction.GetUserValueString(propertyName);
        }


        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmReaction.SetUserValueString(propertyName, userValue);
        }


        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmReaction.GetCustomProperty(propertyName);
        }


        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmReaction.SetCustomProperty(propertyName, value);
        }


        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmReaction.ClearCustomProperty(propertyName);
        }


        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmReaction.ClearAllCustomProperties();
        }


        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmReaction.DefinedCustomProperties());
        }


        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped, so a null list throws here before anything is cleared.
            mIIsmReaction.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Each explicit GetInterface returns the same native reference, typed for the interface it
        /// serves, which is how other adapters unwrap a reaction passed to them.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
        {
            return mIIsmReaction;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return mIIsmReaction;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmReaction;
        }
        /// <summary>
        /// Returns the same reference as GetInterface, typed as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmReaction;
        }
    }
}
