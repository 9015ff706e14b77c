using Renbevia.DotNetDSI;

namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// The driver class. The environment created by it is used by the driver manager to create new connections.
    /// </summary>
    public class QSDriver : DSIDriver
    {
        /// <summary>
        /// Driver properties are set once here, before any environment is created.
        /// </summary>
        public QSDriver()
        {
            this.SetDriverPropertyValues();
        }

        /// <summary>
        /// Held on the driver object; nothing shown here reads it.
        /// </summary>
        private string f_model;
        public string imodel
        {
            get { return f_model; }
            set { f_model = value; }
        }

        /// <summary>
        /// This function is responsible for creating and returning the environment object that is used by the driver manager
        /// to create connections
        /// </summary>
        /// <returns></returns>
        public override IEnvironment CreateEnvironment()
        {
            this.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSDriver", "CreateEnvironment");
            return new QSEnvironment(this);
        }

        #region PrivateMethods

        /// <summary>
        /// Sets all the driver properties
        /// </summary>
        private void SetDriverPropertyValues()
        {
            // Name reported to the driver manager; version is a fixed string.
            SetProperty(DriverPropertyKey.DSI_DRIVER_DRIVER_NAME, "DgnODBCDriver");
            SetProperty(DriverPropertyKey.DSI_DRIVER_VER, "00.00.0000");
        }
        #endregion
    }
}
