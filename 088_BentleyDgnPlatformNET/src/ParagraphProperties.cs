using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#pragma warning disable 0168

/** @addtogroup DgnTextStyleGroup 

<!-- -------------------------------------------------------------------- -->
@beginGroup
*/

/// @cond BENTLEY_SDK_Internal

namespace Bentley.DgnPlatformNET
    { 
    /// <summary>
    /// Represents a set of properties for a paragraph.
    /// </summary>
    public partial class ParagraphProperties : IDisposable
        {
        private unsafe DgnPlatform.ParagraphProperties* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// The container keeps the owning Paragraph, or whichever object supplied the native
        /// pointer, reachable.
        /// </summary>
        private object m_container;

        internal unsafe static DgnPlatform.ParagraphProperties* GetNativeParagraphPropertiesP (ParagraphProperties managed, [MarshalAs (UnmanagedType.U1)]bool allowNull)
            {
            // A null instance gives a null pointer only when allowNull is true.
            if (null == managed && allowNull)
                return (DgnPlatform.ParagraphProperties*) 0;
            else
                return managed.m_native;
            }

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        /// <returns>Native pointer for this managed instance.</returns>
        public unsafe DgnPlatform.ParagraphProperties* GetNativeP ()
            {
            return m_native;
            }

        #region API
#pragma warning restore 0168

        /// <summary>
        /// Getter and Setter for the justification of a paragraph uniformly applied to all text
        /// selected in the edit and to new text that is entered.
        /// This value can be overridden by multiple justification tags in the text to be placed within the
        /// paragraph. When the override value is true, this value always passed is returned.
        /// </summary>
        public TextElementJustification Justification
            {
            get
                {
                unsafe { return (TextElementJustification)m_native->GetJustification (); }
                }
            set
                {
                // The managed justification is cast to the native enum, so the numeric values of
                // the two must match.
                unsafe { m_native->SetJustification ((DgnPlatform.TextElementJustification)value); }
                }
            }

        /// <summary>
        /// Gets whether Justification should be overridden.
        /// </summary>
        public bool IsJustificationOverridden
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                unsafe { return m_native->GetIsJustificationOverridden (); }
                }
            }

        /// <summary>
        ///  Get or set whether the paragraph should be full justified (stretched to match the longest paragraph in the text block).
        /// </summary>
        public bool IsFullJustified
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                unsafe { return m_native->GetIsFullJustified (); }
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                unsafe { m_native->SetIsFullJustified (value); }
                }
            }

        /// <summary>
        /// Gets whether IsFullJustified should be overridden.
        /// </summary>
        public bool IsFullJustifiedOverridden
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                unsafe { return m_native->GetIsFullJustifiedOverridden (); }
                }
            }

        /// <summary>
        /// Gets or sets the spacing between lines of text.
        /// </summary>
        public DgnLineSpacingType LineSpacingType
            {
            get
                {
                unsafe { return (DgnLineSpacingType)m_native->GetLineSpacingType (); }
                }
            set
                {
                unsafe { m_native->SetLineSpacingType ((DgnPlatform.DgnLineSpacingType)value); }
                }
            }

        /// <summary>
        /// Gets whether LineSpacingType should be overridden.
        /// </summary>
        public bool IsLineSpacingTypeOverridden
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                unsafe { return m_native->GetIsLineSpacingTypeOverridden (); }
                }
            }

        /// <summary>
        /// Get or set the actual value for the defined line spacing type. This is only used for ExactlyBaselineToBaseline.
        /// </summary>
        public double LineSpacingValue
            {
            get
                {
                unsafe { return m_native->GetLineSpacingValue (); }
                }
            set
                {
                // The value matters only for the ExactlyBaselineToBaseline spacing type.
                unsafe { m_native->SetLineSpacingValue (value); }
                }
            }

        /// <summary>
        /// Gets whether LineSpacingValue should be overridden.
        /// </summary>
        public bool IsLineSpacingValueOverridden
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                unsafe { return m_native->GetIsLineSpacingValueOverridden (); }
                }
            }

        /// <summary>
        /// Get or set the indentation data for this paragraph.
        /// </summary>
        public IndentationData Indentation
            {
            // Each get creates a new wrapper around the native indentation data and passes this
            // object as its container.
            get { unsafe { return new IndentationData (m_native->GetIndentationData (), this); } }
            // A null value is dereferenced here; the native data is set from the pointer given.
            set { unsafe { m_native->SetIndentationData (value.GetNativeP ()); } }
            }

        /// <summary>
        /// Get an interface for working with attributes combined together in a text or annotation block.
        /// </summary>
        /// <returns>A readonly DgnTextStyleApplyable class that can be used as a pseudo text style.</returns>
        public DgnTextStyleApplyable AsDgnTextStyleApplyable ()
            {
            // The returned view lives on this object's native data, and this object is passed as
            // its container.
            unsafe { return Convert.IDgnTextStyleApplyableToManaged (m_native->GetIDgnTextStyleApplyable (), this); }
            }

        /// <summary>
        /// Gets the DgnModel this paragraph directly refers to, or null.
        /// </summary>
        /// <returns>
        /// Gets the DgnModel pointer.
        /// </returns>
        public DgnModel GetDgnModel ()
            {
            unsafe { return Convert.DgnModelToManaged (m_native->GetDgnModelP ()); }
            }

        #endregion
        #region Backdoor API

        /// <summary>
        /// Clear the property override for IsJustified making if use the justified value set in this paragraph.
        /// </summary>
        public void ClearJustificationOverride ()
            {
            unsafe { m_native->ClearJustificationOverride (); }
            }

        /// <summary>
        /// Clear the property override for paragraph full justified making it use the value set in this paragraph.
        /// </summary>
        public void ClearIsFullJustifiedOverride ()
            {
            unsafe { m_native->ClearIsFullJustifiedOverride (); }
            }

        /// <summary>
        /// Gets the spacing between lines of text.
        /// </summary>
        /// <returns>
        /// The line spacing type.
        /// </returns>
        public DgnLineSpacingType GetLineSpacingType ()
            {
            unsafe { return (DgnLineSpacingType)m_native->GetLineSpacingType (); }
            }

        /// <summary>
        /// Sets the spacing between lines of text.
        /// </summary>
        /// <param name="lineSpacingType">The new line spacing type.</param>
        public void SetLineSpacingType (DgnLineSpacingType lineSpacingType)
            {
            unsafe { m_native->SetLineSpacingType ((DgnPlatform.DgnLineSpacingType)lineSpacingType); }
            }

        /// <summary>
        /// Clear the property override for LineSpacingType making it use the value set in this paragraph.
        /// </summary>
        public void ClearLineSpacingTypeOverride ()
            {
            unsafe { m_native->ClearLineSpacingTypeOverride (); }
            }

        /// <summary>
        /// Clear the property override for LineSpacingValue making it use the value set in this paragraph.
        /// </summary>
        /// <param name="annotationScale">The annotation scale.</param>
        public void ClearLineSpacingValueOverride (double annotationScale)
            {
            // An annotation scale must be supplied when the override is cleared.
            unsafe { m_native->ClearLineSpacingValueOverride (annotationScale); }
            }

        #endregion
        #region IDisposable

        /// <summary>
        /// Internal implementation of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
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
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        #endregion
        #region internal

        /// <summary>
        /// Instances made here borrow the native pointer, and the container holds its owner alive.
        /// </summary>
        internal unsafe ParagraphProperties (DgnPlatform.ParagraphProperties* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            // No marshaller is created, so this wrapper does not take ownership of the native
            // properties.
            m_marshaller = null;
            }
        #endregion
        }
    }

/// @endGroup
