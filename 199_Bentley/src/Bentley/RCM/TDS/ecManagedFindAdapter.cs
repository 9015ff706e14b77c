/*
 * Lazily created singleton that holds an optional DFind dialog. The constructor leaves the dialog
 * null, and the constructor is public, so instances other than the singleton can also be made.
 * Disposal disposes the dialog only if one was assigned. Dispose(false) releases nothing.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Bentley.MicroStation;
using Bentley.RCM.UI.Common;
using Bentley.RCM.UI;
using Telerik.WinControls.UI;

namespace Bentley.RCM.TDS
{
    public class ecManagedFindAdapter : IDisposable
    {
        /// <summary>
        /// Created on the first ___GetInstance call and never reset here.
        /// </summary>
        private static ecManagedFindAdapter _oFindAdapter = null;

        DFind _oFind;
        unsafe ecTree* _pTree;

        public static ecManagedFindAdapter ___GetInstance()
        {
            if (null == _oFindAdapter)
                _oFindAdapter = new ecManagedFindAdapter();
            return _oFindAdapter;
        }

        public ecManagedFindAdapter ()
        {
            _oFind = null; // No need to create manager unless going to be used
        }

        private void ReleaseResources()
        {
            // A wrapper whose dialog was never created disposes nothing; the field keeps its
            // reference after Dispose.
            DFind oLocalFind = this._oFind;
            if (null != oLocalFind)
            {
                oLocalFind.Dispose();
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
