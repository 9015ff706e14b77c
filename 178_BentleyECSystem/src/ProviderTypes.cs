namespace Bentley.ECSystem
    {
    #region Enums

    /// <summary>
    /// Enumeration of possible provider types.
    /// </summary>
    [System.FlagsAttribute()]
    public enum ProviderTypes
        {
        /// <summary>
        /// The repository connection
        /// </summary>
        RepositoryConnection     = 0x01,
        /// <summary>
        /// The persistence
        /// </summary>
        Persistence         = 0x02,
        /// <summary>
        /// The view
        /// </summary>
        View                = 0x04,
        /// <summary>
        /// The image
        /// </summary>
        Image               = 0x08,
        /// <summary>
        /// The navigation
        /// </summary>
        Navigation          = 0x10,
        /// <summary>
        /// The content
        /// </summary>
        Content             = 0x20,
        /// <summary>
        /// This is a combination of all providers that deal with presentation-related information.
        /// </summary>
        Presentation        = View + Image + Navigation + Content,
        /// <summary>
        /// This is a combination of all provider types.
        /// </summary>
        All                 = Presentation + Persistence + RepositoryConnection,
        }


    #endregion


    }
