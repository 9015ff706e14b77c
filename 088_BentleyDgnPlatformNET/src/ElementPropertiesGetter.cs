using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Getter class for element color, line style, weight and level.
    /// </summary>
    public partial class ElementPropertiesGetter : System.IDisposable
        {
        /// <summary>
        /// This reference keeps the managed element alive while the native getter may still refer
        /// to it.
        /// </summary>
        private Elements.Element m_element;
        private unsafe DgnPlatform.ElementPropertiesGetter* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Gets the native pointer for this instance.
        /// </summary>
        /// <returns>Native pointer for this managed instance.</returns>
        public unsafe DgnPlatform.ElementPropertiesGetter* GetNativeP ()
            { return m_native; }

        /// <summary>
        /// Gets color.
        /// </summary>
        public unsafe uint Color
            {
            get { return m_native->GetColor (); }
            }

        /// <summary>
        /// Gets weight.
        /// </summary>
        public unsafe uint Weight
            {
            get { return m_native->GetWeight (); }
            }

        /// <summary>
        /// Gets level.
        /// </summary>
        public unsafe LevelId Level
            {
            get { return new LevelId (m_native->GetLevel ()); }
            }

        /// <summary>
        /// Gets element class.
        /// </summary>
        public unsafe DgnElementClass ElementClass
            {
            get { return (DgnElementClass)m_native->GetElementClass (); }
            }

        /// <summary>
        /// Gets display priority.
        /// </summary>
        public unsafe Int32 DisplayPriority
            {
            get { return m_native->GetDisplayPriority (); }
            }

        /// <summary>
        /// Gets transparency.
        /// </summary>
        public unsafe double Transparency
            {
            get { return m_native->GetTransparency (); }
            }

        /// <summary>
        /// Gets line style id.
        /// </summary>
        public unsafe int LineStyleId
            {
            // Null is passed for the line-style params output, so only the style id is returned.
            get { return m_native->GetLineStyle (null); }
            }

        #region IDispose Pattern

        /// <summary>
        /// Internal implementation of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            // Disposing releases the native getter deterministically; finalization takes the other
            // branch.
            if (disposing)
                {
                unsafe
                    {
                    DisposeNative ();
                    }
                }
            else
                {
                unsafe
                    {
                    FinalizeNative ();
                    }
                }
            }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose ()
            {
            this.Dispose (true);
            // Once native resources are released here, the finalizer must not run again.
            GC.SuppressFinalize (this);
            }
        #endregion
        }
    }
