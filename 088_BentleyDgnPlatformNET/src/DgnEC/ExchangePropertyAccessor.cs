/*
 * Declares an empty accessor class based on NamedValueAccessor, parameterized by itself and
 * IECProperty.
 */
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    class     ExchangePropertyAccessor : NamedValueAccessor<ExchangePropertyAccessor, IECProperty>
        {
        }
    }
