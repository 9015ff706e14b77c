using Bentley.ECObjects.Instance;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Defines the behavior of a relationship class that this API will supply.
    /// </summary>
    public interface IECRelationshipClass : IECClass
        {
        #region Properties

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>The source.</value>
        IECRelationshipConstraint Source { get; }

        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <value>The target.</value>
        IECRelationshipConstraint Target { get; }

        /// <summary>
        /// Defines is this relationship is a kind of link or container class
        /// </summary>
        /// <value><c>true</c> if this instance is explicit; otherwise, <c>false</c>.</value>
        bool IsExplicit { get; }

        /// <summary>
        /// Gets the logical strength of a relationship.
        /// </summary>
        StrengthType Strength { get; }

        /// <summary>
        /// Specifies the default direction of Strength relative to the source Class, which may be
        /// “forward” or “backward”. 
        /// </summary>
        /// <remarks>
        /// Forward means the strength of the relationship flows from the source to the target
        /// </remarks>
        RelatedInstanceDirection StrengthDirection { get; }
        #endregion
        }
    }
