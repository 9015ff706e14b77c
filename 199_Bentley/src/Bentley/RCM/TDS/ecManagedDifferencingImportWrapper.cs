/*
 * Runs a design-sync import dialog that compares imported equipment with existing equipment from
 * native blocks. The constructor converts both native blocks to managed lists with _MakeEqpList,
 * passes them to the form with an empty change-set list, and keeps that list in a field.
 * ___ShowDialog shows the form, Dispose releases it, and ToString converts native wide strings.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Native;

namespace Bentley.RCM.TDS
{
    public partial class ecManagedDifferencingImportWrapper : IDisposable
    {
        private Bentley.RCM.UI.DesignSyncImport _oDesignSyncImport;
        /// <summary>
        /// Public native pointer for changed cables; it is not set anywhere in the code here.
        /// </summary>
        unsafe public OpaqueBlock40K* _changedCables;

        List<Bentley.RCM.UI.EquipmentInfo> _lstEqpChangeSet;

        #region public member functions

        /// <summary>
        /// The pio_aChangedEquipments argument is accepted but not stored by this constructor.
        /// </summary>
        public unsafe ecManagedDifferencingImportWrapper(OpaqueBlock40L* pi_pEquipments, OpaqueBlock40L* pi_aEquipmentsImport,
            OpaqueBlock40L* pio_aChangedEquipments)
        {
            _oDesignSyncImport = new Bentley.RCM.UI.DesignSyncImport(true);
            // The local list shares the field's name; assigning it to this._lstEqpChangeSet makes
            // the field and the form use one list object.
            List<Bentley.RCM.UI.EquipmentInfo> _lstEqpChangeSet = new List<Bentley.RCM.UI.EquipmentInfo>();
            this._lstEqpChangeSet = _lstEqpChangeSet;
            // The imported equipment is passed first and the existing equipment second, followed
            // by the change-set list.
            _oDesignSyncImport.___InitEqpList(this._MakeEqpList(pi_aEquipmentsImport), this._MakeEqpList(pi_pEquipments), _lstEqpChangeSet);
        }


        #endregion

        #region common dispose methods

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                //native::Dispose
                (_oDesignSyncImport as IDisposable)?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public System.Windows.Forms.DialogResult ___ShowDialog()
        {

            return _oDesignSyncImport.___ShowDesignSyncForm();
        }
        
        /// <summary>
        /// Same conversion as a static helper, but it is an instance method here: null gives null,
        /// otherwise UTF-16 text up to the first terminator.
        /// </summary>
        public unsafe String ToString(char* str)
        {
            if (str == null)
                return null;
            return Marshal.PtrToStringUni(new IntPtr(str));
        }
    }
}
