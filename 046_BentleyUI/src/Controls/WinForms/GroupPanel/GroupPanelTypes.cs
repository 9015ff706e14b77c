using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    /// <summary>How a GroupPanel is shown: header and content, header only, or content without header.</summary>
    public enum GroupDisplayState
    {
        Open,
        Closed,
        OpenNoHeader,
        Expanded = Open,
        Collapsed = Closed,
        AnimatedMaximized = Open,
        Default = Open, None = Closed
    }

    /// <summary>Why a GroupPanel's display state changes.</summary>
    public enum GroupDisplayStateChangeReason
    {
        UserRequest,
        AnotherGroupOpening
    }

    /// <summary>
    /// What user manipulation opens or closes a GroupPanel: None ignores clicks; Always toggles on a header
    /// click and hot-tracks the header; OpenIndicatorOnly toggles only on a click on the open indicator;
    /// Never hides the open indicator. OpenOnMouseClick is another name of Always.
    /// </summary>
    public enum GroupAutoOpenOptions
    {
        None,
        Off = None,
        Always,
        OpenOnMouseClick = Always,
        OpenIndicatorOnly,
        Never
    }

    /// <summary>
    /// Shortcut for the layout a GroupPanelContainer gives its GroupPanel children. SingleColumn is another
    /// name of StrictTopDown.
    /// </summary>
    public enum GroupLayoutPreset
    {
        StrictTopDown,
        SingleColumn = StrictTopDown,
        StrictLeftRight,
        LeftRightWrap,
        StrictTopDownFitted,
        TopDownWrap,
        SingleSection = SingleColumn, HorizontalPopout = StrictLeftRight, ThreeEqualPanels = StrictTopDownFitted, Numbered = StrictTopDown
    }

    /// <summary>Which part of a GroupHeader a click hit.</summary>
    public enum HeaderClickTarget
    {
        Unknown,
        OpenIndicator,
        HeaderNonOpenIndicator
    }

    public delegate void GroupDisplayStateChangingDelegate(GroupPanel sender, GroupDisplayStateChangingEventArgs args);
    public delegate void GroupDisplayStateChangedDelegate(GroupPanel sender, GroupDisplayStateChangedEventArgs args);
    public delegate void HeaderClickDelegate(GroupHeader sender, HeaderClickEventArgs args);
    public delegate void NewSettingsAvailableDelegate(GroupPanel sender, EventArgs args);
    public delegate void LastSaveSettingsChanceDelegate(GroupPanel sender, EventArgs args);
    public delegate void GroupHeaderContextMenuOpeningDelegate(object sender, GroupHeaderContextMenuOpeningEventArgs args);

    /// <summary>Draws and measures the header and content panel of a GroupPanel.</summary>
    public interface IGroupPanelRenderer
    {
        Size HeaderIconSize { get; }
        Size HeaderIndicatorSize { get; }
        Color GetContentPanelFillColor(GroupPanel groupPanel);
        Size ComputeMinimumHeaderSize(GroupHeader header);
        Size ComputeMinimumContentPanelSize(GroupContentPanel contentPanel);
        int ComputePreferredHeaderHeight(GroupHeader header);
        Padding ComputeContentPadding(GroupContentPanel contentPanel);
        bool IsMouseOverHeaderOpenIndicator(GroupHeader header);
        bool IsMouseOverHeaderTitleText(GroupHeader header);
        bool IsMouseOverActivePartOfHeader(GroupHeader header);
        bool DoesHeaderTextOverflow(GroupHeader header);
        void ReformatHeaderAndContentPanel(GroupHeader header, GroupContentPanel contentPanel);
        void PaintHeaderBackground(GroupHeader header, PaintEventArgs args);
        void PaintHeaderForeground(GroupHeader header, PaintEventArgs args);
        void PaintContentBackground(GroupContentPanel contentPanel, PaintEventArgs args);
        void PaintContentForeground(GroupContentPanel contentPanel, PaintEventArgs args);
    }
}
