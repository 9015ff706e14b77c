/*
 * Holds pageable content that is not EC instances, together with the content group it belongs to
 * and the assembly and type names of a mapper that can turn its elements into data sets. Paging,
 * the connection or session, and the data supplier all go straight to the PageableContainer base;
 * this class keeps only the extra metadata. Every constructor starts the change-set state at
 * Added, and that state is the one value that can change after construction.
 */
using Bentley.EC.Presentation.Service;
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// Container class for any data other than EC instance. It nests underlying data within ContentServiceElement.
    /// </summary>
    public class ContentProviderPageableContainer : PageableContainer<object>
        {
        private ContentGroup m_contentGroup;
        private string m_mapperAssemblyName;
        private string m_mapperType;
        private ChangeSetElementState m_changeSetElementState;

        /// <summary>
        /// Fullest form. The overload without a cache count delegates here with -1; the other two
        /// overloads call the base constructors directly.
        /// </summary>
        public ContentProviderPageableContainer (ContentGroup contentGroup, RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<object> supplier, string mapperAssemblyName, string mapperType) : base(connection, elementCount, pageSize, numberOfPreviousPagesToCache, supplier)
            {
            m_contentGroup = contentGroup;
            m_mapperAssemblyName = mapperAssemblyName;
            m_mapperType = mapperType;
            m_changeSetElementState = ChangeSetElementState.Added;
            }

        public ContentProviderPageableContainer (ContentGroup contentGroup, RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<object> supplier, string mapperAssemblyName, string mapperType) : this(contentGroup, connection, elementCount, pageSize, -1, supplier, mapperAssemblyName, mapperType)
            {
            }

        /// <summary>
        /// Leaves both mapper names null, so MapperAssembyName and MapperType return null for
        /// containers built this way.
        /// </summary>
        public ContentProviderPageableContainer (ContentGroup contentGroup, RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<object> supplier) : base(connection, elementCount, pageSize, supplier)
            {
            m_contentGroup = contentGroup;
            m_changeSetElementState = ChangeSetElementState.Added;
            }

        /// <summary>
        /// Binds the base to an ECSession instead of a RepositoryConnection; otherwise it stores
        /// the same fields as the connection form.
        /// </summary>
        public ContentProviderPageableContainer (ContentGroup contentGroup, ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<object> supplier, string mapperAssemblyName, string mapperType) : base(session, elementCount, pageSize, supplier)
            {
            m_contentGroup = contentGroup;
            m_mapperAssemblyName = mapperAssemblyName;
            m_mapperType = mapperType;
            m_changeSetElementState = ChangeSetElementState.Added;
            }

        public ContentGroup ContentGroup
            {
            get { return m_contentGroup; }
            }

        public string MapperAssembyName
            {
            get { return m_mapperAssemblyName; }
            }

        public string MapperType
            {
            get { return m_mapperType; }
            }

        /// <summary>
        /// Every constructor sets this to Added; callers may overwrite it afterwards.
        /// </summary>
        public ChangeSetElementState ChangeSetElementState
            {
            get { return m_changeSetElementState; }
            set { m_changeSetElementState = value; }
            }
        }
    }
