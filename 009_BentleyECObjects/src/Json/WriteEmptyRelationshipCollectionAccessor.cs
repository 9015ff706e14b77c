namespace Bentley.ECObjects.Json
{
    using Bentley.Collections;

    /// <summary>
    /// Controls whether empty relationship collections are serialized
    /// </summary>
    public class WriteEmptyRelationshipCollectionAccessor : NamedValueAccessor<WriteEmptyRelationshipCollectionAccessor, bool>
        {
        }
    }
