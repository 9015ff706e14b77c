/*
 * Struct value that ECExpressionECInstance hands back in place of an ECStructValue; both
 * constructors only pass their arguments through, and GetPropertyValue returns FindPropertyValue's
 * result with all three flags set to true.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Internal
    {
    public class ECExpressionECStructValue : ECStructValue
        {
        public ECExpressionECStructValue (IECProperty property, IECValueContainer container, int arrayIndex) :
            base (property, container, arrayIndex)
            {
            }

        public ECExpressionECStructValue (IECProperty property, IECValueContainer container, int arrayIndex, IECClass classDefinition) :
            base (property, container, arrayIndex, classDefinition)
            {
            }

        public override IECPropertyValue GetPropertyValue (string accessor)
            {
            return FindPropertyValue (accessor, true, true, true);
            }
        }
    }
