using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// The view model representing the group of Back Stage File Types View Model.
    /// </summary>
    public class FileTypeListViewModel : BackstageItemContent
        {
        /// <summary>
        /// The collection of RibbonItems in ViewSource.
        /// </summary>
        public System.Windows.Data.CollectionViewSource Items { get; set; }
        /// <summary> Content to be displayed on the Group ToolLabel in the Ribbon </summary>
        /// <param name="header">Label of the Group, it can be obtained from ItemId.GetLabel() method.</param>
        public FileTypeListViewModel(string header)
            : base(header)
            {
            // Header is assigned again after the base constructor has received it.
            this.Header = header;
            // Starts with no Source. The list shows nothing until a caller assigns one.
            this.Items = new System.Windows.Data.CollectionViewSource();
            }
        }
    }
