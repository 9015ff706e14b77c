using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.EC.Persistence;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.EC.Persistence.Query;
using Bentley.EC.AbstractUI;

// ParentKey
namespace Bentley.ECSchema.ECPlugin
    {
    /// <summary>
    /// Accessor for the parent key stored in extended data.
    /// </summary>
    [KeyName ("ECSchemaBrowser.ExtendedData.ParentKey")]
    internal class ParentKey : NamedValueAccessor<ParentKey, ECTypedKey>
        {
        }
    }
