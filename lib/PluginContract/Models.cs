// The data the advisor's content plug-ins hand back (see IPluginCA), written from their callers (081, 039).
using System.Collections.Generic;

namespace PluginContract
{
    /// <summary>
    /// A SharePoint library item (folder, course, module, file) or a Yammer post, as a plug-in reports it. Dates are
    /// the plug-in's text (callers parse them).
    /// </summary>
    public partial class CAProperties
    {
        public string UniqueId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string ParentLink { get; set; }
        public string LibraryName { get; set; }
        public string FileType { get; set; }
        public string Author { get; set; }
        public string Created { get; set; }
        public string Modified { get; set; }
        public string SortOrder { get; set; }
        public string CourseLevel { get; set; }
        public string Generation { get; set; }
        public string Keywords { get; set; }
        public bool Priority { get; set; }
        public string MessageID { get; set; }
        public string GroupName { get; set; }
        public List<string> NotifiedUsers { get; set; }
    }

    /// <summary>Which SharePoint library holds a product's content ("common" for the shared one).</summary>
    public class ProductLibraryMapping
    {
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string LibraryName { get; set; }
        public string LibraryType { get; set; }
    }

    /// <summary>Which Yammer group holds a product's conversations.</summary>
    public class YammerGroupProductMapping
    {
        public string ProductID { get; set; }
        public string GroupName { get; set; }
    }

    /// <summary>A node of a SharePoint library's folder tree.</summary>
    public class TreeItem
    {
        public string UniqueId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string ParentLink { get; set; }
        public string LibraryName { get; set; }
        public CAProperties data { get; set; }
        public List<TreeItem> children { get; set; } = new List<TreeItem>();
    }
}
