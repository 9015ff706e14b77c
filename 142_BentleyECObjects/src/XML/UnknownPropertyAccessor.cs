using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
    {
        internal partial class UnknownPropertyAccessor : NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>
            {
            }
        }
