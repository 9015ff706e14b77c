// Written from their caller (ProjectChooserViewModel): the project list's views and the text filter its search
// box applies to a project's named string properties.
using System;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Client.ViewModel
{
    public enum ProjectView
    {
        All,
        MyProjects,
        Favorites,
        Recent,
        Search,
        SearchResults
    }

    /// <summary>Matches the value of the object's property <see cref="PropertyName"/> against a pattern (case ignored).</summary>
    public class StringPropertyFilter
    {
        public string PropertyName { get; set; }
        public string RegexPattern { get; set; }

        public bool Filter(object item)
        {
            if (item == null || string.IsNullOrEmpty(PropertyName))
                return false;
            var value = item.GetType().GetProperty(PropertyName)?.GetValue(item) as string;
            return value != null && Regex.IsMatch(value, RegexPattern ?? string.Empty, RegexOptions.IgnoreCase);
        }
    }
}
