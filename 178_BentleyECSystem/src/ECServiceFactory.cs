/*
 * Picks one shared implementation, the "lead", of a service type from the extension directory and
 * hands it out to callers. RegisterServiceImplementation adds implementations and, if asked, seeds
 * an app setting naming the default lead when none exists. GetService picks the lead on first use,
 * under a lock, and caches it in a static field. Each closed combination of type arguments has its
 * own copy of that field. The lead is the implementation whose full name matches the setting or,
 * with no setting, the first one found that offers a shared instance.
 */
using System;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.ECSystem
{
    public class ECServiceFactory<TService, TServicePolicy, TProvider>
        where TService : ECService<TServicePolicy, TProvider>
        where TServicePolicy : ECPolicy, new()
        where TProvider : ECProvider<TServicePolicy>
    {
        /// <summary>
        /// Derived from the service's simple type name; for RepositoryConnectionService the key is
        /// "RepositoryConnectionServiceLead".
        /// </summary>
        protected static readonly string APPSETTING_SERVICELEAD = typeof(TService).Name + "Lead";

        protected ECServiceFactory()
        {
        }
         
        /// <summary>
        /// Stays null until an initialization succeeds, and is only assigned inside the lock.
        /// </summary>
        static TService s_serviceLead = null;
        static object s_synchroot = new object();

        /// <summary>
        /// Registers a new implementation for the service type with this factory.
        /// </summary>
        public static void RegisterServiceImplementation(Type serviceImplementation, bool setAsDefaultLead)
        {
            if (setAsDefaultLead)
            {
                // If no service lead specified in config, set from this
                string serviceLead = ConfigurationRoot.GetAppSetting(APPSETTING_SERVICELEAD);
                // Seeds the setting only when it is absent, so a configured lead, or the first
                // default registered, is kept over later defaults.
                if (null == serviceLead)
                {
                    Logger.Instance.debug("ECFramework configuration does not specify a setting for " + APPSETTING_SERVICELEAD + ".\nSetting default to " + serviceImplementation.FullName);
                    ConfigurationRoot.SetAppSetting(APPSETTING_SERVICELEAD, serviceImplementation.FullName);
                }
            }

            // Runs whether or not setAsDefaultLead is set; the lead is later chosen only from
            // types registered here.
            ExtensionDirectory.AddInterfaceImplementation(typeof(TService), serviceImplementation);
        }

        /// <summary>
        /// Gets the service lead, initializing it on first use.
        /// </summary>
        /// <returns></returns>
        protected static TService GetService()
        {
            // Double-checked locking: the outer check skips the lock once the lead exists, and the
            // inner check stops a second waiting thread from initializing again.
            if (null == s_serviceLead)
            {
                lock (s_synchroot)
                {
                    if (null == s_serviceLead)
                    {
                        // If this throws, the field stays null, so the next GetService call tries
                        // again.
                        InitializeServiceLead();
                    }
                }
            }
            return s_serviceLead;
        }



        /// <summary>
        /// Initializes the service lead.
        /// </summary>
        private static void InitializeServiceLead()
        {
            // if not specified then load the first one

            string serviceLead = ConfigurationRoot.GetAppSetting(APPSETTING_SERVICELEAD);

            if (serviceLead == null)
            {
                Logger.Instance.debug("EC configuration does not specify a setting for " + APPSETTING_SERVICELEAD + ".\nService factory will default to the first implementation found.");
            }

            Type[] implementations = ExtensionDirectory.GetImplementationsOf(typeof(TService));

            if (implementations != null)
            {
                foreach (Type implementation in implementations)
                {
                    // With no setting, every implementation qualifies and the first that yields a
                    // shared instance wins; otherwise only the exact full-name match is tried.
                    if ((serviceLead == null) || (implementation.FullName == serviceLead))
                    {
                        TService[] protoTypes = (TService[])ExtensionDirectory.GetSharedImplementationsOf(implementation);

                        // Null or empty results are skipped and the search continues with the next
                        // implementation.
                        if (protoTypes != null && protoTypes.Length > 0)
                        {
                            s_serviceLead = protoTypes[0];
                            break;
                        }

                    }
                }
            }

            if (s_serviceLead == null)
            {
                string error;
                // A configured name that matched nothing, or that offered no shared instance,
                // reports that name; otherwise the message says nothing is registered.
                if (serviceLead != null)
                {
                    error = "The specified service lead type '" + serviceLead + "' does not exist";
                }
                else
                {
                    error = "There are no registered service providers implementing '" + typeof(TService).Name + "'";
                }
                throw ThrowingPolicy.Apply(new Exception(error));
            }

            Logger.Instance.debug(typeof(TService).Name + " initialized using service lead type '" + s_serviceLead.GetType().Name + "'");
        }
    }
}
