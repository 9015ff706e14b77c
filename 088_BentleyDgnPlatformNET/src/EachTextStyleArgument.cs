/*__BENTLEY_ADD_TO_GROUP__ DGNECObjectsGroup*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <see cref="EachTextStyleArgument" />
    /// </summary>
    /// <remarks>
    /// Represents an argument passed to a call back method during processing of query element text style properties.
    /// </remarks>
    public class EachTextStyleArgument
        {
        /// <summary>
        /// This wraps the engine's argument without copying it, so reads and writes reach the
        /// native data directly.
        /// </summary>
        private unsafe DgnPlatform.EachTextStyleArg* m_native;

        /// <summary>
        /// Gets the PropertyCallbackFlags specifying details about how the callback should be handled.
        /// </summary>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// Gets or sets how to remap fonts, colors, levels, etc.
        /// </summary>
        public StyleParamsRemapping RemappingAction
            {
            get { unsafe { return (StyleParamsRemapping)m_native->GetRemappingAction (); } }
            // The managed remapping value is cast straight to the native enum, so both enums must
            // keep the same numeric values.
            set { unsafe { m_native->SetRemappingAction ((DgnPlatform.StyleParamsRemapping)value); } }
            }

        /// <summary>
        /// Gets or sets the stored value for the text style id property.
        /// </summary>
        public uint StoredValue
            {
            get { unsafe { return m_native->GetTextStyleId (); } }
            set { unsafe { m_native->SetTextStyleId (value); } }
            }

        internal unsafe DgnPlatform.EachTextStyleArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachTextStyleArgument (DgnPlatform.EachTextStyleArg* peer)
            {
            m_native = peer;
            }
        }
    }
