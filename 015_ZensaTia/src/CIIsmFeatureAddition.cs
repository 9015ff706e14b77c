/*
 * Adapts one inner feature-addition object to IIsmFeatureAddition and the feature, object and
 * property-holder interfaces it extends, passing calls through to that object. Besides the
 * inherited members it exposes Use, Material, Geometry and CopyShadowId. Material and Geometry are
 * read-write: a set unwraps the assigned wrapper, and each non-null get builds a new wrapper. Two
 * adapters, one for Use and one for Priority, are created once in the constructor and returned
 * unchanged on every read. Arguments are unwrapped with GetInterface before each inner call, and
 * most wrapped results map a null inner value to null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// COM wrapper for .NET object: Bentley_Structural_Ism_Api_5_0.IIsmFeatureAddition.
	/// </summary>
    [ComVisible(false)]
    public class CIIsmFeatureAddition : ITypeCast, IIsmFeatureAddition
    {
        /// <summary>
        /// Inner object read by every forwarding member; it is assigned once in the constructor,
        /// not reassigned, and not checked for null.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition mIIsmFeatureAddition;
        /// <summary>
        /// Use adapter built from the same inner object; Use returns this one instance on each
        /// read.
        /// </summary>
        private CIIsmFeatureAddition_Use mUse;
        /// <summary>
        /// Priority adapter; like mUse, it is returned directly rather than rebuilt per read.
        /// </summary>
        private CIIsmFeatureAddition_Priority mPriority;
         /// <summary>
          /// Initialize an instance of CIIsmFeatureAddition.
        /// Typically you should wrap each .NET object just once.  Don't create a lot of wraps
        /// if you can help it.
          /// </summary>
        public CIIsmFeatureAddition(Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition IIsmFeatureAddition)
        {
            mIIsmFeatureAddition = IIsmFeatureAddition;
            mUse = new CIIsmFeatureAddition_Use(IIsmFeatureAddition);
            // Both adapters take the constructor argument, the same reference stored in
            // mIIsmFeatureAddition, so they follow the same inner object as this wrapper.
            mPriority = new CIIsmFeatureAddition_Priority(IIsmFeatureAddition);
        }
        public INullableIsmFeatureAdditionUse Use{get{return mUse;}}
        /// <summary>
        /// The getter reads the inner Material twice, once for the null test and once for wrapping,
        /// and each non-null read yields a new CIIsmFeatureMaterial.
        /// </summary>
        IIsmFeatureMaterial IIsmFeatureAddition.Material
        {get{return mIIsmFeatureAddition.Material == null ? null : new CIIsmFeatureMaterial(mIIsmFeatureAddition.Material);}
            set
            {
                // The assigned wrapper is unwrapped before storing, so the inner object receives
                // only the unwrapped interface, and assigning null throws NullReferenceException
                // here.
                mIIsmFeatureAddition.Material = value.GetInterface();
            }}
        IIsmVolume3D IIsmFeatureAddition.Geometry
        {get{return mIIsmFeatureAddition.Geometry == null ? null : new CIIsmVolume3D(mIIsmFeatureAddition.Geometry);}
            set
            {
                // Same unwrap-on-set rule as Material: value must be non-null. If the inner
                // Geometry is non-null, a later get returns a new CIIsmVolume3D, not the wrapper
                // that was assigned.
                mIIsmFeatureAddition.Geometry = value.GetInterface();
            }}
        /// <summary>
        /// Member is declared by IIsmFeature, so it is implemented explicitly and is reachable only
        /// through an IIsmFeature or IIsmFeatureAddition reference; each non-null read builds a new
        /// CIIsmSpanningMember.
        /// </summary>
        IIsmSpanningMember IIsmFeature.Member
        {get{return mIIsmFeatureAddition.Member == null ? null : new CIIsmSpanningMember(mIIsmFeatureAddition.Member);}}
        /// <summary>
        /// Returns the adapter created in the constructor, so reading Priority twice gives the same
        /// object.
        /// </summary>
        public INullableInt Priority{get{return mPriority;}}
        public  string  Id{get{return mIIsmFeatureAddition.Id;}}
        public  string  ShortId{get{return mIIsmFeatureAddition.ShortId;}}
        public bool IsValid{get{return mIIsmFeatureAddition.IsValid;}}
        IIsmModel IIsmObject.Model
        {get{return mIIsmFeatureAddition.Model == null ? null : new CIIsmModel(mIIsmFeatureAddition.Model);}}
        IsmObjectType IIsmObject.IsmType{get{return mIIsmFeatureAddition.IsmType;}}
        public string Name
        {
            get{return mIIsmFeatureAddition.Name;}
            set
            {
                mIIsmFeatureAddition.Name = value;
            }
        }
        public bool IsSubObject{get{return mIIsmFeatureAddition.IsSubObject;}}
        IIsmObject IIsmObject.ShadowObject
        {get{return mIIsmFeatureAddition.ShadowObject == null ? null : new CIIsmObject(mIIsmFeatureAddition.ShadowObject);}}
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {get{return mIIsmFeatureAddition.AssignedToSubStructures == null? null : new CIList_IIsmSubStructure_(mIIsmFeatureAddition.AssignedToSubStructures);}}
        /// <summary>
        /// Get the original .NET object out of the wraps we created on top of it.
        /// Extreme care should be exercised if you are going to go outside of our COM API and do
        /// something directly to the original .NET object.  For example, directly changing a property
        /// of a .NET object won't inform any of our COM event handlers of the property change.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition GetInterface()
        {
            return mIIsmFeatureAddition;
        }
        bool IIsmFeatureAddition.CopyShadowId(double proportionalTolerance, double absoluteTolerance)
        {
            // Both tolerances are passed through unchanged; the wrapper does no range checks and
            // returns the inner result as it is.
            return mIIsmFeatureAddition.CopyShadowId(proportionalTolerance, absoluteTolerance);
        }
        void IIsmObject.RemoveFromModel()
        {
            mIIsmFeatureAddition.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmFeatureAddition.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmFeatureAddition.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmFeatureAddition.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmFeatureAddition.SupportsCommand(command);
        }
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // Parameters are unwrapped first, so a null array throws NullReferenceException before
            // the inner Command runs.
            return mIIsmFeatureAddition.Command(command, parameters.GetInterface());
        }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The comparison unwraps the other side through IIsmObject.GetInterface, so it accepts
            // any wrapper that implements IIsmObject.
            return mIIsmFeatureAddition.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmFeatureAddition.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// The unwrapped skip list must be an IEnumerable&lt;string&gt;, or the cast throws
        /// InvalidCastException; the returned list is wrapped with no null test.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {return new CIList_IIsmStandardsError_(mIIsmFeatureAddition.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));}
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmFeatureAddition.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmFeatureAddition.RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmFeatureAddition.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmFeatureAddition.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmFeatureAddition.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmFeatureAddition.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmFeatureAddition.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmFeatureAddition.ClearProperty(propertyName);
        }
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmFeatureAddition.GetPropertyInfo(propertyName);
            // A null inner result stays null instead of being wrapped.
            return result == null ? null : new CIIsmPropertyInfo(result);
        }
        /// <summary>
        /// Property name lists are wrapped directly, without the null test used for single-object
        /// results.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {return new CIList_string_(mIIsmFeatureAddition.SupportedProperties());}
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {return new CIList_string_(mIIsmFeatureAddition.DefinedProperties());}
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmFeatureAddition.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmFeatureAddition.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmFeatureAddition.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmFeatureAddition.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmFeatureAddition.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmFeatureAddition.ClearAllCustomProperties();
        }
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {return new CIList_string_(mIIsmFeatureAddition.DefinedCustomProperties());}
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped before the call, so it must be non-null.
            mIIsmFeatureAddition.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        // Calling interface work-around functions
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFeature IIsmFeature.GetInterface()
        {
            // These explicit GetInterface versions return the same inner reference typed as each
            // inherited interface, so a caller holding this wrapper as IIsmFeature, IIsmSubObject,
            // IIsmObject or IIsmPropertyHolder can unwrap it to the matching inner type.
            return mIIsmFeatureAddition;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return mIIsmFeatureAddition;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmFeatureAddition;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmFeatureAddition;
        }
        [ComVisible(false)]
        public object GetOriginalObject()
        {
			// Returns the same inner reference as GetInterface, typed as object for callers going
			// through ITypeCast.
			return mIIsmFeatureAddition;
		}
    }
}
