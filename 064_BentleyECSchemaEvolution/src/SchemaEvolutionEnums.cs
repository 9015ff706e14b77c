/*
 * Defines two public enumerations for the schema evolution namespace, each offering exactly three
 * option values.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.SchemaEvolution
    {
    public enum InheritanceTraversalOption
        { NoTraversal, BaseAndDerived, DerivedOnly }

    public enum TrackingAttributeSaveLocation
        {
        SupplementalSchema,

        PrimarySchema,

        DoNotSave
        }
    }
