using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.SelectServer.Client;
using Bentley.Structural.Ism.ApiImp;
using System.Threading;

namespace Bentley.Structural.Ism.SynchronizerSupport
{
    /// <summary>
    /// Provides facilities for licensing.
    /// </summary>
    public static class IsmLicensingManager
    {
        #region public class
        /// <summary>
        /// ISM features.
        /// </summary>
        public enum IsmFeatures
        {
            /// <summary>
            /// Code used by this code to determine if a feature has been
            /// specified or not.
            /// </summary>
            Undefined = 0,                    

            /// <summary>
            /// uploading ipad/iphone package file to amazon cloud
            /// </summary>
            AmazonUpload,                      

            /// <summary>
            /// comparing two ism repositories
            /// </summary>
            CompareTwoRepositories,             

            /// <summary>
            /// Exchanging ifc using ISM API
            /// </summary>
            CreateIfc,                        

            /// <summary>
            /// creating imodels or packaging repositories
            /// </summary>
            CreateIModel,                  

            /// <summary>
            /// creating MISM
            /// </summary>
            CreateMism,                      

            /// <summary>
            /// merging the design history
            /// </summary>
            DesignHistoryMerge,                    

            /// <summary>
            /// recovering the design history
            /// </summary>
            DesignHistoryRecover,                   

            /// <summary>
            /// rolling back the desing history
            /// </summary>
            DesignHistoryRollback,             

            /// <summary>
            /// Running the GenIFC/ImpIFC applications standalone
            /// </summary>
            IfcImport,                          

            /// <summary>
            /// To be specified
            /// </summary>
            IsmApi3,                         

            /// <summary>
            /// To be specified
            /// </summary>
            IsmApi4,                         

            /// <summary>
            /// To be specified
            /// </summary>
            IsmApi5,                          

            /// <summary>
            /// first call of MarkFeature (If the return value is ERROR_NO_CONNECTION (1852) then ISM will start without a Select/site license; 
            /// if it returns ERROR_OK then it will call it has an "concurrent" count of 1 towards the license.)
            /// </summary>
            IsmApiStartup,                   

            /// <summary>
            /// viewing the repository
            /// </summary>
            ViewRepository,                
 
            /// <summary>
            /// Create Repository as an API feature
            /// </summary>
            CreateRepositoryNoUI,             

            /// <summary>
            /// Create Repository as a native feature (opening .dgn)
            /// </summary>
            CreateRepositoryUI,                 

            /// <summary>
            /// Read Repository as a native feature (opening .dgn)
            /// </summary>
            ReadRepositoryUI,                  

            /// <summary>
            /// Read Repository as an API feature
            /// </summary>
            ReadRepositoryNoUI,              

            /// <summary>
            /// Update Repository as a native feature (opening .dgn)
            /// </summary>
            UpdateRepositoryUI,                

            /// <summary>
            /// Update Repository as an API feature
            /// </summary>
            UpdateRepositoryNoUI,               

            /// <summary>
            /// Update the native applications (opening of the .dgn)
            /// </summary>
            UpdateApplicationUI,             

            /// <summary>
            /// Update the native applications (importing of the IFC via ImpIFC)
            /// </summary>
            UpdateApplicationNoUI,             
        };
        #endregion

        #region private fields
        /// <summary>
        /// Sent with every license call; it must match the product registered on the license
        /// server.
        /// </summary>
        private const int ProductId = 1858;         // product ID for licensing

