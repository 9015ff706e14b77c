using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Provides named access to whether export is allowed for a rights-protected repository.
    /// </summary>
    public class RightsProtectedRepositoryConnectionAccessor : 
        NamedValueAccessor<RightsProtectedRepositoryConnectionAccessor,RightsProtectedRepositoryConnectionAccessor>
    {
        #region Fields

        /// <summary>
        /// Fixed at construction; an accessor instance answers for one export setting only.
        /// </summary>
        private readonly bool m_isExportAllowed;

        #endregion

        #region Ctors and Methods

        /// <summary>
        /// Initializes a new instance of the RightsProtectedRepositoryConnectionAccessor class.
        /// </summary>
        /// <param name="isExportAllowed"><c>true</c> if export is allowed, <c>false</c> otherwise.</param>
        public RightsProtectedRepositoryConnectionAccessor(bool isExportAllowed)
        {
            m_isExportAllowed = isExportAllowed;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets whether export is allowed for the repository.
        /// </summary>
        public bool IsExportAllowed
        {
            get { return m_isExportAllowed; }
        }
        #endregion
    }
}
