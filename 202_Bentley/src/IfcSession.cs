/*
 * Holds the native session and repository handles of an IFC session, with its IFC version and DGN
 * model reference. Close closes the repository before the session and then nulls both handles.
 */
using System;

namespace Bentley
{
    public sealed partial class IfcSession
    {
        // System objects
        private unsafe Sdai_Id* m_pSession;
        private unsafe Sdai_Id* m_pRepository;

        public IFCVERSION m_pIfcVersion;

        private IntPtr m_pModelRef;
        public IntPtr ModelRef { get { return m_pModelRef; } }

        public unsafe void Close()
        {
            NativeMethods.sdaiCloseRepository(m_pRepository);
            NativeMethods.sdaiCloseSession(m_pSession);
            m_pRepository = null;
            m_pSession = null;
        }
    }

}
