/*
 * Connection string builder base that may start the shared driver log when it is constructed. It
 * records in a PreloadLogging key whether a logger exists.
 */
namespace Renbevia.Net
{
    using System.ComponentModel;
    using System.Data.Common;
    using Renbevia.DotNetDSI;

    public abstract class RenbeviaConnectionStringBuilder : DbConnectionStringBuilder
    {
        #region Fields

        /// <summary>
        /// The PreloadLogging entry.
        /// </summary>
        private static readonly string PRELOADLOGGING = "PreloadLogging";


        #endregion // Fields

        /// <summary>
        /// Instantiates a new instance of <see cref="RenbeviaConnectionStringBuilder"/>.
        /// </summary>
        public RenbeviaConnectionStringBuilder()
        {
            // Creates a logger only if none exists and the registry value allows it. This must run
            // before the entrance log and the PreloadLogging assignment so that both see the
            // logger.
            RenbeviaLog.SetPreloadLogging(true);
            RenbeviaLog.LogFunctionEntrance();

            PreloadLogging = null != RenbeviaLog.Log;
        }

        /// <summary>
        /// Whether this connection has logging.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("RenbeviaDotNet")]
        [Browsable(false)]
        public bool PreloadLogging
        {
            get
            {
                object tmp;
                // A missing key reads as false. A value that is not a bool, such as text parsed
                // from a connection string, goes through Utilities.ParseBool.
                if(this.TryGetValue(PRELOADLOGGING, out tmp))
                {
                    if(tmp is bool)
                    {
                        return (bool)tmp;
                    }
                    else
                    {
                        return Utilities.ParseBool(tmp as string);
                    }
                }
                return false;
            }
            set { this[PRELOADLOGGING] = value; }
        }
    }
}
