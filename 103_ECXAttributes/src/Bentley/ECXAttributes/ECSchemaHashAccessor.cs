using Bentley.Collections;
using Bentley.Ustn;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.ECXAttributes
{
    /// <summary>
    /// A hash accessor class for <see cref="ECSchemaHashAccessor"/>.
    /// </summary>
    public class ECSchemaHashAccessor : NamedValueAccessor<ECSchemaHashAccessor, string>
    {
        /// <summary>
        /// Parameterless constructor. The base NamedValueAccessor is closed over this type itself,
        /// with string as its value type.
        /// </summary>
        public ECSchemaHashAccessor()
        {
        }
    }
}
