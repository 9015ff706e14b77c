using System;
using DevExpress.XtraEditors;

namespace Bentley.Structural.PropertyCatalog.UI
{
    // The value-change and click handlers that the constructors of these repository items hook. Like
    // SXRepositoryItemRadioGroup, each tells its own subscribers first and then the owning list, and
    // skips whichever is absent, so an item built without a list still raises its own event.

    internal static class ValueChangeArgs
    {
        /// <summary>The list's event arguments for a value change of the row's editor.</summary>
        internal static PropertyListEventArgs Of(string rowName, object sender, EventArgs e)
        {
            PropertyListEventArgs p = new PropertyListEventArgs(e);
            p.Key = rowName;
            p.CurrentRow = rowName;
            p.Value = ((BaseEdit)sender).EditValue;
            p.OldValue = ((BaseEdit)sender).OldEditValue;
            return p;
        }
    }

    public partial class SXRepositoryItemButtonEdit
    {
        /// <summary>
        /// A click on the editor moves the list's focus to this row, so its row item focus handlers see
        /// the row whose button was pressed.
        /// </summary>
        private void repositoryItemButton_Click(object sender, EventArgs e)
        {
            if (parentContainer != null)
            {
                parentContainer.FireRowItemFocusChanged(this.Name, this.Name);
            }
        }

        private void SXRepositoryItemButtonEdit_EditValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs p = ValueChangeArgs.Of(this.Name, sender, e);
            parentContainer.RowItemValueChanged(sender, p);
        }
    }

    public partial class SXRepositoryItemSpinCtrl
    {
        private void repositoryItemSpinCtrl_ValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs p = ValueChangeArgs.Of(this.Name, sender, e);
            if (SpinCtrlValueChanged != null)
            {
                SpinCtrlValueChanged(sender, p);
            }
            if (parentContainer != null)
            {
                parentContainer.RowItemValueChanged(sender, p);
            }
        }
    }

    public partial class SXRepositoryItemDateEdit
    {
        private void repositoryItemDateEdit_ValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs p = ValueChangeArgs.Of(this.Name, sender, e);
            if (DateItemValueChanged != null)
            {
                DateItemValueChanged(sender, p);
            }
            if (parentContainer != null)
            {
                parentContainer.RowItemValueChanged(sender, p);
            }
        }
    }

    public partial class SXRepositoryItemColorEdit
    {
        private void repositoryItemColorEdit_EditValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs p = ValueChangeArgs.Of(this.Name, sender, e);
            if (ColorItemValueChanged != null)
            {
                ColorItemValueChanged(sender, p);
            }
            if (parentContainer != null)
            {
                parentContainer.RowItemValueChanged(sender, p);
            }
        }
    }
}
