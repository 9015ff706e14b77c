/*
 * Builds the managed OLE cell header wrapper from a native element handle, typed as Element.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class OleCellHeaderElement : Type2Element
        {
        internal static unsafe Element GetOleCellHeaderElement(DgnPlatform.ElementHandle* eh)
            {
            return new OleCellHeaderElement(eh);
            }
        }
    }
