/*
 * Runs an equipment-map import dialog that compares database maps with maps read from a
 * spreadsheet. The constructor converts both native blocks to managed lists, gives them to the
 * form, subscribes ___AddChangeSet for change sets and stores the native output block.
 * ___ShowDialog shows the form, and Dispose releases it.
 */
using System;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public partial class ecManagedEqpMapImportWrapper : IDisposable
    {
        private Bentley.RCM.UI.EquipmentMapImport _oEqpMapImport;
        /// <summary>
        /// Native block passed in by the caller; it is stored so the change-set callback has a
        /// target.
        /// </summary>
        unsafe public OpaqueBlock40M* _changedEqpMaps;
        /// <summary>
        /// The database maps are passed to the form first and the spreadsheet maps second, and the
        /// progress bar is turned on only after all set-up is done.
        /// </summary>
        public unsafe ecManagedEqpMapImportWrapper(OpaqueBlock40M* aDBEqpMaps, OpaqueBlock40M* aXLSEqpMaps, OpaqueBlock40M* aChangedEqpMaps)
        {
            _oEqpMapImport = new Bentley.RCM.UI.EquipmentMapImport();
            _oEqpMapImport.___InitEquipmentMapList(_MakeEqpMapList(aDBEqpMaps), _MakeEqpMapList(aXLSEqpMaps));
            _oEqpMapImport.CallbackOnAddChangeSet += new Bentley.RCM.UI.EquipmentMapImport.AddChangeSet(___AddChangeSet);
            this._changedEqpMaps = aChangedEqpMaps;
            _oEqpMapImport.___showProgressBar(true);
        }

        #region common dispose methods

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                //native::Dispose
                (_oEqpMapImport as IDisposable)?.Dispose();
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
            // The form's own show method gives the DialogResult.
            return _oEqpMapImport.___ShowDesignSyncForm();
        }

        /// <summary>
        /// Null gives null; otherwise the UTF-16 text is read up to its terminator.
        /// </summary>
        public unsafe String ToString(char* str)
        {
            if (str == null)
                return null;
            return Marshal.PtrToStringUni(new IntPtr(str));
        }
    }
}
