/*
 * Reports feature usage to a SELECTserver license client under one usage id per process. The
 * static constructor starts a desktop license session with the assembly's file version. It turns
 * tracking on only for an accepted status, so until then, or after a failure, MarkFeature returns
 * without contacting the server. MarkFeatureOnce keeps a thread-safe set of features already sent,
 * so each one is reported once. ResetMarkFeatureOnce removes a feature from that set, so the next
 * MarkFeatureOnce call reports it again.
 */
namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Collections.Concurrent;
    using System.Reflection;

    internal static class FeatureTracking
        {
        private const int ProductId = 2439; // Bentley.Recommendation.ServiceContract.RichClient.x

        /// <summary>
        /// Feature identifiers handed to MarkFeature or MarkFeatureOnce, which pass the Guid
        /// unchanged to LicenseClient.MarkFeature.
        /// </summary>
        public static readonly Guid ServiceContract1    = new Guid("9B808DD2-E605-4307-9D5B-995301B97267");
        public static readonly Guid ServiceContract1B   = new Guid("D35347C5-DB7D-481C-90AF-996902044F83");
        public static readonly Guid GetIndustryName1    = new Guid("11A1C98C-99D5-4F05-9BC6-85EB17D13C69");
        public static readonly Guid GetAssetName1       = new Guid("A996771D-A925-4E7D-884A-D7A907BFC677");
        public static readonly Guid GetRecommendationRoles1 = new Guid("597FA8FF-9443-46AE-A8F9-8EA324B889FC");
        public static readonly Guid GetUserRecommendations1 = new Guid("DC694891-EC72-44CF-888A-C01C28C11504");
        public static readonly Guid GetProductInfo1     = new Guid("E5497ABC-FD33-45DD-BCB7-4410C2099B3F");
        public static readonly Guid RunProjectChooser1  = new Guid("147AB7C6-BB15-421A-8C71-CAE2C4DB9510");
        public static readonly Guid GetProjectInfo1     = new Guid("5A087A6A-8530-4ABE-B99D-B8AB09DE9106");
        public static readonly Guid GetProjectDisplayProperties1 = new Guid("1B3B1CE1-BD2C-4223-9496-8AA23C56EEAA");
        public static readonly Guid RegisterProjectClicked = new Guid("1D54FFF7-5214-444E-8266-C598350ABB63");
        public static readonly Guid ReloadProjectsClicked = new Guid("E78C4C31-AE9B-4F49-AB1E-CF6FAA33C39A");
        public static readonly Guid ProjectListItemClicked = new Guid("08086269-BA60-44B2-B6B8-1CFA897E64D3");
        public static readonly Guid PlayListRoleClicked = new Guid("FFB73AD6-48A4-4E60-8192-F6317E19A0BA");
        public static readonly Guid PlayListItemClicked = new Guid("46FAB10A-6757-416A-B658-9712954A8558");
        public static readonly Guid FilterByRecentClicked = new Guid("8F0795BB-24CC-463A-B93C-50BB6262F0B2");
        public static readonly Guid FilterByFavoritesClicked = new Guid("01E363FB-9459-4918-8901-BFC40DFE1ACF");
        public static readonly Guid FilterByAllClicked = new Guid("C70967B8-B79C-4920-AC81-3577769D1B64");
        public static readonly Guid SearchProjectList = new Guid("CD59711F-56A9-47C3-B7C0-CE73C54B8A9F");

        /// <summary>
        /// Filled by reference from StartDesktopLicense and then passed to every MarkFeature call;
        /// it keeps its default value if startup fails.
        /// </summary>
        private static Guid s_usageId;   //used to represent this application process in tracking features
        private static readonly bool s_trackFeatures = false;   //indicates if SELECTserver tracking initialized properly

        /// <summary>
        /// Keys are the features already marked through MarkFeatureOnce, and the bool value is
        /// never read. A concurrent dictionary lets TryAdd decide atomically which of several
        /// racing callers does the marking.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// This is called once when this static class is first accessed; we attempt to begin an
        /// instance of SELECT tracking with its license server.
        /// </summary>
        static FeatureTracking()
            {
            // Any exception is caught so the type initializer never throws. A throwing static
            // constructor would make every later use of the class fail; here tracking just stays
            // disabled.
            try
                {
                // CodeBase is a file URI, so LocalPath is taken to get a path that FileVersionInfo
                // can read.
                var codeBaseUrl =
                    new Uri(Assembly.GetExecutingAssembly().CodeBase);

                var assemblyPath = codeBaseUrl.LocalPath;

                var versionInfo =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyPath);

                var version = string.Format("{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);       //use the SAME format we used when registering the feature with SELECTserver

                var trackingStatus = Bentley.SelectServer.Client.LicenseClient.StartDesktopLicense(ProductId, version, "", IntPtr.Zero, null, ref s_usageId);
                // LicenseOk, GracePeriod and DemoMode turn tracking on; any other status is logged
                // and leaves s_trackFeatures false.
                switch (trackingStatus)
                    {
                    case Bentley.SelectServer.Client.LicenseStatus.LicenseOk:
                    case Bentley.SelectServer.Client.LicenseStatus.GracePeriod:
                    case Bentley.SelectServer.Client.LicenseStatus.DemoMode:
                        s_trackFeatures = true;
                        break;
                    default:
                        Logging.Error($"Bad License Status \"{trackingStatus}\"");
                        break;
                    }
                }
            catch (Exception ex)
                {
                Logging.OperationError("initialize FeatureTracking", ex);
                }
            }

        public static void MarkFeature(Guid feature)
            {
            // Without a started session there is no usable usage id, so nothing is sent.
            if (!s_trackFeatures)
                {
                return;
                }

            try
                {
                const System.Collections.Specialized.StringDictionary overrides = null;   //none for now

                var status = Bentley.SelectServer.Client.LicenseClient.MarkFeature(s_usageId, feature, overrides, DateTime.UtcNow);
                // A nonzero return code is only logged, and the caller is never told that the mark
                // failed.
                if (0 != status)
                    {
                    Logging.Error($"SELECTserver error (code = {status})");
                    }
                }
            catch (Exception ex)
                {
                // Exceptions are logged and swallowed so that a tracking failure never reaches the
                // code using the feature.
                Logging.OperationError("mark a feature", ex);
                }
            }

        /// <summary>
        /// NB: Marks only the first time this is called, but just once even after that.
        /// </summary>
        public static void MarkFeatureOnce(Guid feature)
            {
            // TryAdd succeeds only for the first caller per feature until ResetMarkFeatureOnce
            // runs. The entry is added even when tracking is disabled, so the feature still counts
            // as marked.
            if (s_markedOnceAlready.TryAdd(feature, true))
                {
                MarkFeature(feature);
                }
            }

        /// <summary>
        /// NB: After this to call to reset MarkFeatureOnce, another call to that method will allow that one once again to track the feature. 
        /// </summary>
        public static void ResetMarkFeatureOnce(Guid feature)
            {
            bool ignored;
            // Removing an absent feature does nothing, so resetting a feature that was never
            // marked has no effect.
            s_markedOnceAlready.TryRemove(feature, out ignored);
            }
        }
    }
