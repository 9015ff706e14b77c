using System.Data;
using System.Data.Common;

namespace Renbevia.Net
{
    /// <summary>
    /// The connection's one outstanding transaction: commit and rollback go to the DSI connection, and either ends
    /// it, so that the connection may begin another.
    /// </summary>
    public sealed class RenbeviaTransaction : DbTransaction
    {
        private readonly IsolationLevel m_IsolationLevel;

        internal RenbeviaTransaction(RenbeviaConnection connection, IsolationLevel isolationLevel)
        {
            Connection = connection;
            m_IsolationLevel = isolationLevel;
        }

        public new RenbeviaConnection Connection { get; internal set; }

        protected override DbConnection DbConnection => Connection;

        public override IsolationLevel IsolationLevel => m_IsolationLevel;

        public override void Commit()
        {
            try { Connection.DSIConnection.Commit(); }
            finally { Connection.Transaction = null; }
        }

        public override void Rollback()
        {
            try { Connection.DSIConnection.Rollback(); }
            finally { Connection.Transaction = null; }
        }
    }
}
