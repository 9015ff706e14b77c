// Stands in for more of the CAD host's WPF API that the ribbon add-in (013) names: levels and level filters of the
// active model as the WPF pickers show them (Bentley.MstnPlatformNET.WPF), the ribbon bar of the main window
// (Bentley.MstnPlatformNET.Ribbon.Views), key tips (Bentley.MstnPlatformNET.Ribbon.KeyTips), the start screen and
// ribbon size of the host (Bentley.Internal.MstnPlatformNET) and the message center (Bentley.MstnPlatformNET).
using System;
using System.Windows;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>A level of the active model, as the level picker lists it.</summary>
    public partial class DgnLevel
        {
        }

    /// <summary>A level filter of the active model.</summary>
    public partial class LevelFilter
        {
        }

    /// <summary>Helps WPF windows sit over the host's main window.</summary>
    public partial class WPFInteropHelper
        {
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Views
    {
    /// <summary>The ribbon bar of the host's main window: there is none here.</summary>
    public partial class RibbonBar
        {
        }

    public partial class BackstageButtonList : System.Windows.Controls.ItemsControl { }
    public partial class BackstageDropDownButton : Telerik.Windows.Controls.RadDropDownButton { }
    }

namespace Bentley.MstnPlatformNET.Ribbon.KeyTips
    {
    public partial class PositionMappingHintService { }
    public partial class BentleyKeyTipKeyboardHelper { }
    public partial class PopupKeyTipService { }
    }

namespace Bentley.Internal.MstnPlatformNET
    {
    public enum RibbonSize { Normal, Medium, Touch, All }
    public enum FileDisplayMode { List, Tiles }

    /// <summary>The host's start screen: opens files from the recent list or a seed.</summary>
    public partial class StartScreenCore
        {
        }
    }
