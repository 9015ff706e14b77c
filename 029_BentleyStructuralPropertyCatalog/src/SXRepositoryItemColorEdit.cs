/*
 * Extends the DevExpress color-edit repository item with a ColorItemValueChanged event and an
 * optional PropertyList owner. Both constructors route EditValueChanged to
 * repositoryItemColorEdit_EditValueChanged. Dispose removes that subscription and disposes the
 * held Component, and the disposed flag stops a second pass.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class SXRepositoryItemColorEdit : RepositoryItemColorEdit, IDisposable
    {
        public event ColorEditEventHandler ColorItemValueChanged;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;


        public SXRepositoryItemColorEdit()
        {
            this.EditValueChanged += new EventHandler(repositoryItemColorEdit_EditValueChanged);
        }
        public SXRepositoryItemColorEdit(PropertyList pContainer)
        {
            parentContainer = pContainer;
            this.EditValueChanged += new EventHandler(repositoryItemColorEdit_EditValueChanged);
        }
        [Serializable]
        public delegate void ColorEditEventHandler(object sender, PropertyListEventArgs e);
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // A new delegate for the same instance method compares equal to the one added
                    // in the constructor, so this removes that subscription.
                    this.EditValueChanged -= new EventHandler(repositoryItemColorEdit_EditValueChanged);
                    component.Dispose();
                }
            }
            disposed = true;
            base.Dispose(disposing);
        }

    }
}
