/*
 * Wraps a dimension element. A static factory builds it from a native element handle, and the
 * As... methods return dimension-edit, annotation and text-edit views of the same element through
 * each view type's GetAs... helper.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class DimensionElement : DisplayableElement
        {
        internal static unsafe Element GetDimensionElement(DgnPlatform.ElementHandle* eh)
            {
            return new DimensionElement(eh);
            }

        /// <summary>
        /// Each call builds a new collection bound to this element and the options given.
        /// </summary>
        public TextPartIdCollection GetTextPartIds(TextQueryOptions options)
            {
            return new TextPartIdCollection(this, options);
            }

        public DimensionEdit AsDimensionEdit()
            {
            return DimensionEdit.GetAsDimensionEdit(this);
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
