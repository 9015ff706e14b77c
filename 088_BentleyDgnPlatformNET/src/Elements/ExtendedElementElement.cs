/*
 * Two static factories wrap a native element handle, one in the graphic ExtendedElementElement and
 * one in the non-graphic ExtendedNonGraphicsElement. Both return the result as the base Element
 * type.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class ExtendedElementElement : DisplayableElement
        {
        internal static unsafe Element GetExtendedElementElement(DgnPlatform.ElementHandle* eh)
            {
            return new ExtendedElementElement(eh);
            }
        }

    public partial class ExtendedNonGraphicsElement : Element
        {
        internal static unsafe Element GetExtendedNonGraphicsElement(DgnPlatform.ElementHandle* eh)
            {
            return new ExtendedNonGraphicsElement(eh);
            }
        }
    }
