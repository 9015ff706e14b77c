// Stands in for Infragistics.Win (Infragistics WinForms suite, not served): appearances, value
// lists, defaultable booleans, the draw-filter hook and the Office 2007 colour scheme.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised, InsetSoft, RaisedSoft, Etched, Rounded1, Rounded1Etched, Rounded4, Rounded4Thick, WindowsVista, TwoColor }

    public enum UIElementButtonStyle { Default, Button, Button3D, Borderless, Flat, PopupBorderless, PopupSoft, PopupSoftBorderless, Popup3D, ButtonSoft, FlatBorderless, ButtonSoftExtended, Office2003ToolbarButton, Office2007RibbonButton, WindowsXPCommandButton, Office2003BorderlessToolbarButton, Office2007ScrollbarButton, WindowsVistaButton, WindowsVistaToolbarButton }

    public enum Office2007ColorScheme { Default, Blue, Black, Silver }

    /// <summary>The application-wide Office 2007 colour scheme; setting it raises ColorSchemeChanged.</summary>
    public static class Office2007ColorTable
    {
        private static Office2007ColorScheme sScheme = Office2007ColorScheme.Default;

        public static event EventHandler ColorSchemeChanged;

        public static Office2007ColorScheme ColorScheme
        {
            get { return sScheme; }
            set
            {
                if (sScheme != value)
                {
                    sScheme = value;
                    ColorSchemeChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>Colours and image of an element.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public object Image { get; set; }
    }

    /// <summary>Draw filters see each element before it is drawn; the stand-in keeps the filter only.</summary>
    public interface IUIElementDrawFilter
    {
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText ?? (dataValue == null ? string.Empty : dataValue.ToString());
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString() { return DisplayText; }
    }

    public class ValueListItemsCollection : IEnumerable
    {
        private readonly List<ValueListItem> mItems = new List<ValueListItem>();

        internal event EventHandler Changed;

        public int Count { get { return mItems.Count; } }
        public ValueListItem this[int index] { get { return mItems[index]; } }

        public ValueListItem Add(object dataValue) { return Add(dataValue, null); }

        public ValueListItem Add(object dataValue, string displayText)
        {
            ValueListItem item = new ValueListItem(dataValue, displayText);
            mItems.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
            return item;
        }

        public void Clear()
        {
            mItems.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>A list of value/text pairs a combo offers.</summary>
    public class ValueList
    {
        public ValueList() { }
        public ValueList(int contextID) { }

        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
    }
}
