using System;

#pragma warning disable 0168

/** @addtogroup DgnTextStyleGroup 

<!-- -------------------------------------------------------------------- -->
@beginGroup
*/

/// @cond BENTLEY_SDK_Internal

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Represents the atomic unit of displayable content in a text or annotation block.
    /// </summary>
    public class Paragraph
        {
        private unsafe DgnPlatform.Paragraph* m_native;
        /// <summary>
        /// The container keeps the owner of the native paragraph alive.
        /// </summary>
        private object m_container;

        #region API

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        /// <returns>Native pointer for this managed instance.</returns>
        public unsafe DgnPlatform.Paragraph* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Gets the properties of this paragraph.
        /// </summary>
        /// <returns>The properties of this paragraph.</returns>
        public ParagraphProperties GetProperties ()
            {
            // The properties wrapper gets this paragraph as its container, so the paragraph
            // outlives the wrapper.
            unsafe { return Convert.ParagraphPropertiesToManaged (m_native->GetProperties (), this); }
            }

        #endregion
        #region Internal

        /// <summary>
        /// The native paragraph is borrowed and not freed by this class.
        /// </summary>
        internal unsafe Paragraph (DgnPlatform.Paragraph* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        #endregion
        }
    }

/** @endGroup */
/// @endcond BENTLEY_SDK_Internal
