/*
 * Wraps a tag element. A static factory builds it from a native element handle, and the element
 * offers text part ids along with text-edit and annotation views.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class TagElement : DisplayableElement
        {
        internal static unsafe Element GetTagElement(DgnPlatform.ElementHandle* eh)
            {
            return new TagElement(eh);
            }

        /// <summary>
        /// A tag always reports false here, even though it exposes text part ids and a text-edit
        /// view.
        /// </summary>
        public bool IsTextElement
            {
            get { return false; }
            }

        public TextPartIdCollection GetTextPartIds(TextQueryOptions options)
            {
            return new TextPartIdCollection(this, options);
            }

        public TextEdit AsTextEdit()
            {
            return TextEdit.GetAsTextEdit(this);
            }

        public AnnotationHandler AsAnnotationHandler()
            {
            return AnnotationHandler.GetAsAnnotationHandler(this);
            }
        }
    }
