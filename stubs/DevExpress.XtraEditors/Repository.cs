// Stands in for DevExpress.XtraEditors.Repository of DevExpress WinForms (not served by NuGet): the settings and
// events of an editor kind. A repository item creates its editor (CreateEditor); the editor raises the item's
// events with itself as sender, as grid cells do.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;

        public event EventHandler EditValueChanged;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;
        public event EventHandler Enter;
        /// <summary>Raised when the user changes the value in an editor of this item.</summary>
        public event EventHandler Modified;
        /// <summary>Raised when a setting changes, for the owning editor to show it.</summary>
        internal event EventHandler Changed;

        public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }

        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; OnChanged(); } }
        public bool AutoHeight { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public ContextMenuStrip ContextMenuStrip { get; set; }
        /// <summary>Creates an editor with these settings; its events are raised on this item.</summary>
        public virtual BaseEdit CreateEditor() { return new TextEdit(new RepositoryItemTextEdit()); }

        internal void RaiseEditValueChanged(object sender, EventArgs e) { EditValueChanged?.Invoke(sender, e); }
        internal void RaiseClick(object sender, EventArgs e) { Click?.Invoke(sender, e); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { KeyPress?.Invoke(sender, e); }
        internal void RaiseMouseDown(object sender, MouseEventArgs e) { MouseDown?.Invoke(sender, e); }
        internal void RaiseEnter(object sender, EventArgs e) { Enter?.Invoke(sender, e); }
        internal void RaiseModified(object sender, EventArgs e) { Modified?.Invoke(sender, e); }
        internal void RaiseLeave(object sender, EventArgs e) { Leave?.Invoke(sender, e); }
        internal void RaiseValidating(object sender, CancelEventArgs e) { Validating?.Invoke(sender, e); }
        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private TextEditStyles _textEditStyle;
        public TextEditStyles TextEditStyle { get { return _textEditStyle; } set { _textEditStyle = value; OnChanged(); } }
        public override BaseEdit CreateEditor() { return new TextEdit(this); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public override BaseEdit CreateEditor() { return new ButtonEdit(this); }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public event EventHandler SelectedIndexChanged;
        public event CloseUpEventHandler CloseUp;
        internal event EventHandler ItemsChanged;

        public RepositoryItemComboBox() { Items.Changed += (s, e) => RaiseItemsChanged(); }
        internal void RaiseItemsChanged() { ItemsChanged?.Invoke(this, EventArgs.Empty); }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public bool PopupSizeable { get; set; }

        public override BaseEdit CreateEditor()
        {
            return new ComboBoxEdit(this);
        }

        internal void RaiseSelectedIndexChanged(object sender, EventArgs e) { SelectedIndexChanged?.Invoke(sender, e); }
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox() { Items.Changed += (s, e) => RaiseItemsChanged(); }

        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        /// <summary>An ImageList whose images the items show by ImageIndex.</summary>
        public object SmallImages { get; set; }

        public override BaseEdit CreateEditor()
        {
            return new ImageComboBoxEdit(this);
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public override BaseEdit CreateEditor() { return new SpinEdit(this); }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// Gives a plain TextEdit with no calendar, where the real item creates a DateEdit.
        /// </summary>
        public override BaseEdit CreateEditor() { return new TextEdit(this); }
    }

    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// Gives a plain TextEdit with no colour picker, where the real item creates a ColorEdit.
        /// </summary>
        public override BaseEdit CreateEditor() { return new TextEdit(this); }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public event CloseUpEventHandler CloseUp;
        /// <summary>
        /// Gives a ButtonEdit with no popup container, where the real item creates a
        /// PopupContainerEdit.
        /// </summary>
        public override BaseEdit CreateEditor() { return new ButtonEdit(this); }
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public string Caption { get { return _caption; } set { _caption = value; OnChanged(); } }

        public override BaseEdit CreateEditor()
        {
            return new CheckEdit(this);
        }

        internal void RaiseCheckedChanged(object sender, EventArgs e)
        {
            CheckedChanged?.Invoke(sender, e);
            CheckStateChanged?.Invoke(sender, e);
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode _sizeMode;
        public PictureSizeMode SizeMode { get { return _sizeMode; } set { _sizeMode = value; OnChanged(); } }
        public bool ShowMenu { get; set; } = true;
        public override BaseEdit CreateEditor() { return new PictureEdit(this); }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender, EventArgs e) { SelectedIndexChanged?.Invoke(sender, e); }
        internal event EventHandler ItemsChanged { add { Items.Changed += value; } remove { Items.Changed -= value; } }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();

        public override BaseEdit CreateEditor()
        {
            return new RadioGroup(this);
        }
    }

    /// <summary>The repository items of a grid, by which its rows and columns are edited.</summary>
    public class RepositoryItemCollection : System.Collections.Generic.List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { base.AddRange(items); }
        /// <summary>The item with the given name, or null.</summary>
        public RepositoryItem this[string name] { get { return Find(i => i.Name == name); } }
    }
}
