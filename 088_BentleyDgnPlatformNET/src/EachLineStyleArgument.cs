/*
 * Wraps a native line-style callback argument so managed property callbacks can read and change
 * its line code and its line-style parameters. Every member forwards to the pointer stored by the
 * internal constructor. The wrapper copies nothing in advance and frees nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// EachLineStyleArgument
    /// </summary>
    public class EachLineStyleArgument
        {
        /// <summary>
        /// Borrowed pointer; there is no null check before any dereference.
        /// </summary>
        private unsafe DgnPlatform.EachLineStyleArg* m_native;

        /// <summary>
        /// GetPropertyFlags
        /// </summary>
        /// <returns>GetPropertyFlags</returns>
        public virtual PropertyCallbackFlags PropertyFlags
            {
            // Casts the native flags from the shared base-argument part to the managed enum.
            get { unsafe { return (PropertyCallbackFlags)m_native->_GetEachPropertyBaseArgP ()->GetPropertyFlags (); } }
            }

        /// <summary>
        /// GetLineCode
        /// </summary>
        public int StoredValue
            {
            // Line code values pass through unchanged in both directions.
            get { unsafe { return m_native->GetLineCode (); } }
            set { unsafe { m_native->SetLineCode (value); } }
            }

        /// <summary>
        /// GetEffectiveLineCode
        /// </summary>
        public int EffectiveValue
            {
            get { unsafe { return m_native->GetEffectiveLineCode (); } }
            }

        /// <summary>
        /// GetParamsModified
        /// </summary>
        public bool ParamsChanged
            {
            // Marshals the native bool as a single byte.
            [return: MarshalAs (UnmanagedType.U1)]
            get { unsafe { return m_native->GetParamsModified (); } }
            }

        /// <summary>
        /// GetLineStyleParamsCP
        /// </summary>
        /// <returns>GetLineStyleParamsCP</returns>
        public LineStyleParameters GetParams ()
            {
            // Builds a managed LineStyleParameters from the native parameters at the time of the
            // call.
            unsafe { return Convert.LineStyleParamsToManaged (m_native->GetLineStyleParamsCP ()); }
            }

        /// <summary>
        /// SetParamsModified
        /// </summary>
        /// <returns>SetParamsModified</returns>
        public StatusInt SetParamsChanged ()
            {
            // Marks the parameters as modified on the native side and wraps the native status in a
            // StatusInt.
            unsafe { return new StatusInt (m_native->SetParamsModified ()); }
            }

        internal unsafe DgnPlatform.EachLineStyleArg* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Stores the native pointer without copying.
        /// </summary>
        internal unsafe EachLineStyleArgument (DgnPlatform.EachLineStyleArg* peer)
            {
            m_native = peer;
            }
        }
    }
