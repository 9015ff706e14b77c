using System.Runtime.InteropServices;

/*__BENTLEY_ADD_TO_GROUP__ DGNECObjectsGroup*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <see cref="EachElementTemplateArgument" />
    /// </summary>
    /// <remarks>
    /// Represents an argument passed to a call back method during processing of query element template properties.
    /// </remarks>
    public class EachElementTemplateArgument
        {
        /// <summary>
        /// The native template argument is owned by the engine and is valid only during the
        /// callback.
        /// </summary>
        private unsafe DgnPlatform.EachElementTemplateArg* m_native;

        /// <summary>
        /// Gets the PropertyCallbackFlags specifying details about how the callback should be handled.
        /// </summary>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// Gets or sets the default symbology flag.
        /// </summary>
        public bool ApplyDefaultSymbology
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { unsafe { return m_native->GetApplyDefaultSymbology (); } }
            // This bool crosses to native code as one byte.
            [param: MarshalAs (UnmanagedType.U1)]
            set { unsafe { m_native->SetApplyDefaultSymbology (value); } }
            }

        ///<summary>
        /// Gets or sets the stored value for the element template id property.
        ///</summary>
        public ElementId StoredValue
            {
            get { unsafe { return new ElementId (m_native->GetElementTemplateId ()); } }
            // Only the raw id of the template is stored into the argument.
            set { unsafe { m_native->SetElementTemplateId (value.m_elementId); } }
            }

        internal unsafe DgnPlatform.EachElementTemplateArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachElementTemplateArgument (DgnPlatform.EachElementTemplateArg* peer)
            {
            m_native = peer;
            }
        }
    }
