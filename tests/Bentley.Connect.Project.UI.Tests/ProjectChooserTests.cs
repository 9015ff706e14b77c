using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using Bentley.Connect.Project.UI;
using Bentley.Connect.Project.UI.Views.ProjectList;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Xunit;

namespace Bentley.Connect.Project.UI.Tests
{
    /// <summary>
    /// The project chooser's logic that runs without WPF: the search box's filter over the grid's columns, and the event
    /// bus that carries project lists, filters and errors between its views.
    /// </summary>
    public class ProjectChooserTests
    {
        static readonly ProjectData Bridge = new ProjectData(Guid.NewGuid(), "P-100", "North bridge", "Civil", "Harbour", "Road", true, false);
        static readonly ProjectData Tunnel = new ProjectData(Guid.NewGuid(), "P-200", "Tunnel", "Civil", "Bridgeport", "Rail", false, true);
        static readonly ProjectData Plant = new ProjectData(Guid.NewGuid(), "P-300", "Water plant", "Utilities", "Inland", "Plant", false, false);

        // The columns as the grid makes them for ProjectData: bound text columns, and the favourite flag as the list view's
        // check box column.
        static IEnumerable<GridViewColumn> Columns(params string[] textMembers)
        {
            foreach (string member in textMembers)
                yield return new GridViewDataColumn { UniqueName = member, DataType = typeof(string) };
            yield return new GridViewCheckBoxColumn { AutoSelectOnEdit = true };
        }

        static Func<ProjectData, bool> Predicate(CustomFilterDescriptor filter)
        {
            ParameterExpression project = Expression.Parameter(typeof(ProjectData), "project");
            return Expression.Lambda<Func<ProjectData, bool>>(((IFilterDescriptor)filter).CreateFilterExpression(project), project).Compile();
        }

        [Fact]
        public void SearchKeepsProjectsWithTheTextInAnyTextColumnAndAnEmptySearchKeepsAll()
        {
            var filter = new CustomFilterDescriptor(Columns("Number", "Name", "Location"));
            var changes = new List<string>();
            filter.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            var projects = new[] { Bridge, Tunnel, Plant };

            filter.FilterValue = "ridge";
            Assert.Equal(new[] { Bridge, Tunnel }, projects.Where(Predicate(filter)));

            filter.FilterValue = "P-300";
            Assert.Equal(new[] { Plant }, projects.Where(Predicate(filter)));

            filter.FilterValue = string.Empty;
            Assert.Equal(projects, projects.Where(Predicate(filter)));
            Assert.Equal(new[] { "FilterValue", "FilterValue", "FilterValue" }, changes);
        }

        [Fact]
        public void SearchOnAColumnTheProjectsLackIsRefused()
        {
            var filter = new CustomFilterDescriptor(Columns("Name", "Owner")) { FilterValue = "bridge" };

            Assert.Throws<ArgumentException>(() => Predicate(filter));
        }

        [Fact]
        public void BusCarriesListsFiltersAndErrorTextsToTheViewsOfItsOwnHandler()
        {
            var events = new EventsHandler();
            var other = new EventsHandler();
            var lists = new List<FilteredProjectList>();
            var filters = new List<ViewFilterType>();
            var errors = new List<string>();
            Action<FilteredProjectList> onList = lists.Add;
            Action<ViewFilterType> onFilter = filters.Add;
            Action<ErrorMessageToUI> onError = m => errors.Add(m.GetMessage());
            events.SubscribeUpdateProjectsSourceEvent(onList);
            events.SubscribeFilterProjectListEvent(onFilter);
            events.SubscribeUpdateProjectsErrorEvent(onError);

            events.PublishUpdateProjectsSourceEvent(new FilteredProjectList(new[] { Bridge, Tunnel }, ViewFilterType.Favorites));
            events.PublishFilterProjectListEvent(ViewFilterType.Recent);
            other.PublishFilterProjectListEvent(ViewFilterType.All);
            // The dialog's unhandled-error path: the list is emptied, then the error is shown.
            events.PublishUpdateProjectsSourceEvent(null);
            events.PublishUpdateProjectsErrorEvent(new ErrorMessageToUI(ErrorMessageToUI.Message.UNHANDLED_EXCEPTION_ERROR));
            events.UnsubscribeFilterProjectListEvent(onFilter);
            events.PublishFilterProjectListEvent(ViewFilterType.All);

            Assert.Equal(2, lists.Count);
            Assert.Equal(ViewFilterType.Favorites, lists[0].FilterType);
            Assert.Equal(new[] { Bridge, Tunnel }, lists[0].projectsList);
            Assert.Null(lists[1]);
            Assert.Equal(ViewFilterType.Recent, Assert.Single(filters));
            Assert.Equal(new[] { "An unexpected error occurred." }, errors);
        }

        [Fact]
        public void GridColumnsAreHeadedByTheChooserTexts()
        {
            // The grid heads each generated column with the text that the property's Display attribute names.
            var headers = typeof(ProjectData).GetProperties()
                .Select(p => (DisplayAttribute)Attribute.GetCustomAttribute(p, typeof(DisplayAttribute)))
                .Where(d => d != null).OrderBy(d => d.GetOrder()).Select(d => d.GetName());

            Assert.Equal(new[] { "Favorite", "Number", "Name", "Location", "Industry", "Asset Type" }, headers);
        }
    }
}
