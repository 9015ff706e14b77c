using Renbevia.DotNetDSI;

namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// The environment the driver creates; the driver manager makes its connections from it.
    /// </summary>
    public class QSEnvironment : DSIEnvironment
    {
        public QSEnvironment(QSDriver driver)
            : base(driver)
        {
        }

        public override IConnection CreateConnection()
        {
            this.Driver.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSEnvironment", "CreateConnection");
            return new QSConnection(this);
        }
    }
}
