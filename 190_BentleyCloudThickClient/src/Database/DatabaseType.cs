namespace Bentley.Cloud.ThickClient.Database
{
    /// <summary>
    /// The database engine that a schema script is written for.
    /// </summary>
    public enum DatabaseType
    {
        SqLite
    }
}
