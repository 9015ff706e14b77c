using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.RCM.TDS
{
    public partial class ecManagedBaseManagerWrapper
    {
        /// <summary>The manager dialog is created first, so a derived constructor finds it in _oManager.</summary>
        protected ecManagedBaseManagerWrapper()
        {
            __CreateManagerDialog();
        }

        /// <summary>Shows the manager dialog over the native tree the host hands in, loaded from its grids.</summary>
        public unsafe DialogResult ___ShowDialog(ecTree* pi_opTree)
        {
            _opTree = pi_opTree;
            __BeginInitDialog();
            __BuildMainMenu();
            _ReloadData();
            __EndInitDialog();
            return _oManager.ShowDialog();
        }

        protected void _OnOKButtonClicked(object sender, EventArgs e)
        {
            _oManager.DialogResult = DialogResult.OK;
        }

        protected void _OnCancelButtonClicked(object sender, EventArgs e)
        {
            _oManager.DialogResult = DialogResult.Cancel;
        }

        protected void _OnDialogClose()
        {
        }

        protected virtual void _propertyGridAfterEdit(int pi_iRow, int pi_iCol)
        {
        }

        protected virtual void _OnGrid1MgrSelectionChanged(List<int> pi_liCol)
        {
        }
    }
}
