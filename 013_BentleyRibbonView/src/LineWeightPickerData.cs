/*
 * Supplies the line weight picker with its weight list and main icon. The list is built through
 * RibbonViewModelHelper on its first read. It is rebuilt whenever ShowByLevel or ShowByCell
 * changes value. UpdateActiveLevelWeight writes the active level's weight into the list's ByLevel
 * entry.
 */
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.Vendor.Wpf;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Bentley.RibbonView
{
    public class LineWeightPickerData
    {
        private ImageSource m_MainImage;

        private bool m_showByLevel = true;
        private bool m_showByCell = false;
        /// <summary>
        /// Filled by PopulateLineWeights using the current ShowByLevel and ShowByCell values.
        /// </summary>
        private ObservableCollection<LinePickerItemViewModel> m_LineWeights;

        public LineWeightPickerData()
        {
        }

        /// <summary>
        /// Gets the main image of the weight picker.
        /// </summary>
        public ImageSource MainImage
        {
            get
            {
                if (m_MainImage == null)
                {
                    m_MainImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetIconImageSource("LineWeight",
                        Bentley.MstnPlatformNET.Ribbon.ImageHelper.SmallSizeForMode,
                        Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_MainImage;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show by level.
        /// Set paramater to true if ByLevel should be included. Defaults true.
        /// </summary>      
        public bool ShowByLevel
        {
            // Changing either flag rebuilds the list at once. Assigning the current value does
            // nothing.
            get { return m_showByLevel; }
            set
            {
                if (m_showByLevel != value)
                {
                    m_showByLevel = value;
                    PopulateLineWeights();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show by cell.
        /// Set parameter to true if ByCell should be included. Defaults false.
        /// </summary>
        public bool ShowByCell
        {
            get { return m_showByCell; }
            set
            {
                if (m_showByCell != value)
                {
                    m_showByCell = value;
                    PopulateLineWeights();
                }
            }
        }

        /// <summary>
        /// Built only when still null. There is no dirty flag here, so later rebuilds come only
        /// from the Show setters or a direct PopulateLineWeights call.
        /// </summary>
        public ObservableCollection<LinePickerItemViewModel> LineWeights
        {
            get
            {
                if (m_LineWeights == null)
                {
                    PopulateLineWeights();
                }
                return m_LineWeights;
            }
        }

        internal void PopulateLineWeights()
        {
            RibbonViewModelHelper.PopulateLineWeights(ref this.m_LineWeights, this.ShowByLevel, this.ShowByCell);
        }

        /// <summary>
        /// Returns early when ByLevel is turned off or the level handle is invalid.
        /// </summary>
        internal void UpdateActiveLevelWeight(Bentley.DgnPlatformNET.LevelHandle activeLevel)
        {
            if (!ShowByLevel)
            {
                return;
            }

            if (!activeLevel.IsValid)
            {
                return;
            }

            int weight = (int)activeLevel.ByLevelWeight;
            // Reading LineWeights may build the list first. For a level weight of 2, the first
            // ByLevel entry gets Name set to ByLevel_Label formatted with 2, DisplayName "2", and
            // the image for weight 2.
            foreach (LinePickerItemViewModel item in LineWeights)
            {
                if (item.ObjectType == LinePickerObjectType.ByLevel)
                {
                    item.Name = string.Format(Properties.Resources.ByLevel_Label, weight);
                    item.DisplayName = weight.ToString();
                    item.Image = RibbonViewModelHelper.GetLineWeightImageByWeight(weight);
                    break;
                }
            }
        }
    }
}
