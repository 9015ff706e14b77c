/*
 * Registers the licensing engine's services in an Autofac container for the tests, with the
 * database on a temporary file that is removed when the process exits. One DbManager is built
 * inside Load, after the file override is set. The same instance goes both to the container and to
 * the authenticator, so the registered services share one database. Registrations marked
 * SingleInstance share one object per container; the others are created anew on each resolve,
 * which is Autofac's default.
 */
using System;
using System.IO;
using Autofac;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.FeatureTracking;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Bentley.UsageLogging.Client;

namespace Bentley.Licensing.LicenseManagement.Tests
{
    /// <summary>
    /// The engine's services joined as the licensing service joins them, with the real cloud
    /// wrappers (whose servers refuse or can't be reached), sign-in without the connection client,
    /// and the headless prompt answers. LicenseManager.GetManager() loads it from the test assembly.
    /// </summary>
    public class EngineModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // The engine's database on a file of its own, through the program's development
            // override of the database file; the override and the file go when the run ends.
            var file = Path.Combine(Path.GetTempPath(), $"licensing-engine-{Guid.NewGuid():N}.db");
            // This must come before the DbManager below is constructed, so that the DbManager uses
            // this file.
            Bentley.Licensing.Common.MachineConfiguration.DatabaseFileOverride = file;
            // Clean-up waits for ProcessExit: the handler first clears the override and then
            // deletes the file.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { Bentley.Licensing.Common.MachineConfiguration.DatabaseFileOverride = null; File.Delete(file); };
            var dbManager = new DbManager();
            builder.Register(ctx => dbManager).As<IDbManager>().SingleInstance();
            builder.RegisterType<VersionProvider>().As<IVersionProvider>().SingleInstance();
            builder.RegisterType<CurrentUser>().As<IUser>();
            builder.RegisterType<CheckoutResolver>().As<ICheckoutResolver>();
            builder.RegisterType<EvaluationResolver>().As<IEvaluationResolver>();
            builder.RegisterType<AccessKeyProvider>().As<IAccessKeyProvider>();
            builder.RegisterType<TokenPolicyService>().As<IPolicyService>();
            builder.RegisterType<PolicyProvider>().As<IPolicyProvider>();
            builder.RegisterType<CFSProvider>().As<ICFSProvider>();
            builder.RegisterType<ProductStatusProvider>().As<IProductStatusProvider>();
            builder.RegisterType<ConnectionProvider>().As<IConnectionProvider>();
            builder.RegisterType<RelatedProductManager>().As<IRelatedProductManager>().SingleInstance();
            builder.RegisterType<MachineConfigResolver>().As<IMachineConfigResolver>();
            builder.RegisterType<FeatureTracking.FeatureTracking>().As<IFeatureTracking>();
            builder.RegisterType<FeatureTrackingDb>().As<IFeatureTrackingDb>().SingleInstance();
            builder.RegisterType<UsageSentCheck>().AsSelf();
            builder.RegisterType<PersistenceLocationProvider>().As<IPersistenceLocationProvider>().SingleInstance();
            builder.RegisterType<PersistentCache>().As<ICache>().SingleInstance();
            builder.RegisterType<ProxyProvider>().As<IProxyProvider>().SingleInstance();
            builder.RegisterType<PolicyHelperFactory>().As<IPolicyHelperFactory>().SingleInstance();
            builder.RegisterType<UsageHandler>().As<IUsageHandler>().SingleInstance();
            builder.RegisterType<CloudTokenHandler>().As<ICloudTokenHandler>().SingleInstance();
            builder.RegisterType<AzureManager>().As<IAzureManager>();
            // UlasWrapper is resolved for either interface, and it is a new instance on each
            // resolve.
            builder.RegisterType<UlasWrapper>().As<IUlasClient>().As<IPostingServiceClientExtra>();
            builder.RegisterType<EntitlementWrapper>().As<IGatewayClient>();
            // RegisterInstance keeps the authenticator created here, once, at load time. It is
            // built on the same dbManager and given HostInfo.GetUserSID as a delegate, so it is
            // one shared object even though it is not marked SingleInstance.
            builder.RegisterInstance(AuthenticatorWrapper.GetInstance(dbManager, HostInfo.GetUserSID, false)).As<IAuthentication>();
            builder.RegisterType<BuddiProvider>().As<IBuddiProvider>().SingleInstance();
            builder.RegisterType<ATPUIManager>().As<ILicenseUI>();
        }
    }
}
