using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Bentley.UI.Drawing;
using Bentley.UI.Vendor.Wpf;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// Represents the view model for the ribbon color picker drop-down button.
    /// </summary>
    public class RibbonColorPickerViewModel : RibbonDropDownButtonViewModel, IColorBookDataProvider, IColorPickerViewModel
        {
        private ImageSource m_OverlayImage;
        private string m_ColorText;
        private Color m_ButtonColor;
        private ColorTabEnum m_colorTab;

        #region IColorBookDataProvider Members

        /// <summary>
        /// Gets or sets whether the color book data is dirty.
        /// </summary>
        public bool ColorBookDataIsDirty
            {
            get;
            set;
            }

        /// <summary>
        /// Gets the color book data provider.
        /// </summary>
        public IColorBookDataProvider ColorBookDataProvider
            {
            get { return this; }
            }

        /// <summary>
        /// Gets the index colors.
        /// </summary>
        public ObservableCollection<DgnColor> IndexColors
            {
            // Every picker instance shares the same application-wide colour collections; nothing
            // is copied per button.
            get { return RibbonViewApp.Instance.ColorData.IndexColors; }
            }

        /// <summary>
        /// Gets the background color index.
        /// </summary>
        public byte BackgroundColorIndex
            {
            get { return RibbonViewApp.Instance.ColorData.BackgroundColorIndex; }
            }

        /// <summary>
        /// Gets the by-level color.
        /// </summary>
        public DgnColor ByLevelColor
            {
            get
                {
                return RibbonViewApp.Instance.ColorData.ByLevelColor;
                }
            }

        /// <summary>
        /// Gets the color book collection.
        /// </summary>
        /// <returns>The color books.</returns>
        public ObservableCollection<ColorBookViewModel> GetBookCollection()
            {
            return RibbonViewApp.Instance.ColorData.ColorBooks;
            }

        #endregion

        /// <summary>
        /// Initializes an instance of the <see cref="RibbonColorPickerViewModel"/> class.
        /// </summary>
        /// <param name="name">The button's name.</param>
        public RibbonColorPickerViewModel(string name)
            : base(name)
            {
            }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public override void Refresh()
            {
            // This assignment is always overwritten below, so the result comes solely from
            // evaluating the expression.
            if (String.IsNullOrWhiteSpace(EnableExpression))
                IsEnabled = true;

            // Evaluated on each Refresh, with null context and false as the fallback argument.
            IsEnabled = Internal.MstnPlatformNET.NamedExpressionManager.EvaluateAsCriteria(EnableExpression, null, false);

            base.Refresh();
            }

        /// <summary>
        /// Gets or sets the color text.
        /// </summary>
        public string ColorText
            {
            get { return m_ColorText; }
            set
                {
                if (value == m_ColorText)
                    return;
                m_ColorText = value;
                NotifyOfPropertyChange(() => ColorText);
                }
            }

        /// <summary>
        /// Gets or sets the button color.
        /// </summary>
        /// <value>
        /// The color of the button.
        /// </value>
        public Color ButtonColor
            {
            get { return m_ButtonColor; }
            set
                {
                if (value == m_ButtonColor)
                    return;
                m_ButtonColor = value;
                NotifyOfPropertyChange(() => ButtonColor);
                }
            }

        /// <summary>
        /// Gets or sets the overlay image (the swatch).
        /// </summary>
        /// <value>
        /// The overlay image.
        /// </value>
        public ImageSource OverlayImage
            {
            get { return m_OverlayImage; }
            set
                {
                if (value == m_OverlayImage)
                    return;
                m_OverlayImage = value;
                NotifyOfPropertyChange(() => OverlayImage);
                }
            }

        /// <summary>
        /// Gets the size (width and height) of the drop-down button.
        /// </summary>
        public int BorderSize
            {
            get
                {
                int dim = 14;
                IconSize mode = Bentley.MstnPlatformNET.Ribbon.ImageHelper.SmallSizeForMode;
                // Any icon mode larger than Small uses the larger button size, 18 instead of 14.
                if (mode > IconSize.Small)
                    {
                    dim = 18;
                    }
                return dim;
                }
            }

        /// <summary>
        /// Gets the size (width and height) of the overlay image (swatch).
        /// </summary>
        public int OverlaySize
            {
            get
                {
                int dim = 16;
                IconSize mode = Bentley.MstnPlatformNET.Ribbon.ImageHelper.SmallSizeForMode;
                // The swatch grows alongside the button, from 16 to 24.
                if (mode > IconSize.Small)
                    {
                    dim = 24;
                    }
                return dim;
                }
            }

        /// <summary>
        /// Gets or sets the tab that is currently selected.
        /// </summary>
        public ColorTabEnum ColorTab
            {
            get
                {
                return m_colorTab;
                }
            set
                {
                if (m_colorTab != value)
                    {
                    m_colorTab = value;
                    this.OnPropertyChanged("ColorTab");
                    }
                }
            }

        /// <summary>
        /// Returns null for a null definition; otherwise copies the definition's properties onto a
        /// new view model.
        /// </summary>
        internal static RibbonDropDownButtonViewModel CreateFromDefinition(RibbonDropDownButtonDefinition buttonDef)
            {
            if (null == buttonDef)
                {
                return null;
                }

            RibbonColorPickerViewModel viewModel = new RibbonColorPickerViewModel(buttonDef.Name);
            RibbonViewModelHelper.CopyPropertiesFromDefinition (viewModel, buttonDef);

            return viewModel;
            }
        }
    }
