using Bentley.Connect.Client.Service;
using System;
using System.Threading;
using System.Linq;

namespace Bentley.Connect.Client.API
{
    // Moving a few common helper methods to its own class outside of the concrete API interface IMPLs.
    // This is to help keep this helper class more back-compatible.
    public class ApiHelper
    {
        public ICCLogger Logger { get; set; }

        public ApiHelper(ICCLogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Returns true only when the Startup event named in Events already exists and can be
        /// opened. Any exception, including access denial, counts as not up. The handle is closed
        /// at once so this check never keeps the event alive.
        /// </summary>
        /// <summary>
        /// The duplex channel factory for an API service contract. A client endpoint for the contract in the program's
        /// config (under Mono, which has no named-pipe WCF client, net.tcp on this machine) takes the place of the
        /// given binding and address; the address headers are kept.
        /// </summary>
        internal static System.ServiceModel.DuplexChannelFactory<T> CreateChannelFactory<T>(System.ServiceModel.InstanceContext context,
            System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress address)
        {
            var configured = (System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection)?.Endpoints
                .Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().FirstOrDefault(e => e.Contract == typeof(T).FullName);
            return configured == null ? new System.ServiceModel.DuplexChannelFactory<T>(context, binding, address)
                : new System.ServiceModel.DuplexChannelFactory<T>(context, configured.Name, new System.ServiceModel.EndpointAddress(configured.Address, address.Headers.ToArray()));
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, object> s_closeTimeouts = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();

        /// <summary>
        /// A new channel of the factory; closing it closes the factory. Its binding's close timeout is kept for
        /// CloseChannel.
        /// </summary>
        internal static T CreateChannel<T>(System.ServiceModel.DuplexChannelFactory<T> factory)
        {
            T channel = factory.CreateChannel();
            TimeSpan closeTimeout = factory.Endpoint.Binding.CloseTimeout;
            s_closeTimeouts.Add(channel, closeTimeout);
            ((System.ServiceModel.IClientChannel)channel).Closed += (s, e) => { factory.Close(closeTimeout); };
            return channel;
        }

        /// <summary>
        /// Closes a channel within its binding's close timeout (Mono's Close() waits for the default minute on a
        /// duplex channel).
        /// </summary>
        internal static void CloseChannel(object channel)
        {
            object timeout;
            ((System.ServiceModel.IClientChannel)channel).Close(s_closeTimeouts.TryGetValue(channel, out timeout) ? (TimeSpan)timeout : TimeSpan.FromMinutes(1));
        }

        public bool IsStartupWaitHandleUp()
        {
            try
            {
                EventWaitHandle wait = null;
                bool isStartupFileLock = EventWaitHandle.TryOpenExisting( Events.Startup , out wait );
                if ( !isStartupFileLock )
                    return false;

                if ( wait != null )
                {
                    wait.Close();
                    return true;
                }
            }
            catch ( Exception e )
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Uses the machine-wide common application data folder, not a per-user one, so every user
        /// session checks the same lock file.
        /// </summary>
        public bool IsStartupFileLockPresent()
        {
            string productFolder = "CONNECTIONClient";
            string fileName = "startup.lock";

            string localAppDataFolder = System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) , $@"Bentley\{productFolder}" );


            System.IO.FileInfo file = new System.IO.FileInfo( System.IO.Path.Combine( localAppDataFolder , fileName ) );

            if ( IsLocked( file.FullName ) )
            {
                return true;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Checks whether or not the file is locked for exclusive access (useful for checking startup.lock)
        /// </summary>

        public bool IsLocked( string filePath )
        {
            try
            {
                System.IO.FileInfo file = new System.IO.FileInfo( filePath );
                if ( !System.IO.Directory.Exists( file.Directory.FullName ) )
                    return false;

                // FileShare.None succeeds only when no other handle is open on the file, so a
                // sharing failure (IOException) means locked. A missing folder or file means not
                // locked. Other exceptions are logged and also read as not locked.
                using ( System.IO.Stream stream = new System.IO.FileStream( filePath , System.IO.FileMode.Open , System.IO.FileAccess.ReadWrite , System.IO.FileShare.None ) )
                {
                    //file is accessible
                    return false;
                }
            }
            catch ( System.IO.FileNotFoundException )
            {
                return false;
            }
            catch ( System.IO.IOException )
            {
                //file is locked
                return true;
            }
            catch ( Exception ex )
            {
                Logger.Error( $"Exception checking file lock on file - {ex.GetType().Name}:{ex.Message}" );
                return false;
            }
        }

    }
}
