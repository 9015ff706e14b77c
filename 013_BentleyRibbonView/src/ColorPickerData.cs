/*
 * Caches what a ribbon color picker binds to: the index color palette and color book list for the
 * active model, the active level's color, and a set of small overlay icons. The icons and the
 * level color load on the first read and are reused after that. The two color lists are rebuilt
 * through RibbonViewModelHelper whenever they are missing or their dirty flag is set. Callers set
 * a dirty flag to defer a rebuild to the next read, or call PopulateColors to rebuild now. The
 * cached level color changes only when UpdateActiveLevelColors is called.
 */
using Bentley.UI.Drawing;
using System.Collections.ObjectModel;
using System.Windows.Media;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.Internal.MstnPlatformNET;

using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.Vendor.Wpf;

namespace Bentley.RibbonView
{
    public class ColorPickerData
    {
        private ImageSource m_EmptyOverlay;
        private ImageSource m_ByLevelOverlay;
        private ImageSource m_ByCellOverlay;
        private ImageSource m_ColorBookOverlay;
        private ImageSource m_TrueColorOverlay;

        /// <summary>
        /// Filled on the first ByLevelColor read and replaced only by UpdateActiveLevelColors, so
        /// it keeps the old color after the active level changes until that method runs.
        /// </summary>
        private DgnColor m_ByLevelColor;

        private ObservableCollection<DgnColor> m_indexColors;
        private ObservableCollection<ColorBookViewModel> m_colorBooks;

        /// <summary>
        /// Set to true to make the next ColorBooks read rebuild the list; each rebuild clears it
        /// again.
        /// </summary>
        public bool ColorBookDataIsDirty
        {
            get; set;            
        }

        /// <summary>
        /// Plays the same role as ColorBookDataIsDirty, for the palette read through IndexColors.
        /// </summary>
        public bool IndextColorDataIsDirty
        {
            get;
            set;
        }

        public byte BackgroundColorIndex
        {
            get
            {
                return 255; //index for color with background color
            }
        }

        public DgnColor ByLevelColor
        {
            get
            {
                if (m_ByLevelColor == null)
                {
                    m_ByLevelColor = ColorUtils.GetDgnColorForActiveLevel();
                }
                return m_ByLevelColor;
            }
        }

        /// <summary>
        /// Each overlay icon below is loaded once, at the small size for the current mode, and then
        /// served from its field.
        /// </summary>
        public ImageSource ColorBookOverlay
        {
            get
            {
                if (m_ColorBookOverlay == null)
                {
                    m_ColorBookOverlay = ImageHelper.GetIconImageSource("ColorBookOverlay",
                        ImageHelper.SmallSizeForMode, Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_ColorBookOverlay;
            }
        }

        public ImageSource TrueColorOverlay
        {
            get
            {
                if (m_TrueColorOverlay == null)
                {
                    m_TrueColorOverlay = ImageHelper.GetIconImageSource("TrueColorOverlay",
                        ImageHelper.SmallSizeForMode, Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_TrueColorOverlay;
            }
        }

        public ImageSource EmptyOverlay
        {
            get
            {
                if (m_EmptyOverlay == null)
                {
                    m_EmptyOverlay = ImageHelper.GetIconImageSource("Blank",
                        ImageHelper.SmallSizeForMode, Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_EmptyOverlay;
            }
        }

        public ImageSource ByLevelOverlay
        {
            get
            {
                if (m_ByLevelOverlay == null)
                {
                    m_ByLevelOverlay = ImageHelper.GetIconImageSource("ByLevelOverlay",
                        ImageHelper.SmallSizeForMode, Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_ByLevelOverlay;
            }
        }

        public ImageSource ByCellOverlay
        {
            get
            {
                if (m_ByCellOverlay == null)
                {
                    m_ByCellOverlay = ImageHelper.GetIconImageSource("ByCellOverlay",
                        ImageHelper.SmallSizeForMode, Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_ByCellOverlay;
            }
        }

        /// <summary>
        /// Regenerates on the first read or after ColorBookDataIsDirty is set; otherwise returns
        /// the cached list unchanged.
        /// </summary>
        public ObservableCollection<ColorBookViewModel> ColorBooks
        {
            get
            {
                if (m_colorBooks == null || ColorBookDataIsDirty)
                {
                    GenerateColorBookList();
                }
                return m_colorBooks;
            }
        }

        public ObservableCollection<DgnColor> IndexColors
        {
            get
            {
                if (m_indexColors == null || IndextColorDataIsDirty)
                {
                    GenerateColorIndexList();
                }
                return m_indexColors;
            }
        }

        public void UpdateActiveLevelColors()
        {
            m_ByLevelColor = ColorUtils.GetDgnColorForActiveLevel();
        }

        /// <summary>
        /// The index palette is always regenerated. When generateColorBookColors is true the color
        /// books are rebuilt now and markColorBookDirty is ignored. Otherwise markColorBookDirty
        /// defers the rebuild to the next ColorBooks read. With both false, the existing color book
        /// list is kept as is.
        /// </summary>
        public void PopulateColors(bool generateColorBookColors, bool markColorBookDirty)
        {
            GenerateColorIndexList();

            if(generateColorBookColors)
            {
                GenerateColorBookList();
            }
            else if(markColorBookDirty)
            {
                ColorBookDataIsDirty = true;
            }
        }

        private void GenerateColorIndexList()
        {
            // Clearing the field first means the helper is handed null rather than the previous
            // collection.
            m_indexColors = null;
            RibbonViewModelHelper.GenerateColorIndexList(ref m_indexColors, Session.Instance.GetActiveDgnModelRef());
            IndextColorDataIsDirty = false;
        }

        private void GenerateColorBookList()
        {
            m_colorBooks = null;
            // The dirty flag is passed before it is reset, so the helper receives its value from
            // before this rebuild. The flag is cleared only after the helper returns.
            RibbonViewModelHelper.GenerateColorBookList(ref m_colorBooks, Session.Instance.GetActiveDgnModelRef(), ColorBookDataIsDirty);
            ColorBookDataIsDirty = false;
        }
    }
}
