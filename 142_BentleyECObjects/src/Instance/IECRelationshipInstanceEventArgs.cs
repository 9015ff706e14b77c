namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Interface for the object that is the ECRelationship args
    /// </summary>
    public interface IECRelationshipInstanceEventArgs
        {
        /// <summary>
        /// Instance/RelationshipInstance affected by the ECRelationshipAdded/Removed event
        /// </summary>
        IECRelationshipInstance Instance { get; }
        }
    }
