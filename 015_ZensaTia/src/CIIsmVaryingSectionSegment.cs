/*
 * Wraps one API 5.0 varying-section segment so callers of this layer see only ZensaTia interfaces.
 * The constructor stores the API segment and also builds a single transition wrapper over it,
 * which Transition returns every time. Other getters wrap API results in new objects on each call:
 * CIIsmVaryingSection for the owning section, CIIsmConstantSection for the end sections, and list
 * and info wrappers elsewhere. Setters and methods that take ZensaTia objects unwrap them with
 * GetInterface before forwarding. Base-interface members cast the stored segment to IIsmObject or
 * IIsmPropertyHolder to reach the API member.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using IIsmVaryingSection_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection;
using IIsmVaryingSectionSegment_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Segment included in varying section.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmVaryingSectionSegment : ITypeCast, ZensaTia.IIsmVaryingSectionSegment
    {
        /// <summary>
        /// The API segment every member forwards to. It is set once in the constructor and returned
        /// unchanged by each GetInterface overload and by GetOriginalObject.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment mIIsmVaryingSectionSegment;

        /// <summary>
        /// Built once in the constructor from the same API segment. It is the only wrapper this
        /// class keeps rather than rebuilding on each access.
        /// </summary>
        private CIIsmVaryingSectionSegment_Transition mTransition;

        /// <summary>
        /// The field is stored first and the transition wrapper is then built from the same
        /// argument. A null argument is not checked here and is passed on to the transition
        /// wrapper's constructor as well.
        /// </summary>
        public CIIsmVaryingSectionSegment(Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment IIsmVaryingSectionSegment)
        {
            this.mIIsmVaryingSectionSegment = IIsmVaryingSectionSegment;
            mTransition = new CIIsmVaryingSectionSegment_Transition(IIsmVaryingSectionSegment);
        }

        #region IIsmVaryingSectionSegment Members



        /// <summary>
        /// The position comes straight from the API. No range check or renumbering happens here.
        /// </summary>
        public int Index
        {
            get
            {
                

                return mIIsmVaryingSectionSegment.Index;
            }
        }

        /// <summary>
        /// Unlike the other getters, this has no null test and makes no new object. Every call
        /// returns the same instance that was created at construction.
        /// </summary>
        public INullableIsmTransition Transition
        {
            get 
            {
                
                
                
                
                
                return mTransition;
            }
        }

        /// <summary>
        /// The API result is tested for null, cast to the API varying-section type and wrapped in a
        /// new CIIsmVaryingSection. Going from segment to section and back through AddSegment or
        /// Segments therefore yields fresh wrappers, not this instance.
        /// </summary>
        IIsmVaryingSection ZensaTia.IIsmVaryingSectionSegment.VaryingSection
        {
            get 
            {
                
                
                
                
                
                
                
                
                if(mIIsmVaryingSectionSegment.VaryingSection == null)
                {return null;}
                return new CIIsmVaryingSection((Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection)mIIsmVaryingSectionSegment.VaryingSection);
            }
        }

        /// <summary>
        /// A non-null start section is wrapped in a new CIIsmConstantSection on each read. Null is
        /// returned as null.
        /// </summary>
        IIsmConstantSection ZensaTia.IIsmVaryingSectionSegment.StartSection
        {
            get
            {
                
                
                
                
                
                
                
                
                if(mIIsmVaryingSectionSegment.StartSection == null)
                {return null;}
                return new CIIsmConstantSection(mIIsmVaryingSectionSegment.StartSection);
            }
            // The value is unwrapped with GetInterface before it is assigned, so assigning null
            // throws NullReferenceException and the API property is left unchanged.
            set
            {
                
                
                
                mIIsmVaryingSectionSegment.StartSection = value.GetInterface();
            }
        }

        /// <summary>
        /// The same read pattern as StartSection, applied to the end of the segment.
        /// </summary>
        IIsmConstantSection ZensaTia.IIsmVaryingSectionSegment.EndSection
        {
            get
            {
                
                
                
                
                if(mIIsmVaryingSectionSegment.EndSection == null)
                {return null;}
                return new CIIsmConstantSection(mIIsmVaryingSectionSegment.EndSection);
            }
            // As with StartSection, the value is unwrapped before assignment, and a null value
            // throws NullReferenceException before the API is touched.
            set
            {
                
                
                
                mIIsmVaryingSectionSegment.EndSection = value.GetInterface();
            }
        }

        #endregion

        #region IIsmObject Members


        /// <summary>
        /// Passed straight through from the API segment.
        /// </summary>
        public string Id
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Id;
            }
        }

        public string ShortId
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).ShortId;
            }
        }

        /// <summary>
        /// The result is tested for null and then cast to the API IIsmModel before wrapping. Each
        /// call makes a new CIIsmModel.
        /// </summary>
        IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                
                
                
                
                
                
                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Model == null)
                {return null;}
                return new CIIsmModel((Bentley.Structural.Ism.Api_5_0.IIsmModel)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Model);
            }
        }

        IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).IsmType;
            }
        }

        /// <summary>
        /// The string cast is a no-op. The value, including null, reaches the API unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Name;
            }
            set
            {
                

                ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Name = (string)value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).IsSubObject;
            }
        }

        public bool IsValid
        {
            get
            {
                

                return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).IsValid;
            }
        }

        /// <summary>
        /// The shadow is always wrapped as a generic CIIsmObject, never as a segment wrapper,
        /// whatever its API type.
        /// </summary>
        IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                
                
                
                
                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).ShadowObject == null)
                {return null;}
                return new CIIsmObject((Bentley.Structural.Ism.Api_5_0.IIsmObject)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).ShadowObject);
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
                

                if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The wrapper keeps its field and its transition wrapper after removal, so later calls
        /// still forward to the removed API segment.
        /// </summary>
        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).RemoveFromModel();
        }

        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).ErrorReportingTag(longTag);
        }

        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            
            
            
            
            
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).CopyShadowProperty(propertyName);
        }

        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            
            
            
            
            
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).CopyAllShadowProperties();
        }

        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).SupportsCommand(command);
        }

        /// <summary>
        /// parameters is unwrapped with GetInterface, so a null argument throws
        /// NullReferenceException. The API's result object is returned without wrapping.
        /// </summary>
        object ZensaTia.IIsmObject.Command(string command, Object_Array parameters)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// Both sides are compared as API objects, because otherObject is unwrapped through its
        /// IIsmObject.GetInterface. A null otherObject throws NullReferenceException.
        /// </summary>
        bool ZensaTia.IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).EquivalentTo(otherObject.GetInterface());
        }

        string ZensaTia.IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;. The API's error list is
        /// wrapped without a null test.
        /// </summary>
        IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            
            
            

            System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface());
            return (new CIList_IIsmStandardsError_(returnValue));
        }

        /// <summary>
        /// The sub-structure wrapper is unwrapped and cast to the API type before forwarding. A
        /// null argument throws NullReferenceException here.
        /// </summary>
        void ZensaTia.IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).AssignToSubStructure((Bentley.Structural.Ism.Api_5_0.IIsmSubStructure)subStructure.GetInterface());
        }

        void ZensaTia.IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmVaryingSectionSegment).RemoveFromSubStructure((Bentley.Structural.Ism.Api_5_0.IIsmSubStructure)subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members


        /// <summary>
        /// The property value is returned as the API gives it. Any API object inside reaches the
        /// caller unwrapped.
        /// </summary>
        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).GetProperty(propertyName);
        }

        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).GetPropertyOrDefault(propertyName, (object)defaultValue);
        }

        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).SetProperty(propertyName, (object)value);
        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).IsPropertySupported(propertyName);
        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).IsPropertyDefined(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).ClearProperty(propertyName);
        }

        /// <summary>
        /// A non-null info object is wrapped in a new CIIsmPropertyInfo. Null stays null.
        /// </summary>
        IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            

            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).GetPropertyInfo(propertyName);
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
        /// The API's name list is wrapped in WellaNor.CIList_string_ with no null test.
        /// </summary>
        IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).SupportedProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).DefinedProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            
            
            
            
            
            
            
            
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).GetUserValueString(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            
            
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).SetUserValueString(propertyName, userValue);
        }

        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            

            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).GetCustomProperty(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).SetCustomProperty(propertyName, value);
        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).ClearCustomProperty(propertyName);
        }

        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            
            
            
            
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).ClearAllCustomProperties();
        }

        IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            
            
            
            
            

            System.Collections.Generic.IList<string> returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).DefinedCustomProperties();
            return (new WellaNor.CIList_string_(returnValue));
        }

        /// <summary>
        /// The keep-list is unwrapped before forwarding, so a null propertiesToKeep throws
        /// NullReferenceException.
        /// </summary>
        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            
            

            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmVaryingSectionSegment).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion

        /// <summary>
        /// The public overload, typed as the API segment interface. The explicit overloads below
        /// return this same reference under the API base-interface types.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment GetInterface()
        {
            return this.mIIsmVaryingSectionSegment;
        }

        /// <summary>
        /// A segment exposes the IIsmSubObject view, where the section wrapper exposes an
        /// IIsmSection view. The reference returned is still the stored API segment.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
        {
            return this.mIIsmVaryingSectionSegment;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return this.mIIsmVaryingSectionSegment;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmVaryingSectionSegment;
        }

        // ITypeCast Members

        [ComVisible(false)]
        public object GetOriginalObject()
        {
            // The ITypeCast view, giving the same API segment typed as object.
            return this.mIIsmVaryingSectionSegment;
        }
    }
}