        /// <summary>
        /// Every IsmFeatures member except Undefined needs an entry here. Missing members make
        /// MarkFeature raise an internal error.
        /// </summary>
        private static readonly Dictionary<IsmFeatures, Guid> FeatureGuids =
           new Dictionary<IsmFeatures, Guid>()
            {{IsmFeatures.AmazonUpload, new Guid("FBC95992-F9D8-4B1A-B80E-62FD85EE1347")},
             {IsmFeatures.CompareTwoRepositories, new Guid("338E6480-EE9D-44BC-A54A-C507B9800341")},
             {IsmFeatures.CreateIfc, new Guid("0AC754C6-A5BA-4FA1-A53B-8BB949044A7D")},
             {IsmFeatures.CreateIModel, new Guid("3122709F-57DF-4BD7-B821-816F4E103592")},
             {IsmFeatures.CreateMism,new Guid("A9A8DE87-AA7D-479B-BFCD-FA8DEF28B4B7")},
             {IsmFeatures.DesignHistoryMerge, new Guid("3842F62C-CA8A-4558-9A35-382B71D98F53")},
             {IsmFeatures.DesignHistoryRecover, new Guid("B5AC693A-2039-45A2-924D-32AFDE7CFA7A")},
             {IsmFeatures.DesignHistoryRollback, new Guid("E90F66F6-ACDE-4C6A-807A-E63762D9018B")},
             {IsmFeatures.IfcImport, new Guid("2E94E196-3EAA-41FB-BEB1-35400941CD52")},
             {IsmFeatures.IsmApi3, new Guid("5FC98C66-3806-44F8-A56A-E6232838E344")},
             {IsmFeatures.IsmApi4, new Guid("EBB9A963-34E2-41EF-B16A-D2CF6A435CCC")},
             {IsmFeatures.IsmApi5, new Guid("F7FFACE4-D2A4-48C5-A186-712DBEAC6C9A")},
             {IsmFeatures.IsmApiStartup, new Guid("D13723D0-13C3-42C5-A1D5-2CBD91710CCC")},
             {IsmFeatures.ViewRepository,new Guid("FB7DE01A-7FFF-4E06-A1A4-E1A740E77EA1")},
             {IsmFeatures.CreateRepositoryNoUI, new Guid("439A9FE7-4AFE-4E6B-8813-6D04B2455BAC")},
             {IsmFeatures.CreateRepositoryUI, new Guid("65873FCC-4455-4C59-AAC3-882C8039A21B")},
             {IsmFeatures.ReadRepositoryUI, new Guid("F837A016-9A25-4FF9-9B9D-A68A5E70930D")},
             {IsmFeatures.ReadRepositoryNoUI, new Guid("FAE44CC5-E8AA-4A46-A18A-BAAB89C6725B")},
             {IsmFeatures.UpdateRepositoryUI, new Guid("8C5C0696-D9E2-4B72-A0E3-E311A3B7403D")},
             {IsmFeatures.UpdateRepositoryNoUI, new Guid("A9E99C25-846E-4198-BB00-3D59742386F1")},
             {IsmFeatures.UpdateApplicationUI, new Guid("627E7319-274A-43BF-9BB9-0159710C43F4")},
             {IsmFeatures.UpdateApplicationNoUI, new Guid("B039B130-82DB-473A-8BA8-9AEB2103BC2B")}};

        /// <summary>
        /// Set before the license start is tried, so a failed start is never retried and
        /// MarkFeature no longer reports being called too early.
        /// </summary>
        private static bool s_initialized = false;              // used to indicate someone called Initialize() before calling MarkFeature()
        /// <summary>
        /// Stays Guid.Empty when no desktop license session was started; MarkFeature then returns
        /// false without contacting the server.
        /// </summary>
        private static Guid s_usageGuid = Guid.Empty;     // the guid of a feature to simply mark the usage of ISM - this goes hand-in-hand with license server reporting 
        /// <summary>
        /// Serializes all LicenseClient.MarkFeature calls across threads.
        /// </summary>
        private static readonly object Lock = new object();     // Used to lock the object
        #endregion

        #region public methods

        /// <summary>
        /// Starts the desktop license session once per process. Later calls return at once, even if
        /// the first attempt failed.
        /// </summary>
        public static void Initialize()
        {
            // This check-then-set is not under Lock, so callers on several threads should call
            // Initialize before marking features.
            if (s_initialized)
                return;
            s_initialized = true;

            try
            {
                IsmLogger.info("Starting Auto License");
                string version = Application.ProductVersion;
                // A missing server name or activation key is only logged; startup still proceeds
                // and may run unlicensed.
                if (!LicenseClient.IsConfigured(ProductId, version, null))
                {
                    IsmLogger.warning("SELECTServer name or site activation key missing ");
                }
                Guid usageGuid = Guid.Empty;
                LicenseStatus ret = LicenseClient.StartDesktopLicense(ProductId, version,
                                                        String.Empty, IntPtr.Zero,
                                                        null, ref usageGuid);
                // The status is logged for every outcome, but no status value stops startup.
                LogLicenseStatus(ret);

                // save the usage guid for subsequent usage (this will be the standard way to report "usage" of MarkFeature)
                s_usageGuid = usageGuid;
            }
            catch (Exception e)
            {
                // If this rethrows, the startup feature below is not marked.
                IsmExceptionHelper.Throw("Exception occurred when starting license", e);
            }

            // Marked only after s_usageGuid is stored; marking earlier would see Guid.Empty and
            // report nothing.
            MarkFeature(IsmFeatures.IsmApiStartup);
        }

