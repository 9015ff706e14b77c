/*
 * Extends the DevExpress button-edit repository item with a ButtonItemClicked event, typed by
 * ButtonEditEventHandler, and an optional PropertyList owner. Both constructors hook Click to
 * repositoryItemButton_Click. Only the PropertyList constructor also buffers EditValueChanged and
 * hooks SXRepositoryItemButtonEdit_EditValueChanged.
 */
using System;
using DevExpress .XtraEditors .Repository ;
using DevExpress .XtraEditors .Controls ;
using System .Drawing ;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class SXRepositoryItemButtonEdit:RepositoryItemButtonEdit,IDisposable
    {
        public event ButtonEditEventHandler ButtonItemClicked;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;
        public SXRepositoryItemButtonEdit()
        {
            this.Click += new EventHandler(repositoryItemButton_Click);
        }
        public SXRepositoryItemButtonEdit(PropertyList pContainer)
        {
            parentContainer = pContainer;
            // Buffered mode delays EditValueChanged, so rapid changes are raised as one event
            // instead of one per change.
            this.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            this.Click += new EventHandler(repositoryItemButton_Click);
            this.EditValueChanged += new EventHandler(SXRepositoryItemButtonEdit_EditValueChanged);
        }
        /// <summary>
        /// The disposed flag makes a repeated call skip both the unsubscription and base.Dispose.
        /// Removing a freshly built delegate works because delegates to the same method and target
        /// compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Click -= new EventHandler(repositoryItemButton_Click);
                    this.EditValueChanged -= new EventHandler(SXRepositoryItemButtonEdit_EditValueChanged);

                    component.Dispose();
                }
                base.Dispose(disposing);
            }
            disposed = true;
        }
        [Serializable]
        public delegate void ButtonEditEventHandler(object sender, PropertyListEventArgs e);
    }
}
