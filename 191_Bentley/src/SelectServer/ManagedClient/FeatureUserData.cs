/*
 * Wraps a native feature user-data map, lets callers add key and value entries, and reports the
 * map size. The three-argument AddFeatureUserData folds metadata into the value string before
 * handing off to the two-argument overload.
 */
using System;
using System.Security.Permissions;
using System.Security;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.SelectServer.ManagedClient
    {
    public partial class FeatureUserData : IDisposable
        {
        private bool m_isDisposed;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        [System.Security.SecurityCritical]
        internal unsafe FeatureUserDataMap* m_featureUserData;

        internal unsafe FeatureUserDataMap* GetFeatureUserDataMapP()
            {
            return m_featureUserData;
            }

        /// <summary>
        /// Add a given user data to the FeatureUserData
        /// </summary>
        public void AddFeatureUserData(string key, string value, string metadata)
            {
            // Joins value and metadata with '^': ("k", "a", "b") stores "a^b" under "k". A null
            // metadata gives "a^", because string.Format writes null as empty.
            this.AddFeatureUserData(key, string.Format("{0}^{1}", value, metadata));
            }

        /// <summary>
        /// Asks Entitlibdll for the entry count of the map that m_featureUserData points to.
        /// </summary>
        public unsafe uint GetFeatureUserDataMapSize()
            {
            return Entitlibdll.LicenseClient_GetFeatureUserDataMapSize(m_featureUserData);
            }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                // A true argument goes to DisposeUnmanaged; false goes to Destruct.
                DisposeUnmanaged();
                }
            else
                {
                Destruct();
                }
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
