using System.Windows.Forms;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Called when the selected row of a property pane changes.
    /// </summary>
    public delegate void PropertySelectedChangedHandler (object sender, PropertySelectedChangedEventArgs args);

    /// <summary>
    /// An object shown as a group panel that says whether the panel starts expanded.
    /// </summary>
    public interface IDefaultExpand
        {
        /// <summary>True if the panel is expanded when first shown.</summary>
        bool DefaultExpand { get; }
        }

    /// <summary>
    /// A property descriptor whose grid row is expanded whenever it is shown.
    /// </summary>
    public interface IExpandablePropertyDescriptor
        {
        /// <summary>True if the row is always expanded.</summary>
        bool AlwaysExpand { get; }
        }

    /// <summary>
    /// A property descriptor whose row can be dragged out of a property grid.
    /// </summary>
    public interface IDragSourcePropertyDescriptor
        {
        /// <summary>
        /// Returns true and the data to drag when the row can be dragged from the given kind of control.
        /// </summary>
        bool IsDragSource (out object data, string controlType);
        }

    /// <summary>
    /// A property descriptor whose row accepts data dropped on it.
    /// </summary>
    public interface IDropTargetPropertyDescriptor
        {
        /// <summary>True if the data being dragged over the row would be accepted.</summary>
        bool DraggingOver (IDataObject dataObject);

        /// <summary>Takes the dropped data; true if it was accepted.</summary>
        bool Dropped (IDataObject dataObject);
        }

    /// <summary>
    /// Names the objects behind EC instances for drag and drop from a property pane.
    /// </summary>
    public interface IECDragDropMonikerProvider
        {
        /// <summary>
        /// Returns a string that identifies the instance's reference object, or null when it can't be dragged.
        /// </summary>
        string GetMoniker (object referenceObject);

        /// <summary>
        /// Adds the provider's own formats of a dragged property value to the drag data.
        /// </summary>
        void AddFormat (DataObject dataObject, object referenceObject, string moniker, string schemaName, string className, string accessString, IECPropertyValue propertyValue);
        }
    }
