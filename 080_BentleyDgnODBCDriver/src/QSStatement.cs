using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// A statement of a connection; its data engine reads the design file named by the connection's settings.
    /// </summary>
    internal class QSStatement : DSIStatement
    {
        private Settings m_driverSettings;

        public QSStatement(QSConnection connection, Settings driverSettings)
            : base(connection)
        {
            this.m_driverSettings = driverSettings;
        }

        public override IDataEngine CreateDataEngine()
        {
            this.Connection.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSStatement", "CreateDataEngine");
            return new QSDataEngine(this, m_driverSettings);
        }
    }
}
