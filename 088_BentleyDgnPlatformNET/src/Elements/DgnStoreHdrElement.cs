using System.Linq;

namespace Bentley.DgnPlatformNET.Elements
    {
    #region DgnStoreHdrElement
    /// <summary>
    /// Represents an element in the Dgn store.
    /// </summary>
    public partial class DgnStoreHdrElement : Element
        {
        #region Internal Methods

        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetDgnStoreHdrElement(Bentley.DgnPlatform.ElementHandle* eh)
            {
            // Base wrapper for store headers; TagSetElement derives from it.
            return new DgnStoreHdrElement(eh);
            }
        
        #endregion
        }
    #endregion
    }
