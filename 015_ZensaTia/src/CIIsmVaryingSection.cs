/*
 * Wraps one API 5.0 varying section object in a class that implements the ZensaTia interfaces, so
 * callers of this layer never handle the API type directly. Each member forwards to the stored API
 * object. Results that are API objects or lists are wrapped in new C-prefixed wrappers.
 * ZensaTia-typed arguments are turned back into API objects through their GetInterface methods.
 * The base-interface members cast the stored reference to IIsmSection, IIsmObject or
 * IIsmPropertyHolder to reach the matching API member. No state is kept beyond the single wrapped
 * reference.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using IIsmVaryingSection_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection;
using IIsmVaryingSectionSegment_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Varying section class.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmVaryingSection : ITypeCast, ZensaTia.IIsmVaryingSection
    {
        /// <summary>
        /// The one API object every member forwards to. It is set only in the constructor and is
        /// handed back unchanged by each GetInterface overload and by GetOriginalObject.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection mIIsmVaryingSection;

        /// <summary>
        /// Stores the reference with no null test. A null argument is accepted here, but any later
        /// member call then throws NullReferenceException when it dereferences the field.
        /// </summary>
        public CIIsmVaryingSection(Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection IIsmVaryingSection)
        {
            this.mIIsmVaryingSection = IIsmVaryingSection;
        }

        #region IIsmVaryingSection Members



        /// <summary>
        /// This is an explicit implementation, so it is reachable only through a
        /// ZensaTia.IIsmVaryingSection reference, not through the class type. The API property is
        /// read twice, once for the test and once to wrap it. A null list stays null. Each call
        /// builds a new list wrapper, so two reads give different wrapper objects over the same API
        /// list.
        /// </summary>
        IList_IIsmVaryingSectionSegment_ ZensaTia.IIsmVaryingSection.Segments
        {
            get 
            {
                

                if(mIIsmVaryingSection.Segments != null)
                {
                    return new CIList_IIsmVaryingSectionSegment_(mIIsmVaryingSection.Segments);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as Segments, but over the API's SegmentsInOrder list. Any ordering comes
        /// from the API, because this getter does not sort anything itself.
        /// </summary>
        IList_IIsmVaryingSectionSegment_ ZensaTia.IIsmVaryingSection.SegmentsInOrder
        {
            get 
            {
                

                if(mIIsmVaryingSection.SegmentsInOrder != null)
                {
                    return new CIList_IIsmVaryingSectionSegment_(mIIsmVaryingSection.SegmentsInOrder);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The segment is created by the API. The result is wrapped in CIIsmVaryingSectionSegment,
        /// whose constructor also builds its transition wrapper from the same API segment. A null
        /// result is passed back as null rather than wrapped.
        /// </summary>
        IIsmVaryingSectionSegment ZensaTia.IIsmVaryingSection.AddSegment()
        {
            
            
            

            Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment returnValue = mIIsmVaryingSection.AddSegment();
            if(returnValue != null)
            {
                return (new CIIsmVaryingSectionSegment(returnValue));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The API's bool result is passed through unchanged.
        /// </summary>
        bool ZensaTia.IIsmVaryingSection.CopyShadowId()
        {
            
            
            
            
            
            return mIIsmVaryingSection.CopyShadowId();
        }

        #endregion

        #region IIsmSection Members



        /// <summary>
        /// The cast selects the section-level member of the API object. A non-null list is wrapped
        /// in a new CIList_IIsmCurveMember_ on every call.
        /// </summary>
        IList_IIsmCurveMember_ ZensaTia.IIsmSection.UsedByCurveMembers
        {
            get 
            {
                

                if(((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmVaryingSection).UsedByCurveMembers != null)
                {
                    return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmVaryingSection).UsedByCurveMembers);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike most members here, this one is public, so it can be read on the class type as
        /// well as through the interface.
        /// </summary>
        public bool IncludesMaterial
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmVaryingSection).IncludesMaterial;
            }
        }

        #endregion

        #region IIsmObject Members


        /// <summary>
        /// Passed straight through from the API object, including a null value.
        /// </summary>
        public string Id
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Id;
            }
        }

        public string ShortId
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).ShortId;
            }
        }

        /// <summary>
        /// The result is tested for null and then cast to the API IIsmModel before it is wrapped.
        /// Each call makes a new CIIsmModel.
        /// </summary>
        IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                
                
                
                
                
                
                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Model == null)
                {return null;}
                return new CIIsmModel((Bentley.Structural.Ism.Api_5_0.IIsmModel)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Model);
            }
        }

        IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).IsmType;
            }
        }

        /// <summary>
        /// The string cast on value changes nothing. The value, null included, goes to the API as
        /// given.
        /// </summary>
        public string Name
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Name;
            }
            set
            {
                

                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Name = (string)value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).IsSubObject;
            }
        }

        public bool IsValid
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).IsValid;
            }
        }

        /// <summary>
        /// The shadow is always wrapped as a generic CIIsmObject, whatever its concrete API type. A
        /// caller therefore cannot cast the result to the varying-section wrapper.
        /// </summary>
        IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                
                
                
                
                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).ShadowObject == null)
                {return null;}
                return new CIIsmObject((Bentley.Structural.Ism.Api_5_0.IIsmObject)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).ShadowObject);
            }
        }

        /// <summary>
        /// A non-null list is wrapped in a new CIList_IIsmSubStructure_. Null is passed back as
        /// null.
        /// </summary>
        IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get 
            {
                

                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The wrapper keeps its reference after this call, so later members still forward to the
        /// removed API object.
        /// </summary>
        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).RemoveFromModel();
        }

        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).ErrorReportingTag(longTag);
        }

        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            
            
            
            
            
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).CopyShadowProperty(propertyName);
        }

        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            
            
            
            
            
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).CopyAllShadowProperties();
        }

        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).SupportsCommand(command);
        }

        /// <summary>
        /// The parameters are unwrapped with GetInterface, so a null parameters argument throws
        /// NullReferenceException before the API is reached. The returned object is not wrapped.
        /// </summary>
        object ZensaTia.IIsmObject.Command(string command, Object_Array parameters)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// The other wrapper is unwrapped through its IIsmObject.GetInterface, so the API compares
        /// the underlying objects, not the wrappers. A null otherObject throws
        /// NullReferenceException here.
        /// </summary>
        bool ZensaTia.IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).EquivalentTo(otherObject.GetInterface());
        }

        string ZensaTia.IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt; before the call. The
        /// returned list is wrapped as it comes back, with no null test, unlike the list getters
        /// above.
        /// </summary>
        IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            
            
            

            System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface());
            return (new CIList_IIsmStandardsError_(returnValue));
        }

        /// <summary>
        /// The sub-structure wrapper is unwrapped and cast to the API type. A null argument throws
        /// NullReferenceException before the API call.
        /// </summary>
        void ZensaTia.IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).AssignToSubStructure((Bentley.Structural.Ism.Api_5_0.IIsmSubStructure)subStructure.GetInterface());
        }

        void ZensaTia.IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSection).RemoveFromSubStructure((Bentley.Structural.Ism.Api_5_0.IIsmSubStructure)subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members


        /// <summary>
        /// The value is returned raw. If it is an API object, the caller gets the API type rather
        /// than a ZensaTia wrapper.
        /// </summary>
        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).GetProperty(propertyName);
        }

        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).GetPropertyOrDefault(propertyName, (object)defaultValue);
        }

        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).SetProperty(propertyName, (object)value);
        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).IsPropertySupported(propertyName);
        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).IsPropertyDefined(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).ClearProperty(propertyName);
        }

        /// <summary>
        /// A non-null info object is wrapped in a new CIIsmPropertyInfo. Null is returned as null.
        /// </summary>
        IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            

            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).GetPropertyInfo(propertyName);
            if(returnValue != null)
            {
                return (new CIIsmPropertyInfo(returnValue));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The name list is wrapped in WellaNor.CIList_string_ without a null test.
        /// </summary>
        IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).SupportedProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).DefinedProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            
            
            
            
            
            
            
            
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).GetUserValueString(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            
            
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).SetUserValueString(propertyName, userValue);
        }

        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).GetCustomProperty(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).SetCustomProperty(propertyName, value);
        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).ClearCustomProperty(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            
            
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).ClearAllCustomProperties();
        }

        IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).DefinedCustomProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        /// <summary>
        /// The keep-list wrapper is unwrapped before the call, so a null propertiesToKeep throws
        /// NullReferenceException here.
        /// </summary>
        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSection).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion

        /// <summary>
        /// This public overload returns the stored reference typed as the varying-section API
        /// interface. The three explicit overloads below return the same reference, typed as the
        /// API base interface that each ZensaTia base interface expects.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection GetInterface()
        {
            return this.mIIsmVaryingSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection ZensaTia.IIsmSection.GetInterface()
        {
            return this.mIIsmVaryingSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return this.mIIsmVaryingSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmVaryingSection;
        }

        // ITypeCast Members

        [ComVisible(false)]
        public object GetOriginalObject()
        {
            // The ITypeCast view of the same API reference, typed as object.
            return this.mIIsmVaryingSection;
        }
    }
}
