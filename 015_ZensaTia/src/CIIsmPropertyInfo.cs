/*
 * Presents a native ISM property description through the ZensaTia IIsmPropertyInfo interface as a
 * set of read-only properties. Each getter reads the matching member of the wrapped native object
 * at the moment of the call, so nothing is copied or cached. The Type and string values are
 * returned as the native side supplies them. In this code, instances are built by the property
 * holder adapters from non-null GetPropertyInfo results, and they can be unwrapped again with
 * GetInterface or GetOriginalObject.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPropertyInfo : ZensaTia.ITypeCast,IIsmPropertyInfo
    
    {
        /// <summary>
        /// The native description being adapted; it is assigned once in the constructor and read by
        /// every getter.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo mIIsmPropertyInfo;
        /// <summary>
        /// There is no null check here, so a null argument would show up as a
        /// NullReferenceException on the first property read rather than at construction.
        /// </summary>
        public CIIsmPropertyInfo(Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo IIsmPropertyInfo)
        {
            mIIsmPropertyInfo = IIsmPropertyInfo;
        }
        //- string Name... get only
        public String Name
        { 
            
            get
            {
                // Read live from the native object on each access. No getter in this class stores
                // a value, so repeated reads reflect whatever the native description reports at
                // that time.
                return   (String)  mIIsmPropertyInfo.Name     ;
            }
              
        }
        //- bool IsWritable... get only
        public bool IsWritable
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsWritable     ;
            }
              
        }
        //- bool IsCustomProperty... get only
        public bool IsCustomProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsCustomProperty     ;
            }
              
        }
        //- bool IsClearable... get only
        public bool IsClearable
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsClearable     ;
            }
              
        }
        //- bool IsGeometricProperty... get only
        public bool IsGeometricProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsGeometricProperty     ;
            }
              
        }
        //- bool IsGeometricListProperty... get only
        public bool IsGeometricListProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsGeometricListProperty     ;
            }
              
        }
        //- bool IsListProperty... get only
        public bool IsListProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsListProperty     ;
            }
              
        }
        //- bool IsReferenceProperty... get only
        public bool IsReferenceProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsReferenceProperty     ;
            }
              
        }
        //- bool IsReferenceListProperty... get only
        public bool IsReferenceListProperty
        { 
            
            get
            {
                return   (bool)  mIIsmPropertyInfo.IsReferenceListProperty     ;
            }
              
        }
        //- bool IsNullableValueType... get only
        public bool IsNullableValueType
        { 
            
            get
            {
                // Forwarded as is; this flag and NullableValueType are separate reads of the
                // native object, not derived from each other here.
                return   (bool)  mIIsmPropertyInfo.IsNullableValueType     ;
            }
              
        }
        //- Type NullableValueType... get only
        public System.Type NullableValueType
        { 
            
            get
            {
                return   (System.Type)  mIIsmPropertyInfo.NullableValueType     ;
            }
              
        }
        //- Type PropertyValueType... get only
        public System.Type PropertyValueType
        { 
            
            get
            {
                // The Type object comes straight from the native description with no conversion or
                // wrapping.
                return   (System.Type)  mIIsmPropertyInfo.PropertyValueType     ;
            }
              
        }
        //- Type ListItemValueType... get only
        public System.Type ListItemValueType
        { 
            
            get
            {
                return   (System.Type)  mIIsmPropertyInfo.ListItemValueType     ;
            }
              
        }
        //- string UserUnits... get only
        public String UserUnits
        { 
            
            get
            {
                // Returned unchanged, and a null from the native side reaches the caller as null.
                return   (String)  mIIsmPropertyInfo.UserUnits     ;
            }
              
        }
        /// <summary>
        /// Hands back the native description for code that has to call the native API directly.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo GetInterface()
        {
            return mIIsmPropertyInfo;
        }
        /// <summary>
        /// Same reference as GetInterface, typed as Object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Object GetOriginalObject()
        {
            return mIIsmPropertyInfo;
        }
    }
}
