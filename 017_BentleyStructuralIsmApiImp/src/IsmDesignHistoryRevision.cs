/*
 * Holds one design history revision: its repository path, major and minor version, author and
 * description. The values are set once in the constructor and exposed read-only through the 3.0,
 * 4.0 and 5.0 revision interfaces, so a single object serves callers of all three API versions.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmDesignHistoryRevision : Structural.Ism.Api_3_0.IIsmDesignHistoryRevision,
                                            Structural.Ism.Api_4_0.IIsmDesignHistoryRevision,
                                            Structural.Ism.Api_5_0.IIsmDesignHistoryRevision
    {
        /// <summary>
        /// Stores the arguments exactly as given, with no checks, so null strings and any version
        /// numbers are accepted and returned unchanged by the getters.
        /// </summary>
        public IsmDesignHistoryRevision(string repositoryPath, 
                                        int majorVersion, 
                                        int minorVersion,
                                        string author,
                                        string description)
        {
            m_repositoryPath = repositoryPath;
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_author = author;
            m_description = description;
        }

        public string Author
        {
            get { return m_author; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public int MajorVersion
        {
            get { return m_majorVersion; }
        }

        public int MinorVersion
        {
            get { return m_minorVersion; }
        }

        public string RepositoryPath
        {
            get { return m_repositoryPath; }
        }

        private int m_majorVersion;
        private int m_minorVersion;
        private string m_author;
        private string m_description;
        private string m_repositoryPath;
    }
}
