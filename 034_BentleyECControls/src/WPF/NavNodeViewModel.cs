using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using System.Globalization;

namespace Bentley.EC.Controls.WPF
{
    /// <summary>
    /// View model for one tree row, built around a NavNode or, before that node is loaded, around a
    /// slot in a pageable container. Every getter answers a null node with an empty or default
    /// value.
    /// </summary>
    internal class NavNodeViewModel : BaseViewModel
    {
        /************************************************************/
        #region members

        private bool _isHighlighted;
        private bool _isInEditMode;
        
        private NavNode _navNode;
        private System.Windows.Media.Imaging.BitmapSource _defaultImage;
        private System.Windows.Media.Imaging.BitmapSource _expandedImage;
        private PageableContainer<NavNode> _pageableContainer;
        private bool _isLoadOnDemandEnabled = true;
        private bool _dropDownToggleVisibility = true;
        private bool _isDragEnabled = true;

        #endregion //members

        /************************************************************/
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NavNodeViewModel"/> class.
        /// </summary>
        public NavNodeViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavNodeViewModel"/> class.
        /// </summary>
        /// <param name="navNode">The nav node this view model wraps.</param>
        public NavNodeViewModel(NavNode navNode)
        {
            _navNode = navNode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavNodeViewModel"/> class.
        /// </summary>
        public NavNodeViewModel(PageableContainer<NavNode> pageableContainer, int index)
        {
            _pageableContainer = pageableContainer;
            this.Index = index;
        }

        #endregion //constructors

        /************************************************************/
        #region public properties
        
        /// <summary>
        /// Gets or sets the nav node.
        /// </summary>
        public NavNode NavNode
        {
            get { return _navNode; }
            set
            {
                // Both cached images are dropped because they were taken from the previous node.
                // The getters rebuild them on first read.
                _navNode = value;

                _defaultImage = null;
                _expandedImage = null;

                if (null != _navNode)
                {
                    // Auto-expand is applied before the load-on-demand flag, because that flag
                    // reads IsExpanded. A node that is already expanded needs no lazy child load.
                    if (NamedValueAccessor<NodeAutoExpandAccessor, NodeAutoExpandAccessor>.IsContainedIn(_navNode.ExtendedData))
                        this.IsExpanded = true;

                    // toggle icon should be visible only if node has children
                    this.IsLoadOnDemandEnabled = _navNode.HasChildren && !this.IsExpanded;
                    // This is set on every assignment, even when the value is unchanged, so
                    // bindings always receive a notification.
                    this.DropDownToggleVisibility = _navNode.HasChildren;

                    this.IsDragEnabled = _navNode.IsDragEnabled;

                    this.IsEditable = _navNode.IsEditable;
                }

                // These notifications are raised for a null node too. The bound views then fall
                // back to the getters' empty defaults.
                OnPropertyChanged("Label");
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("IsCheckBoxEnabled");
                OnPropertyChanged("IsBackground");
                OnPropertyChanged("IsForeground");
                OnPropertyChanged("Background");
                OnPropertyChanged("Foreground");
                OnPropertyChanged("DefaultImageSrc");
                OnPropertyChanged("ExpandedImageSrc");
                OnPropertyChanged("FontStyle");
                OnPropertyChanged("FontWeight");
                OnPropertyChanged("TextDecorators");
                OnPropertyChanged("ToolTip");
                OnPropertyChanged("IsCheckBoxVisible");
            }
        }

        /// <summary>
        /// Gets or sets the pageable container.
        /// </summary>
        public PageableContainer<NavNode> PageableContainer
        {
            get { return _pageableContainer; }
            set { _pageableContainer = value; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
        {
            get { return (null == this.NavNode) ? string.Empty : NavNode.Label; }
            set
            {
                // This throws when no NavNode is set yet, unlike the getter, which returns an
                // empty string.
                NavNode.Label = value;
                OnPropertyChanged("Label");
            }
        }

        /// <summary>
        /// Gets or sets pageable container toggle visibility.
        /// </summary>
        /// <value>The pageable container toggle visibility.</value>
        public bool IsLoadOnDemandEnabled
        {
            // Notifies only on a real change, so repeated node assignments cause no redundant
            // binding updates.
            get { return _isLoadOnDemandEnabled; }
            set
            {
                if (value != _isLoadOnDemandEnabled)
                {
                    _isLoadOnDemandEnabled = value;
                    OnPropertyChanged(@"IsLoadOnDemandEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets the drop down toggle visibility.
        /// </summary>
        /// <value>The drop down toggle visibility.</value>
        public bool DropDownToggleVisibility
        {
            get { return _dropDownToggleVisibility; }
            set
            {
                _dropDownToggleVisibility = value;
                OnPropertyChanged("DropDownToggleVisibility");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this node is in edit mode.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is in edit mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (_isInEditMode != value)
                {
                    _isInEditMode = value;
                    OnPropertyChanged("IsInEditMode");
                }
            }
        }

        /// <summary>
        /// This property returns the tooltip provided by the backend or null if non provided.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                if (null == _navNode)
                    return null;

                // An empty description is reported as null, so the view shows no tooltip at all
                // rather than an empty one.
                if (string.IsNullOrEmpty(_navNode.Description))
                    return null;

                return _navNode.Description;
            }
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                // Prefers the node's own connection and falls back to the container's. With
                // neither, the result is null.
                if (null != _navNode) return _navNode.Connection;
                if (null != _pageableContainer) return _pageableContainer.Connection;
                return null;
            }
        }

        /// <summary>
        /// Returns Default image for NavNode
        /// </summary>
        /// <param name="expanded">true for expanded state</param>
        /// <returns>BitmapSource</returns>
        private System.Windows.Media.Imaging.BitmapSource GetImage(bool expanded)
        {
            // Builds a 16x16 icon from the node's expanded or collapsed image ID, then puts any
            // overlay on top. Callers must check that _navNode is non-null first.
            ImageService service = ImageServiceFactory.GetService();
            ImageKey key = new ImageKey(
                expanded ? _navNode.ExpandedImageID : _navNode.CollapsedImageID,
                new System.Drawing.Size(16, 16));

            if (null == key) return null;

            ECImage image = service.GetImage(Connection, key);
            if (null == image || null == image.Image)
            {
                // try to find an image using ECClass/ECInstance
                // (for ex. when improperly using NavNode.FromInstance()
                // without specifying an image)
                if (!key.Type.Equals("ECLiteralImage"))
                    return null;

                // Nodes backed by an instance ask for an instance image; all other nodes ask for a
                // class image.
                string typeName =
                    (null == _navNode.IECInstance) ?
                    "ECClassImage" :
                    "ECInstanceImage";
                key = new ImageKey(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}://!@#$%^&*",
                        typeName),
                    new System.Drawing.Size(16, 16));
                image = service.GetImage(Connection, key);
                if (null == image || null == image.Image) return null;
            }

            System.Drawing.Bitmap icon = (System.Drawing.Bitmap)image.Image;

            // The overlay lookup uses the node's own connection, not the Connection property. The
            // two differ only when no node is set.
            ECImage overlayImage = service.GetOverlayImage(_navNode.Connection, _navNode, null);
            if (null != overlayImage && null != overlayImage.Image)
            {
                System.Drawing.Bitmap resultImage = (System.Drawing.Bitmap)overlayImage.Image;
                return ImageHelper.MergeImages(icon, resultImage);
            }

            // Without an overlay, the base icon alone is converted to a WPF bitmap.
            return ImageHelper.Convert(icon);
        }

        /// <summary>
        /// This property returns the nav node's default image, used when nav node
        /// is collapsed
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource DefaultImageSrc
        {
            get
            {
                if (null == _navNode)
                    return null;

                // Loaded lazily and cached until NavNode is next assigned. A null result is not
                // cached, so the lookup repeats on every read.
                if (null == _defaultImage)
                    _defaultImage = GetImage(false);
                
                return _defaultImage;
            }
        }

        /// <summary>
        /// This property returns the nav node's expanded image, used
        /// when nav node is expanded
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource ExpandedImageSrc
        {
            get
            {
                if (null == _navNode)
                    return null;

                if (null == _expandedImage)
                    _expandedImage = GetImage(true);

                return _expandedImage;
            }
        }

        /// <summary>
        /// This property returns whether a different background color is provided for this row
        /// </summary>
        public bool IsBackground
        {
            get
            {
                if (null == _navNode)
                    return false;

                System.Drawing.Color backgroundColor = AUIFontColor.GetBackgroundColor(_navNode);
                // Color.Empty means no custom color was given. Any other value, including a real
                // black, counts as a custom color.
                return System.Drawing.Color.Empty != backgroundColor;
            }
        }

        /// <summary>
        /// This property returns whether a different foreground color is provided for this row
        /// </summary>
        public bool IsForeground
        {
            get
            {
                if (null == _navNode)
                    return false;

                System.Drawing.Color ForegroundColor = AUIFontColor.GetForegroundColor(_navNode);
                return System.Drawing.Color.Empty != ForegroundColor;
            }
        }

        /// <summary>
        /// This property returns the nav node's background color
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                if (null != _navNode)
                {
                    System.Drawing.Color backgroundColor = AUIFontColor.GetBackgroundColor(_navNode);
                    if (System.Drawing.Color.Empty != backgroundColor)
                    {
                        // Copies the ARGB channels one by one, so alpha carries over. For example,
                        // (128, 255, 0, 0) gives a half-transparent red brush.
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B));
                    }
                }
                return null;
            }
        }
        
        /// <summary>
        /// This property returns the nav node's foreground color
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                if (null != _navNode)
                {
                    System.Drawing.Color foregroundColor = AUIFontColor.GetForegroundColor(_navNode);
                    if (System.Drawing.Color.Empty != foregroundColor)
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(foregroundColor.A, foregroundColor.R, foregroundColor.G, foregroundColor.B));
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// This property returns the nav node's FontStyle
        /// </summary>
        public System.Windows.FontStyle FontStyle
        {
            get 
            {
                if (null != _navNode)
                {
                    System.Drawing.FontStyle fontStyle = AUIFontColor.GetFontStyle(_navNode);
                    // Only the Italic flag counts here. A style of Bold|Italic still yields
                    // italic, and the bold part is handled by FontWeight.
                    if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                        return FontStyles.Italic;
                }
                return FontStyles.Normal;
            }
        }

        /// <summary>
        /// This property returns the nav node's FontWeight
        /// </summary>
        public FontWeight FontWeight
        {
            get
            {
                if (null != _navNode)
                {
                    System.Drawing.FontStyle fontStyle = AUIFontColor.GetFontStyle(_navNode);
                    if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
                        return FontWeights.Bold;
                }
                return FontWeights.Normal;
            }
        }


        /// <summary>
        /// This property returns the nav node's text decorations
        /// </summary>
        public TextDecorationCollection TextDecorators
        {
            get
            {
                if (null != _navNode)
                {
                    System.Drawing.FontStyle fontStyle = AUIFontColor.GetFontStyle(_navNode);
                    // Underline is checked before Strikeout, so a style with both flags shows only
                    // the underline.
                    if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
                        return TextDecorations.Underline;
                    if ((fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
                        return TextDecorations.Strikethrough;
                }
                return null;
            }
        }

        /// <summary>
        /// This property determines if the node has been checked via UI action
        /// Note that NavNode.IsChecked is three state boolean,
        /// thus we need to expose the nav node check state as 3 state boolean.
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                // With no node, this reports false rather than null, so the box shows as unchecked
                // and not as indeterminate.
                if (null == _navNode) return false;
                return _navNode.IsChecked;
            }
            set
            {
                bool? newValue = value;
                // Throws when no NavNode is set. Lifted comparison of bool? treats null == null as
                // equal, so no event is raised for that case.
                bool? oldValue = _navNode.IsChecked;

                // NOTE: IsChecked change event should not be raised when the value hasn't changed.
                //       Also exclude case when both new and old values are null.
                if (newValue != oldValue)
                {
                    _navNode.IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// This property determines if the checkbox will be shown in ELinkControl
        /// Note that NavNode.IsCheckBoxVisible is one state boolean
        /// </summary>
        public bool IsCheckBoxVisible
        {
            get
            {
                if (null == _navNode) return false;
                return _navNode.IsCheckBoxVisible;
            }
        }

        /// <summary>
        /// This property determines whether checking the node's checkbox in ELinkControl is enabled 
        /// Note that NavNode.IsCheckBoxEnabled is one state boolean
        /// </summary>
        public bool IsCheckBoxEnabled
        {
            get
            {
                if (null == _navNode) return false;
                return _navNode.IsCheckBoxEnabled;
            }
            set
            {
                // Throws when no NavNode is set, unlike the getter.
                if (value != _navNode.IsCheckBoxEnabled)
                {
                    _navNode.IsCheckBoxEnabled = value;
                    OnPropertyChanged("IsCheckBoxEnabled");
                }
            }
        }

        /// <summary>
        /// This property determines if the node should be highlighted because of the current filter
        /// </summary>
        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                if (value != _isHighlighted)
                {
                    _isHighlighted = value;
                    OnPropertyChanged("IsHighlighted");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is drag enabled in ELinkUI.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is drag enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDragEnabled
        {
            get { return _isDragEnabled; }
            set
            {
                if (value != _isDragEnabled)
                {
                    _isDragEnabled = value;
                    OnPropertyChanged("IsDragEnabled");
                }
            }
        }

        #endregion // public properties

        /************************************************************/
        #region public methods

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            if (null != _navNode)
                return _navNode.Key.ToString();
            return string.Empty;
        }

        /// <summary>
        /// Determines whether this instance can expand.
        /// </summary>
        /// <returns></returns>
        public override bool CanExpand()
        {
            if (null == _navNode)
                return false;

            // Reports whether the node has children, not whether they are loaded. A node without a
            // NavNode can never expand.
            return _navNode.HasChildren;
        }

        #endregion // public methods
    }
}
