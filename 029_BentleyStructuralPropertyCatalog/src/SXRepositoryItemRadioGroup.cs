/*
 * Extends the DevExpress radio-group repository item so a selection change is passed on twice,
 * first to RadioButtonSelectionChanged subscribers and then, when a PropertyList was supplied, to
 * its RowItemValueChanged. Both receive the same PropertyListEventArgs, built once from the item's
 * Name and the group's selection. Dispose unhooks the handler and frees the held Component once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Data.OleDb;


namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Derived from repository item radio group
    /// </summary>
    public class SXRepositoryItemRadioGroup : RepositoryItemRadioGroup, IDisposable
    {
        private bool disposed = false;
        private Component component = new Component();
        /// <summary>
        /// Stays null with the parameterless constructor; the change handler checks for that before
        /// notifying.
        /// </summary>
        private PropertyList parentContainer;

        public SXRepositoryItemRadioGroup()
        {
            this.EditValueChanged += new EventHandler(this.SXRepositoryItemRadioGroup_EditValueChanged);
        }

        public SXRepositoryItemRadioGroup(PropertyList pContainer)
        {
            parentContainer = pContainer;
            this.EditValueChanged += new EventHandler(this.SXRepositoryItemRadioGroup_EditValueChanged);

        }

        //Delegate to fire a RadioButtonSelectionChanged event
        [Serializable]
        public delegate void RadioGroupEventHandler(Object sender, PropertyListEventArgs e);

        private RadioGroupEventHandler selectionChangedHandler;

        public event RadioGroupEventHandler RadioButtonSelectionChanged
        {
            add
            {
                selectionChangedHandler = (RadioGroupEventHandler)Delegate.Combine(selectionChangedHandler, value);
            }
            remove
            {
                selectionChangedHandler = (RadioGroupEventHandler)Delegate.Remove(selectionChangedHandler, value);
            }
        }

        /// <summary>
        /// Occures if the value of a radio group changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SXRepositoryItemRadioGroup_EditValueChanged(Object sender, EventArgs e)
        {
            PropertyListEventArgs p = new PropertyListEventArgs(e);
            // Key and CurrentRow both take Name, so a listener reading either field finds the
            // item.
            p.Key = this.Name;
            p.CurrentRow = this.Name;
            // Value is the SelectedIndex position while OldValue is the previous edit value, so
            // they can differ in kind: moving from item value 10 to the third item, value 30,
            // gives Value 2 and OldValue 10.
            p.Value = ((RadioGroup)sender).SelectedIndex;
            p.OldValue = ((RadioGroup)sender).OldEditValue;
            // Subscribers run before the container and share the same args object, so any change
            // they make to it is seen by the container.
            if(selectionChangedHandler != null)
            {
                selectionChangedHandler(sender, p);
            }
            if (parentContainer != null)
            {
                parentContainer.RowItemValueChanged(sender, p);
            }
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
                    this.EditValueChanged -= new EventHandler(this.SXRepositoryItemRadioGroup_EditValueChanged);
                    // Dispose components
                    component.Dispose();
                }
            }
            // Set even when disposing is false, and base.Dispose still runs on repeated calls.
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
