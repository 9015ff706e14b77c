/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachDisplayPriorityArgument
    /// </summary>
    public class EachDisplayPriorityArgument
        {
        /// <summary>
        /// Borrowed pointer to the native callback argument. The class has no dispose or finalizer,
        /// so it never frees this pointer, and every member dereferences it without a null check.
        /// </summary>
        private unsafe DgnPlatform.EachDisplayPriorityArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Reads the flags from the shared base-argument part of the native object and casts
            // the native value to the managed enum.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetDisplayPriority
        /// </summary>
        public int StoredValue
            {
            get { unsafe { return (int)m_native->GetDisplayPriority (); } }
            // Writes straight into the native argument object; nothing is cached on the managed
            // side.
            set { unsafe { m_native->SetDisplayPriority ((int)value); } }
            }

        /// <summary>
        /// GetEffectiveDisplayPriority
        /// </summary>
        public int EffectiveValue
            {
            // Read-only; the native object reports this separately from the stored value.
            get { unsafe { return (int)m_native->GetEffectiveDisplayPriority (); } }
            }

        internal unsafe DgnPlatform.EachDisplayPriorityArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachDisplayPriorityArgument (DgnPlatform.EachDisplayPriorityArg* peer)
            {
            m_native = peer;
            }
        }
    }
