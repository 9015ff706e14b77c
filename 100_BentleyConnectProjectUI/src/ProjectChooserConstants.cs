/*
 * Declares two enumerations, one of project list view filters and one naming user actions such as
 * clicks and searches.
 */
namespace Bentley.Connect.Project.UI
{
    public enum ViewFilterType
    {
        Favorites,
        Recent,
        All,
        Other
    }

    public enum FeatureItem
    {
        /// <summary>
        /// None is zero, the default value of FeatureItem.
        /// </summary>
        None,
        RegisterProjectClicked,
        ReloadProjectsClicked,
        ProjectListItemClicked,
        PlayListRoleClicked,
        PlayListItemClicked,
        FilterByRecentClicked,
        FilterByFavoritesClicked,
        FilterByAllClicked,
        SearchProjectList
    }
}
