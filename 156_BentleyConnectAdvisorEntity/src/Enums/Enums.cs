/*
 * Defines the named value sets the advisor entity code shares: service regions and environments,
 * content categories, types and sub types, setting kinds, tabs, sort orders, course states, data
 * origins, window behaviour and the keys of the feed settings. Most members take implicit values
 * counted up from zero in declaration order, so inserting or reordering a member renumbers every
 * member after it, which matters wherever a value is stored or compared as a number.
 * CASessionInformation keeps ContentType and ContentSubType selections, and StringHelper returns
 * ContentType values.
 */
using System;

namespace Bentley.Connect.Advisor.Entity.Enums
{
    /// <summary>
    /// Specifies the Service region code
    /// </summary>
    public enum RegionCode
    {
        /// <summary>
        /// Invalid sits at -1, outside the counted range, so default(RegionCode) is R0, not
        /// Invalid.
        /// </summary>
        Invalid = -1,
        R0 = 0,
        R1 = 1,
        R2 = 2,
        R3 = 3,
        R4 = 4,
        R5 = 5,
        R6 = 6,
        R7 = 7,
        R8 = 8,
        R9 = 9,
        /// <summary>
        /// Count takes the value after R9, so it equals 10, the number of members from R0 to R9; a
        /// loop from 0 up to Count visits each region once and skips Invalid.
        /// </summary>
        Count
    }

    /// <summary>
    /// Provides region based endpoints
    /// </summary>
    public enum DevRegionCode
    {
        /// <summary>
        /// Values start at 101, so they never overlap RegionCode values from -1 to 10, and
        /// default(DevRegionCode) is 0, which names no member; the text default "PROD" of
        /// CASessionInformation.Regioncode matches the name of the first member.
        /// </summary>
        PROD = 101,
        QA = 102,
        DEV = 103
    }

    /// <summary>
    /// Content Category code
    /// </summary>
    public enum CategoryCode
    {
        /// <summary>
        /// As in RegionCode, Invalid = -1 leaves default(CategoryCode) at C0.
        /// </summary>
        Invalid = -1,
        C0 = 0,
        C1 = 1,
        C2 = 2,
        C3 = 3,
        C4 = 4,
        GE = 5,
        CR = 6,
        VR = 7,
        NE = 8,
        ED = 9,
        RP = 10,
        /// <summary>
        /// Count follows RP = 10, so it equals 11, the number of members from C0 to RP.
        /// </summary>
        Count
    }

    /// <summary>
    /// Settings Type
    /// </summary>
    public enum SettingType
    {
        /// <summary>
        /// KnowledgeMapBentley is 0 and each later member adds one, so Visible ends up as 16;
        /// inserting a member anywhere before Visible shifts it and every member in between.
        /// </summary>
        KnowledgeMapBentley,
        BuddiList,
        SearchRelevance,
        Favorites,
        UserSettings,
        RecommendedByOthers,
        KnowledgeMapBentleyTemp,
        WhatsNewTag,
        CAKeyAndIV,
        RecommendedByothersV2,
        KeyAndIV, KnowledgeMap, Recommendation_Enc, Recommendation_Raw, Relevance, UserPreference,
        // Named by the advisor UI (039).
        Visible
    }

    public enum VersionCompareMarker
    {
        /// <summary>
        /// Values are explicit, from -1 to 2, so reordering these lines leaves them unchanged;
        /// default(VersionCompareMarker) is VG, the 0 member.
        /// </summary>
        VN = -1,
        VG = 0,
        VL = 1,
        VE = 2
    }

    public enum WindowBehaviour
    {
        /// <summary>
        /// None is 0, so an unset WindowBehaviour field reads as None; Resize is 1 and Dock is 2.
        /// </summary>
        None = 0,
        Resize,
        Dock
    }

