/*
 * Wraps a note cell header. A static factory builds it from a native element handle.
 * GetTextPartIds returns a new collection bound to this element and the options given. The other
 * two methods return annotation and text-edit views through their GetAs... helpers.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class NoteCellHeaderElement : Type2Element
        {
        internal static unsafe Element GetNoteCellHeaderElement(DgnPlatform.ElementHandle* eh)
            {
            return new NoteCellHeaderElement(eh);
            }

        public TextPartIdCollection GetTextPartIds(TextQueryOptions options)
            {
            return new TextPartIdCollection(this, options);
            }

        public AnnotationHandler AsAnnotationHandler()
            {
            return AnnotationHandler.GetAsAnnotationHandler(this);
            }

        public TextEdit AsTextEdit()
            {
            return TextEdit.GetAsTextEdit(this);
            }
        }
    }
