using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Displays the DropDown to collect the Grid Value
    /// </summary>
    internal class GridEditor : BaseGridEditor
        {
        private string m_cellValueString;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditor"/> class.
        /// </summary>
        public GridEditor()
            {
            // Minimum popup size applied on every BeginEdit, so GridSize must be set before
            // editing starts.
            GridSize = new Size(700, 300);
            }

        /// <summary>
        /// Creates the DropDown view element
        /// </summary>
        /// <returns></returns>
        protected override Telerik.WinControls.RadElement CreateEditorElement()
            {
            var radGridView = new RadGridView();
            return new GridEditorElement(radGridView);
            }

        /// <summary>
        /// Gets the radGrid
        /// </summary>
        public RadGridView GridView
            {
            get
                {
                var editorElement = EditorElement as GridEditorElement;
                return editorElement == null ? null : editorElement.GridView;
                }
            }

        /// <summary>
        /// Gets or sets the value which to be shown
        /// </summary>
        public override object Value
            {
            get
                {
                return m_cellValueString;
                }
            set
                {
                // Inside a grid cell the assigned value is ignored and the cell's own value is
                // used. Concatenating with an empty string turns a null cell value into empty
                // text. Outside a cell the value must be non-null.
                var ownerElement = OwnerElement as GridDataCellElement;
                if (ownerElement != null)
                    {
                    m_cellValueString = ownerElement.Value + "";
                    }
                else
                    {
                    m_cellValueString = value.ToString();
                    }
                }
            }

        /// <summary>
        /// Gets or sets the Size of the GridView
        /// </summary>
        public Size GridSize { get; set; }

        /// <summary>
        /// Updates the textbox with the propert value and sets the size of the popup
        /// </summary>
        public override void BeginEdit()
            {
            base.BeginEdit();
            var editorElement = EditorElement as GridEditorElement;
            if (editorElement == null)
                {
                return;
                }
            // The button shows the text captured by the Value setter, so Value must be set before
            // BeginEdit.
            editorElement.Button.Text = m_cellValueString;
            editorElement.Button.DropDownButtonElement.DropDownMenu.PopupElement.MinSize = GridSize;
            }

        /// <summary>
        /// Updates the cell value on valid state
        /// </summary>
        /// <returns></returns>
        public override bool EndEdit()
            {
            var isEndEditSuccess = base.EndEdit();
            var editorElement = EditorElement as GridEditorElement;
            if (editorElement == null)
                {
                return isEndEditSuccess;
                }
            return isEndEditSuccess;
            }
        }
    }
