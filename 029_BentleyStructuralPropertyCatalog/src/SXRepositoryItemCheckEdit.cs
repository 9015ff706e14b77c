/*
 * Extends the DevExpress check-box repository item so check changes reach two kinds of listeners:
 * subscribers to its own StateChanged and SXCheckedChanged events and, when built with a
 * PropertyList, that container's RowItemValueChanged. Each handler wraps the original EventArgs in
 * a PropertyListEventArgs filled with the item's Name and the editor's new and old edit values.
 * Only the container-aware constructor hooks EditValueChanged, so only such instances forward
 * edits to a container. Dispose unhooks handlers and frees the held Component once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Data.OleDb;
using Bentley.Structural.PropertyCatalog.Client;
namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Derived from repository item check edit
    /// </summary>
    public class SXRepositoryItemCheckEdit : RepositoryItemCheckEdit, IDisposable
    {
         /// <summary>
         /// Set by the first Dispose call so later calls skip the unhooking and component disposal.
         /// </summary>
         bool disposed = false;
         Component component = new Component();
         /// <summary>
         /// Stays null with the parameterless constructor, which is why that constructor does not
         /// subscribe EditValueChanged.
         /// </summary>
         PropertyList parentContainer;

        public SXRepositoryItemCheckEdit()
        {
            this.CheckStateChanged += new EventHandler(this.repositoryItemCheckEdit_CheckStateChanged);
            this.CheckedChanged += new EventHandler(this.SXRepositoryItemCheckEdit_CheckedChanged);
        }

        public SXRepositoryItemCheckEdit(PropertyList pContainer)
        {
            parentContainer = pContainer;
            // Buffered mode makes the editor raise EditValueChanged after its buffering delay
            // rather than at once, so the container hears of the settled value.
            this.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;            
            this.CheckStateChanged += new EventHandler(this.repositoryItemCheckEdit_CheckStateChanged);
            this.EditValueChanged += new EventHandler(SXRepositoryItemCheckEdit_EditValueChanged);
            this.CheckedChanged += new EventHandler(this.SXRepositoryItemCheckEdit_CheckedChanged);
        }

        [Serializable]
        public delegate void CheckEditEventHandler(Object sender, PropertyListEventArgs e);

        private CheckEditEventHandler sxCheckedChangedHandler;
        public event CheckEditEventHandler SXCheckedChanged
        {
            add
            {
                // Delegate.Combine with a null first operand returns the new handler alone, and
                // removing the last handler yields null, which the null checks in the raising
                // methods rely on.
                sxCheckedChangedHandler = (CheckEditEventHandler)Delegate.Combine(sxCheckedChangedHandler, value);
            }
            remove
            {
                sxCheckedChangedHandler = (CheckEditEventHandler)Delegate.Remove(sxCheckedChangedHandler, value);
            }
        }


        private CheckEditEventHandler stateChangedHandler;

        public event CheckEditEventHandler StateChanged
        {
            add
            {
                stateChangedHandler = (CheckEditEventHandler)Delegate.Combine(stateChangedHandler, value);
            }

            remove
            {
                stateChangedHandler = (CheckEditEventHandler)Delegate.Remove(stateChangedHandler, value);
            }
        }

        /// <summary>
        /// Occures if a dialog check box state changed, this is usefull to determine a changed state of a 
        /// tristate check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void repositoryItemCheckEdit_CheckStateChanged(Object sender, EventArgs e)
        {
            if (stateChangedHandler != null)
            {
                PropertyListEventArgs p = new PropertyListEventArgs(e);
                p.CurrentRow = this.Name;
                // The sender is cast to CheckEdit, so this assumes the event comes from an editor
                // built from this item; any other sender type throws InvalidCastException.
                p.Value = ((CheckEdit)sender).EditValue;
                p.OldValue = ((CheckEdit)sender).OldEditValue;
                stateChangedHandler(sender, p);
            }

        }

        private void SXRepositoryItemCheckEdit_CheckedChanged(Object sender, EventArgs e)
        {
            if (sxCheckedChangedHandler != null)
            {
                PropertyListEventArgs p = new PropertyListEventArgs(e);
                // Same args layout as the state-change handler, but raised for SXCheckedChanged
                // subscribers instead.
                p.CurrentRow = this.Name;
                p.Value = ((CheckEdit)sender).EditValue;
                p.OldValue = ((CheckEdit)sender).OldEditValue;
                sxCheckedChangedHandler(sender, p);
            }
        }

        

        private void SXRepositoryItemCheckEdit_EditValueChanged(Object sender, EventArgs e)
        {
            PropertyListEventArgs p = new PropertyListEventArgs(e);
            // Unlike the check events, which fill CurrentRow, the container notification carries
            // the item's Name in Key.
            p.Key = this.Name;
            p.Value = ((CheckEdit)sender).EditValue;
            p.OldValue = ((CheckEdit)sender).OldEditValue;
            parentContainer.RowItemValueChanged(sender, p);
        }

        /// <summary>
        /// Disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Remove event handling
                    this.CheckStateChanged -= new EventHandler(this.repositoryItemCheckEdit_CheckStateChanged);
                    this.EditValueChanged -= new EventHandler(this.SXRepositoryItemCheckEdit_EditValueChanged);
                    // Dispose components
                    component.Dispose();
                }
            }
            // Marked disposed even when called with disposing false, and base.Dispose still runs
            // on every call.
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
