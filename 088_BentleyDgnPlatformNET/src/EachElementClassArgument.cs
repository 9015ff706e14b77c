/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachElementClassArgument
    /// </summary>
    public class EachElementClassArgument
        {
        /// <summary>
        /// Borrowed native argument pointer, never freed here; each member dereferences it without
        /// a null check, so it must stay valid while the wrapper is used.
        /// </summary>
        private unsafe DgnPlatform.EachElementClassArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Flags come from the base-argument part shared by all the per-property argument
            // types.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetElementClass
        /// </summary>
        public DgnElementClass StoredValue
            {
            // Enum cast in both directions keeps the underlying number, so managed and native
            // element class values must match one to one.
            get { unsafe { return (DgnElementClass)m_native->GetElementClass (); } }
            // Writes into the native argument, not into a managed copy.
            set { unsafe { m_native->SetElementClass ((DgnPlatform.DgnElementClass)value); } }
            }

        /// <summary>
        /// GetEffectiveElementClass
        /// </summary>
        public DgnElementClass EffectiveValue
            {
            // Has no setter; only the stored value can be changed.
            get { unsafe { return (DgnElementClass)m_native->GetEffectiveElementClass (); } }
            }

        internal unsafe DgnPlatform.EachElementClassArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Stores the pointer as given and copies nothing.
        /// </summary>
        internal unsafe EachElementClassArgument (DgnPlatform.EachElementClassArg* peer)
            {
            m_native = peer;
            }
        }
    }
