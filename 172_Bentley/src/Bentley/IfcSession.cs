/*
 * Holds the SDAI session and repository handles used for IFC access, together with the schema
 * version and a model reference. Close releases the repository and then the session, and resets
 * both handles.
 */
using Bentley.Exceptions;

namespace Bentley
{
    public sealed partial class IfcSession
    {
        /*---------------------------------------------------------------------------------*//**
        * Logical Pointer on a open session
        +---------------+---------------+---------------+---------------+---------------+------*/
        unsafe Sdai_Id* m_pSession;

        /*---------------------------------------------------------------------------------*//**
        * Logical Pointer on a open repository
        +---------------+---------------+---------------+---------------+---------------+------*/
        unsafe Sdai_Id* m_pRepository;

        /*---------------------------------------------------------------------------------*//**
        * IFC Schema version
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IFCVERSION m_pIfcVersion;

        nint m_pModelRef;

        /*---------------------------------------------------------------------------------*//**
        * Close a IFC session and a repository if it was opened
        +---------------+---------------+---------------+---------------+---------------+------*/
        public unsafe void Close()
        {
            // The repository is closed first, while the session it belongs to is still open.
            Module1.sdaiCloseRepository (m_pRepository);
            Module1.sdaiCloseSession (m_pSession);

            // Zeroing the handles afterwards means they no longer point at released SDAI objects.
            m_pRepository = (Sdai_Id*)0;
            m_pSession = (Sdai_Id*)0;
        }
};
}
