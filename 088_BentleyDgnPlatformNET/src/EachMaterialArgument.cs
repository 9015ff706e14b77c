/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachMaterialArgument
    /// </summary>
    public class EachMaterialArgument
        {
        /// <summary>
        /// Borrowed native argument pointer; this class never frees it and never checks it for
        /// null.
        /// </summary>
        private unsafe DgnPlatform.EachMaterialArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Reads the flags through the native base-argument part and casts them to the managed
            // enum.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetMaterialId
        /// </summary>
        public ElementId StoredValue
            {
            // The native side supplies an atomic material id, which is first turned into an
            // element id before it is wrapped. There is no setter, so this argument is read-only.
            get { unsafe { return new ElementId (Materials.Material.GetElementIdFromAtomicId (m_native->GetMaterialId ())); } }
            }

        internal unsafe DgnPlatform.EachMaterialArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Keeps the caller's pointer as given.
        /// </summary>
        internal unsafe EachMaterialArgument (DgnPlatform.EachMaterialArg* peer)
            {
            m_native = peer;
            }
        }
    }
