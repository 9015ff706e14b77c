/*
 * Data holder for one entry of a groupable menu: header text, check and radio-group state,
 * separator flag, an attached value and nested child entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Menus
{
    public class GroupableMenuItem
    {
        public string Header { get; set; }
        public bool IsCheckable { get; set; }
        public bool IsChecked { get; set; }
        public string RadioGroup { get; set; }
        public bool IsSeparator { get; set; }
        public Object Value { get; set; }
        public bool IsVisible { get; set; }

        public ObservableCollection<GroupableMenuItem> SubMenuItems { get; set; }

        /// <summary>
        /// Entries start visible, and SubMenuItems stays null until it is assigned.
        /// </summary>
        public GroupableMenuItem()
        {
            IsVisible = true;
        }
    }
}
