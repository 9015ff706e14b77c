using System.Collections.Generic;
using System.ComponentModel;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>A list of the choices of a standard values list.</summary>
    public class ECStandardValueMemberArray : List<ECStandardValueMember>
        {
        }

    /// <summary>
    /// A type converter whose property takes one of a list of choices; a derived class gives the list for a property
    /// value (the clash detection's status converter, 164).
    /// </summary>
    public class ECSimpleListTypeConverter : TypeConverter
        {
        protected virtual ECStandardValueMemberArray GetStandardValueMemberArray (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            return new ECStandardValueMemberArray ();
            }

        public override bool GetStandardValuesSupported (ITypeDescriptorContext context) { return true; }

        public override bool GetStandardValuesExclusive (ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
            {
            return new StandardValuesCollection (GetStandardValueMemberArray (null == context ? null : context.Instance as IECPropertyValue,
                null == context ? null : context.PropertyDescriptor as ECEnumerablePropertyDescriptor));
            }
        }
    }
