namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Defines the direction that a denormalization relationship is flowing
    /// </summary>
    public enum DenormQueryDirection
        {
        /// <summary>Source to Target</summary>
        Forward,

        /// <summary>Target to Source</summary>
        Backward,

        /// <summary>Either direction</summary>
        Either
        }
    }
