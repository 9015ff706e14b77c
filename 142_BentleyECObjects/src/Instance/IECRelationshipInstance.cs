using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Defines the behavior of relationship instances that this API will supply.
    /// </summary>
    public interface IECRelationshipInstance : IECInstance
        {
        #region Properties

        /// <summary>
        /// Gets or sets the source of the relationship 
        /// </summary>
        /// <value>The source.</value>
        IECInstance Source { get; set; }

        /// <summary>
        /// Gets or sets the target of the relationship.
        /// </summary>
        /// <value>The target.</value>
        IECInstance Target { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when Source or Target property changes
        /// </summary>
        event ECRelationshipInstanceEventHandler RelationshipChanged;
        #endregion
        }
    }
