// Stands in for the CAD host's native members that the civil DWG export add-in (125) calls: the lock count that
// keeps an add-in loaded after its Run, and the element handle's and XAttribute handle's release of what they hold.
namespace Bentley.Ustn.Element
    {
    public partial struct XAttributeHandle
        {
        /// <summary>The handle's hold on the XAttribute it points at.</summary>
        public partial struct Node { internal int handle; }
        }

    /// <summary>A position among the XAttributes of an element.</summary>
    public partial struct XAttributeIter { internal int handle; }
    }

namespace Bentley.Ustn
    {
    public unsafe partial class UstnNativeModule
        {
        /// <summary>Raises the add-in's lock count, which keeps it loaded after its Run: the stand-in host unloads add-ins only at exit, so nothing more is kept.</summary>
        public static void mdlSystem_incrementLockCount (mdlDesc* desc) { }

        /// <summary>Frees an element descriptor chain: the stand-in's descriptors belong to its design file, so only the pointer is cleared.</summary>
        public static void mdlElmdscr_freeAll (msElementDescr** descr) { *descr = null; }

        /// <summary>Releases the element handle's hold on its model ref: the stand-in's model refs belong to its session, so there is nothing to release.</summary>
        public static void ReleaseModelRef (Bentley.Ustn.Element.ElemHandle* handle) { }

        /// <summary>Releases an XAttribute handle's hold on its XAttribute.</summary>
        public static void ReleaseXAttributeNode (Bentley.Ustn.Element.XAttributeHandle.Node* node) { node->handle = 0; }
        }
    }
