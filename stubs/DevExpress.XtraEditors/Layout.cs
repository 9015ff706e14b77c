// Stands in for DevExpress.XtraLayout of DevExpress WinForms (not served by NuGet): a layout control that places
// its controls at the bounds of their layout items, with the item captions as labels beside them. Extra width is
// shared out in proportion; extra height goes to the items holding grids, trees and panels.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    /// <summary>
    /// Nothing in this stub applies either appearance to disabled items or group captions, unlike
    /// DevExpress.
    /// </summary>
    public class LayoutAppearanceCollection
    {
        public AppearanceObject DisabledLayoutGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject DisabledLayoutItem { get; } = new AppearanceObject();
    }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private string _text = "";
        private bool _textVisible = true;
        internal event EventHandler Changed;

        public string Name { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        /// <summary>
        /// MinSize, MaxSize and Spacing are stored but never read by this stub, while the real
        /// layout keeps items within their size limits and adds the spacing around them.
        /// </summary>
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(5);
        public Utils.Padding Spacing { get; set; } = new Utils.Padding(0);
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool ShowInCustomizationForm { get; set; } = true;
        public string Text { get { return _text; } set { _text = value ?? ""; OnChanged(); } }
        public bool TextVisible { get { return _textVisible; } set { _textVisible = value; OnChanged(); } }

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class LayoutGroupItemCollection : List<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items) { base.AddRange(items); }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutGroupItemCollection Items { get; } = new LayoutGroupItemCollection();
    }

    public class LayoutControl : Control, IStyleController, ISupportInitialize
    {
        private LayoutControlGroup _root;
        private readonly Dictionary<BaseLayoutItem, Label> _labels = new Dictionary<BaseLayoutItem, Label>();

        public LayoutControl() { BackColor = SystemColors.Control; }

        public LayoutAppearanceCollection Appearance { get; } = new LayoutAppearanceCollection();

        public LayoutControlGroup Root
        {
            get { return _root; }
            set { _root = value; PerformLayout(); }
        }

        public void BeginInit() { }
        public void EndInit()
        {
            if (_root == null) return;
            // Only the Root's direct items are watched, so a text change on an item inside a
            // nested group does not relayout here.
            foreach (BaseLayoutItem item in _root.Items)
            {
                item.Changed -= ItemChanged;
                item.Changed += ItemChanged;
            }
            PerformLayout();
        }

        private void ItemChanged(object sender, EventArgs e) { PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_root == null || _root.Size.Width <= 0 || _root.Size.Height <= 0) return;
            float sx = (float)ClientSize.Width / _root.Size.Width;
            int extra = ClientSize.Height - _root.Size.Height;
            List<KeyValuePair<int, int>> band = new List<KeyValuePair<int, int>>();
            foreach (BaseLayoutItem item in _root.Items)
                if (Stretches(item)) band.Add(new KeyValuePair<int, int>(item.Location.Y, item.Location.Y + item.Size.Height));
            int bandLength = Overlap(band, 0, int.MaxValue);
            // Captions on the left line up: they take the widest caption of the group, as measured
            // in the font this control draws with, or the designed width when that is wider.
            int captionWidth = 0;
            foreach (BaseLayoutItem item in _root.Items)
                if (item.TextVisible && item.Text.Length > 0 && item.TextLocation != Locations.Top)
                    captionWidth = Math.Max(captionWidth, TextRenderer.MeasureText(item.Text, Font).Width);

            // Only the Root's direct LayoutControlItems get bounds. Controls inside nested
            // LayoutControlGroups are not placed, unlike the real LayoutControl, which lays out
            // groups within groups.
            foreach (BaseLayoutItem item in _root.Items)
            {
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem == null || controlItem.Control == null) continue;
                int top = Map(item.Location.Y, band, bandLength, extra);
                int bottom = Map(item.Location.Y + item.Size.Height, band, bandLength, extra);
                Rectangle r = Rectangle.FromLTRB((int)(item.Location.X * sx), top, (int)((item.Location.X + item.Size.Width) * sx), bottom);
                r = Rectangle.FromLTRB(r.Left + item.Padding.Left, r.Top + item.Padding.Top, r.Right - item.Padding.Right, r.Bottom - item.Padding.Bottom);

                Label label;
                _labels.TryGetValue(item, out label);
                if (item.TextVisible && item.Text.Length > 0)
                {
                    if (label == null)
                    {
                        label = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
                        _labels[item] = label;
                        Controls.Add(label);
                    }
                    label.Text = item.Text;
                    label.Visible = true;
                    Size textSize = TextRenderer.MeasureText(item.Text, Font);
                    if (item.TextLocation != Locations.Top) textSize.Width = Math.Max(item.TextSize.Width, captionWidth);
                    // Right and Bottom text locations are drawn as Left in this stub, while the
                    // real control puts the caption on the named side.
                    if (item.TextLocation == Locations.Top)
                    {
                        label.Bounds = new Rectangle(r.Left, r.Top, r.Width, textSize.Height);
                        r = Rectangle.FromLTRB(r.Left, r.Top + textSize.Height + item.TextToControlDistance, r.Right, r.Bottom);
                    }
                    else
                    {
                        label.Bounds = new Rectangle(r.Left, r.Top, textSize.Width, Math.Min(r.Height, Math.Max(textSize.Height, 20)));
                        r = Rectangle.FromLTRB(r.Left + textSize.Width + item.TextToControlDistance, r.Top, r.Right, r.Bottom);
                    }
                }
                else if (label != null) label.Visible = false;
                controlItem.Control.Bounds = r;
            }
        }

        /// <summary>Items that hold a grid, tree, panel or other tall control take the extra height.</summary>
        private static bool Stretches(BaseLayoutItem item)
        {
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem == null || controlItem.Control == null || controlItem.SizeConstraintsType == SizeConstraintsType.Custom) return false;
            Control c = controlItem.Control;
            return !(c is BaseEdit || c is ButtonBase || c is Label) || c is PictureEdit && item.Size.Height > 60;
        }

        private static int Map(int y, List<KeyValuePair<int, int>> band, int bandLength, int extra)
        {
            if (bandLength == 0) return y;
            return y + (int)((long)extra * Overlap(band, 0, y) / bandLength);
        }

        /// <summary>Length of [from, to] covered by the union of the ranges.</summary>
        private static int Overlap(List<KeyValuePair<int, int>> ranges, int from, int to)
        {
            List<KeyValuePair<int, int>> sorted = new List<KeyValuePair<int, int>>(ranges);
            sorted.Sort((a, b) => a.Key.CompareTo(b.Key));
            int covered = 0, reached = from;
            foreach (KeyValuePair<int, int> r in sorted)
            {
                int start = Math.Max(r.Key, reached), end = Math.Min(r.Value, to);
                if (end > start) { covered += end - start; reached = end; }
            }
            return covered;
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
