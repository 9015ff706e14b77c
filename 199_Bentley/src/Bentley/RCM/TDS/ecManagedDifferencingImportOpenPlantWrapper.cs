/*
 * Wraps an OpenPlant design-sync import object for native callers. The constructor turns an
 * integer into the import type, subscribes a reference-file transform handler, and hands the
 * import object the three change-set lists it keeps in its fields. After construction, callers
 * show the import form with ___ShowDialog and release the import object with Dispose. Two static
 * helpers turn native UTF-16 strings into managed strings and write cable data as XML-like text.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace Bentley.RCM.TDS
{
    public partial class ecManagedDifferencingImportOpenPlantWrapper : IDisposable
    {
        private Bentley.RCM.UI.DesignSyncImportForOpenPlant _oDesignSyncImport;

        //Change set
        private List<Bentley.RCM.UI.EquipmentInfoInSchema> _lstEqpChangeSet;
        private List<Bentley.RCM.UI.CableInfoInSchema> _lstCableChangeSet;
        private List<Bentley.RCM.UI.EquipmentMapInShcema> _lstEquipmentMapChangeSet;

        /// <summary>
        /// Native pointer held as given; Dispose never frees it, so the caller keeps ownership and
        /// must keep it valid while this wrapper lives.
        /// </summary>
        unsafe global::Native.CableMap* _mapCables;

        #region public member functions

        public unsafe ecManagedDifferencingImportOpenPlantWrapper(global::Native.CableMap* pi_mCables,int iType)
        {
            // The integer is cast straight to ImportIModelType, so the caller must pass a value
            // that matches that enum.
            _oDesignSyncImport = new Bentley.RCM.UI.DesignSyncImportForOpenPlant((Bentley.RCM.UI.ImportIModelType)iType);
            _oDesignSyncImport.CallbackAdjustTransformForReferenceFile += new Bentley.RCM.UI.DesignSyncImportForOpenPlant.AdjustTransformForReferenceFile(_AdjustTransformForReferenceFile);
            _mapCables = pi_mCables;
            _lstEqpChangeSet = new List<Bentley.RCM.UI.EquipmentInfoInSchema>();
            _lstCableChangeSet = new List<Bentley.RCM.UI.CableInfoInSchema>();
            _lstEquipmentMapChangeSet = new List<Bentley.RCM.UI.EquipmentMapInShcema>();

            // The lists are reference objects, so the import object gets the same instances these
            // fields hold, and anything it adds can be read through the fields.
            _oDesignSyncImport.___InitEqpList( _lstEqpChangeSet);
            _oDesignSyncImport.___InitCableList( _lstCableChangeSet, _lstEquipmentMapChangeSet);
        }


        #endregion

        #region common dispose methods

        /// <summary>
        /// The false (finalizer) path does nothing, and only the import object is disposed; the
        /// conditional call is skipped if it does not implement IDisposable.
        /// </summary>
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

        public static unsafe String ToString(char* str)
        {
            // A null pointer gives null instead of an exception.
            if (str == null)
                return null;
            // Reads UTF-16 characters up to the first null terminator.
            return Marshal.PtrToStringUni(new IntPtr(str));
        }
        public static unsafe string GetCableFromIModel(char* pi_wFileName)
        {
            List<Bentley.RCM.UI.CableInfoInSchema> lstCableChangeSet= new List<Bentley.RCM.UI.CableInfoInSchema>();
            // Each cable becomes a Cable element with id and guid, a VoltageLevel property, one
            // Property per UDA variable, and From and To elements that carry the panel as id and
            // the endpoint ID as name.
            String msg = "<iModel>";
            msg += "<Cables>";
            foreach (Bentley.RCM.UI.CableInfoInSchema oCable in lstCableChangeSet)
            {
                msg += "<Cable id=\"";
                msg += oCable.cID;

                msg += "\" guid=\"" ;
                string cGUID = oCable.cGUID;
                msg += cGUID;
                msg += "\" >";

                msg += "<Property id=\"VoltageLevel\" val=\"";
                msg += oCable.cVoltage;
                msg += "\" />";

                foreach (Bentley.RCM.UI.UDAVariables udavar in oCable.listUDAVARIABLES)
                {
                    msg += "<Property id=\"";
                    msg += udavar.NAME;
                    msg += "\" val=\"";
                    msg += udavar.VALUE;
                    msg += "\" />";
                }

                msg += "<From id=\"";
                msg += oCable.cSourcePanel;
                msg += "\" name=\"";
                msg += oCable.cSourceID;
                msg += "\" />";

                msg += "<To id=\"";
                msg += oCable.cTargetPanel;
                msg += "\" name=\"";
                msg += oCable.cTargetID;
                msg += "\" />";

                msg += "</Cable>";
            }
            msg += "</Cables>";
            msg += "</iModel>";
            return msg;
        }
    }
}
