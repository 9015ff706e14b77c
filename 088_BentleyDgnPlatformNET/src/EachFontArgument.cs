/** @addtogroup DGNECObjectsGroup OBSOLETE DgnPlatform .NET API 
<!--  -------------------------------------------------------------  -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachFontArgument
    /// </summary>
    public class EachFontArgument
        {
        /// <summary>
        /// Native argument pointer, borrowed and never freed; members use it without a null check.
        /// </summary>
        private unsafe DgnPlatform.EachFontArg* m_native;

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
        /// GetFontId
        /// </summary>
        public uint StoredValue
            {
            // The font id passes through as a plain uint with no lookup or conversion.
            get { unsafe { return m_native->GetFontId (); } }
            set { unsafe { m_native->SetFontId (value); } }
            }

        internal unsafe DgnPlatform.EachFontArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Keeps the caller's pointer as given, with no copy made.
        /// </summary>
        internal unsafe EachFontArgument (DgnPlatform.EachFontArg* peer)
            {
            m_native = peer;
            }
        }
    }
