using System.Linq;
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    public class UserGridComboBoxColumn : UserGridColumn
    {
        public UserGridComboBoxColumn(string name)
            : base(name)
        {
        }

        // Telerik GridColumn will be set when the TelerikUserGridControl is created.
        internal GridViewComboBoxColumn TelerikGridColumn { get; set; }

        // Combobox specific properties, which are set externally.
        public object  DataSource { get; set; }
        /// <summary>
        /// DataSource, ValueMember and DisplayMember are only stored here; this method never reads
        /// them.
        /// </summary>
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }

        // Employ reflection to set the telerik grid column properties from this.
        internal override void SetTelerikGridColumnProperty<T>(T value, string propertyName)
        {
            // Writes made before the grid control assigns this column are lost, not replayed
            // later.
            if (TelerikGridColumn == null)
                return;

            // Only public instance properties match; a misspelt or read-only name fails without an
            // error.
            System.Reflection.PropertyInfo propInfo = TelerikGridColumn.GetType().GetProperty(propertyName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (propInfo != null && propInfo.CanWrite)
            {
                propInfo.SetValue(TelerikGridColumn, value, null);
            }

        }
    }
}
