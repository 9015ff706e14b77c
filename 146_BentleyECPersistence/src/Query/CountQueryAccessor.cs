/*
 * Declares a named-value accessor, keyed by its own type, whose value is an ECQuery.
 */
using Bentley.Collections;

namespace Bentley.EC.Persistence.Query
{
    public class CountQueryAccessor : NamedValueAccessor<CountQueryAccessor, ECQuery>
        {
        }
} //closing Bentley.EC.Persistence.Query
