/*
 * Supplies the line style picker with two lists: built-in styles and custom styles. A single
 * helper call fills both lists together. They are rebuilt on the first read of either one, after
 * LineStyleListDirty is set, or at once when ShowByLevel or ShowByCell changes.
 * UpdateActiveLevelStyle computes the ByLevel name, text and image from the active level, then
 * writes them into the ByLevel entry of the built-in list.
 */
using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.Vendor.Wpf;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace Bentley.RibbonView
{
    public class LineStylePickerData
    {
        private ImageSource m_MainImage;

        /// <summary>
        /// These defaults decide whether the helper is asked to include ByLevel (on) and ByCell
        /// (off) entries.
        /// </summary>
        private bool m_showByLevel = true;
        private bool m_showByCell = false;

        private string m_ByLevelStyleText = string.Empty;
        private string m_ByLevelStyleName = string.Empty;
        private ImageSource m_ByLevelStyleImage;

        /// <summary>
        /// Both lists are always filled together by one PopulateLineStyles call.
        /// </summary>
        private ObservableCollection<LinePickerItemViewModel> m_BuiltinList;
        private ObservableCollection<LinePickerItemViewModel> m_CustomList;

        /// <summary>
        /// When true, the next read of either list rebuilds both lists and clears the flag. The
        /// other list's next read then reuses the result without rebuilding.
        /// </summary>
        public bool LineStyleListDirty
        {
            get; set;
        }
        
        /// <summary>
        /// Gets the builtin list.
        /// This list contians shared cells, builtin styles, and Active Level LineStyle
        /// This builtin list is distinquished from the MicroStation builting list in that
        /// the built in style are based on the styles in rsc files
        /// </summary>        
        public ObservableCollection<LinePickerItemViewModel> BuiltinStyles
        {
            get
            {
                if (m_BuiltinList == null || LineStyleListDirty)
                {
                    PopulateLineStyles();
                }
                return m_BuiltinList;
            }
        }

        public string ByLevelStyleText
        {
            get
            {
                return m_ByLevelStyleText;
            }
        }

        public string ByLevelStyleName
        {
            get
            {
                return m_ByLevelStyleName;
            }
        }

        public ImageSource ByLevelStyleImage
        {
            get
            {
                return m_ByLevelStyleImage;
            }
        }

        /// <summary>
        /// Does nothing for an invalid level handle.
        /// </summary>
        internal void UpdateActiveLevelStyle(LevelHandle activeLevel)
        {
            if(!activeLevel.IsValid)
            {
                return;
            }

            // Only the text is reset here. If the level has no ByLevel line style, the method
            // returns with empty text while the name and image keep their previous values.
            m_ByLevelStyleText = string.Empty;
            string baseStyleName = string.Empty;

            LevelDefinitionLineStyle ldls = activeLevel.GetByLevelLineStyle();
            if (ldls == null)
            {
                return;
            }

            // The number is read as either a line code or a named style number in the level's
            // definition model.
            int intLinestyle = ldls.Style;

            string strStyleID = MstnPlatformNET.Session.GetStringFromMstnResource(unchecked((Bentley.MstnPlatformNET.MstnMessageListNumber)(-2)) /*message list word*/, 911/*ByLevel*/);
            m_ByLevelStyleImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetImageByIconID(RibbonViewModelHelper.GetIconIdByLineStyle(intLinestyle));
            // For a line code such as 3, the name becomes "(3) " followed by the resource string
            // and the text becomes "3".
            if (Bentley.Internal.MstnPlatformNET.LineStyle.IsLineCode(intLinestyle))
            {
                m_ByLevelStyleName = string.Format ("({0}) {1}", intLinestyle.ToString(), strStyleID);
                m_ByLevelStyleText = string.Format("{0}", intLinestyle.ToString());
            }
            else
            {
                // Otherwise the style's name from the definition model replaces the number in both
                // strings.
                baseStyleName = Bentley.Internal.MstnPlatformNET.LineStyle.GetNameFromNumber (intLinestyle, ldls.GetDefinitionModel());
                m_ByLevelStyleName = string.Format ("({0}) {1}", baseStyleName, strStyleID);
                m_ByLevelStyleText = string.Format("{0}", baseStyleName);
            }

            // Reading BuiltinStyles here may populate the list first. Only the first ByLevel entry
            // is updated, and nothing changes if the list holds none.
            foreach(LinePickerItemViewModel item in BuiltinStyles)
            {
                if (item.ObjectType == LinePickerObjectType.ByLevel)
                {
                    item.Name = this.ByLevelStyleName;
                    item.DisplayName = this.ByLevelStyleText;
                    item.Image = this.ByLevelStyleImage;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the custom list custom line styles loaded via an rsc resource file
        /// </summary>
        public ObservableCollection<LinePickerItemViewModel> CustomStyles
        {
            get
            {
                if (m_CustomList == null || LineStyleListDirty)
                {
                    PopulateLineStyles();
                }
                return m_CustomList;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show by level.
        /// Set paramater to true if ByLevel should be included. Defaults true.
        /// </summary>      
        public bool ShowByLevel
        {
            get
            {
                return m_showByLevel;
            }
            // Changing the value rebuilds both lists at once, even if they have never been read.
            // Assigning the current value does nothing.
            set
            {
                if (m_showByLevel != value)
                {
                    m_showByLevel = value;
                    PopulateLineStyles();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show by cell.
        /// Set paramater to true if ByCell should be included. Defaults false.
        /// </summary>
        public bool ShowByCell
        {
            get
            {
                return m_showByCell;
            }
            set
            {
                if (m_showByCell != value)
                {
                    m_showByCell = value;
                    PopulateLineStyles();
                }
            }
        }

        /// <summary>
        /// Gets the main image of the style picker.
        /// </summary>
        public ImageSource MainImage
        {
            get
            {
                if (m_MainImage == null)
                {
                    m_MainImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetIconImageSource("LineStyle",
                        Bentley.MstnPlatformNET.Ribbon.ImageHelper.SmallSizeForMode,
                        Bentley.MstnPlatformNET.GUI.IconStyle.e_Color);
                }
                return m_MainImage;
            }
        }

        [DllImport(@"ustation.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mdlLevelList_allowByCell")]
        private static extern bool mdlLevelList_allowByCell();

        [DllImport(@"ustation.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "mdlLevelList_allowByLevel")]
        private static extern bool mdlLevelList_allowByLevel();

        /// <summary>
        /// Clears the dirty flag whether or not anything else has changed.
        /// </summary>
        public void PopulateLineStyles()
        {
            RibbonViewModelHelper.PopulateLineStyles(ref m_BuiltinList, ref m_CustomList, this.ShowByLevel, this.ShowByCell);
            LineStyleListDirty = false;
        }
    }
}