    /// <summary>
    /// Content type
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Communities is 0 and so the default ContentType; counting on, Asset is 15 and BY is 16.
        /// </summary>
        Communities,
        LEARN,
        YouTube,
        RapidFeeds,
        News,
        ProductDocumentation,
        Events,
        ProprietaryContent,
        YammerContent,
        Beginner,
        Intermediate,
        Advanced,
        LearningPath,
        LiveCourses,
        Project,
        Asset,
        /// <summary>
        /// Several names from here down differ only in letter case, such as LEARN, Learn and learn
        /// or Events, EVENTS and events; each is a distinct member with its own value, and a
        /// case-sensitive Enum.Parse or ToString keeps them apart.
        /// </summary>
        BY, BY_GROUP, COMMUNITY, EVENT, FAVORITE, STATE, TEAMS_CONVERSATION, TEAMS_MEETING, Training, YAMMER_FEED, YAMMER_GROUP, Learn, EVENTS,
        Assets, BentleyDevelopment, Blog, BlogPost, Community, Documents, eLearning, Event, learn, Projects, QuickStart, RSS, SharePoint, Sharepoint, SharepointFiles, SsitesDiscourse, Video, Yammer, YammerTrends, Youtube,
        // Further members that the advisor UI (039) names.
        AccessCard,
        All,
        Article,
        AssetAdvisorFeed,
        AssetItem,
        BentleyLearnVideo,
        CHM,
        CalendarContent,
        CommunitiesRapidFeeds,
        CommunityFeed,
        Configurator,
        Connect,
        ConnectAdvisorEvents,
        ConnectedAsset,
        ConnectedCourse,
        ConnectedProject,
        Connected_Asset,
        Connected_Project,
        Content,
        ContentFeed,
        Courses,
        CuratedFeed,
        EventFeed,
        EventItem,
        Experts,
        Feed,
        Forums,
        Global,
        Groups,
        IModeler,
        KnowledgeMap,
        LearnFeed,
        LearnItem,
        LearningPaths,
        LifeSciencesNews,
        MASQUERADEKITS,
        MediaLibrary,
        MigrationHelper,
        More,
        NewsAndAnnouncement,
        NewsAndAnnouncements,
        NewsHeadLines,
        NewsHeadLines_STG,
        PRODUCTINFORMATIONLIBRARY,
        ProductKnowledge,
        ProductUpdateAdvice,
        ProjectAdvisorFeed,
        ProjectPlanner,
        ProjectWeb,
        ProjectWise,
        ProjectWiseConnection,
        ProprietaryWebLink,
        RELEASENOTES,
        Roadmaps,
        Shairpoint,
        SharepointContent,
        SharepointFeed,
        SharepointFile,
        SolutionCenter,
        TechNotes,
        Technical__Documentation,
        Tutorial,
        Videos,
        WebLinks,
        YammerConversation,
        YammerFeed,
        YammerPersonalContent,
        YammerPost,
        YouTubeVideo,
        YoutubeContent,
        communities,
        events,
        oribis,
        productinfo,
        yammer,
        youtube,
        // Named by the advisor UI's SharePoint markup and course-module lookup (039).
        HTML5Content,
        /// <summary>
        /// Lecture is the last member and has the highest value, so new members appended after it
        /// leave every existing value unchanged.
        /// </summary>
        Lecture
    }

    public enum TabName
    {
        /// <summary>
        /// General is 0 and so the default TabName; GeneralTab, declared last, is a separate member
        /// with value 11 and not an alias of General.
        /// </summary>
        General,
        Favorites,
        LearnPersonal,
        Contextual,
        ExpertAdvisor,
        OfflineViewing,
        ADVICE, FAVORITES, OFFLINE_VIEWING, RECENT, SUGGESTIONS,
        // Named by the advisor UI (039).
        GeneralTab
    }

    /// <summary>
    /// Content sub type
    /// </summary>
    public enum ContentSubType
    {
        /// <summary>
        /// None is 0, so default(ContentSubType) reads as None, while a nullable field such as
        /// CASessionInformation.ExpandSubContentType_Favorite stays null, not None, until set.
        /// </summary>
        None = 0,
        SelfAssigned,
        OrganizationAssigned,
        BentleyAssigned,
        Viewed,
        PDFDocument,
        CHMDocument,
        Forum,
        Wiki,
        Idea,
        MyFavorites,
        RecommendByOthers,
        SuggestedTrainings,
        OngoingTrainings,
        OfflineViewing,
        RegisteredCourses,
        LiveWebinars,
        OnDemandWebinars,
        CMCOLLECTION, COURSE, LESSON, TUTORIAL, Offline,
        Favorite, FavoriteModules, HPCarousel, LiveWebinar, OnDemandWebinar, PersonalModules,
        // Further members that the advisor UI (039) names.
        Blog,
        Browse,
        CollaborationCourses,
        Favorites,
        Feature_Favorite,
        Feature_OngoingTraining,
        Feature_RecommendedByOthers,
        Feature_Suggestions,
        MyOngoingTrainings,
        My_Suggestions,
        NCourseStudents,
        OnDemand,
        Questions,
        RecommendedToOthers,
        Roles,
        UpcomingCourses,
        VisualizationCourses,
        guided
    }

    /// <summary>
    /// Marks the course Status
    /// </summary>
    public enum CourseStatus
    {
        /// <summary>
        /// InProgress is 0, so an unset CourseStatus reads as InProgress rather than NotStarted.
        /// </summary>
        InProgress,
        Completed,
        NotStarted,
        /// <summary>
        /// The upper-case names are distinct members with values 3 to 5, not aliases of InProgress,
        /// Completed and NotStarted.
        /// </summary>
        COMPLETED, INPROGRESS, NOTSTARTED,
        // Further members that the advisor UI (039) names.
        Started
    }

    /// <summary>
    /// Marks the Sort type
    /// </summary>
    public enum SortType
    {
        /// <summary>
        /// ByAuthorAscending is 0 and so the default SortType; the By pairs alternate ascending
        /// then descending, so each descending member is its ascending partner plus one, up to
        /// ByCourseLevelDescending at 11.
        /// </summary>
        ByAuthorAscending,
        ByAuthorDescending,
        ByDateAscending,
        ByDateDescending,
        ByRelevanceAscending,
        ByRelevanceDescending,
        ByTitleAscending,
        ByTitleDescending,
        BySortOrderAscending,
        BySortOrderDescending,
        ByCourseLevelAscending,
        ByCourseLevelDescending,
        ALPHABETICAL, EARLIEST_FIRST, MY_SELECTIONS, OLDEST, RECENTLY_ADDED,
        // Further members that the advisor UI (039) names.
        BottomToTopAuthor,
        BottomToTopCourseLevel,
        BottomToTopDate,
        BottomToTopRelevance,
        BottomToTopSortOrder,
        BottomToTopTitle,
        CourseLevel_Ascending,
        CourseLevel_Descending,
        Date,
        DateAsc,
        DateDesc,
        Date_Ascending,
        Date_Descending,
        LastModifiedBy_Ascending,
        LastModifiedBy_Descending,
        LevelHighToLow,
        LevelLowToHigh,
        MostRecent,
        Name_Ascending,
        Name_Descending,
        Order_Ascending,
        Order_Descending,
        Relevance_Ascending,
        Relevance_Descending,
        SortByCustomExpr,
        SortOrderAsc,
        SortOrderDesc,
        TitleAsc,
        TitleDesc,
        TopToBottomAuthor,
        TopToBottomCourseLevel,
        TopToBottomDate,
        TopToBottomRelevance,
        TopToBottomSortOrder,
        TopToBottomTitle
    }

    /// <summary>
    /// Marks the DataOrigin
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// CacheOrWeb is 0 and so the default DataSource.
        /// </summary>
        CacheOrWeb,
        Web,
        /// <summary>
        /// This All belongs to DataSource and is a different type from ContentType.All, so neither
        /// converts to the other without a cast.
        /// </summary>
        Cache, Server, All,
        SystemAggregation,
        // Further members that the advisor UI (039) names.
        CAPI,
        DataProvider,
        PaaS
    }

    /// <summary>
    /// Keys of the feed settings in the cache database.
    /// </summary>
    public enum m_Keys
    {
        /// <summary>
        /// Implicit values 0, 1 and 2 follow declaration order.
        /// </summary>
        LastUpdateTime,
        IntervalTime,
        ShowPopup
    }
}
