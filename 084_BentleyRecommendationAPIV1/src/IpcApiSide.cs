using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using Bentley.Connect.Client.API;
using Contract = Bentley.Recommendation.ServiceContract1B;

namespace Bentley.Recommendation.API.V1
    {
    /// <summary>
    /// The API's side of the process boundary (written from Service's calls): each call opens a channel to the
    /// recommendation service that the connection client hosts (its v1B contract), makes the call and closes the
    /// channel, turning the contract's values into the API's. A null behavior means the defaults of Behavior. When
    /// the service can't be reached and AutoStartConnectClient is set, the connection client is started (and, with
    /// PromptForLogin, asked to sign the user in) and the call is tried again until WcfTimeoutInMilliseconds runs out.
    /// </summary>
    internal static class IpcApiSide
        {
        /// <summary>The address the recommendation service listens on.</summary>
        const string ServiceAddress = "net.pipe://localhost/Bentley.Recommendation.ServiceContract1B.IServiceContract";
        /// <summary>The service's own message size limit (10 MiB).</summary>
        const int MaxReceivedMessageSize = 10485760;

        internal static string GetIndustryName(int industryID, string culture, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetIndustryName(industryID, culture));
            }

        internal static string GetAssetName(int industryID, int assetID, string culture, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetAssetName(industryID, assetID, culture));
            }

        internal static List<RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetRecommendationRoles(productID, projectID, culture))?.Select(r => new RecommendationRole(r)).ToList();
            }

        internal static List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement));
            }

        internal static List<ProductInfo> GetProductInfo(List<int> productIDs, string culture, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetProductInfo(productIDs, culture))?.Select(p => new ProductInfo(p)).ToList();
            }

        /// <summary>The chooser is a window: the call may last as long as UiTimeoutInMilliseconds.</summary>
        internal static ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt, Service.Behavior behavior)
            {
            return new ProjectInfo(Call(behavior, true, s => s.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt)));
            }

        internal static ProjectInfo GetProjectInfo(Guid projectID, string culture, Service.Behavior behavior)
            {
            return new ProjectInfo(Call(behavior, false, s => s.GetProjectInfo(projectID, culture)));
            }

        internal static ProjectProperty[] GetProjectDisplayProperties(Guid projectID, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.GetProjectDisplayProperties(projectID))?.Select(p => new ProjectProperty(p)).ToArray();
            }

        internal static bool SupportsCommand(string command, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.SupportsCommand(command));
            }

        internal static string Command(string command, List<string> parameters, Service.Behavior behavior)
            {
            return Call(behavior, false, s => s.Command(command, parameters ?? new List<string>()));
            }

        internal static void Test_ClearCaches(Service.Behavior behavior)
            {
            Call(behavior, false, s => { s.Test_ClearCaches(); return 0; });
            }

        internal static void Test_Fault(Service.Behavior behavior)
            {
            Call(behavior, false, s => { s.Test_Fault(); return 0; });
            }

        internal static void Test_GC(Service.Behavior behavior)
            {
            Call(behavior, false, s => { s.Test_GC(); return 0; });
            }

        static T Call<T>(Service.Behavior behavior, bool showsUi, Func<Contract.IServiceContract, T> call)
            {
            behavior = behavior ?? new Service.Behavior();
            Stopwatch watch = Stopwatch.StartNew();
            bool clientStarted = false;
            while (true)
                {
                try
                    {
                    return CallOnce(behavior, showsUi, call);
                    }
                // Mono's net.tcp client reports a refused connection as a bare SocketException.
                catch (Exception e) when (e is EndpointNotFoundException || e is System.Net.Sockets.SocketException)
                    {
                    if (!behavior.AutoStartConnectClient || watch.ElapsedMilliseconds > behavior.WcfTimeoutInMilliseconds)
                        throw;
                    Logging.Log("Recommendation service not reached: " + e.Message);
                    if (!clientStarted)
                        {
                        StartConnectClient(behavior);
                        clientStarted = true;
                        }
                    Thread.Sleep(500);
                    }
                }
            }

        /// <summary>Starts the connection client (refused when it isn't installed) and, if asked, waits for a sign-in.</summary>
        static void StartConnectClient(Service.Behavior behavior)
            {
            using (var api = new Bentley.Connect.Client.API.V1.ConnectClientAPI())
                {
                api.StartClientApp();
                if (!behavior.PromptForLogin || api.IsLoggedIn())
                    return;
                api.ShowLoginWindow(IntPtr.Zero);
                Stopwatch watch = Stopwatch.StartNew();
                while (!api.IsLoggedIn())
                    {
                    if (watch.ElapsedMilliseconds > behavior.LoginTimeoutInMilliseconds)
                        throw new ConnectClientAPIException(ConnectClientAPIErrorCode.USER_NOT_LOGGED_IN);
                    Thread.Sleep(500);
                    }
                }
            }

        static T CallOnce<T>(Service.Behavior behavior, bool showsUi, Func<Contract.IServiceContract, T> call)
            {
            ChannelFactory<Contract.IServiceContract> factory = CreateFactory(behavior, showsUi);
            Contract.IServiceContract channel = factory.CreateChannel();
            try
                {
                T result = call(channel);
                ((IClientChannel)channel).Close();
                return result;
                }
            finally
                {
                ((IClientChannel)channel).Abort();
                factory.Abort();
                }
            }

        /// <summary>
        /// A client endpoint for the contract in the program's config (under Mono, which has no named-pipe WCF client,
        /// net.tcp on this machine) takes the named pipe's place.
        /// </summary>
        static ChannelFactory<Contract.IServiceContract> CreateFactory(Service.Behavior behavior, bool showsUi)
            {
            var configured = (ConfigurationManager.GetSection("system.serviceModel/client") as ClientSection)?.Endpoints
                .Cast<ChannelEndpointElement>().FirstOrDefault(e => e.Contract == typeof(Contract.IServiceContract).FullName);
            ChannelFactory<Contract.IServiceContract> factory = configured != null
                ? new ChannelFactory<Contract.IServiceContract>(configured.Name)
                : new ChannelFactory<Contract.IServiceContract>(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = MaxReceivedMessageSize }, ServiceAddress);
            var binding = factory.Endpoint.Binding;
            binding.OpenTimeout = TimeSpan.FromMilliseconds(behavior.WcfTimeoutInMilliseconds);
            binding.SendTimeout = TimeSpan.FromMilliseconds(showsUi ? behavior.UiTimeoutInMilliseconds : behavior.WcfTimeoutInMilliseconds);
            return factory;
            }
        }
    }
