namespace Bentley.Structural.PropertyCatalog.ServerData
{
    // The operation codes that the catalogue collections pass to their OnModified callbacks
    // (iOperation). 3 is the code the collections use for "the entire object changed".

    public enum ESCSInstanceCol_Operator
    {
        Object_Created = 1,
        Object_Saved = 3
    }

    public enum SCCollectionEvents
    {
        OnModified = 3
    }

    public enum OnModifiedOperations
    {
        BatchedOperation = 3
    }

    public enum SCSSectionTemplateCollectionChangeOperations
    {
        Reset = 3
    }

    public enum SCSSectionTypeCollectionChangeOperations
    {
        Reset = 3
    }

    public enum SCSTablePropertyCollectionChangeOperations
    {
        Reset = 3
    }

    public enum SCSTablePropertyTypeCollectionChangeOperations
    {
        Add = 1,
        Reset = 3
    }
}
