using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using Bentley.ECSystem.Repository;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Operation context extension that carries a repository connection
    /// for client-server communication.
    /// </summary>
    internal class RepositoryConnectionOperationExtension : IExtension<OperationContext>
        {
        private RepositoryConnection m_connection;

        /// <summary>
        /// Initializes an operation context extension.
        /// </summary>
        /// <param name="connection">Repository connection to extend</param>
        public RepositoryConnectionOperationExtension (RepositoryConnection connection)
            {
            m_connection = connection;
            }

        /// <summary>
        /// The extended repository connection instance.
        /// </summary>
        public RepositoryConnection Connection
            {
            get { return m_connection; }
            }

        /// <summary>
        /// Attaches an extension to an extensible object.
        /// </summary>
        /// <param name="owner">Owner to attach to</param>
        public void Attach (OperationContext owner)
            {
            }

        /// <summary>
        /// Detaches an extension from an extensible object.
        /// </summary>
        /// <param name="owner">Owner to detach from</param>
        public void Detach (OperationContext owner)
            {
            }

        /// <summary>
        /// Gets and sets the OperationContext extension for
        /// the current OperationContext.
        /// </summary>
        public static RepositoryConnectionOperationExtension Current
            {
            get
                {
                // Outside a WCF call there is no operation context, so the getter returns null
                // instead of throwing.
                if (null != OperationContext.Current)
                    {
                    // Returns null when no extension of this type has been added to the current
                    // operation.
                    return OperationContext.Current.Extensions.Find<RepositoryConnectionOperationExtension>();
                    }
                return null;
                }
            set
                {
                // Outside a WCF call the assignment is silently ignored. Each set adds another
                // extension rather than replacing one, and Find returns a single match.
                if (null != OperationContext.Current)
                    {
                    OperationContext.Current.Extensions.Add (value);
                    }
                }
            }
        }
    }
