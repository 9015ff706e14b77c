using System.Linq;
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    public class UserGridTextBoxColumn : UserGridColumn
    {
        public UserGridTextBoxColumn(string name)
            : base(name)
        {

        }

        // Telerik GridColumn will be set when the TelerikUserGridControl is created.
        internal GridViewTextBoxColumn TelerikGridColumn { get; set; }

        // Employ reflection to set the telerik grid column properties from this.
        internal override void SetTelerikGridColumnProperty<T>(T value, string propertyName)
        {
            // Until the grid control assigns this column, property writes are dropped silently,
            // not queued.
            if (TelerikGridColumn == null)
                return;

            // Only public instance properties match; an unknown or read-only name is ignored
            // without error.
            System.Reflection.PropertyInfo propInfo = TelerikGridColumn.GetType().GetProperty(propertyName, 
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (propInfo != null && propInfo.CanWrite)
            {
                // A value whose type does not fit the property makes SetValue throw.
                propInfo.SetValue(TelerikGridColumn, value, null);
            }

        }
    }
}
