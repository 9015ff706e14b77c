/*
 * Extends the DevExpress spin-edit repository item with a SpinCtrlValueChanged event and an
 * optional PropertyList owner. Both constructors route EditValueChanged to
 * repositoryItemSpinCtrl_ValueChanged. The PropertyList constructor also turns an Enter press into
 * a focus report to that owner.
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
    public partial class SXRepositoryItemSpinCtrl : RepositoryItemSpinEdit, IDisposable
    {
        public event SpinCtrlEventHandler SpinCtrlValueChanged;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;

        public SXRepositoryItemSpinCtrl()
        {
            this.EditValueChanged += new EventHandler(repositoryItemSpinCtrl_ValueChanged);
        }
        public SXRepositoryItemSpinCtrl(PropertyList pContainer)
        {
            parentContainer = pContainer;
            this.EditValueChanged += new EventHandler(repositoryItemSpinCtrl_ValueChanged);
            this.KeyDown += new KeyEventHandler(SXRepositoryItemSpinCtrl_KeyDown);
        }
        /// <summary>
        /// Only the PropertyList constructor hooks this handler, so parentContainer is set here.
        /// Keys.Return is the Enter key. The editor's Properties.Name is passed as both the first
        /// and the second argument of FireRowItemFocusChanged.
        /// </summary>
        private void SXRepositoryItemSpinCtrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                parentContainer.FireRowItemFocusChanged(((SpinEdit)sender).Properties.Name, ((SpinEdit)sender).Properties.Name);
        }
        [Serializable]
        public delegate void SpinCtrlEventHandler(object sender, PropertyListEventArgs e);

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.EditValueChanged -= new EventHandler(repositoryItemSpinCtrl_ValueChanged);
                    component.Dispose();
                }
            }
            disposed = true;
            base.Dispose(disposing);
        }

    }
}
