/*
 * Holds the display and command data for one operation entry, whose child entries can nest further
 * entries to form a tree.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Bentley.UI.Mvvm;
using System.Windows.Media;

namespace Bentley.RibbonView.RibbonCustomize
{
    public class ContextOperation: ViewModelBase
    {
        public string Header { get; set; }
        public ImageSource ImageSource { get; set; }
        public bool IsSeparator { get; set; }
        public ICommand Command { get; set; }
        /// <summary>
        /// Stays null unless assigned, because this auto-property creates no list of its own.
        /// </summary>
        public List<ContextOperation> ChildOperations { get; set; }
        public object CommandParameter { get; set; }
    }
}
