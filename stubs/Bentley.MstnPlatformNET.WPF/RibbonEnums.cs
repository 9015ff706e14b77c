// Stands in for the CAD host's ribbon API enumerations (Bentley.MstnPlatformNET.Ribbon): the values the add-in names.
namespace Bentley.MstnPlatformNET.Ribbon
    {
    public enum RibbonButtonSize { None, Default, UnSpecified, Small, Medium, Large, LargeWithTextUnderneath, Standard, Top, GroupPanelSize }
    public enum ViewModelPathLocateType { Both, Name, Label, ByName, ByLabel, ByCaseInsensitiveBoth, Ambiguous, GlobalSearch, String, TaskNodeNameIsLabel, TaskNodeNameIsWorkflowName }
    public enum RibbonItemType { Button, ButtonGroup, CheckBox, ComboBox, ComboBoxGroup, ComboBoxWithUnLockedEditField, DropDownButton, DropDownGroup, DropDownGroupItem, DropDownItem, DropDownItemGroup, DropDownItemSeparator, DropDownMenu, DropTabGroup, Gallery, Group, GroupPanel, GroupPanelCustomizer, LargeButton, Panel, PulldownButton, PushButton, QuickAccessToolbar, RadioButton, SiblingRibbonTab, SimpleButton, SmallCommandButton, SplitButton, Tab, TabGroupRef, TabItemsContainer, Task, TextBox, ToggleButton, WorkflowTask }
    public enum RibbonGroupPanelType { Buttons, Collapsible, ContentHorizontal, ContentVertical, Group, HorizontalStacked, OrderedWrap, Overflow, Panel, VerticalStacked }
    public enum RibbonGroupPopupPosition { Unused, Right, Above, AtCursor }
    public enum DgnlibToolType { Task, Toolbox, MainTask, UserDgnlibTask, DgnlibToolBoxTask, MainDgnlibTask, APPLICATION_TOOLBOX, MAIN_TASK, NAMED_TOOLBOX }
    }
