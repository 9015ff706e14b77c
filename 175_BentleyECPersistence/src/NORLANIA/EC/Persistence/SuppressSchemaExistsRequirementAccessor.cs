using System;
using Bentley.Collections;

namespace NORLANIA.EC.Persistence
    {
    /// <summary>
    /// Implements a static strongly-typed constant through which to suppress required schemas at ECDb.Create() time. 
    /// </summary>
    public class SuppressSchemaExistsRequirementAccessor : NamedValueAccessor<SuppressSchemaExistsRequirementAccessor, Boolean>
        {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public SuppressSchemaExistsRequirementAccessor()
            {
            }
        }
    }
