/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// ::EachWeightArgument
    /// </summary>
    public class EachWeightArgument
        {
        /// <summary>
        /// Borrowed native pointer, never freed by this class; members use it with no null check.
        /// </summary>
        private unsafe DgnPlatform.EachWeightArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Reads the flags from the native base-argument part and casts them to the managed
            // enum.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetWeight
        /// </summary>
        public uint StoredValue
            {
            // The weight passes through as an unsigned int in both directions, unconverted.
            get { unsafe { return m_native->GetWeight (); } }
            set { unsafe { m_native->SetWeight (value); } }
            }

        /// <summary>
        /// GetEffectiveWeight
        /// </summary>
        public uint EffectiveValue
            {
            // Read-only; this value is reported separately from the stored weight.
            get { unsafe { return m_native->GetEffectiveWeight (); } }
            }

        internal unsafe DgnPlatform.EachWeightArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Keeps the caller's pointer as given, with no copy made.
        /// </summary>
        internal unsafe EachWeightArgument (DgnPlatform.EachWeightArg* peer)
            {
            m_native = peer;
            }
        }
    }
