namespace Bentley.DgnPlatformNET.Elements
    {
    #region TagSetElement
    /// <summary>
    /// Represents a tagset element in the Dgn store.
    /// </summary>
    public partial class TagSetElement : DgnStoreHdrElement
        {
        #region Internal Methods

        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetTagSetElement(Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given without a type check.
            return new TagSetElement(eh);
            }

        #endregion
        }
    #endregion
    }
