using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// The element of a grid cell editor: a drop-down button showing the cell's text that opens a grid.
    /// </summary>
    internal class GridEditorElement : RadElement
        {
        public GridEditorElement(RadGridView gridView)
            {
            GridView = gridView;
            Button = new RadDropDownButton();
            Button.Controls.Add(gridView);
            }

        public RadGridView GridView { get; private set; }
        public RadDropDownButton Button { get; private set; }
        }
    }
