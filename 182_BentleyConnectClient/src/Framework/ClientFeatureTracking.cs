namespace Bentley.Connect.Client.Framework
{
    using System;
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class to hold the set of definition of tracking features of the client.
    /// Each Feature is exposed as a public static readonly Guid which are not
    /// accessible from the outside. It is not meant to be modified. This class
    /// its only used as reference in order to push the metric.
    /// </summary>
    public class ClientFeatureTracking
    {
        #region Login (Log In / Log Out / User Registration) #################################

        /// <summary>
        /// Id to track the Portal is displayed
        /// </summary>
#pragma warning disable CA2104 // DoNotDeclareReadOnlyMutableReferenceTypes
        public static readonly Guid ID_LinkClicked_MyPortal = Guid.Parse("A6F9E51A-A307-4BE3-9A47-A3AE03822D00");

        /// <summary>
        /// Id to track LinkClicked_MyProjects.
        /// </summary>
        public static readonly Guid ID_LinkClicked_MyProjects = Guid.Parse("0A034476-8572-4D01-A8BD-B4D89436D064");

        /// <summary>
        /// Id to track Check For Update button
        /// </summary>
        public static readonly Guid ID_Options_CheckForUpdate = Guid.Parse("999AB649-1C30-41A0-A8B0-290485281178");

        /// <summary>
        /// Id to track Auto Start Client option
        /// </summary>
        public static readonly Guid ID_Options_AutoStartClient = Guid.Parse("DA285D4A-B1DC-490F-81F6-477DEEB651A3");

        /// <summary>
        /// Id to track Personal Publishing Upload button
        /// </summary>
        public static readonly Guid ID_PersonalPublishing_Upload = Guid.Parse("42E2623F-F6B1-46A8-96E7-30A857450C06");

        /// <summary>
        /// Id to track Show Help option
        /// </summary>
        public static readonly Guid ID_ShowHelp = Guid.Parse("14E7E7E6-C3D2-4AB3-B64E-25C1A9A672C6");

        /// <summary>
        /// Track Signin from client
        /// </summary>
        public static readonly Guid ID_SignIn_FromClient = Guid.Parse("A68EF1FD-475F-4A8A-B86C-345CF171A98A");

        /// <summary>
        /// Track Signin from API
        /// </summary>
        public static readonly Guid ID_SignIn_FromAPI = Guid.Parse("D4822400-6529-45EA-840E-062EB5B4FEAF");

        /// <summary>
        /// Id to track open sign in external  WPF window
        /// </summary>
        public static readonly Guid ID_SignIn_FromExternalWindow = Guid.Parse("BC34DEB0-6C6D-4598-9B5F-AABDBE6158E9");

        /// <summary>
        /// Track Register Button Clicked
        /// </summary>
        public static readonly Guid ID_UserRegistration_FromClient = Guid.Parse("6C607CA2-2B59-43CE-B098-3F95214F59B9");

        /// <summary>
        /// Track External Reg URL Visits from Sign In
        /// </summary>
        public static readonly Guid ID_UserRegistration_Online = Guid.Parse("888F5E6B-ADB3-422F-A73B-76822C30FFE7");

        /// <summary>
        /// Track Sign Out Button Click
        /// </summary>
        public static readonly Guid ID_SignOut_FromClient = Guid.Parse("00B62E04-A975-4C49-ACF5-4D60E4CC24A3");

        /// <summary>
        /// Track Signout from API
        /// </summary>
        public static readonly Guid ID_SignOut_FromAPI = Guid.Parse("03EB93FA-7EA9-4DFB-ABEC-C46C8F0D548A");

        /// <summary>
        /// Id to track AcceptTOS.
        /// </summary>
        public static readonly Guid ID_AcceptTOS = Guid.Parse("EBA9AF68-2C1C-42B6-AAEC-2BF50625E0CA");

        /// <summary>
        /// Id to track Personal Share
        /// </summary>
        public static readonly Guid ID_Personal_Share = Guid.Parse("{8842BCB0-3925-4665-B283-2917587727FF}");
        #endregion

        #region ManagedSettings (Preference Sync) ############################################

        /// <summary>
        /// Track Upload Button clicked
        /// </summary>
        public static readonly Guid ID_ManagedSettings_Upload = Guid.Parse("D829F04A-0F46-4E2F-B61E-DDBE2EE6DD8A");

        /// <summary>
        /// Track Enable / Disable Preference Sync
        /// </summary>
        public static readonly Guid ID_ManagedSettings_EnableSync = Guid.Parse("F2D8E5BA-ED69-442A-A51B-3698E35C2DD2");

        /// <summary>
        /// Track Download Latest Preferences
        /// </summary>
        public static readonly Guid ID_ManagedSettings_GetLatest = Guid.Parse("A22DF1EC-CCFC-48DF-9001-D0652E9E975E");

        /// <summary>
        /// Track Copy Preferences From
        /// </summary>
        public static readonly Guid ID_ManagedSettings_Copy = Guid.Parse("403B5910-B436-4515-9471-4C325B515E37");
        #endregion

        #region Notification #################################################################

        /// <summary>
        /// Id to track Notifications.
        /// </summary>
        public static readonly Guid ID_Notifications = Guid.Parse("{7CF9C0C6-8BBD-47F8-832C-D1CDCF46F053}");

        /// <summary>
        /// Id to track Sort By Date.
        /// </summary>
        public static readonly Guid ID_Notifications_SortByDate = Guid.Parse("{5ACB5792-8595-4118-B2D8-11E827C7BD5D}");

        /// <summary>
        /// Id to track Sort By Category.
        /// </summary>
        public static readonly Guid ID_Notifications_SortByCategory = Guid.Parse("{E07E50BA-5F9C-47FA-B2F7-7486125CDB83}");

        /// <summary>
        /// Id to track Mark All As Read
        /// </summary>
        public static readonly Guid ID_Notifications_MarkAllAsRead = Guid.Parse("{A2127F00-5A03-40CE-B983-96F29102C8FD}");
        #endregion

        #region Updates ######################################################################

        /// <summary>
        /// Id to track Software Updates
        /// </summary>
        public static readonly Guid ID_Software_Updates = Guid.Parse("{081E0018-F4E0-46FD-9D1C-8D7BEC58F9A4}");

        /// <summary>
        /// Id to track Find More Updates here
        /// </summary>
        public static readonly Guid ID_Software_Updates_FindMore  = Guid.Parse("{D5141537-4347-43F4-BB18-90F5AE192955}");

        /// <summary>
        /// Id to track Install Selected Software Update.
        /// </summary>
        public static readonly Guid ID_Software_Updates_InstallSelected = Guid.Parse("{5B80BD8C-B931-4F0D-BC4B-02F07726BBFF}");
        #endregion

        #region Search Software Updates Options ##############################################

        /// <summary>
        /// Id to track Check and Alert
        /// </summary>
        public static readonly Guid ID_Updates_Options_CheckAndAlert = Guid.Parse("{6413CF74-CD7C-45F2-ABFF-BA7FFE83F71D}");

        /// <summary>
        /// Id to track Do NOT check
        /// </summary>
        public static readonly Guid ID_Updates_Options_DoNotCheck = Guid.Parse("{DC9B997D-F5B0-4418-9398-62711A31935E}");

        /// <summary>
        /// Id to track Download
        /// </summary>
        public static readonly Guid ID_Updates_Options_Download = Guid.Parse("{33E92795-830B-489E-9623-96A2C402566E}");

        /// <summary>
        /// Id to track Allow Non-critical updates options is checked
        /// </summary>
        public static readonly Guid ID_Updates_Options_IsRecommendedUpdateAllowed = Guid.Parse("{3E51DE79-95F0-4973-8DFD-03052DB88256}");

        /// <summary>
        /// Id to track Allow Non-critical product options is checked
        /// </summary>
        public static readonly Guid ID_Updates_Options_IsRecommendedProductAllowed = Guid.Parse("{546F5D8B-B3F5-4137-A9D1-D91F29D98530}");
        #endregion

        #region TransferWindow ###############################################################

        /// <summary>
        /// Track Go to IMS profile clicked
        /// </summary>
        public static readonly Guid ID_LinkClicked_GoToIMSProfile = Guid.Parse("{D34092E7-0E4F-434E-B340-19352753E6ED}");
        
        /// <summary>
        /// Id to track Transferring Number of Files
        /// </summary>
        public static readonly Guid ID_ShowTransferWindow = Guid.Parse("{C60BA129-FA08-4F47-8BA8-69B9B00EB91C}");
        
        #endregion

        #region Profile ######################################################################

        #region Tools ********************
        /// <summary>
        /// Track profile
        /// </summary>
        public static readonly Guid ID_Profile_DropdownClicked = Guid.Parse("{73376FCA-BE7E-4E60-AFCF-5FD74E9F55AE}");

        /// <summary>
        /// Track About clicked
        /// </summary>
        public static readonly Guid ID_Profile_AboutClicked = Guid.Parse("{5E9B010F-FB96-4775-8DCB-7EDAE9CC8884}");

        /// <summary>
        /// Track View Eula clicked
        /// </summary>
        public static readonly Guid ID_Profile_ViewEulaClicked = Guid.Parse("{B1D73214-B72D-4A49-88F2-13790A5E2405}");

        /// <summary>
        /// Track View TOS clicked
        /// </summary>
        public static readonly Guid ID_Profile_ViewTOSClicked = Guid.Parse("{16CE107B-324F-4799-8C7C-6B12893F4768}");

        /// <summary>
        /// Track HEALTH clicked
        /// </summary>
        public static readonly Guid ID_Profile_HealthClick = Guid.Parse("{8427A5F1-5753-4199-8C68-F3F0139D9014}");

        /// <summary>
        /// Track Health run check and copy clicked
        /// </summary>
        public static readonly Guid ID_Profile_HealthRunCheckCopyClick = Guid.Parse("{C7C0243C-99A5-4990-9FA4-78440B970F42}");

        /// <summary>
        /// Track Log collector clicked
        /// </summary>
        public static readonly Guid ID_Profile_LogCollectorClick = Guid.Parse("{AE14D93A-E6AC-474E-8CFC-08C79F9A2FF2}");

        /// <summary>
        /// Track Sign out clicked
        /// </summary>
        public static readonly Guid ID_Profile_SignoutClick = Guid.Parse("{E5B48BEF-A6D7-4344-B257-47C71C21C044}");

        /// <summary>
        /// Track License tool clicked
        /// </summary>
        public static readonly Guid ID_Profile_LicenseToolClick = Guid.Parse("{D65016FB-557A-46D4-A2FB-8A1971955651}");
        #endregion

        #region Notification tab *********
        /// <summary>
        /// Track Notification - All clicked button
        /// </summary>
        public static readonly Guid ID_Notification_AllClick = Guid.Parse("{F03A5B5E-033A-4BCD-A7DC-41C2B54E571C}");

        /// <summary>
        /// Track Notification - unread filter clicked
        /// </summary>
        public static readonly Guid ID_Notification_UnreadFilterClick = Guid.Parse("{7967BE17-8C95-477F-B1B0-CA7C75F481F2}");

        /// <summary>
        /// Track Notification - search icon clicked
        /// </summary>
        public static readonly Guid ID_Notification_SearchIconClick = Guid.Parse("{EFAE6F5A-9869-4B65-B745-EB0EE8D0F58A}");

        /// <summary>
        /// Track Notification - search hit enter
        /// </summary>
        public static readonly Guid ID_Notification_SearchHitEnter = Guid.Parse("{68FFB766-ED74-4728-AB69-6D3DE4B92311}");

        /// <summary>
        /// Track Notification - Item clicked
        /// </summary>
        public static readonly Guid ID_Notification_ItemClicked = Guid.Parse("{943ABCA7-3EFE-458C-87EA-C52C8C287F82}");
        #endregion

        #region Settings tab *************
        /// <summary>
        /// Track Settings tab clicked
        /// </summary>
        public static readonly Guid ID_TAB_SettingsClick = Guid.Parse("{D738CE38-D4AB-4F31-9B77-F87FAE1C11FE}");

        /// <summary>
        /// Track Minimize window click
        /// </summary>
        public static readonly Guid ID_Settings_MinimizeWindowCheckboxClick = Guid.Parse("{278DDBC0-7D23-4760-8766-F2243E9B9535}");

        /// <summary>
        /// Track Desktop notification checkbox click
        /// </summary>
        public static readonly Guid ID_Settings_DesktopNotificationCheckboxClick = Guid.Parse("{5809A03D-D19F-43FF-BAFE-A8A70F129ED9}");

        /// <summary>
        /// Track Sync now button clicked
        /// </summary>
        public static readonly Guid ID_Settings_SyncNowButtonClick = Guid.Parse("{2693D9C1-36DB-4085-9D66-C231E642E0AF}");

        /// <summary>
        /// Track Projectwise Learn more link clicked
        /// </summary>
        public static readonly Guid ID_Settings_ProjectwiseLearnMoreLinkClick = Guid.Parse("{25AB1C8F-4699-4316-ABDD-673431D2FA46}");

        /// <summary>
        /// Track Auto sign in checkbox clicked
        /// </summary>
        public static readonly Guid ID_Settings_AutoSignInClick = Guid.Parse("{4F5E8D24-ED5F-4643-BFCB-F3090897D7D8}");

        #endregion

        #region Account tab **************
        /// <summary>
        /// Track Account tab clicked
        /// </summary>
        public static readonly Guid ID_TAB_AccountContentClicked = Guid.Parse("{F0EAA2F9-95D8-4AFC-A318-F5E4B9B3DEE7}");

        #region Content and Dropdown Items ***
        /// <summary>
        /// Track ITEM clicked
        /// </summary>
        public static readonly Guid ID_Account_ContentItemClicked = Guid.Parse("{A1A9BBC7-4C58-4906-AE49-6047A80A554B}");

        /// <summary>
        /// Track VIDEO clicked
        /// </summary>
        public static readonly Guid ID_Account_ContentVideoclicked = Guid.Parse("{DB14EC6B-8300-402C-BA95-CF2B81964AF6}");

        /// <summary>
        /// Track FILE clicked
        /// </summary>
        public static readonly Guid ID_Account_ContentFileClick = Guid.Parse("{5D423B14-67FC-45C3-82A4-013C19A28370}");

        /// <summary>
        /// Track LINK clicked
        /// </summary>
        public static readonly Guid ID_Account_ContentLinkClick = Guid.Parse("{9F58FD33-ADB3-4683-9763-AD28ABDDB060}");

        /// <summary>
        /// Track PRODUCT Dropdown clicked
        /// </summary>
        public static readonly Guid ID_Account_ContentProductDropdown = Guid.Parse("{76E1EDD0-F58F-448D-BFCE-B829555059DD}");

        /// <summary>
        /// Track REFRESH clicked
        /// </summary>
        public static readonly Guid ID_AccountContentRefreshClick = Guid.Parse("{9F64381D-3D41-4758-BDF2-B51AC4AF53AE}");
        #endregion

        #region Video dialog *************
        /// <summary>
        /// Track VIDEO Dialog Open
        /// </summary>
        public static readonly Guid ID_Video_DialogOpen = Guid.Parse("{0DE45B36-F344-42DA-9B50-7D3E0C58D143}");

        /// <summary>
        /// Track VIDEO Dialog Closed
        /// </summary>
        public static readonly Guid ID_Video_DialogClosed = Guid.Parse("{2C848B60-6E32-4A91-A8D3-695EEAF80263}");
        #endregion
        #endregion

        #region Learning tab *************
        /// <summary>
        /// Track Learning tab clicked
        /// </summary>
        public static readonly Guid ID_TAB_LearningClicked = Guid.Parse("{8115C747-72DB-4470-87C4-1FB35069A551}");

        #region Webinars #####
        /// <summary>
        /// Track Live Webinars tab clicked
        /// </summary>
        public static readonly Guid ID_TAB_LiveWebinarClicked = Guid.Parse("{A6B20CD4-67AD-4550-A3BA-8533C9FA320B}");

        #region Content and Dropdown Items ***
        /// <summary>
        /// Track a webinar card clicked
        /// </summary>
        public static readonly Guid ID_LiveWebinar_ItemClicked = Guid.Parse("{BEEFD509-4EF8-47CD-A1CA-2DEB6F8099BD}");

        /// <summary>
        /// Track Product Dropdown in Live webinar tab clicked
        /// </summary>
        public static readonly Guid ID_LiveWebinar_ProductDropdown = Guid.Parse("{4BE31544-1EC5-49EF-B377-B13E8BD2B1A1}");

        /// <summary>
        /// Track REFRESH button clicked in Live webinars tab
        /// </summary>
        public static readonly Guid ID_LiveWebinarsRefreshClick = Guid.Parse("{68D9CA21-177D-44B6-85BC-330477BEA6FA}");
        #endregion

        #region On Demand Webinars
        /// <summary>
        /// Track On Demand Webinars tab Clicked
        /// </summary>
        public static readonly Guid ID_TAB_OnDemandWebinarClicked = Guid.Parse("{830C3012-3ADE-4F19-86D2-A7B5403C6DF1}");

        #region Content and Dropdown Items ***
        /// <summary>
        /// Track a webinar card clicked
        /// </summary>
        public static readonly Guid ID_OndemandWebinar_ItemClicked = Guid.Parse("{160F1E30-0D03-4C7E-8E08-65EE81D78A65}");

        /// <summary>
        /// Track Product Dropdown in On Demand webinar tab clicked
        /// </summary>
        public static readonly Guid ID_Ondemand_ProductDropdown = Guid.Parse("{578ED597-DEE4-421C-A838-3A1FE08D857A}");

        /// <summary>
        /// Track REFRESH button clicked in On Demand webinars tab
        /// </summary>
        public static readonly Guid ID_OndemandWebinarRefreshClick = Guid.Parse("{1522AB54-03B9-434C-9902-07B1DE31BB43}");
        #endregion
        #endregion
        #endregion
        #endregion

        #region Support tab **************
        /// <summary>
        /// Track Support tab clicked
        /// </summary>
        public static readonly Guid ID_TAB_SupportClicked = Guid.Parse("{D90044BB-5853-436F-8A30-C68F42C75178}");

        /// <summary>
        /// Track Product Communities card clicked
        /// </summary>
        public static readonly Guid ID_Support_ProductCommunitiesClicked = Guid.Parse("{BE4D512B-01BC-4075-AB41-4BD37ED5D9B7}");

        /// <summary>
        /// Track Online Documentation card clicked
        /// </summary>
        public static readonly Guid ID_Support_OnlineDocumentationClicked = Guid.Parse("{90AB79F2-D774-489F-9B94-1F1D603AEB1E}");

        /// <summary>
        /// Track Services card clicked
        /// </summary>
        public static readonly Guid ID_Support_ServicesClicked = Guid.Parse("{BC41A1BD-A082-4589-AB30-01D353BC3730}");
        #endregion

        #region Trails tab ***************
        /// <summary>
        /// Track Trails tab clicked
        /// </summary>
        public static readonly Guid ID_TABTrialsClicked = Guid.Parse("{355B0179-8EC7-42E7-AB90-DA3985B61748}");

        #region Getting Started actions ##
        /// <summary>
        /// Track Getting Started tab clicked
        /// </summary>
        public static readonly Guid ID_TABGettingStartedClick = Guid.Parse("{61B57816-9F28-4274-8BE4-F752EA6119F5}");

        /// <summary>
        /// Track Checklist item clicked
        /// </summary>
        public static readonly Guid ID_GettingStartedChecklistItemClick = Guid.Parse("{ACED0A0F-FD6D-4189-99E9-969BC77F3347}");

        /// <summary>
        /// Track checklist success
        /// </summary>
        public static readonly Guid ID_GettingStartedChecklistSuccess = Guid.Parse("{8466F74A-4874-4230-A19B-B661C0720117}");

        /// <summary>
        /// Track Keep learning button clicked
        /// </summary>
        public static readonly Guid ID_GettingStartedKeepLearningClick = Guid.Parse("{5E966E27-FB39-45CD-BA27-731CD44CF276}");

        /// <summary>
        /// Track product dropdown
        /// </summary>
        public static readonly Guid ID_GettingStartedProductDropdown = Guid.Parse("{7CBBAB16-E3ED-4932-850F-3373B308813D}");
        #endregion
        #endregion

        #region Trails tab ***************
        /// <summary>
        /// Track Buy now button clicked
        /// </summary>
        public static readonly Guid ID_TrialsBuyNowClick = Guid.Parse("{DB310F0E-E2AB-468B-BD0B-5CF4682B44A9}");
        #endregion
        #endregion
#pragma warning restore CA2104 // DoNotDeclareReadOnlyMutableReferenceTypes
    }
}