        /// <summary>
        /// MarkFeature marks a feature USED only if it passes the "layering" check that was put into place in 2011 (yes, the ISM client api-s exist since 2009, 
        /// we only decided to add licensing in 2011).
        /// </summary>
        /// <param name="apiVersion"></param>
        /// <returns></returns>
        public static bool MarkApiVersionFeature(int apiVersion)
        {
            // Only API versions 3, 4 and 5 have features. Any other value raises an internal
            // error, and false is returned if that does not throw.
            if (3 == apiVersion)
                return MarkFeature(IsmFeatures.IsmApi3);
            else if (4 == apiVersion)
                return MarkFeature(IsmFeatures.IsmApi4);
            else if (5 == apiVersion)
                return MarkFeature(IsmFeatures.IsmApi5);
            else
                IsmExceptionHelper.ThrowInternalError("Unexpected ISM version");
            return false;
        }

        public static bool MarkFeature(IsmFeatures feature)
        {
            // Initialize must run first; without it s_usageGuid is still empty and no usage would
            // be reported.
            if (!s_initialized)
            {
                IsmExceptionHelper.ThrowInternalError("MarkFeature called before Initialize");
            }

            // Undefined is the "not specified" value and has no GUID, so it returns false instead
            // of raising an error.
            if (feature == IsmFeatures.Undefined) // if we receive an invalid featureguid we return false
                return false;

            if (!FeatureGuids.ContainsKey(feature))
            {
                IsmExceptionHelper.ThrowInternalError("Feature GUID not found");
            }

            // No usage session, e.g. no license server reachable at startup: the feature is not
            // reported and false is returned.
            if (s_usageGuid == Guid.Empty)
                return false;

            try
            {
                lock (Lock) // Allow only one thread to call StartLicense
                {
                    int err = LicenseClient.MarkFeature(s_usageGuid, FeatureGuids[feature],
                        null, DateTime.UtcNow);

                    // A nonzero code is logged with feature name, session GUID and code, and turns
                    // into false instead of an exception.
                    if (err != 0)
                    {
                        string sName = Enum.GetName(typeof(IsmFeatures),feature);
                        IsmLogger.error(string.Format(
                            "MarkFeature for '{0}' (usage GUID '{1}') returned {2}.",
                            sName, s_usageGuid, err));
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Only exceptions thrown by the license client end here; nonzero result codes are
                // handled above.
                IsmExceptionHelper.Throw("Exception occurred when marking a feature", e);
            }

            return true;
        }

        #endregion

        #region private helper methodss

        /// <summary>
        /// Logs the license status to the ISM log file.
        /// </summary>
        private static void LogLicenseStatus(LicenseStatus lstatus)
        {
            switch(lstatus)
            {
                case LicenseStatus.Error:
                    IsmLogger.error("License status - Error");
                    break;
                case LicenseStatus.Expired:
                    IsmLogger.error("License status - Expired");
                    break;
                case LicenseStatus.Ok:
                    IsmLogger.info("License status - OK");
                    break;
                case LicenseStatus.Trial:
                    {
                        // Filled by GetDaysUntilDisabled; only the first count is logged, the
                        // reassessment count is read and dropped.
                        UInt32 dayscount = 0;
                        UInt32 reassmtdayscount = 0;
                        LicenseClient.GetDaysUntilDisabled(ref dayscount,
                            ref reassmtdayscount, ProductId, null);

                        IsmLogger.info(string.Format("License status - Trial, days left - {0}.", dayscount));
                    }
                    break;
                case LicenseStatus.Offline:
                    {
                        UInt32 dayscount = 0;
                        UInt32 reassmtdayscount = 0;
                        LicenseClient.GetDaysUntilDisabled(ref dayscount, ref reassmtdayscount, ProductId, null);

                        IsmLogger.info(string.Format("License status - Offline, days left - {0}.", dayscount));
                    }
                    break;
                case LicenseStatus.Crippled:
                    IsmLogger.error("License status - Crippled");
                    break;
                // Logged as the numeric value so statuses without a case here can still be told
                // apart in the log.
                default:
                    IsmLogger.error(string.Format("License status - unknown ({0})", (int)lstatus));
                    break;
            }
        }

        #endregion
    }
}
