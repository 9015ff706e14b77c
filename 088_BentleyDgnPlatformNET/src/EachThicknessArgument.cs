using System.Runtime.InteropServices;

/*__BENTLEY_ADD_TO_GROUP__ DGNECObjectsGroup*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <see cref="EachThicknessArgument" />
    /// </summary>
    /// <remarks>
    /// Represents an argument passed to a call back method during processing of query element thickness properties.
    /// </remarks>
    public class EachThicknessArgument
        {
        /// <summary>
        /// This wraps a native argument that lives only as long as the callback.
        /// </summary>
        private unsafe DgnPlatform.EachThicknessArg* m_native;

        /// <summary>
        /// Gets the PropertyCallbackFlags specifying details about how the callback should be handled.
        /// </summary>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// Gets or sets whether to add/remove thickness capping geometry.
        /// </summary>
        public bool Capped
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { unsafe { return m_native->GetCapped (); } }
            // The capping flag is marshalled as a single byte, like the other bools in this file.
            [param: MarshalAs (UnmanagedType.U1)]
            set { unsafe { m_native->SetCapped (value); } }
            }

        /// <summary>
        /// Gets or sets whether to use the thickness direction with a zero thickness.
        /// </summary>
        public bool AlwaysUseDirection
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { unsafe { return m_native->GetAlwaysUseDirection (); } }
            // When this is set, the thickness direction is kept even if the thickness is zero.
            [param: MarshalAs (UnmanagedType.U1)]
            set { unsafe { m_native->SetAlwaysUseDirection (value); } }
            }

        /// <summary>
        /// Gets or sets the thickness value.
        /// </summary>
        public double StoredValue
            {
            get { unsafe { return m_native->GetThickness (); } }
            // The thickness is written to native code with no range check here.
            set { unsafe { m_native->SetThickness (value); } }
            }

        internal unsafe DgnPlatform.EachThicknessArg* GetNativeP ()
            {
            return m_native;
            }

        internal unsafe EachThicknessArgument (DgnPlatform.EachThicknessArg* peer)
            {
            m_native = peer;
            }
        }
    }
