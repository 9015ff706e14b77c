/*
 * Holds per-tab view state and the saved window layout around it. SessionData keeps one tab's
 * sort, content types, categories and sort choices per content type and subtype.
 * SessionDataCombine gathers a list of these with window size, position and state, search text,
 * expanded sections, the selected tab and the common preferences. SessionDataUpload repeats
 * SessionDataCombine field for field, except that its list holds plain objects.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Windows;

namespace Bentley.Connect.Advisor.Entity.Session
{
    public class SessionData 
    {
        public SortType Sort;
        public String SmartTab;
        /// <summary>
        /// Only ContentList starts as an empty list; Category, SortValue and SortValueForSub stay
        /// null until assigned, so readers must check them.
        /// </summary>
        public List<ContentType> ContentList = new List<ContentType>();
        public bool ShowSmartTab;
        public List<String> Category;
        public String Date;
        public TabName TabName;
        public Dictionary<ContentType, SortType> SortValue;

        public Dictionary<ContentSubType, SortType> SortValueForSub;
                
    }

    public class SessionDataCombine
    {
        public List<SessionData> SessionDataList { get; set; }
        public String searchstr;
        public Double width;
        public Double height;
        public Double X;
        public Double Y;
        public String screen;
        public WindowState windowState;

        public Double Expand_Height;
        public String Zoom_Level;
        public String ExpandContentType_Recent;
        public String ExpandContentType_Search;
        public String ExpandContentType_Favorite;
        public String ExpandSubContentType_Favorite;
        
        public String ExpandContentType_OngoingTraining;
        public TabName SelectedTab;

        public SessionCommonData sessionCommonData;
    }

    public class SessionDataUpload
    {
        /// <summary>
        /// Typed as object, so entries of any shape can be placed here.
        /// </summary>
        public List<Object> SessionDataList { get; set; }
        public String searchstr;
        public Double width;
        public Double height;
        public Double X;
        public Double Y;
        public String screen;
        public WindowState windowState;

        public Double Expand_Height;
        public String Zoom_Level;
        public String ExpandContentType_Recent;
        public String ExpandContentType_Search;
        public String ExpandContentType_Favorite;
        public String ExpandSubContentType_Favorite;
        
        public String ExpandContentType_OngoingTraining;
        public TabName SelectedTab;

        public SessionCommonData sessionCommonData;
    }
}
