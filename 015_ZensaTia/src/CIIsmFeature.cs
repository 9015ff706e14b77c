/*
 * Adapts one inner feature object to the IIsmFeature, IIsmObject and IIsmPropertyHolder interfaces
 * by keeping a reference to it and passing calls straight through. Arguments that are themselves
 * wrappers are unwrapped with their GetInterface before the inner call. Most results of interface
 * type are wrapped in a fresh wrapper per call, and a null inner result is returned as null. The
 * only state besides the inner reference is a Priority adapter created once in the constructor, so
 * construction is the only step needed before any member is used.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// COM wrapper for .NET object: Bentley_Structural_Ism_Api_5_0.IIsmFeature.
	/// </summary>
    [ComVisible(false)]
    public class CIIsmFeature : ITypeCast, IIsmFeature
    {
        /// <summary>
        /// Inner object that every forwarding member reads; it is set once in the constructor,
        /// never reassigned, and not tested for null there.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmFeature mIIsmFeature;
        /// <summary>
        /// Priority adapter returned unchanged on every read of Priority, whereas Member and Model
        /// build a new wrapper on each read.
        /// </summary>
        private CIIsmFeature_Priority mPriority;
         /// <summary>
          /// Initialize an instance of CIIsmFeature.
        /// Typically you should wrap each .NET object just once.  Don't create a lot of wraps
        /// if you can help it.
          /// </summary>
        public CIIsmFeature(Bentley.Structural.Ism.Api_5_0.IIsmFeature IIsmFeature)
        {
            mIIsmFeature = IIsmFeature;
            // Built from the constructor argument, the same reference just stored, so the adapter
            // and this wrapper see the same inner object for the wrapper's whole life.
            mPriority = new CIIsmFeature_Priority(IIsmFeature);
        }
        /// <summary>
        /// The inner Member is read twice, once for the null test and once to wrap it. Each
        /// non-null read creates a new CIIsmSpanningMember, so two reads of Member are not
        /// reference-equal.
        /// </summary>
        IIsmSpanningMember IIsmFeature.Member
        {get{return mIIsmFeature.Member == null ? null : new CIIsmSpanningMember(mIIsmFeature.Member);}}
        public INullableInt Priority{get{return mPriority;}}
        public  string  Id{get{return mIIsmFeature.Id;}}
        public  string  ShortId{get{return mIIsmFeature.ShortId;}}
        public bool IsValid{get{return mIIsmFeature.IsValid;}}
        IIsmModel IIsmObject.Model
        {get{return mIIsmFeature.Model == null ? null : new CIIsmModel(mIIsmFeature.Model);}}
        IsmObjectType IIsmObject.IsmType{get{return mIIsmFeature.IsmType;}}
        public string Name
        {
            get{return mIIsmFeature.Name;}
            set
            {
                // Writes straight to the inner object; the wrapper keeps no copy, so the getter
                // returns whatever the inner object now reports.
                mIIsmFeature.Name = value;
            }
        }
        public bool IsSubObject{get{return mIIsmFeature.IsSubObject;}}
        IIsmObject IIsmObject.ShadowObject
        {get{return mIIsmFeature.ShadowObject == null ? null : new CIIsmObject(mIIsmFeature.ShadowObject);}}
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {get{return mIIsmFeature.AssignedToSubStructures == null? null : new CIList_IIsmSubStructure_(mIIsmFeature.AssignedToSubStructures);}}
        /// <summary>
        /// Get the original .NET object out of the wraps we created on top of it.
        /// Extreme care should be exercised if you are going to go outside of our COM API and do
        /// something directly to the original .NET object.  For example, directly changing a property
        /// of a .NET object won't inform any of our COM event handlers of the property change.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmFeature GetInterface()
        {
            return mIIsmFeature;
        }
        void IIsmObject.RemoveFromModel()
        {
            mIIsmFeature.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmFeature.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmFeature.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmFeature.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmFeature.SupportsCommand(command);
        }
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // Object_Array is unwrapped before the call, so a null parameters argument throws
            // NullReferenceException here rather than reaching the inner Command; the inner result
            // is returned as a plain object without wrapping.
            return mIIsmFeature.Command(command, parameters.GetInterface());
        }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped through IIsmObject.GetInterface, so any wrapper
            // implementing IIsmObject can be compared, not only another CIIsmFeature.
            return mIIsmFeature.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmFeature.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// The skip list is unwrapped and cast to IEnumerable&lt;string&gt;, which throws
        /// InvalidCastException if the unwrapped object is not one; the returned list is wrapped
        /// without a null test.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {return new CIList_IIsmStandardsError_(mIIsmFeature.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));}
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmFeature.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmFeature.RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmFeature.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmFeature.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmFeature.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmFeature.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmFeature.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmFeature.ClearProperty(propertyName);
        }
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmFeature.GetPropertyInfo(propertyName);
            // A missing property info comes back as null rather than as a wrapper around null.
            return result == null ? null : new CIIsmPropertyInfo(result);
        }
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {return new CIList_string_(mIIsmFeature.SupportedProperties());}
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {return new CIList_string_(mIIsmFeature.DefinedProperties());}
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmFeature.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmFeature.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmFeature.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmFeature.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmFeature.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmFeature.ClearAllCustomProperties();
        }
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {return new CIList_string_(mIIsmFeature.DefinedCustomProperties());}
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped first, so a null argument throws NullReferenceException
            // before the inner call.
            mIIsmFeature.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        // Calling interface work-around functions
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            // Each interface view below returns the same inner reference typed as that interface,
            // so code holding this object as IIsmSubObject, IIsmObject or IIsmPropertyHolder can
            // unwrap it without knowing the concrete class.
            return mIIsmFeature;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmFeature;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmFeature;
        }
        [ComVisible(false)]
        public object GetOriginalObject()
        {
			// Same inner reference as GetInterface, typed as object for ITypeCast callers that do
			// not know the wrapped interface.
			return mIIsmFeature;
		}
    }
}
