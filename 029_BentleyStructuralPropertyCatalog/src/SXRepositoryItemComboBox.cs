/*
 * Wraps two DevExpress combo repository items so that edits come out as PropertyListEventArgs
 * keyed by the item's Name. SXRepositoryItemComboBox raises ComboBoxItemModified from both
 * Modified and CloseUp. When it is built with a PropertyList, it also forwards each buffered
 * EditValueChanged to that owner's RowItemValueChanged. SXRepositoryItemImageComboBox only turns
 * Modified into ImageComboBoxItemModified. Each class unhooks its handlers in Dispose, guarded by
 * its disposed flag.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing.Design;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
namespace Bentley.Structural.PropertyCatalog.UI
{
    public class SXRepositoryItemComboBox : RepositoryItemComboBox, IDisposable
    {
        public event ComboBoxEventHandler ComboBoxItemModified;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;
        /// <summary>
        /// The parameterless constructor leaves parentContainer null and does not hook
        /// EditValueChanged, so the owner call in SXRepositoryItemComboBox_EditValueChanged is
        /// never reached without an owner.
        /// </summary>
        public SXRepositoryItemComboBox()
        {
            this.Modified += new EventHandler(repositoryItemComboBox_Modified);
        }
        public SXRepositoryItemComboBox(PropertyList pContainer)
        {
            parentContainer = pContainer;
            this.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.Modified += new EventHandler(repositoryItemComboBox_Modified);
            this.EditValueChanged += new EventHandler(SXRepositoryItemComboBox_EditValueChanged);
            this.CloseUp += new CloseUpEventHandler(OnRepositoryComboCloseup);
        }

        [Serializable]
        public delegate void ComboBoxEventHandler(object sender, PropertyListEventArgs e);
        /// <summary>
        /// Subscribers are checked first, so no args object is built when nobody listens. The
        /// sender is the ComboBoxEdit in the cell, and its OldEditValue and EditValue give the
        /// before and after values.
        /// </summary>
        public void repositoryItemComboBox_Modified(object sender, EventArgs e)
        {
            if (ComboBoxItemModified != null)
            {
                PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
                // CurrentRow and Key both receive this repository item's Name, the same key that
                // SXRepositoryItemComboBox_EditValueChanged sends to the owner.
                vgEventArgs.CurrentRow = this.Name;
                vgEventArgs.Key = this.Name;
                vgEventArgs.Value = ((ComboBoxEdit)sender).EditValue;
                vgEventArgs.OldValue = ((ComboBoxEdit)sender).OldEditValue;
                ComboBoxItemModified(sender, vgEventArgs);
            }
        }
        /// <summary>
        /// Runs when the dropdown closes. e.Value is the popup's chosen value, which can differ
        /// from the editor's EditValue at this moment, so it fills both Value and OldValue instead
        /// of reading the editor.
        /// </summary>
        private void OnRepositoryComboCloseup(object sender, CloseUpEventArgs e)
        {
            if (ComboBoxItemModified != null)
            {
                PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
                vgEventArgs.CurrentRow = this.Name;
                vgEventArgs.Key = this.Name;

                vgEventArgs.Value = e.Value;
                vgEventArgs.OldValue = e.Value;
                ComboBoxItemModified(sender, vgEventArgs);
            }
        }
        /// <summary>
        /// Only the PropertyList constructor hooks this handler, so parentContainer is set whenever
        /// it runs. With Buffered firing mode it runs once per buffered change rather than on every
        /// keystroke.
        /// </summary>
        private void SXRepositoryItemComboBox_EditValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
            vgEventArgs.Key = this.Name;
            vgEventArgs.OldValue = ((ComboBoxEdit)sender).OldEditValue;
            vgEventArgs.Value = ((ComboBoxEdit)sender).EditValue;
            parentContainer.RowItemValueChanged(sender, vgEventArgs);
        }
        /// <summary>
        /// Unhooks all three handlers that the PropertyList constructor may have added. With the
        /// parameterless constructor only Modified was added, and removing a handler that was never
        /// added has no effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Modified -= new EventHandler(repositoryItemComboBox_Modified);
                    this.EditValueChanged -= new EventHandler(SXRepositoryItemComboBox_EditValueChanged);
                    this.CloseUp -= new CloseUpEventHandler(OnRepositoryComboCloseup);
                    component.Dispose();
                }
                base.Dispose(disposing);
            }
            disposed = true;
        }
    }
    /// <summary>
    /// Has no PropertyList owner, so its only output is the ImageComboBoxItemModified event.
    /// </summary>
    public class SXRepositoryItemImageComboBox:RepositoryItemImageComboBox,IDisposable
    {
        public event ImageComboBoxEventHandler ImageComboBoxItemModified;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        public SXRepositoryItemImageComboBox()
        {
            this.Modified += new EventHandler(repositoryItemImageComboBox_Modified);
        }

        [Serializable]
        public delegate void ImageComboBoxEventHandler(object sender, PropertyListEventArgs e);
        public void repositoryItemImageComboBox_Modified(object sender, EventArgs e)
        {
            if (ImageComboBoxItemModified != null)
            {
                PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
                vgEventArgs.CurrentRow = this.Name;
                vgEventArgs.Key = this.Name;
                // The cast to ComboBoxEdit holds because the DevExpress ImageComboBoxEdit that
                // hosts this item derives from ComboBoxEdit.
                vgEventArgs.Value = ((ComboBoxEdit)sender).EditValue;
                vgEventArgs.OldValue = ((ComboBoxEdit)sender).OldEditValue;
                ImageComboBoxItemModified(sender, vgEventArgs);
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Modified -= new EventHandler(repositoryItemImageComboBox_Modified);
                    component.Dispose();
                }
            }
            disposed = true;
            base.Dispose(disposing);
        }
    }
}
