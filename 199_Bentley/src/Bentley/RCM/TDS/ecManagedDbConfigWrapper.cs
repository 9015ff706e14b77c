/*
 * Wraps a DbConfig form, creating it in the constructor, showing it modally through ___ShowDialog
 * and reporting its ReturnVal through GetReturnCode. Dispose releases the form.
 */
using System;
using System.Windows.Forms;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedDbConfigWrapper : IDisposable
    {
        private Bentley.RCM.UI.DbConfig dbConfig;
        /// <summary>
        /// The form is created at once, so a wrapper holds one live form from construction until
        /// disposal.
        /// </summary>
        public ecManagedDbConfigWrapper()
        {
            dbConfig = new Bentley.RCM.UI.DbConfig();
        }

        #region common dispose methods
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                //native::Dispose
                ((IDisposable)dbConfig)?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        public DialogResult ___ShowDialog()
        {

            // Returns whatever DialogResult the form gives; the form is kept, so ReturnVal can
            // still be read afterwards.
            return dbConfig.ShowDialog();
        }

        /// <summary>
        /// The bool is marshalled as a single byte so that native callers receive a one-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetReturnCode()
        {
            return dbConfig.ReturnVal;
        }
    }



}
