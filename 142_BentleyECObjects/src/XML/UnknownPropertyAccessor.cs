using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
    {
        internal class UnknownPropertyAccessor : NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>
            {
            /// <summary>
            /// Returns the instance itself, or the instance owning a property value; anything else
            /// gives null.
            /// </summary>
            internal static IECInstance GetContainingInstance (IECValueContainer propertyValueContainer)
                {
                // We allow unknown properties to be stored in IECInstances and IECPropertyValues
                IECInstance instance = (propertyValueContainer as IECInstance);
                IECPropertyValue pv = null;
                if (null == instance)
                    {
                    pv = (propertyValueContainer as IECPropertyValue);
                    if (null != pv)
                        instance = pv.Instance;
                    }

                return instance;
                }
            }
        }
