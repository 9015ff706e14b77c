/*__BENTLEY_ADD_TO_GROUP__ DGNECObjectsGroup*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <see cref="EachMLineStyleArgument" />
    /// </summary>
    /// <remarks>
    /// Represents an argument passed to a call back method during processing of query element mline style properties.
    /// </remarks>
    public class EachMLineStyleArgument
        {
        /// <summary>
        /// The pointer is borrowed from the engine for the length of a single callback.
        /// </summary>
        private unsafe DgnPlatform.EachMLineStyleArg* m_native;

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
            set { unsafe { m_native->SetRemappingAction ((DgnPlatform.StyleParamsRemapping)value); } }
            }

        /// <summary>
        /// Gets or sets the stored value for the multiline style property.
        /// </summary>
        public ElementId StoredValue
            {
            get { unsafe { return new ElementId (m_native->GetMlineStyleId ()); } }
            // The raw id is written into the native argument, replacing the multiline style of the
            // element being processed.
            set { unsafe { m_native->SetMlineStyleId (value.m_elementId); } }
            }

        internal unsafe DgnPlatform.EachMLineStyleArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachMLineStyleArgument (DgnPlatform.EachMLineStyleArg* peer)
            {
            m_native = peer;
            }
        }
    }
