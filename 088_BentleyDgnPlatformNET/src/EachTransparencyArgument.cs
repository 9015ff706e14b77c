/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachTransparencyArgument
    /// </summary>
    public class EachTransparencyArgument
        {
        /// <summary>
        /// Native argument pointer, borrowed and never freed; each member dereferences it without a
        /// null check.
        /// </summary>
        private unsafe DgnPlatform.EachTransparencyArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Casts the flags from the native base-argument part to the managed enum.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetTransparency
        /// </summary>
        public double StoredValue
            {
            // The transparency double passes through unchanged, with no clamping or scaling here.
            get { unsafe { return m_native->GetTransparency (); } }
            // Writes directly into the native argument object.
            set { unsafe { m_native->SetTransparency (value); } }
            }

        internal unsafe DgnPlatform.EachTransparencyArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Stores the pointer without copying any data.
        /// </summary>
        internal unsafe EachTransparencyArgument (DgnPlatform.EachTransparencyArg* peer)
            {
            m_native = peer;
            }
        }
    }
