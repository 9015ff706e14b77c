using System;

namespace Bentley
{
    public sealed partial class IfcSession
    {
        public IfcSession(IFCVERSION ifcVersion, IntPtr modelRef)
        {
            m_pIfcVersion = ifcVersion;
            m_pModelRef = modelRef;
        }

        public IntPtr ModelRef { get { return m_pModelRef; } }

        /// <summary>
        /// The EXPRESS schema name that FILE_SCHEMA gives for the version.
        /// </summary>
        public static string SchemaName(IFCVERSION ifcVersion)
        {
            switch (ifcVersion)
            {
                case IFCVERSION.IFC1x5: return "IFC150";
                case IFCVERSION.IFC2x_final: return "IFC2X_FINAL";
                case IFCVERSION.IFC2x2_final: return "IFC2X2_FINAL";
                case IFCVERSION.IFC2x3: return "IFC2X3";
                case IFCVERSION.IFC4: return "IFC4";
                case IFCVERSION.structural_frame_schema: return "STRUCTURAL_FRAME_SCHEMA";
            }
            return null;
        }

        /// <summary>
        /// Opens a toolkit session and its repository; Close ends both.
        /// </summary>
        public unsafe void Open()
        {
            m_pSession = Module1.sdaiOpenSession();
            m_pRepository = Module1.sdaiOpenRepositoryBN(m_pSession, null);
        }

        /// <summary>
        /// A new empty model of the session's IFC version, saved to fileName; null when it cannot be created.
        /// </summary>
        public unsafe IfcModel GetModel(string fileName)
        {
            Sdai_Id* pModel = Module1.sdaiCreateModelBN(m_pRepository, fileName, SchemaName(m_pIfcVersion));
            return null == pModel ? null : new IfcModel(pModel, m_pModelRef);
        }

        /// <summary>
        /// The model read from the file; null (logged) when the toolkit cannot read it.
        /// </summary>
        public unsafe IfcModel ReadModel(string fileName)
        {
            Sdai_Id* pModel = Module1.sdaiOpenModelBN(m_pRepository, fileName);
            if (null == pModel)
            {
                IfcLogger.Error("Cannot read IFC file : ", fileName);
                return null;
            }
            return new IfcModel(pModel, m_pModelRef);
        }
    }
}
