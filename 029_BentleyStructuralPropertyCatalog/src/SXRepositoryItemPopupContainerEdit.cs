/*
 * Wraps the DevExpress popup container repository item, adding only a private Component that
 * Dispose frees once; the disposed flag keeps repeated calls from freeing it again, while
 * base.Dispose runs every time.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;


namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Derived from repository item popup container edit
    /// </summary>
    public class SXRepositoryItemPopupContainerEdit : RepositoryItemPopupContainerEdit, IDisposable
    {
        private bool disposed = false;
        /// <summary>
        /// Owned by this item and disposed only on the managed path, when disposing is true.
        /// </summary>
        private Component component = new Component();
        

        public SXRepositoryItemPopupContainerEdit()
        {            
            
        }


        public void InitPopupContainerControl()
        {
            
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
                    // Dispose components
                    component.Dispose();
                }
            }
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
