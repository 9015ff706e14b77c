namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Defines the behavior of a relationship cardinality that this API will supply.
    /// </summary>
    /// <remarks>Note: Default Relationship Cardinalilty is 1,N</remarks>
    public interface IECRelationshipCardinality
        {
        #region Properties

        /// <summary>
        /// Gets the lower limit.
        /// </summary>
        /// <value>The lower limit.</value>
        int LowerLimit { get; }

        /// <summary>
        /// Gets the upper limit.
        /// </summary>
        /// <value>The upper limit.</value>
        int UpperLimit { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether [is upper limit unbounded].
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [is upper limit unbounded]; otherwise, <c>false</c>.
        /// </returns>
        bool IsUpperLimitUnbounded ();

        /// <summary>
        /// Converts the relationship cardinality to a string.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        string ToString ();
        #endregion
        }
    }
