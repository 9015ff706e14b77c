// Stand-in members (Telerik UI for WPF, not served) that the advisor UI (039) calls: the auto-complete box's text box
// style and Populated event, and the split button's drop-down content.
using System;
using System.Windows;

namespace Telerik.Windows.Controls
{
    public partial class RadAutoCompleteBox
    {
        public Style TextBoxStyle { get; set; }
        public event EventHandler Populated;
    }

    public partial class RadSplitButton
    {
        public object DropDownContent { get; set; }
    }
}
