using Bentley.Collections;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Named boolean value that can be applied to query data
    /// </summary>
    public class ReturnNoCountQueryResultAccessor : NamedValueAccessor<ReturnNoCountQueryResultAccessor, bool>
    {
        /// <summary> Constructs a new ReturnNoCountQueryResultAccessor </summary>
        public ReturnNoCountQueryResultAccessor ()
        {
        }
    }
}
