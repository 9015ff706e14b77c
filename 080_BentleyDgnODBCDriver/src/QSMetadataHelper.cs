using Renbevia.DotNetDSIExt;

namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// The metadata helper the data engine hands to the SQL engine; it keeps the engine and the connection settings.
    /// </summary>
    internal class QSMetadataHelper : IMetadataHelper
    {
        private QSDataEngine m_dataEngine;
        private Settings m_driverSettings;

        public QSMetadataHelper(QSDataEngine dataEngine, Settings driverSettings)
        {
            this.m_dataEngine = dataEngine;
            this.m_driverSettings = driverSettings;
        }
    }
}
