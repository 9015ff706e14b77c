/*
 * Wraps a native client-attribute structure reached through m_clientAttributesP and exposes it as
 * managed ClientAttribute objects and typed setters. Reading Attributes walks the native names and
 * fetches each attribute by name on every access. SetArchitecture and SetPlatformType pass managed
 * enums to Entitlibdll and turn any non-zero status into a LicenseClientException. Dispose sends
 * cleanup to DisposeUnmanaged and suppresses finalization.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;

namespace Bentley.SelectServer.ManagedClient
    {
    public partial class ClientAttributes : IDisposable
        {
        private bool m_isDisposed;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        [System.Security.SecurityCritical]
        internal unsafe ClientAttrStruct* m_clientAttributesP;

        /// <summary>
        /// Written only by the private Attributes setter; the Attributes getter does not read it.
        /// </summary>
        private List<ClientAttribute> m_clientAttributes;

        public List<ClientAttribute> Attributes
            {
            // Each read builds a new list from native data, so two reads return different List
            // instances.
            get { return this.GetAttributeList();}
            private set { m_clientAttributes = value; }
            }

        internal unsafe ClientAttrStruct* GetClientAttributesStructP()
            {
            return m_clientAttributesP;
            }

        // Function that retrieves the ClientAttributes list
        internal List<ClientAttribute> GetAttributeList()
            {
            List<ClientAttribute> attributeList = new List<ClientAttribute>(0);
            string name;
            foreach (string str in this.GetClientAttributeNames())
                {
                name = str;
                attributeList.Add(this.GetClientAttribute(name));
                }
            return attributeList;
            }

        /// <summary>
        /// Set the Architecture in ClientAttributes.
        /// </summary>
        public unsafe void SetArchitecture(Architecture arch)
            {
            // The managed Architecture is cast to the native ARCHITECTURE by underlying value, so
            // both enums must keep matching numbers.
            int returnStatus = Entitlibdll.LicenseClient_SetArchitecture(m_clientAttributesP, (ARCHITECTURE)arch);
            // Zero means success; any other value is cast to StatusInt and thrown, so a status
            // equal to CLIENT_BADARG surfaces as that code.
            if (returnStatus != 0)
                {
                throw new LicenseClientException((StatusInt)returnStatus);
                }
            }

        /// <summary>
        /// Set the PlatformType in ClientAttributes.
        /// </summary>
        public unsafe void SetPlatformType(PlatformType platformType)
            {
            // Uses the same value cast as SetArchitecture, here from PlatformType to
            // PLATFORM_TYPE.
            int returnStatus = Entitlibdll.LicenseClient_SetPlatformType(m_clientAttributesP, (PLATFORM_TYPE)platformType);
            if (returnStatus != 0)
                {
                throw new LicenseClientException((StatusInt)returnStatus);
                }
            }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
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
