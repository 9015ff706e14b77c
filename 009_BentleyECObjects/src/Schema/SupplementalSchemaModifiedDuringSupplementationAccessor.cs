/*
 * Declares an accessor type that derives from the generic NamedValueAccessor, parameterized on
 * itself and on object, and has only an empty parameterless constructor.
 */
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;



namespace Bentley.ECObjects.Schema
    {
    public class SupplementalSchemaModifiedDuringSupplementationAccessor : Bentley.Collections.NamedValueAccessor<SupplementalSchemaModifiedDuringSupplementationAccessor, object>
        {
        public SupplementalSchemaModifiedDuringSupplementationAccessor()
            {
            }
        }
    }
