using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Class for a block of text: a block of text consists of paragraphs, which in turn consist of text nodes (numeric, raw string, field, tab, or keyboard-entered line break).
    /// </summary>
    /// <remarks>
    ///A TextBlock is generally contained in a TextElement, which adds coordinates and rotation. A TextElementJustification is normally associated with the TextElement.
    /// The general flow for creating a new TextBlock is:
    /// Load the DgnModel from file or create a new model, if this is what you want (which is uncommon).
    /// Call the TextBlock constructor; pass in the DgnModel.
    /// Call GetTextBlockPropertiesP to get the TextBlockProperties for the TextBlock and initialize TextBlockProperties; often the default values are desired.
    /// Call GetParagraphPropertiesForAddP and initialize the ParagraphProperties.
    /// Call GetRunPropertiesForAddP to get the RunProperties and set the default run (text) properties.
    /// To add strings to the TextBlock, call TextBlock.AppendString repeatedly in order to add the desired text to the TextBlock.
    /// If desired, call GetRunPropertiesForAddP and SetTextStyle to change the style for added strings. The main TextStyle properties available here are IsBold, IsItalic, IsUnderlined, and Color.
    /// If you wish to add or change a paragraph, add or change a paragraph (call GetParagraphPropertiesForAddP and SetParagraphPropertiesForAdd), and then call either AppendParagraphBreak or InsertParagraphBreak. For more complex paragraph properties, such as indent positions per line, use InsertNode with TextBlockPathNode.
    /// If desired, load a TextStyle from TextStyles in the DgnFile and apply it with TextStyle.ApplyTo.
    /// If desired, call TextBlock.PerformLayout to ensure that the text is immediately fully laid out.
    /// Create a new TextElementJustification (unless you are updating an existing text element, in which case you can reused the same TextElementJustification stored in the element.)
    /// Call IDgnTextStyleApplyable.AsTextBlock to get the TextBlock as an IDgnTextStyleApplyable, which can be used wherever a generic text provider is desired.
    /// Create a new TextElement and pass in the IDgnTextStyleApplyable and the TextElementJustification. Set the rotation and origin of the returned element, if desired. Call Model.AddElement to add the element to the model.
    /// If desired, call AnnotationElement2dHandler.AddTextAnnotationDataToElementRefList with the modifed text layout properties and textstyle and the element's ElementRef's XML. Then call ElementRefP.ReplaceXml with the existing element ref and the returned ElementRef's XML.
    /// <b>TextBlock is thread-safe; all other objects are unsynchronized.</b>
    /// </remarks>
    public partial class TextBlock : System.IDisposable
    {
        /// <summary>
        /// The native text block peer, released through m_marshaller.
        /// </summary>
        private unsafe Bentley.DgnPlatform.TextBlock* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Throws on null unless allowNull is true, in which case it returns a null pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.TextBlock* GetNativeTextBlockP(TextBlock managed, bool allowNull)
        {
            if (null == managed && allowNull)
            {
                return null;
            }

            return managed.m_native;
        }

        /// <summary>
        /// Gets the native text block.
        /// </summary>
        /// <returns>The native text block.</returns>
        public unsafe Bentley.DgnPlatform.TextBlock* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Gets a value indicating whether the TextBlock is empty: it does not have any runs (which may have zero characters)..
        /// </summary>
        public unsafe bool IsEmpty
        {
            get
            {
                // A block with runs of zero characters is still reported as not empty.
                return TextBlockInterop.ImportMethod4(m_native);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the TextBlock is set along a path.
        /// </summary>
        public unsafe bool IsAlongElement
        {
            get
            {
                return TextBlockInterop.ImportMethod1(m_native);
            }
        }

        /// <summary>
        /// Gets the DgnModel for the TextBlock.
        /// </summary>
        public unsafe DgnModel GetDgnModel()
        {
            var ret = TextBlockInterop.ImportMethod17(m_native);

            return Bentley.DgnPlatformNET.Convert.DgnModelToManaged(ret);
        }

        /// <summary>
        /// Gets the TextBlock's overall text properties.
        /// </summary>
        /// <returns>the TextBlock's overall text properties</returns>
        public unsafe TextBlockProperties GetProperties()
        {
            var ret = TextBlockInterop.ImportMethod16(m_native);

            // The returned properties hold this block as their container, so the block stays alive
            // while they are used.
            return Bentley.DgnPlatformNET.Convert.TextBlockPropertiesToManaged(ret, this);
        }

        /// <summary>
        /// Sets the TextBlock's overall text properties.
        /// </summary>
        /// <param name="textBlockProperties">The TextBlockProperties to set</param>
        public unsafe void SetProperties(TextBlockProperties textBlockProperties)
        {
            // allowNull is false, so passing null throws instead of clearing the properties.
            var textBlockPropertiesNP = TextBlockProperties.GetNativeTextBlockPropertiesP(textBlockProperties, false);

            TextBlockInterop.ImportMethod18(m_native, textBlockPropertiesNP);

            // Keeps the argument alive until the native call has read its peer.
            System.GC.KeepAlive(textBlockProperties);
        }

        /// <summary>
        /// Gets properties for the paragraph that the next add, insert, or change (if no text is selected) will place text into.
        /// </summary>
        /// <returns>ParagraphProperties for the paragraph that the next add, insert, or change (if no text is selected) will place text into.</returns>
        public unsafe ParagraphProperties GetParagraphPropertiesForAdd()
        {
            var ret = TextBlockInterop.ImportMethod15(m_native);

            // The returned wrapper keeps this block alive through its container.
            return Bentley.DgnPlatformNET.Convert.ParagraphPropertiesToManaged(ret, this);
        }

        /// <summary>
        /// Sets properties for the paragraph that the next add, insert, or change (if no text is selected) will place text into.
        /// </summary>
        /// <param name="paragraphProperties">properties for the paragraph that the next add, insert, or change (if no text is selected) will place text into.</param>
        public unsafe void SetParagraphPropertiesForAdd(ParagraphProperties paragraphProperties)
        {
            // A null argument throws, because allowNull is false.
            var paragraphPropertiesNP = ParagraphProperties.GetNativeParagraphPropertiesP(paragraphProperties, false);

            TextBlockInterop.ImportMethod14(m_native, paragraphPropertiesNP);

            System.GC.KeepAlive(paragraphProperties);
        }

        /// <summary>
        /// Gets properties for the Text run that the next add, insert, or change (if no text is selected) will place text into.
        /// </summary>
        /// <returns>RunProperties for the text run that the next add, insert, or change (if no text is selected) will place text into.</returns>
        public unsafe RunProperties GetRunPropertiesForAdd()
        {
            var ret = TextBlockInterop.ImportMethod13(m_native);

            // The run properties returned here apply to the next add, insert or change, not to
            // existing text.
            return Bentley.DgnPlatformNET.Convert.RunPropertiesToManaged(ret, this);
        }

        /// <summary>
        /// Sets properties for the text run that the next add, insert, or change (if no text is selected) will place text into.
        /// </summary>
        /// <param name="runProperties">properties for the text run that the next add, insert, or change (if no text is selected) will place text into.</param>
        public unsafe void SetRunPropertiesForAdd(RunProperties runProperties)
        {
            // A null argument throws, because allowNull is false.
            var runPropertiesNP = RunProperties.GetNativeRunPropertiesP(runProperties, false);

            TextBlockInterop.ImportMethod12(m_native, runPropertiesNP);

            System.GC.KeepAlive(runProperties);
        }

        /// <summary>
        /// Appends a hard paragraph break at the end of the text. If the last paragraph does not have any Text runs &amp; is completely empty, its properties will simply be replaced.
        /// </summary>
        public unsafe void AppendParagraphBreak()
        {
            // If the last paragraph is completely empty, its properties are replaced instead of a
            // new break being added.
            TextBlockInterop.ImportMethod28(m_native);
        }

        /// <summary>
        /// Appends a hard line break at the end of the text. If the last paragraph does not have any Text runs &amp; is completely empty, its properties will simply be replaced.
        /// </summary>
        public unsafe void AppendLineBreak()
        {
            TextBlockInterop.ImportMethod27(m_native);
        }

        /// <summary>
        /// Appends a Tab at the end of the text. If the last paragraph does not have any Text runs &amp; is completely empty, its properties will simply be replaced.
        /// </summary>
        public unsafe void AppendTab()
        {
            TextBlockInterop.ImportMethod26(m_native);
        }

        /// <summary>
        /// Inserts a hard paragraph break into the specified caret position.
        /// </summary>
        /// <param name="caret">specified caret position to insert into</param>
        public unsafe void InsertParagraphBreak(Caret caret)
        {
            var caretNP = Caret.GetNativeCaretP(caret, false);

            // A null caret throws, because allowNull is false; the caret is kept alive until the
            // call returns.
            TextBlockInterop.ImportMethod22(m_native, caretNP);

            System.GC.KeepAlive(caret);
        }

        /// <summary>
        /// Inserts a hard line break into the specified caret position.
        /// </summary>
        /// <param name="insertText">specified caret position to insert into</param>
        public unsafe void InsertLineBreak(Caret insertText)
        {
            var insertTextNP = Caret.GetNativeCaretP(insertText, false);

            TextBlockInterop.ImportMethod21(m_native, insertTextNP);

            System.GC.KeepAlive(insertText);
        }

        /// <summary>
        /// Inserts a tab into the specified caret position.
        /// </summary>
        /// <param name="insertText">specified caret position to insert into</param>
        public unsafe void InsertTab(Caret insertText)
        {
            var insertTextNP = Caret.GetNativeCaretP(insertText, false);

            TextBlockInterop.ImportMethod20(m_native, insertTextNP);

            System.GC.KeepAlive(insertText);
        }

        /// <summary>
        /// Forces a recalculation of the layout.
        /// </summary>
        public unsafe void PerformLayout()
        {
            // Call this after edits when the layout is needed immediately.
            TextBlockInterop.ImportMethod11(m_native);
        }

        /// <summary>
        /// Releases all resources used by the TextBlock object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Result from calling ElementRef.ReplaceXml().
        /// </summary>
        public enum ToElementResult
        {
            /// <summary>
            /// ElementRef replaced successfully
            /// </summary>
            Success,
            /// <summary>
            /// ElementRef replacement error.
            /// </summary>
            Error,
            /// <summary>
            /// ElementRef replacement found the text is empty, ElementRef wasn't replaced.
            /// </summary>
            Empty
        };

        /// <summary>
        /// Releases the unmanaged resources used by this object, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Explicit Dispose runs DoDispose only.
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
