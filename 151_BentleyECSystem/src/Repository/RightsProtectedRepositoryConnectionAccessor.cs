using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Threading;


namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Rights accessor used to indicate rights based bridge operations.
    /// </summary>
    public class RightsProtectedRepositoryConnectionAccessor : Bentley.Collections.NamedValueAccessor<RightsProtectedRepositoryConnectionAccessor, RightsProtectedRepositoryConnectionAccessor>
        {
        /// <summary>
        /// Fixed at construction; no member of this class changes it afterwards.
        /// </summary>
        bool m_isExportAllowed;

        /// <summary>
        /// Initializes a new instance of the <see cref="RightsProtectedRepositoryConnectionAccessor"/> class.
        /// </summary>
        /// <param name="isExportAllowed">if set to <c>true</c> indicates that export is allowed.</param>
        public RightsProtectedRepositoryConnectionAccessor (bool isExportAllowed)
            {
            // The flag is stored as given, so export stays allowed or denied for the lifetime of
            // this accessor instance.
            m_isExportAllowed = isExportAllowed;
            }

        /// <summary>
        /// Gets a value indicating whether this instance is export allowed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is export allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsExportAllowed
            {
            get
                {
                return m_isExportAllowed;
                }
            }
        }
    }
