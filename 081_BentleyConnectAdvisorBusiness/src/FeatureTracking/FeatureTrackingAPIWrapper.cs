/*
 * Forwards usage-tracking calls to the client framework's Manager.GetManager(), using the public
 * static Guid fields as feature identifiers. The mark, mark-once and start methods copy caller
 * key/value pairs into one shared StringDictionary under a lock. They clear it first so pairs from
 * earlier calls never carry over, then hand it to the manager. StartFeature records the instance
 * id the manager returns per Guid, and EndFeature looks that id up and removes it, so each
 * EndFeature needs a prior StartFeature for the same Guid. InitializeFeatureTrackingAPI builds a
 * lookup from Guid text to field name by reflection. Every public method catches and logs its
 * exceptions instead of passing them to the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Bentley.Connect.Advisor.Business.FeatureTracking
{
    public static class FeatureTrackingAPIWrapper
    {
        /// <summary>
        /// Each public Guid field is a feature identifier passed as the guid argument of the mark,
        /// start and end methods. SetFeatureTracking also indexes every field by the string form of
        /// its value, so a field's name can be found from guid.ToString().
        /// </summary>
        public static readonly Guid GetCommunitiesItems = new Guid("1AC8232C-C9E2-4395-AC9B-5B6E0CC2599F");

        public static readonly Guid GetLearnVideos = new Guid("9087E585-F8B8-4C34-A95E-67E13F130996");

        public static readonly Guid GetYoutubeVideos = new Guid("431C98AD-0FBF-4826-9AE7-FA05A366117A");

        public static readonly Guid GetNewsAnnouncements = new Guid("99F4EEE9-7B6A-4878-BFBC-D266C1F04766");

        public static readonly Guid GetQuickStarts = new Guid("B9A95691-9950-4270-86CD-070F54A53880");

        public static readonly Guid GetEvents = new Guid("FBB59A08-14B5-4FAD-8F87-9AF328A88244");

        public static readonly Guid GetModules = new Guid("43653A0E-F665-433C-8BCE-732FFECE33C9");

        public static readonly Guid GetSharePointItems = new Guid("75A3CC8D-48F4-4906-B152-623B1041E254");

        public static readonly Guid GetYammerItems = new Guid("A5D6435B-29F3-495B-92D8-4679BB32157E");

        public static readonly Guid InitializeClicked = new Guid("9BB8F1CD-C76F-42E6-A532-26D221CEC2C2");

        public static readonly Guid FeaturesComboboxClicked = new Guid("FD4488B8-A7B3-4A0B-B361-3B1D7ED8ABF5");

        public static readonly Guid NewsandAnnouncementsClicked = new Guid("6BCE7431-E1C0-484C-B737-8DA34EFBC2D4");

        public static readonly Guid LearnModuleItemClicked = new Guid("08BDB26B-AC1C-4073-89BE-E32D7D911928");

        public static readonly Guid LearnAssessmentClicked = new Guid("364BA233-4AEA-4BD2-9DCB-BBCD3CBE8070");

        public static readonly Guid LearnHandsOnClicked = new Guid("5EDF5EB5-9F74-4445-91CB-15D364BF243D");

        public static readonly Guid SharePointModuleItemClicked = new Guid("D7F76DD1-ED80-497C-98C7-B6B502266CD7");

        public static readonly Guid SearchEnterPressed = new Guid("31EF6408-663A-4F16-A6D3-98641DB5B60E");

        public static readonly Guid MainSearchExecuted = new Guid("4C84D625-3B8A-49FB-998E-C5EDD1221249");
        public static readonly Guid RecommendToOthersSearchExecuted = new Guid("F9D99AA6-4841-4E38-A19B-A69F8D1AB7BB");
        public static readonly Guid LearnExpanderClicked = new Guid("22D2D857-E2FE-4AFA-8AF4-C93CDEAFFC39");

        public static readonly Guid ShowVideoDialog = new Guid("6713A394-6073-43D3-A289-EBFDA63FEAFB");

        public static readonly Guid ShowDialog = new Guid("02DF9D3A-E2C5-4B62-9E86-786E53AB2016");

        public static readonly Guid LearnItemClicked = new Guid("5B5A644C-4E98-4F72-A437-7F1EAA1766FA");

        public static readonly Guid SharePointItemClicked = new Guid("D7678EC7-6018-4846-A910-5F31CCA156B7");

        public static readonly Guid YoutubeItemClicked = new Guid("6D1B89BE-E539-4399-878C-AE4F7DA5F51A");

        public static readonly Guid RSSListItemClicked = new Guid("6879D48E-C5DC-4887-983A-DDA25DA8C1D8");

        public static readonly Guid SortByAuthorClicked = new Guid("98055472-ACB2-4E3A-AAD2-6F82C2A61CB0");

        public static readonly Guid SortByDateClicked = new Guid("E24A2258-20B5-4905-8C6D-B9A70E2EAB6B");

        public static readonly Guid SortByTitleClicked = new Guid("4028D137-9DA0-4310-8B51-3551B1B69FA2");

        public static readonly Guid SortBySortOrderClicked = new Guid("EB24F469-45EF-4EC9-A2C3-6402A1462C09");

        public static readonly Guid SortByCourseLevelClicked = new Guid("84051064-7883-4299-AC6B-843A4392B69A");

        public static readonly Guid FilterComboboxClicked = new Guid("F5CD384E-8E04-4C82-8AEB-C00E75DE98BE");

        public static readonly Guid ClearAllFiltersClicked = new Guid("382C4968-7A36-4748-966C-294994900F83");

        public static readonly Guid SearchIconClicked = new Guid("806E0E88-92A4-4EA8-9478-3C8F9C506121");

        public static readonly Guid ContentComboboxClicked = new Guid("D80987EC-A503-41D3-BFBE-69F66785CA8D");

        public static readonly Guid SortByRelevanceClicked = new Guid("0DFEDF34-F4AE-4C7F-9CD5-92189D13D4C3");

        public static readonly Guid AboutButtonClicked = new Guid("61C42EE1-E10D-453A-A6EF-5EA55584DDFE");

        public static readonly Guid RelevanceManagerButtonClicked = new Guid("397A7FD7-CD02-4710-9D28-0E436CC3D7DF");

        public static readonly Guid OnboardingScreenOpen = new Guid("DB32B762-D9F7-4834-AC05-835D791538ED");

        public static readonly Guid OnboardingShowOnStartupClicked = new Guid("20785145-7916-45F1-BB26-909E2C089696");

        public static readonly Guid WhatsNewShowOnStartupClicked = new Guid("B7DDFE48-23ED-490D-B3A2-5F7EC6E30D97");

        public static readonly Guid HelpIconClicked = new Guid("37E104BE-844C-4024-BA6B-76B7DCBB2481");

        public static readonly Guid ZoomValueChanged = new Guid("682B3B73-724C-408A-9931-E86E618C6732");

        public static readonly Guid UserSettingsItemClicked = new Guid("FDE94033-A61E-4382-B8DB-DE8350ED9FDA");

        public static readonly Guid RefreshIconClicked = new Guid("B4407682-5068-4D97-A47D-0C32B7184660");

        public static readonly Guid AddToFavoritesClicked = new Guid("8A4E0B10-3676-43F4-BB46-04740CEF5D00");

        public static readonly Guid RecommendToOthersClicked = new Guid("2A1D4C26-9D7B-4414-AF70-1ACE4D0BD3C5");

        public static readonly Guid RemoveRecommendedItemClicked = new Guid("5582CB85-20DE-485E-9F33-46B339BE4D07");
        public static readonly Guid RecommendButtonClicked = new Guid("F07BDB0B-2272-46AF-B1E3-02149E0B94D9");
        /// <summary>
        /// Guid parsing ignores case, so this lowercase literal is handled exactly like the
        /// uppercase ones. Guid.ToString yields lowercase text for every field, so FTList keys are
        /// uniform.
        /// </summary>
        public static readonly Guid RemovedFromFavoritesClicked = new Guid("7bf9ac0f-dc4a-4267-a070-16bb682f7933");

        public static readonly Guid RemoveFromOffineVideoClicked = new Guid("980F9E5A-EA1C-40EA-BD61-6406FECA5EA1");
        public static readonly Guid ChmItemClicked = new Guid("2F3D5C92-CCD5-49AC-A933-98BF2A35E71D");

        public static readonly Guid PDFItemClicked = new Guid("4C0C8D2D-B7BD-4F6B-8A61-5FE2B2A18E54");

        public static readonly Guid YammerItemClicked = new Guid("B7AA825F-F126-494C-8C2E-F74EACB871DD");

        public static readonly Guid LiveContentItemClicked = new Guid("1FDD9961-101C-4177-A62F-15E5F43EE398");

        public static readonly Guid EventsItemClicked = new Guid("6B781D68-5B78-45A1-B3C3-FCC78C8AB714");

        public static readonly Guid RestoreButtonClicked = new Guid("885B386E-80BD-4083-9ACA-1F2BE9090DA2");

        public static readonly Guid LastSettingsRadioButtonClicked = new Guid("D06DBE9E-C017-4DD7-93BA-F534144C8567");

        public static readonly Guid LaunchOnStartupCheckClicked = new Guid("F028648F-C371-4E6B-A21D-4BB72B45FA27");

        public static readonly Guid UseCompactUIbuttonClicked = new Guid("C97B3458-ECFA-465E-8C3C-7A66FB71173A");

        public static readonly Guid AutoRefreshCheckClicked = new Guid("1CE31938-0962-4097-A095-FEFF576384BB");

        public static readonly Guid AlwaysOnTopCheckClicked = new Guid("8C7DD9EE-050C-48F3-84B6-5D4AD9CA722C");

        public static readonly Guid OpenInBrowserCheckClicked = new Guid("410ABE61-DCF9-44B2-A7DD-9630FD824680");

        public static readonly Guid ExpandClicked = new Guid("BD1BFDA5-3851-4471-98BE-550D9B0DC268");

        public static readonly Guid SettingsButtonClicked = new Guid("1703FE7A-627F-423C-86CD-1001883F48F0");

        public static readonly Guid SavedSettingsButtonClicked = new Guid("C7B6BBBE-F810-49AA-A123-DCDDB52992BC");

        public static readonly Guid SavedSettingsRadioButtonClicked = new Guid("69167446-4D76-4562-8484-D9FB7960197E");

        public static readonly Guid CONNECTAdvisorTriggered = new Guid("15D23CC0-9C16-4A54-9688-043ADFB49306");
        public static readonly Guid ConnectAdvisorClicked = new Guid("B2A2B3A3-C8A8-4DBE-88B9-802B699BDE63");
        public static readonly Guid YammerLikeClicked = new Guid("D6DE9D66-7976-4B18-AF38-78C34AB6D223");
        public static readonly Guid YammerUnlikeClicked = new Guid("F5F62888-1CF0-4DD7-891E-F2F1FBFD6747");
        public static readonly Guid YammerReplyClicked = new Guid("62536424-0A1B-4B3C-975D-2D6BDD2F6AA5");
        public static readonly Guid WhatsNewButtonClicked = new Guid("CE4A9D9D-2628-4FFD-8F38-C705A338CE00");
        public static readonly Guid ShowDialogWhatsNew = new Guid("346A473B-438E-4988-A97E-BAC7C9DF1F76");

        public static readonly Guid LearnChannelCheckBoxClicked = new Guid("CD44E334-2DC6-4B07-BD5C-F4C04D70082E");
        public static readonly Guid YoutubeChannelCheckBoxClicked = new Guid("5960A3BC-4952-4CCB-8B51-5B6CFADEB4E3");
        public static readonly Guid CommunitiesChannelCheckBoxClicked = new Guid("B0A377D6-08A8-4B49-8889-D67EA090BBE4");
        public static readonly Guid EventsChannelCheckBoxClicked = new Guid("2B3FA1CA-A1FC-4F44-873A-F1943919F420");
        public static readonly Guid NewsChannelCheckBoxClicked = new Guid("DF6C7469-7A20-4820-B119-1572C7CA88C6");
        public static readonly Guid SharepointChannelCheckBoxClicked = new Guid("13F40DCA-99BB-429C-A54F-6DDC08C53EDD");
        public static readonly Guid YammerChannelCheckBoxClicked = new Guid("DAD17C7D-EE65-4CA1-9D88-5AAB9C391574");
        public static readonly Guid QuickStartsChannelCheckBoxClicked = new Guid("661FCC9A-106C-4DAF-A211-5EC1DAC274B2");
        public static readonly Guid KnowledgeMapsChannelCheckBoxClicked = new Guid("45520681-B92E-4060-96E0-592B8A68E8D7");
        public static readonly Guid LearningPathsChannelCheckBoxClicked = new Guid("B4226A76-A942-4BA6-956A-27077CD59F02");
        public static readonly Guid MySuggestionsChannelCheckBoxClicked = new Guid("07DDE921-0EBA-40CF-AD74-5424BAB937DD");
        public static readonly Guid MyOngoingTrainingsChannelCheckBoxClicked = new Guid("90C00F5A-4EF5-4F6B-BDDF-EE572FA1E278");
        public static readonly Guid FavoritesChannelCheckBoxClicked = new Guid("79A5AC66-586E-4E46-9D4B-46D63B586599");
        public static readonly Guid RecommendedToOthersChannelCheckBoxClicked = new Guid("028AA16B-D86D-4F49-AEB3-3F8537E12B53");
        public static readonly Guid ContextualChannelCheckBoxClicked = new Guid("766844A1-8A29-412E-A4C2-DE0DB7C03857");
        public static readonly Guid ProjectsChannelCheckBoxClicked = new Guid("E8A4FAAB-910D-45F3-A621-74A37B82A0C8");
        public static readonly Guid ProjectItemClicked = new Guid("928E50B2-6401-480F-9931-2F60B63FF267");

        public static readonly Guid AssetsChannelCheckBoxClicked = new Guid("30210F52-AC99-47DD-AB14-D2B7A8BC4015");
        public static readonly Guid AssetItemClicked = new Guid("C3652247-BCF3-450F-AB71-1FF14E9FD2F0");
        private static global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(FeatureTrackingAPIWrapper));

        /// <summary>
        /// Shared scratch dictionary for the user data sent with each mark or start call. Every
        /// writer locks it and clears it first. StringDictionary treats keys case-insensitively, so
        /// keys differing only in case collide.
        /// </summary>
        private static StringDictionary s_userData = new StringDictionary();

        /// <summary>
        /// Holds the instance id returned by the manager's StartFeature for each feature Guid until
        /// EndFeature consumes it. Only one id per Guid is kept.
        /// </summary>
        private static Dictionary<Guid, uint> instanceIdDictionary = new Dictionary<Guid, uint>();

        /// <summary>
        /// Maps a Guid's ToString() text to the name of the field holding that Guid. It stays empty
        /// until InitializeFeatureTrackingAPI runs.
        /// </summary>
        private static Dictionary<string, string> FTList = new Dictionary<string, string>();

        private static void SetFeatureTracking()
        {
            try
            {
                // The Count check makes repeated initialization a no-op once any entry exists.
                if (FTList.Count <= 0)
                {
                    var type = typeof(FeatureTrackingAPIWrapper);
                    // GetRuntimeFields returns every field of the class, private ones included, so
                    // each static field added here also ends up in FTList.
                    var fields = type.GetRuntimeFields();

                    foreach (var p in fields)
                    {
                        // GetValue(null) works because all fields are static. A Guid prints in
                        // lowercase hyphenated form, for example
                        // "9087e585-f8b8-4c34-a95e-67e13f130996" for GetLearnVideos. A null field
                        // value, or two fields whose values print the same text, throws here. That
                        // error is caught and logged, and FTList keeps only the entries added
                        // before it.
                        FTList.Add(p.GetValue(null).ToString(), p.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in InitializeFeatureTrackingAPI", ex);
            }
        }

        /// <summary>
        /// Returns the field name for a Guid string, or an empty string when FTList is unfilled. A
        /// Guid missing from a filled FTList throws KeyNotFoundException inside, which is logged as
        /// an error before the empty string is returned.
        /// </summary>
        private static string GetFeatureName(string feature)
        {
            var featurename = string.Empty;

            try
            {
                if (FTList.Count > 0)
                {
                    featurename = FTList[feature].ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in GetFeatureName () in FeatureTrackingAPIWrapper.cs", ex);
                return string.Empty;
            }

            return featurename;
        }

        #region Utilities
        /// <summary>
        /// Must run before GetFeatureName can return names. The tracking calls themselves still
        /// reach the manager without it.
        /// </summary>
        public static void InitializeFeatureTrackingAPI()
        {
            SetFeatureTracking();
        }
        #endregion

        private static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();

        #region MarkFeature
        /// <summary>
        /// With a non-empty key and value, sends that single pair as user data. If either is null
        /// or empty, sends null user data instead. Setting through the indexer cannot fail on a
        /// repeated key. The lock stops another thread from clearing or refilling s_userData while
        /// the manager call reads it.
        /// </summary>
        public static void MarkFeature(string key, string value, Guid guid)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    lock (s_userData)
                    {
                        s_userData.Clear();
                        s_userData[key] = value;
                        Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(guid, s_userData);
                    }
                }
                else
                {
                    // No lock is taken here because this branch does not touch s_userData.
                    Client.Framework.Manager.GetManager().MarkFeature(guid, null);
                }
            }
            catch (Exception e)
            {
                Logger.Error("mark feature in FeatureTrackingAPIWrapper.cs", e);
            }
        }
        /// <summary>
        /// Sends every pair in values as user data. Add throws on a null key, on two keys equal
        /// ignoring case, or when values itself is null. In any of these cases the error is caught
        /// and logged and the feature is not marked.
        /// </summary>
        public static void MarkFeature(List<KeyValuePair<string, string>> values, Guid guid)
        {
            try
            {
                lock (s_userData)
                {
                    s_userData.Clear();
                    foreach (var val in values)
                    {
                        s_userData.Add(val.Key, val.Value);
                    }
                    Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(guid, s_userData);
                }
            }
            catch (Exception e)
            {
                Logger.Error("mark feature in FeatureTrackingAPIWrapper.cs", e);
            }
        }
        #endregion

        #region MarkFeatureOnce
        /// <summary>
        /// Same as the list form of MarkFeature except that it calls the manager's MarkFeatureOnce.
        /// Whether a repeat is suppressed is up to the manager.
        /// </summary>
        public static void MarkFeatureOnce(List<KeyValuePair<string, string>> values, Guid guid)
        {
            try
            {
                lock (s_userData)
                {
                    s_userData.Clear();
                    foreach (var val in values)
                    {
                        s_userData.Add(val.Key, val.Value);
                    }
                    Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeatureOnce(guid, s_userData);
                }
            }
            catch (Exception e)
            {
                Logger.Error("mark feature in FeatureTrackingAPIWrapper.cs", e);
            }
        }
        #endregion
        #region StartFeature
        /// <summary>
        /// Starts a feature with one optional key/value pair, following the same null-or-empty rule
        /// as MarkFeature. The returned instance id is recorded for EndFeature.
        /// </summary>
        public static void StartFeature(string key, string value, Guid guid)
        {
            try
            {
                var featurename = GetFeatureName(guid.ToString());

                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    lock (s_userData)
                    {
                        s_userData.Clear();
                        s_userData[key] = value;
                        var instanceId = Bentley.Connect.Client.Framework.Manager.GetManager().StartFeature(guid, s_userData);
                        // If the Guid already has a recorded id, the new one is dropped, so
                        // EndFeature ends the earliest outstanding instance.
                        if (!instanceIdDictionary.ContainsKey(guid))
                            instanceIdDictionary.Add(guid, instanceId);
                    }
                }
                else
                {
                    // This branch reads and writes instanceIdDictionary without taking the
                    // s_userData lock.
                    var instanceId = Client.Framework.Manager.GetManager().StartFeature(guid, null);
                    if (!instanceIdDictionary.ContainsKey(guid))
                        instanceIdDictionary.Add(guid, instanceId);
                }
            }
            catch (Exception e)
            {
                Logger.Error("start feature in FeatureTrackingAPIWrapper.cs", e);
            }
        }
        /// <summary>
        /// List form of StartFeature. The same duplicate-key and null-list errors as the list form
        /// of MarkFeature stop the start, record no instance id and are only logged.
        /// </summary>
        public static void StartFeature(List<KeyValuePair<string, string>> values, Guid guid)
        {
            try
            {
                lock (s_userData)
                {
                    s_userData.Clear();
                    foreach (var val in values)
                    {
                        s_userData.Add(val.Key, val.Value);
                    }
                    string featurename = GetFeatureName(guid.ToString());
                    var instanceId = Bentley.Connect.Client.Framework.Manager.GetManager().StartFeature(guid, s_userData);
                    if (!instanceIdDictionary.ContainsKey(guid))
                    {
                        instanceIdDictionary.Add(guid, instanceId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("start a feature in FeatureTrackingAPIWrapper.cs", e);

            }
        }
        #endregion

        #region End Feature
        /// <summary>
        /// Ends the instance recorded for guid and then forgets it, so a second EndFeature without
        /// a new StartFeature finds nothing and only logs an error. StartFeature swallows its own
        /// failures, so a start that threw leaves no entry and its matching EndFeature also lands
        /// in the error branch.
        /// </summary>
        public static void EndFeature(Guid guid)
        {
            try
            {
                var featurename = GetFeatureName(guid.ToString());
                if (instanceIdDictionary.ContainsKey(guid))
                {
                    Bentley.Connect.Client.Framework.Manager.GetManager().EndFeature(guid, instanceIdDictionary[guid]);
                    // Removing the entry lets the next StartFeature for this Guid record a fresh
                    // instance id.
                    instanceIdDictionary.Remove(guid);
                }
                else
                {
                    Logger.Error("Something went wrong, Please verify if Start Feature is called properly");
                }
            }
            catch (Exception e)
            {
                Logger.Error("end feature in FeatureTrackingAPIWrapper.cs", e);
            }
        }
    }
    #endregion
}
