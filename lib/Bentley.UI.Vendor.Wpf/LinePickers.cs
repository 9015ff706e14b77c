// The line pickers and the search box of the program's WPF UI library that the ribbon add-in (013) names: the line
// style picker with its display modes, the items of the line style and weight lists, and the auto-complete search box
// whose drop-down lists what its search text matches. Only what callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>What a line picker item stands for: a value of its own, or the level's or the cell's.</summary>
    public enum LinePickerObjectType { Value, ByLevel, ByCell }

    /// <summary>How the line style picker lists the styles.</summary>
    public enum LineStyleDisplayMode { ListBuiltinFirst, ListCustomFirst, BuiltinOnly, CustomOnly }

    /// <summary>An item of a line style or line weight list.</summary>
    public class LinePickerItemViewModel : INotifyPropertyChanged
    {
        private bool m_isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public object Value { get; set; }
        public ImageSource Image { get; set; }
        public LinePickerObjectType ObjectType { get; set; }

        /// <summary>Whether the item shows in the list (the search text hides those it does not match).</summary>
        public bool IsVisible
        {
            get { return m_isVisible; }
            set
            {
                if (m_isVisible == value)
                    return;
                m_isVisible = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsVisible"));
            }
        }
    }

    /// <summary>Picks a line style from the built-in and custom lists, optionally filtered by a search box.</summary>
    public class LineStylePicker : Control
    {
        public bool IsSearchBoxVisible { get; set; }
        public LineStyleDisplayMode DisplayMode { get; set; }
        public object SelectedItem { get; set; }
    }

    /// <summary>A search box whose drop-down lists the items that match its search text.</summary>
    public class SearchAutoCompleteBox : ItemsControl
    {
        public event RoutedEventHandler DropDownClosed;

        public string SearchText { get; set; }
        public object SelectedItem { get; set; }
        public bool IsDropDownOpen { get; set; }
        public double PopupWidth { get; set; }
        public double PopupHeight { get; set; }
        public double MinDropDownWidth { get; set; }
        public double MinDropDownHeight { get; set; }
        public double MaxDropDownWidth { get; set; }
        public double MaxDropDownHeight { get; set; }

        /// <summary>Lists the items that match the text and opens the drop-down where there are any.</summary>
        public void Populate(string text)
        {
            SearchText = text;
            IsDropDownOpen = !string.IsNullOrEmpty(text) && Items.Count > 0;
            if (!IsDropDownOpen)
                DropDownClosed?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>Picks an element transparency (0 to 100) over a sphere image on a background image.</summary>
    public class TransparencyControl : Slider
    {
        public TransparencyControl()
        {
            Minimum = 0;
            Maximum = 100;
            ValueChanged += (s, e) => TransparencyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raised when the transparency changes.</summary>
        public event EventHandler TransparencyChanged;

        public double Transparency { get { return Value; } set { Value = value; } }
        public ImageSource Image { get; set; }
        public ImageSource BackgroundImage { get; set; }
    }
}
