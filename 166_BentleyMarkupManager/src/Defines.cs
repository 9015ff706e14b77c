namespace Bentley.MarkupManager
    {
    /// <summary>
    /// Identifiers of the list view columns.
    /// </summary>
    internal enum ColumnId
        {
        /// <summary>
        /// Values rise in steps of ten with gaps, so a column can take a number between its
        /// neighbours, as DueDate (85) and ReviewedBy (87) do.
        /// </summary>
        None = 0,
        Name = 10,
        Description = 20,
        ReviewModel = 30,
        Creator = 40,
        CreateDate = 50,
        Priority = 60,
        Status = 70,
        AssignedTo = 80,
        DueDate = 85,
        ReviewedBy = 87,
        ApprovedBy = 90,
        FileName = 100,
        Comment = 110,
        Reviewer = 120,
        CommentDate = 130,
        Template = 140,
        PlacemarkLocation = 150,
        User1 = 160,
        User2 = 170,
        User3 = 180,
        User4 = 190,
        Display = 200,
        }

    /// <summary>
    /// Kind of list a set of columns belongs to.
    /// </summary>
    public enum ColumnListType
        {
        Markup = 0,
        Comment = 1,
        }

    /// <summary>
    /// Called when a delete operation is cancelled.
    /// </summary>
    public delegate void DeleteCancelledDelegate();

    /// <summary>
    /// Called when a harvest operation is cancelled.
    /// </summary>
    public delegate void HarvestCancelledDelegate();

    /// <summary>
    /// Contract of the delete progress dialog.
    /// </summary>
    internal interface IDeleteProgressAndCancelFormContract
        {
        event DeleteCancelledDelegate OnDeleteCancelled;
        void SetPercentComplete(double percentComplete);
        void CloseForm();
        }

    /// <summary>
    /// Contract of the harvest progress dialog.
    /// </summary>
    internal interface IHarvestProgressAndCancelFormContract
        {
        event HarvestCancelledDelegate OnHarvestCancelled;
        void SetPercentComplete(double percentComplete);
        void CloseForm();
        }

    /// <summary>
    /// Destinations of the message handler (flags).
    /// </summary>
    internal enum MessageHandlerTarget
        {
        /// <summary>
        /// These are bit flags and may be combined with |. A value of 3 means both targets. Any new
        /// target needs the next power of two, 4.
        /// </summary>
        AppStatusWindow = 1,
        MstnMessageCenter = 2,
        }

    /// <summary>
    /// Keys of the persistent settings.
    /// </summary>
    internal struct PersistentSettingsKey
        {
        /// <summary>
        /// These strings are the names under which settings are stored. Changing one means a value
        /// saved under the old name is no longer read.
        /// </summary>
        public const string AppShowComments = "AppShowComments";
        public const string AppSplitterDistance = "AppSplitterDistance";
        public const string AppListViewShowAll = "AppListViewShowAll";
        public const string AppStatusWindowHeight = "AppStatusWindowHeight";
        }

    /// <summary>
    /// Format specifiers of per-column persistent settings keys.
    /// </summary>
    internal struct PersistentSettingsKeyFormatSpecifier
        {
        /// <summary>
        /// {0} is replaced with a column identifier. For example, 3 gives "Column3Width".
        /// </summary>
        public const string AppListViewColumnWidth = "Column{0}Width";
        public const string AppListViewColumnPosition = "Column{0}Position";
        }

    /// <summary>
    /// Selection filter of the markup list.
    /// </summary>
    public enum selectedFilter
        {
        Active = 0,
        Related = 1,
        All = 2,
        }
    }
