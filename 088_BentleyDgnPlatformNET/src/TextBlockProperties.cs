namespace Bentley.DgnPlatformNET
{
    using System;
    /// <summary>
    /// Class for a block of text - the properties.
    /// Call Dispose() when done to free unmanaged resources.
    /// </summary>
    public partial class TextBlockProperties : System.IDisposable
    {
        /// <summary>
        /// The native properties peer; it may belong to a TextBlock rather than to this wrapper.
        /// </summary>
        private unsafe Bentley.DgnPlatform.TextBlockProperties* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// When created from a TextBlock, this refers to that block, keeping it alive while these
        /// properties are in use.
        /// </summary>
        private object m_container;

        /// <summary>
        /// Gets the native text block properties.
        /// </summary>
        /// <returns>The native text block properties.</returns>
        public unsafe Bentley.DgnPlatform.TextBlockProperties* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// A null managed object returns null only when allowNull is true; otherwise
        /// managed.m_native is dereferenced and throws.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.TextBlockProperties* GetNativeTextBlockPropertiesP(TextBlockProperties managed, bool allowNull)
        {
            if (null == managed && allowNull)
            {
                return null;
            }

            return managed.m_native;
        }

        /// <summary>
        /// Stores the peer and container directly, without going through InitFromPeer.
        /// </summary>
        internal unsafe TextBlockProperties(Bentley.DgnPlatform.TextBlockProperties* peer, object container)
        {
            m_native = peer;
            m_container = container;
        }

        /// <summary>
        /// Gets or sets a flag that indicates if all individual paragraphs in the text block are backwards.
        /// </summary>
        public unsafe bool IsBackwards  
        {
            get
            {
                // The getter and setter use different native entry points; keep them paired when
                // editing.
                return TextBlockPropertiesInterop.ImportMethod9(m_native);
            }

            set
            {
                TextBlockPropertiesInterop.ImportMethod7(m_native, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the backwards flag is actually set or is simply not being overridden.
        /// </summary>
        public unsafe bool IsBackwardsOverridden
        {
            get
            {
                // Tells whether IsBackwards is an actual override; the getter alone cannot tell
                // this apart from an inherited value.
                return TextBlockPropertiesInterop.ImportMethod12(m_native);
            }
        }

        /// <summary>
        /// Gets or sets a flag that indicates if all individual paragraphs in the text block are upside-down.
        /// </summary>
        public unsafe bool IsUpsideDown  
        {
            get
            {
                return TextBlockPropertiesInterop.ImportMethod8(m_native);
            }

            set
            {
                TextBlockPropertiesInterop.ImportMethod6(m_native, value);
            }
        }

        /// <summary>
        /// Gets a flag that indicates if the upside-down flag is actually set or is simply not being overridden.
        /// </summary>
        public unsafe bool IsUpsideDownOverridden
        {
            get
            {
                // Same override check as above, for the upside-down flag.
                return TextBlockPropertiesInterop.ImportMethod11(m_native);
            }
        }

        /// <summary>
        /// Gets or sets gets the view independent flag for the property set.
        /// </summary>
        public unsafe bool IsViewIndependent  
        {
            get
            {
                return TextBlockPropertiesInterop.ImportMethod15(m_native);
            }

            set
            {
                TextBlockPropertiesInterop.ImportMethod17(m_native, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all individual paragraphs in the text block are vertical.
        /// </summary>
        public unsafe bool IsVertical  
        {
            get
            {
                return TextBlockPropertiesInterop.ImportMethod14(m_native);
            }

            set
            {
                // The IsVertical setter and getter use different native entry points.
                TextBlockPropertiesInterop.ImportMethod5(m_native, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the IsVertical flag is actually set or is simply not being overridden.
        /// </summary>
        public unsafe bool IsVerticalOverridden
        {
            get
            {
                return TextBlockPropertiesInterop.ImportMethod13(m_native);
            }
        }

        /// <summary>
        /// Gets or sets maximum number of characters per line. This is an advised value, which will be used only for layout of dynamic, non-drawn text.
        /// </summary>
        public unsafe System.UInt32 MaxCharactersPerLine 
        {
            get
            {
                // Advisory only; it affects only the layout of dynamic, non-drawn text.
                return TextBlockPropertiesInterop.ImportMethod18(m_native);
            }

            set
            {
                TextBlockPropertiesInterop.ImportMethod19(m_native, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the MaxCharactersPerLine property is actually set or is simply not being overridden.
        /// </summary>
        public unsafe bool IsMaxCharactersPerLineOverridden
        {
            get
            {
                // Check this before trusting MaxCharactersPerLine as an explicit value.
                return TextBlockPropertiesInterop.ImportMethod16(m_native);
            }
        }

        /// <summary>
        /// Gets or sets the document width, typically in meters. This is ultimately stored as UORs. This is a display parameter only: it has no effect on the range of the text block. 
        /// </summary>
        public unsafe double DocumentWidth  
        {
            get
            {
                // Per the summary, the value is stored as UORs, so a value read back may differ
                // slightly from the one written because of unit conversion.
                return TextBlockPropertiesInterop.ImportMethod22(m_native);
            }

            set
            {
                TextBlockPropertiesInterop.ImportMethod24(m_native, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the AnnotationScale property is actually set or is simply not being overridden.
        /// </summary>
        public unsafe bool HasAnnotationScale
        {
            get
            {
                // When this is false, AnnotationScale is not being overridden.
                return TextBlockPropertiesInterop.ImportMethod23(m_native);
            }
        }

        /// <summary>
        /// Gets or sets height-only scale factor for all text within this block.
        /// </summary>
        public unsafe double AnnotationScale
        {
            get
            {
                return TextBlockPropertiesInterop.ImportMethod21(m_native);
            }

            set
            {
                // Setting a scale here is expected to make HasAnnotationScale true;
                // ClearAnnotationScale undoes it.
                TextBlockPropertiesInterop.ImportMethod20(m_native, value);
            }
        }

        /// <summary>
        /// Clears the AnnotationScale so that nodes will not be scaled.
        /// </summary>
        public unsafe void ClearAnnotationScale()
        {
            TextBlockPropertiesInterop.ImportMethod10(m_native);
        }

        /// <summary>
        /// Gets an <see cref="DgnTextStyleApplyable"/> for this text block.
        /// </summary>
        /// <returns>An <see cref="DgnTextStyleApplyable"/> for this text block.</returns>
        public unsafe DgnTextStyleApplyable AsDgnTextStyleApplyable()
        {
            var ret = TextBlockPropertiesInterop.ImportMethod25(m_native);

            // Passes this object as the container so the returned wrapper keeps these properties
            // alive.
            return Bentley.DgnPlatformNET.Convert.IDgnTextStyleApplyableToManaged(ret, this);
        }

        /// <summary>
        /// Gets the <see cref="DgnModel"/> for this text block.
        /// </summary>
        /// <returns>The DgnModel for this text block.</returns>
        public unsafe DgnModel GetDgnModel()
        {
            var ret = TextBlockPropertiesInterop.ImportMethod26(m_native);

            // No container is passed, so the model wrapper does not keep these properties alive.
            return Bentley.DgnPlatformNET.Convert.DgnModelToManaged(ret);
        }

        /// <summary>
        /// Clears the "is backwards" override flag for all contained text nodes. This will cause the value of IsBackwards to be taken from the containing paragraph/text block.
        /// </summary>
        public unsafe void ClearIsBackwardsOverride()
        {
            TextBlockPropertiesInterop.ImportMethod1(m_native);
        }

        /// <summary>
        /// Clears the "is upside down" override flag for all contained text nodes. This will cause the value of IsUpsideDown to be taken from the containing paragraph/text block.
        /// </summary>
        public unsafe void ClearIsUpsideDownOverride()
        {
            TextBlockPropertiesInterop.ImportMethod4(m_native);
        }

        /// <summary>
        /// Clears the "is vertical" override flag for all contained text nodes. This will cause the value of IsVertical to be taken from the containing paragraph/text block.
        /// </summary>
        public unsafe void ClearIsVerticalOverride()
        {
            TextBlockPropertiesInterop.ImportMethod3(m_native);
        }

        /// <summary>
        /// Clears the max characters per line override flag for all contained text nodes. This will cause the MaxCharactersPerLine value to be taken from the containing paragraph/text block.
        /// </summary>
        public unsafe void ClearMaxCharactersPerLineOverride()
        {
            TextBlockPropertiesInterop.ImportMethod2(m_native);
        }

        /// <summary>
        /// Releases all resources used by the TextBlockProperties object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DoDispose();
                return;
            }

            unsafe
            {
                DoUnmanagedDispose();
            }
        }
    }
}
