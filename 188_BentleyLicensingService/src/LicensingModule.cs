/*
 * Autofac module that wires up the licensing service's dependency container. A single DbManager is
 * created up front and shared between the container and the real authenticator. Most providers and
 * handlers are registered as fixed types, but three choices depend on configuration. The policy
 * service depends on server mode and is checked each time IPolicyService is resolved. The
 * cloud-service implementations come from mock assemblies or real wrappers depending on
 * UseMockServices. The license UI depends on ATP mode and GUI support. Registrations without
 * SingleInstance produce a new object on every resolve.
 */
using Autofac;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.FeatureTracking;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using Bentley.Licensing.LicenseManagement.ServerHeartbeat;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Bentley.UsageLogging.Client;
using Common.Logging;
using System;
using System.Diagnostics;
using System.Reflection;
using Module = Autofac.Module;

namespace Bentley.Licensing.Service
{
    public class LicensingModule : Module
    {
        /// <summary>
        /// Static logger shared by every instance of the module; used only to record which
        /// configuration branches were taken during Load.
        /// </summary>
        private static ILog s_logger = LogManager.GetLogger("LicensingModule");

        protected override void Load(ContainerBuilder builder)
        {
            s_logger.Info("LicensingModule:Load() - appSettings UseMockServices = {0}", AppConfigManager.UseMockServices);

            //I think this is the first thing that is loaded from the LicensingService. Therefore, DbManager will be the first one (singleton) that is attempted to be registered.
            var dbManager = new DbManager();
            builder.Register(ctx => dbManager).As<IDbManager>().SingleInstance(); // this needs to be a singleton to prevent locking the sqlite file.

            // Registrations marked SingleInstance share one object across the whole container. The
            // others, such as CurrentUser and the resolvers, are rebuilt each time they are
            // injected.
            builder.RegisterType<VersionProvider>().As<IVersionProvider>().SingleInstance();
            builder.RegisterType<CurrentUser>().As<IUser>();
            builder.RegisterType<CheckoutResolver>().As<ICheckoutResolver>();
            builder.RegisterType<EvaluationResolver>().As<IEvaluationResolver>();
            builder.RegisterType<AccessKeyProvider>().As<IAccessKeyProvider>();

            // Registered as their concrete types only, so they are not exposed as IPolicyService
            // directly and are reached through the factory lambda below.
            builder.RegisterType<TokenPolicyService>();
            builder.RegisterType<AccessKeyPolicyService>();

            //policy service decided on server mode instnace or connect
            builder.Register<IPolicyService>(ctx =>
                {
                    // MachineConfigResolver is not a singleton, so each IPolicyService resolve
                    // builds a fresh resolver and reads ServerModeEnabled again. The choice can
                    // therefore change between resolves if that setting changes.
                    var machineConfigResolver = ctx.Resolve<IMachineConfigResolver>();
                    if (machineConfigResolver.ServerModeEnabled)
                        return ctx.Resolve<AccessKeyPolicyService>();
                    else
                        return ctx.Resolve<TokenPolicyService>();
                }).As<IPolicyService>();

            builder.RegisterType<PolicyProvider>().As<IPolicyProvider>();
            builder.RegisterType<CFSProvider>().As<ICFSProvider>();
            builder.RegisterType<ProductStatusProvider>().As<IProductStatusProvider>();
            builder.RegisterType<ConnectionProvider>().As<IConnectionProvider>();
            builder.RegisterType<RelatedProductManager>().As<IRelatedProductManager>().SingleInstance();
            builder.RegisterType<MachineConfigResolver>().As<IMachineConfigResolver>();
            builder.RegisterType<FeatureTracking>().As<IFeatureTracking>();
            builder.RegisterType<FeatureTrackingDb>().As<IFeatureTrackingDb>().SingleInstance(); // Need to create just the one FeatureTrackingDb
            builder.RegisterType<UsageSentCheck>().AsSelf();

            builder.RegisterType<PersistenceLocationProvider>().As<IPersistenceLocationProvider>().SingleInstance();
            builder.RegisterType<PersistentCache>().As<ICache>().SingleInstance();
            builder.RegisterType<ServerHeartbeatDb>().As<IServerHeartbeatDb>().SingleInstance();
            builder.RegisterType<ProxyProvider>().As<IProxyProvider>().SingleInstance();
            builder.RegisterType<PolicyHelperFactory>().As<IPolicyHelperFactory>().SingleInstance();
            builder.RegisterType<UsageHandler>().As<IUsageHandler>().SingleInstance();
            builder.RegisterType<CloudTokenHandler>().As<ICloudTokenHandler>().SingleInstance();

            // Handlers are registered before the cloud-service branch, and they are registered the
            // same way whether mocks or real services are in use.
            RegisterHandlers(builder);
            if (AppConfigManager.UseMockServices) //use mocks
            {
                // Assembly.Load throws if a mock assembly cannot be found, which would abort Load.
                // Every type in each loaded assembly is registered against all interfaces it
                // implements.
                Assembly asm = Assembly.Load("Bentley.Licensing.CloudServices.ULAS.Mock");
                builder.RegisterAssemblyTypes(asm).AsImplementedInterfaces();
                Assembly asm2 = Assembly.Load("Bentley.Licensing.CloudServices.Entitlement.Mock");
                builder.RegisterAssemblyTypes(asm2).AsImplementedInterfaces();
                Assembly asm3 = Assembly.Load("Bentley.Licensing.CloudServices.Authentication.Mock");
                builder.RegisterAssemblyTypes(asm3).AsImplementedInterfaces();
            }
            else //use real thing
            {
                builder.RegisterType<AzureManager>().As<IAzureManager>();
                // One registration serves both IUlasClient and IPostingServiceClientExtra. With
                // the default lifetime, each resolve still creates its own UlasWrapper.
                builder.RegisterType<UlasWrapper>().As<IUlasClient>().As<IPostingServiceClientExtra>();
                builder.RegisterType<EntitlementWrapper>().As<IGatewayClient>();
                // Username-to-SID lookup handed to the authenticator, so it can resolve user
                // identities through HostInfo.
                Func<string, string> getusersid = (username) => HostInfo.GetUserSID(username);
                // RegisterInstance stores the already-created authenticator. That authenticator is
                // built with the same dbManager object that the container returns for IDbManager.
                builder.RegisterInstance(AuthenticatorWrapper.GetInstance(dbManager, getusersid, true)).As<IAuthentication>();
                s_logger.Info("Registered Real Services into AutoFac");
            }

            builder.RegisterType<LicenseManagement.Providers.BuddiProvider>().As<IBuddiProvider>().SingleInstance();

            s_logger.InfoFormat("Session {0}", Process.GetCurrentProcess().SessionId);
            // ATP mode takes precedence over GUI detection. GuiSupport.Enabled() is consulted only
            // when ATP mode is off, and it selects between the real UI and the no-UI manager.
            if (AppConfigManager.AtpMode)
                builder.RegisterType<ATPUIManager>().As<ILicenseUI>();
            else if (!GuiSupport.Enabled())
            {
                builder.RegisterType<NoUIManager>().As<ILicenseUI>();
                s_logger.Info("Registered No UI into AutoFac");
            }
            else
            {
                builder.RegisterType<UIManager>().As<ILicenseUI>();
                s_logger.Info("Registered Real UI into AutoFac");
            }
        }

        private void RegisterHandlers(ContainerBuilder builder)
        {
            // InstancePerDependency gives every consumer its own handler instance, so handlers
            // keep no state between requests through the container.
            builder.RegisterType<ServerProductHandler>().AsSelf().InstancePerDependency();
            builder.RegisterType<PeekEntitlementHandler>().AsSelf().InstancePerDependency();
            builder.RegisterType<StartServerHeartbeatHandler>().AsSelf().InstancePerDependency();
            builder.RegisterType<ImportCheckoutHandler>().AsSelf().InstancePerDependency();
        }
    }
}
