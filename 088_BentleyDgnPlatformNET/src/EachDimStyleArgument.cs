/*__BENTLEY_ADD_TO_GROUP__ DGNECObjectsGroup*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <see cref="EachDimStyleArgument" />
    /// </summary>
    /// <remarks>
    /// Represents an argument passed to a call back method during processing of query element dim style properties.
    /// </remarks>
    public class EachDimStyleArgument
        {
        /// <summary>
        /// This is a view onto the native argument for one callback only, not an owned copy.
        /// </summary>
        private unsafe DgnPlatform.EachDimStyleArg* m_native;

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
        /// Gets or sets the stored value for the dim style property.
        /// </summary>
        public ElementId StoredValue
            {
            get { unsafe { return new ElementId (m_native->GetDimStyleId ()); } }
            // Only the raw id inside ElementId is passed down to the native argument.
            set { unsafe { m_native->SetDimStyleId (value.m_elementId); } }
            }

        internal unsafe DgnPlatform.EachDimStyleArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachDimStyleArgument (DgnPlatform.EachDimStyleArg* peer)
            {
            m_native = peer;
            }
        }
    }
