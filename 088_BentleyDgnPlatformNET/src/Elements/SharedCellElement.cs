/*
 * Wraps shared cell instances and shared cell definitions. Each class has a static factory that
 * builds it from a native element handle. Both classes return cell and shared-cell query views
 * through the same GetAs... helpers. Only the instance also offers an annotation view.
 */
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class SharedCellElement : DisplayableElement
        {
        internal static unsafe Element GetSharedCellElement(DgnPlatform.ElementHandle* eh)
            {
            return new SharedCellElement(eh);
            }

        public CellQuery AsCellQuery()
            {
            return CellQuery.GetAsCellQuery(this);
            }

        public SharedCellQuery AsSharedCellQuery()
            {
            return SharedCellQuery.GetAsSharedCellQuery(this);
            }

        public AnnotationHandler AsAnnotationHandler()
            {
            return AnnotationHandler.GetAsAnnotationHandler(this);
            }
        }

    public partial class SharedCellDefinitionElement : ComplexHeaderElement
        {
        /// <summary>
        /// A definition derives from ComplexHeaderElement rather than DisplayableElement, yet it
        /// gets the same two query views as an instance.
        /// </summary>
        internal static unsafe Element GetSharedCellDefinitionElement(DgnPlatform.ElementHandle* eh)
            {
            return new SharedCellDefinitionElement(eh);
            }

        public CellQuery AsCellQuery()
            {
            return CellQuery.GetAsCellQuery(this);
            }

        public SharedCellQuery AsSharedCellQuery()
            {
            return SharedCellQuery.GetAsSharedCellQuery(this);
            }
        }
    }
