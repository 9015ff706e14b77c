/*
 * Holds one customization entry: its options category, title, WPF content element and key-in
 * string.
 */
using System.Windows;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class CustomizeItem
        {
        public OptionsCategory Category { get; set; }
        public string Title { get; set; }
        public UIElement Content { get; set; }
        public string Keyin { get; set; }
        }
    }
