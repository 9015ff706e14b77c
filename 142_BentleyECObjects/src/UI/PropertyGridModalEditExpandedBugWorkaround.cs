using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Opening a modal editor from a property grid collapses the grid item being edited, and the grid
    /// does not see that as a change it should undo. This expands the item again once the editor is done.
    /// </summary>
    internal static class PropertyGridModalEditExpandedBugWorkaround
        {
        /// <summary>
        /// Expands the grid item behind <paramref name="context"/> after the grid has finished closing
        /// the editor; items that have no children are left alone.
        /// </summary>
        internal static void Apply (UITypeEditor editor, ITypeDescriptorContext context)
            {
            GridItem gridItem = context as GridItem;
            if (null == gridItem || !gridItem.Expandable)
                return;

            // The grid's view is the editor service; expanding through its message loop runs after the
            // grid's own relayout, which would collapse the item again.
            Control gridView = context.GetService (typeof (IWindowsFormsEditorService)) as Control;
            if (null != gridView && gridView.IsHandleCreated)
                gridView.BeginInvoke ((MethodInvoker) delegate { gridItem.Expanded = true; });
            else
                gridItem.Expanded = true;
            }
        }
    }
