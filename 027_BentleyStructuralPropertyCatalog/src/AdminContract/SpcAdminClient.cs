/*
 * Wraps one WCF channel to the catalogue server's admin service. Connect builds the factory and
 * channel and registers the client, the query methods forward to that channel, and Close
 * unregisters and tears both down. Connect must run first: before it, or after Close, each query
 * method dereferences a null _channel.
 */
using System;
using System.ServiceModel;
using Bentley.Structural.PropertyCatalog.Client.AdminContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Client of the catalogue server's admin contract: the endpoint named "AdminContract.ISpcAdminContract" in
    /// the application's configuration, else net.pipe://localhost/ScoreServerAdmin where the service listens.
    /// </summary>
    public class SpcAdminClient
    {
        private ChannelFactory<ISpcAdminContract> _factory;
        private ISpcAdminContract _channel;

        public void Connect()
        {
            try
            {
                // The "*" name takes the first endpoint configured for this contract; with none
                // configured the constructor throws InvalidOperationException, which selects the
                // named-pipe fallback below.
                _factory = new ChannelFactory<ISpcAdminContract>("*");
            }
            catch (InvalidOperationException)
            {
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                _factory = new ChannelFactory<ISpcAdminContract>(binding, new EndpointAddress("net.pipe://localhost/ScoreServerAdmin"));
            }
            _channel = _factory.CreateChannel();
            _channel.RegisterClient();
        }

        public string GetSPCServerVersion()
        {
            return _channel.GetServerVersion();
        }

        public string GetServerName()
        {
            return _channel.GetServerName();
        }

        public string[] GetAllAvailableCatalogVersions()
        {
            return _channel.GetAllAvailableCatalogVersions();
        }

        public string[] GetAllAvailableCultures(string strCatalogVersion)
        {
            return _channel.GetAllAvailableCultures(strCatalogVersion);
        }

        public void Close()
        {
            if (_channel == null)
                return;
            // Unregistering goes through the channel, so it has to come before closing it; nulling
            // _channel afterwards makes a second Close return at once.
            _channel.UnRegisterClient();
            ((IClientChannel)_channel).Close();
            _factory.Close();
            _channel = null;
        }
    }
}
