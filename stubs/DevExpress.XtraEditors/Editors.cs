// Stands in for the editors of DevExpress.XtraEditors (DevExpress WinForms, not served by NuGet): each editor is a
// framework control hosting a TextBox, ComboBox, CheckBox, PictureBox or NumericUpDown, with its settings held in a
// repository item (Properties) whose events are raised with the editor as sender.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { None, Default, Horizontal, Vertical }

    /// <summary>The control that lends its look to editors (a layout control).</summary>
    public interface IStyleController { }

    public class XtraUserControl : UserControl
    {
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    }

    /// <summary>Base of the editors: an edit value, a repository item and a hosted framework control.</summary>
    public class BaseEdit : Control, ISupportInitialize
    {
        private object _editValue, _oldEditValue;
        private readonly RepositoryItem _properties;
        protected readonly Control Inner;
        protected bool Syncing;

        public event EventHandler EditValueChanged;

        protected BaseEdit(Control inner, RepositoryItem properties)
        {
            _properties = properties;
            _properties.Changed += PropertiesChanged;
            Inner = inner;
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Size = new Size(100, 20);
            Inner.KeyDown += (s, e) => OnKeyDown(e);
            Inner.KeyPress += (s, e) => OnKeyPress(e);
            Inner.MouseDown += (s, e) => OnMouseDown(e);
            Inner.Click += (s, e) => OnClick(e);
            Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            Inner.Leave += (s, e) => OnLeave(e);
            Inner.Validating += (s, e) => OnValidating(e);
        }

        private void PropertiesChanged(object sender, EventArgs e) { OnPropertiesChanged(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _properties.Changed -= PropertiesChanged;
            base.Dispose(disposing);
        }

        public RepositoryItem Properties { get { return _properties; } }
        /// <summary>An error text shown as the editor's tooltip; empty when the value is valid.</summary>
        public string ErrorText { get { return _errorText; } set { _errorText = value ?? ""; _errorTip.SetToolTip(Inner, _errorText); Inner.BackColor = _errorText.Length > 0 ? Color.MistyRose : SystemColors.Window; } }
        private string _errorText = "";
        /// <summary>
        /// The tooltip and the MistyRose tint that ErrorText sets are the only error display in
        /// this stub. DevExpress editors instead show an error icon inside the editor, with the
        /// error text as that icon's hint.
        /// </summary>
        private readonly ToolTip _errorTip = new ToolTip();
        /// <summary>
        /// This stub only stores the controller and never reads it. In DevExpress, the assigned
        /// style controller supplies the editor's appearance and border style.
        /// </summary>
        public IStyleController StyleController { get; set; }
        public object OldEditValue { get { return _oldEditValue; } }

        public virtual object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                _oldEditValue = _editValue;
                _editValue = value;
                Syncing = true;
                try { ShowEditValue(); } finally { Syncing = false; }
                OnEditValueChanged();
            }
        }

        /// <summary>A value typed or picked in the hosted control: the item hears Modified.</summary>
        protected void SetByUser(object value)
        {
            if (Equals(EditValue, value)) return;
            EditValue = value;
            _properties.RaiseModified(this, EventArgs.Empty);
        }

        /// <summary>Sets the edit value to null.</summary>
        public virtual void Reset() { EditValue = null; }

        /// <summary>Shows the edit value in the hosted control.</summary>
        protected virtual void ShowEditValue() { }
        /// <summary>
        /// Here a read-only editor that does not host a text box is disabled outright, so it greys
        /// out and cannot take focus. A read-only text box stays enabled but refuses typing. In
        /// DevExpress, read-only editors keep their normal look and can still be focused.
        /// </summary>
        protected virtual void OnPropertiesChanged() { _properties.Appearance.ApplyTo(Inner); Inner.Enabled = !_properties.ReadOnly || Inner is TextBoxBase; if (Inner is TextBoxBase tb) tb.ReadOnly = _properties.ReadOnly; }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); _properties.RaiseKeyDown(this, e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); _properties.RaiseKeyPress(this, e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); _properties.RaiseMouseDown(this, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); _properties.RaiseClick(this, e); }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); _properties.RaiseEnter(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); _properties.RaiseLeave(this, e); }
        protected override void OnValidating(CancelEventArgs e) { base.OnValidating(e); _properties.RaiseValidating(this, e); }

        public override ContextMenuStrip ContextMenuStrip { get { return base.ContextMenuStrip ?? _properties.ContextMenuStrip; } set { base.ContextMenuStrip = value; } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { OnPropertiesChanged(); }
    }

    /// <summary>A one-line text editor; its edit value is the text.</summary>
    public class TextEdit : BaseEdit
    {
        public TextEdit() : this(new TextBox(), new RepositoryItemTextEdit()) { }
        internal TextEdit(RepositoryItemTextEdit properties) : this(new TextBox(), properties) { }
        protected TextEdit(Control inner, RepositoryItemTextEdit properties) : base(inner, properties)
        {
            Inner.TextChanged += (s, e) => { if (!Syncing) { Syncing = true; try { SetByUser(Inner.Text); } finally { Syncing = false; } } };
        }

        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

        public override string Text
        {
            get { return Inner.Text; }
            set { EditValue = value; }
        }

        protected override void ShowEditValue() { Inner.Text = DisplayText(EditValue); }
        protected virtual string DisplayText(object value) { return value == null ? "" : value.ToString(); }
    }

    /// <summary>A text editor with buttons; the hosted control keeps the text.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : this(new TextBox(), new RepositoryItemButtonEdit()) { }
        internal ButtonEdit(RepositoryItemButtonEdit properties) : this(new TextBox(), properties) { }
        protected ButtonEdit(Control inner, RepositoryItemButtonEdit properties) : base(inner, properties) { }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
    }

    /// <summary>A drop-down list editor on a framework ComboBox; the edit value is the selected item.</summary>
    public class ComboBoxEdit : ButtonEdit
    {
        public event EventHandler SelectedIndexChanged;
        private int _lastIndex = -1;

        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }
        internal protected ComboBoxEdit(RepositoryItemComboBox properties) : base(new ComboBox(), properties)
        {
            Combo.SelectedIndexChanged += (s, e) => { if (!Syncing && Combo.SelectedIndex >= 0) SetByUser(ItemValue(Combo.SelectedIndex)); };
            Combo.DropDownClosed += (s, e) => properties.RaiseCloseUp(this, new CloseUpEventArgs(EditValue));
            properties.ItemsChanged += (s, e) => FillCombo();
            OnPropertiesChanged();
        }

        protected ComboBox Combo { get { return (ComboBox)Inner; } }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        public int SelectedIndex
        {
            get { return IndexOfValue(EditValue); }
            set { EditValue = value >= 0 && value < ItemCount ? ItemValue(value) : null; }
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i < 0 ? null : Properties.Items[i]; }
            set { EditValue = value; }
        }

        protected virtual int ItemCount { get { return Properties.Items.Count; } }
        protected virtual object ItemValue(int index) { return Properties.Items[index]; }
        protected virtual int IndexOfValue(object value) { return value == null ? -1 : Properties.Items.IndexOf(value); }
        protected virtual System.Collections.IEnumerable ComboItems { get { return Properties.Items; } }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int index = SelectedIndex;
            if (index != _lastIndex)
            {
                _lastIndex = index;
                OnSelectedIndexChanged();
            }
        }

        protected virtual void OnSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            ShowEditValue();
        }

        private void FillCombo()
        {
            Syncing = true;
            try
            {
                Combo.Items.Clear();
                foreach (object item in ComboItems) Combo.Items.Add(item);
                ShowEditValue();
            }
            finally { Syncing = false; }
            _lastIndex = SelectedIndex;
        }

        protected override void ShowEditValue()
        {
            int index = SelectedIndex;
            if (index >= 0 && index < Combo.Items.Count) Combo.SelectedIndex = index;
            else
            {
                Combo.SelectedIndex = -1;
                if (Combo.DropDownStyle == ComboBoxStyle.DropDown) Combo.Text = DisplayText(EditValue);
            }
        }

        public override string Text
        {
            get { return DisplayText(EditValue); }
            set { EditValue = value; }
        }
    }

    /// <summary>A drop-down list of ImageComboBoxItem with small images; the edit value is the selected item's Value.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() : this(new RepositoryItemImageComboBox()) { }
        internal ImageComboBoxEdit(RepositoryItemImageComboBox properties) : base(properties)
        {
            Combo.DrawMode = DrawMode.OwnerDrawFixed;
            Combo.DrawItem += DrawComboItem;
        }

        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }

        public new ImageComboBoxItem SelectedItem
        {
            get { int i = SelectedIndex; return i < 0 ? null : Properties.Items[i]; }
            set { SelectedIndex = Properties.Items.IndexOf(value); }
        }

        protected override int ItemCount { get { return Properties.Items.Count; } }
        protected override object ItemValue(int index) { return Properties.Items[index].Value; }
        protected override int IndexOfValue(object value) { return Properties.Items.IndexOfValue(value); }
        protected override System.Collections.IEnumerable ComboItems { get { return Properties.Items; } }
        protected override string DisplayText(object value) { ImageComboBoxItem item = Properties.Items.GetItem(value); return item != null ? item.Description : base.DisplayText(value); }

        private void DrawComboItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Properties.Items.Count)
            {
                ImageComboBoxItem item = Properties.Items[e.Index];
                int x = e.Bounds.X + 1;
                // Only an ImageList gives images in this stub; any other SmallImages object draws
                // the descriptions without images. DevExpress also accepts its own image
                // collections there.
                ImageList images = Properties.SmallImages as ImageList;
                if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
                {
                    Image image = images.Images[item.ImageIndex];
                    e.Graphics.DrawImage(image, x, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2);
                    x += image.Width + 3;
                }
                TextRenderer.DrawText(e.Graphics, item.Description, e.Font, new Point(x, e.Bounds.Y + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }

    /// <summary>A number editor on a NumericUpDown; the edit value is a decimal.</summary>
    public class SpinEdit : BaseEdit
    {
        public SpinEdit() : this(new RepositoryItemSpinEdit()) { }
        /// <summary>
        /// The hosted NumericUpDown gets a fixed range of half the decimal limits and always shows
        /// three decimal places. In DevExpress, the limits come from Properties.MinValue and
        /// MaxValue, where both being zero means no limit, and the shown digits follow the editor's
        /// format rather than a fixed count.
        /// </summary>
        internal SpinEdit(RepositoryItemSpinEdit properties) : base(new NumericUpDown { Minimum = decimal.MinValue / 2, Maximum = decimal.MaxValue / 2, DecimalPlaces = 3 }, properties)
        {
            ((NumericUpDown)Inner).ValueChanged += (s, e) => { if (!Syncing) SetByUser(((NumericUpDown)Inner).Value); };
        }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        public decimal Value { get { return Convert.ToDecimal(EditValue ?? 0m); } set { EditValue = value; } }
        protected override void ShowEditValue() { ((NumericUpDown)Inner).Value = Value; }
    }

    /// <summary>A check box; the edit value is Checked.</summary>
    public class CheckEdit : BaseEdit
    {
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public CheckEdit() : this(new RepositoryItemCheckEdit()) { }
        internal CheckEdit(RepositoryItemCheckEdit properties) : base(new CheckBox(), properties)
        {
            Box.CheckedChanged += (s, e) => { if (!Syncing) SetByUser(Box.Checked); };
            base.EditValue = false;
        }

        private CheckBox Box { get { return (CheckBox)Inner; } }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }

        public bool Checked
        {
            get { return EditValue is bool && (bool)EditValue; }
            set { EditValue = value; }
        }

        protected override void ShowEditValue() { Box.Checked = Checked; }
        protected override void OnPropertiesChanged() { base.OnPropertiesChanged(); Box.Text = Properties.Caption; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>A picture box; the edit value is the image.</summary>
    public class PictureEdit : BaseEdit
    {
        public PictureEdit() : this(new RepositoryItemPictureEdit()) { }
        internal PictureEdit(RepositoryItemPictureEdit properties) : base(new PictureBox(), properties) { }
        public new RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)base.Properties; } }
        public Image Image { get { return EditValue as Image; } set { EditValue = value; } }
        protected override void ShowEditValue() { ((PictureBox)Inner).Image = Image; }
        /// <summary>
        /// Only Stretch and Zoom are mapped here. Clip, Squeeze, StretchHorizontal and
        /// StretchVertical all fall back to Normal, which draws the image unscaled from the top
        /// left. In DevExpress, Squeeze shrinks a large image to fit, and the two one-way modes
        /// stretch along a single axis.
        /// </summary>
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            ((PictureBox)Inner).SizeMode = Properties.SizeMode == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage
                : Properties.SizeMode == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.Normal;
        }
    }

    /// <summary>A set of radio buttons; the edit value is the checked item's Value.</summary>
    public class RadioGroup : BaseEdit
    {
        public event EventHandler SelectedIndexChanged;

        public RadioGroup() : this(new RepositoryItemRadioGroup()) { }
        internal RadioGroup(RepositoryItemRadioGroup properties) : base(new FlowLayoutPanel(), properties)
        {
            properties.ItemsChanged += (s, e) => FillButtons();
            FillButtons();
        }

        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }
        public int SelectedIndex { get { return Properties.Items.IndexOfValue(EditValue); } set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; } }

        private void FillButtons()
        {
            Inner.Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                RadioButton button = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true };
                button.CheckedChanged += (s, e) => { if (!Syncing && button.Checked) SetByUser(Properties.Items[index].Value); };
                Inner.Controls.Add(button);
            }
            ShowEditValue();
        }

        protected override void ShowEditValue()
        {
            int index = SelectedIndex;
            for (int i = 0; i < Inner.Controls.Count; i++) ((RadioButton)Inner.Controls[i]).Checked = i == index;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }

        /// <summary>Draws the caption over the whole face, so that it shows on buttons as low as the font.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, !Enabled ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled
                : _pressed ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed : System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        private bool _pressed;
        protected override void OnMouseDown(MouseEventArgs e) { _pressed = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; Invalidate(); base.OnMouseUp(e); }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }

        /// <summary>Vertical grows the label in height to wrap its text at the current width.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
        private LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;

        public new BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        private BorderStyles _borderStyle = BorderStyles.Default;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_autoSizeMode == LabelAutoSizeMode.Vertical && Width > 0)
                Height = TextRenderer.MeasureText(Text, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
        }
    }

    /// <summary>A panel with a caption bar.</summary>
    public class GroupControl : Panel, ISupportInitialize
    {
        private bool _showCaption = true;
        public GroupControl() { Padding = new Padding(2, 20, 2, 2); }
        public bool ShowCaption { get { return _showCaption; } set { _showCaption = value; Padding = value ? new Padding(2, 20, 2, 2) : new Padding(2); Invalidate(); } }
        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            if (_showCaption)
            {
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, 1, 1, Width - 2, 18);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 3), ForeColor);
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

}

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Delete, OK, Plus, Minus, Redo, Undo, SpinUp, SpinDown, SpinLeft, SpinRight, DropDown, Search, Clear }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : System.Collections.Generic.List<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { base.AddRange(buttons); }
    }

    /// <summary>A combo item carrying a value, its shown description and an image index.</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() : this(null, -1) { }
        public ImageComboBoxItem(object value, int imageIndex) : this(value == null ? "" : value.ToString(), value, imageIndex) { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public object Value { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Description; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
    }

    /// <summary>An item list that tells its owner when it changes.</summary>
    public class NotifyingList<T> : System.Collections.ObjectModel.Collection<T>
    {
        public event EventHandler Changed;
        public void AddRange(System.Collections.Generic.IEnumerable<T> items) { foreach (T item in items) Items.Add(item); OnChanged(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ComboBoxItemCollection : NotifyingList<object>
    {
        public void AddRange(object[] items) { base.AddRange(items); }
    }

    public class ImageComboBoxItemCollection : NotifyingList<ImageComboBoxItem>
    {
        public void AddRange(ImageComboBoxItem[] items) { base.AddRange(items); }
        public ImageComboBoxItem GetItem(object value) { int i = IndexOfValue(value); return i < 0 ? null : this[i]; }
        public int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }

    public class RadioGroupItemCollection : NotifyingList<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items) { base.AddRange(items); }
        public int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);
}
