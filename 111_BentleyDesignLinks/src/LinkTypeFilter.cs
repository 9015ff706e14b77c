using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.DesignLinks
{
    /// <summary>
    /// A filter on link types: a type key (File, Model, View, Reference, Fence, Drawing …), an optional sub-type
    /// (DGN, Sheet, Design …) and optional arguments (Purpose, Discipline …), written as FilterExpressionParser reads
    /// it: "Type[:SubType][(Arg[:Value], …)]". A filter with no type lets every link type through.
    /// </summary>
    public class LinkTypeFilter
    {
        string m_type = "";
        string m_subType = "";
        Dictionary<string, string> m_arguments = new Dictionary<string, string>();

        public LinkTypeFilter() { }

        public LinkTypeFilter(string type, string subType)
        {
            m_type = type ?? "";
            m_subType = subType ?? "";
        }

        /// <summary>Reads the text form; text that isn't a filter gives FormatException.</summary>
        public LinkTypeFilter(string filterString)
        {
            if (!ParseExpression(filterString))
                throw new FormatException("Not a link type filter: " + filterString);
        }

        /// <summary>Reads the text form into this filter; false (and the filter unchanged) when it isn't a filter.</summary>
        public bool ParseExpression(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return false;
            Pair<bool, FilterExpression> parsed = FilterExpressionParser.Parse(expression);
            if (!parsed.First)
                return false;
            m_type = parsed.Second.Type;
            m_subType = parsed.Second.SubType;
            m_arguments = parsed.Second.Arguments;
            return true;
        }

        /// <summary>The filter of that text, or null when the text isn't a filter.</summary>
        public static LinkTypeFilter Parse(string filterString)
        {
            LinkTypeFilter filter = new LinkTypeFilter();
            return filter.ParseExpression(filterString) ? filter : null;
        }

        public Dictionary<string, string> Arguments { get { return m_arguments; } }

        public string GetTypeKey() { return m_type; }

        public string GetSubTypeKey() { return m_subType; }

        /// <summary>The text form, arguments in name order, so that equal filters format alike.</summary>
        public string Format()
        {
            string text = 0 == m_subType.Length ? m_type : m_type + ":" + m_subType;
            if (0 != m_arguments.Count)
                text += "(" + string.Join(", ", m_arguments.OrderBy(a => a.Key, StringComparer.Ordinal)
                    .Select(a => 0 == a.Value.Length ? a.Key : a.Key + ":\"" + a.Value + "\"")) + ")";
            return text;
        }

        /// <summary>Type and sub-type joined by the separator (for names such as image names).</summary>
        public string ShortFormat(char separator)
        {
            return 0 == m_subType.Length ? m_type : m_type + separator + m_subType;
        }

        public override string ToString() { return Format(); }

        /// <summary>Whether the filter asks for links of that type.</summary>
        public bool IsFilterOnType(string type)
        {
            return 0 == string.Compare(m_type, type, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether a link of that type passes: the filter names no type, or that one.</summary>
        public bool TestLinkType(string type)
        {
            return 0 == m_type.Length || IsFilterOnType(type);
        }

        /// <summary>Whether the link passes the filter (a link that has no filter of its own doesn't).</summary>
        public bool TestLinkType(ILink link)
        {
            return null != link && TestLinkTypeFilter(link.GetLinkTypeFilter());
        }

        /// <summary>Whether a link of the given filter (its type, sub-type and arguments) passes this filter.</summary>
        public bool TestLinkTypeFilter(LinkTypeFilter linkFilter)
        {
            if (null == linkFilter || !TestLinkType(linkFilter.m_type))
                return false;
            if (0 != m_subType.Length && 0 != string.Compare(m_subType, linkFilter.m_subType, StringComparison.OrdinalIgnoreCase))
                return false;
            string value;
            return m_arguments.All(a => string.IsNullOrEmpty(a.Value) || (linkFilter.m_arguments.TryGetValue(a.Key, out value) && a.Value == value));
        }
    }
}
