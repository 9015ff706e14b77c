using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Supplies the control that a StructureUIEditor drops down for the value being edited.
    /// </summary>
    public interface IDropControlProviderContext
        {
        Control DropControl { get; }
        }

    /// <summary>
    /// A one-line editor for a value of any type, as a property grid row edits it: a text box that converts
    /// through the type's TypeConverter, an optional preview swatch painted by the type's UITypeEditor, and a
    /// drop-down button that opens the UITypeEditor, a list of the converter's standard values, or the drop
    /// control of a structured value. The control is itself the editor's type-descriptor context and editor
    /// service.
    /// </summary>
    public class TypeEditorControl : UserControl, ITypeDescriptorContext, IWindowsFormsEditorService
        {
        private readonly TextBox m_textBox;
        private readonly Button m_dropButton;
        private readonly PreviewControl m_preview;
        private PropertyDescriptor m_propertyDescriptor;
        private TypeConverter m_converter;
        private UITypeEditor m_editor;
        private object m_value;
        private bool m_showPreviewOnly;
        private ToolStripDropDown m_dropDown;

        public TypeEditorControl ()
            {
            m_preview = new PreviewControl (this) { Dock = DockStyle.Left, Width = 22, Visible = false, TabStop = false };
            m_dropButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", Visible = false, TabStop = false };
            m_textBox = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
            m_preview.Click += delegate { OpenEditor (); };
            m_dropButton.Click += delegate { OpenEditor (); };
            m_textBox.Validating += delegate (object sender, CancelEventArgs e) { CommitText (); };
            m_textBox.KeyDown += delegate (object sender, KeyEventArgs e)
                {
                // PreKeyDown handlers may stop the key before the editor and KeyDown see it.
                PreKeyDown?.Invoke (this, e);
                if (e.Handled)
                    return;
                if (Keys.Enter == e.KeyCode)
                    CommitText ();
                OnKeyDown (e);
                };
            Controls.Add (m_textBox);
            Controls.Add (m_preview);
            Controls.Add (m_dropButton);
            Height = m_textBox.PreferredHeight;
            }

        /// <summary>Creates an editor for the value of a property.</summary>
        public TypeEditorControl (PropertyDescriptor propertyDescriptor, object value) : this ()
            {
            InitializeControl (propertyDescriptor, value);
            }

        /// <summary>Binds the editor to a property: its converter, its editor and the given value.</summary>
        public void InitializeControl (PropertyDescriptor propertyDescriptor, object value)
            {
            if (null == propertyDescriptor)
                throw new ArgumentNullException ("propertyDescriptor");
            m_propertyDescriptor = propertyDescriptor;
            Setup (propertyDescriptor.Converter, propertyDescriptor.GetEditor (typeof (UITypeEditor)) as UITypeEditor, value);
            }

        /// <summary>Binds the editor to a type (no property): the type's converter and editor and a default value.</summary>
        public void InitializeControl (Type editedType, object defaultValue)
            {
            if (null == editedType)
                throw new ArgumentNullException ("editedType");
            m_propertyDescriptor = null;
            Setup (TypeDescriptor.GetConverter (editedType), TypeDescriptor.GetEditor (editedType, typeof (UITypeEditor)) as UITypeEditor, defaultValue);
            }

        private void Setup (TypeConverter converter, UITypeEditor editor, object value)
            {
            m_converter = converter;
            // Without an editor of its own, a type with standard values gets the list, and a type with
            // sub-properties gets the drop control of its context.
            if (null == editor && null != converter && converter.GetStandardValuesSupported (this))
                editor = new StandardValuesUIEditor (this);
            else if (null == editor && null != converter && converter.GetPropertiesSupported (this))
                editor = new StructureUIEditor (this);
            m_editor = editor;
            m_dropButton.Visible = null != editor && UITypeEditorEditStyle.None != editor.GetEditStyle (this);
            Value = value;
            }

        /// <summary>The value being edited.</summary>
        public virtual object Value
            {
            get { return m_value; }
            set
                {
                m_value = value;
                m_preview.Visible = PaintValueSupported;
                m_preview.Invalidate ();
                m_textBox.Visible = !(m_showPreviewOnly && PaintValueSupported);
                m_textBox.Text = ConvertToString (value);
                m_textBox.ReadOnly = !CanConvertFrom (typeof (string));
                }
            }

        /// <summary>The converter between the value and its text.</summary>
        public TypeConverter Converter { get { return m_converter; } }

        /// <summary>The editor that paints and edits the value, or null.</summary>
        public UITypeEditor Editor
            {
            get { return m_editor; }
            set
                {
                m_editor = value;
                m_dropButton.Visible = null != value && UITypeEditorEditStyle.None != value.GetEditStyle (this);
                }
            }

        /// <summary>Raised for a key pressed in the text box before the editor handles it; setting Handled stops it.</summary>
        public event EventHandler<KeyEventArgs> PreKeyDown;

        /// <summary>The property being edited, or null when a type is edited.</summary>
        public PropertyDescriptor PropertyDescriptor { get { return m_propertyDescriptor; } }

        /// <summary>The text box that shows the value's text.</summary>
        public TextBox TextBox { get { return m_textBox; } }

        /// <summary>The start of the text selected in the text box.</summary>
        public int SelectionStart { get { return m_textBox.SelectionStart; } set { m_textBox.SelectionStart = value; } }

        /// <summary>The length of the text selected in the text box.</summary>
        public int SelectionLength { get { return m_textBox.SelectionLength; } set { m_textBox.SelectionLength = value; } }

        /// <summary>The alignment of the text in the text box.</summary>
        public HorizontalAlignment TextAlign { get { return m_textBox.TextAlign; } set { m_textBox.TextAlign = value; } }

        /// <summary>Selects all the text in the text box.</summary>
        protected void SelectAllTextBox ()
            {
            m_textBox.SelectAll ();
            }

        /// <summary>The context handed to the converter and the editor: this control.</summary>
        public ITypeDescriptorContext Context { get { return this; } }

        /// <summary>True when the editor paints a preview of the value.</summary>
        public bool PaintValueSupported
            {
            get { return null != m_editor && m_editor.GetPaintValueSupported (this); }
            }

        /// <summary>When true and the value can be painted, only the preview is shown, without text.</summary>
        public bool ShowPreviewOnly
            {
            get { return m_showPreviewOnly; }
            set { m_showPreviewOnly = value; Value = m_value; }
            }

        /// <summary>The converter's standard values, or none.</summary>
        public object [] GetStandardValues ()
            {
            if (null == m_converter || !m_converter.GetStandardValuesSupported (this))
                return new object [0];
            ICollection values = m_converter.GetStandardValues (this);
            object [] result = new object [null == values ? 0 : values.Count];
            if (null != values)
                values.CopyTo (result, 0);
            return result;
            }

        /// <summary>The text shown for a value.</summary>
        public string GetValueAsText (object value)
            {
            return ConvertToString (value);
            }

        /// <summary>Converts a value to its text through the converter ("" for null).</summary>
        public virtual string ConvertToString (object value)
            {
            if (null == value)
                return string.Empty;
            if (null != m_converter && m_converter.CanConvertTo (this, typeof (string)))
                return m_converter.ConvertToString (this, System.Globalization.CultureInfo.CurrentCulture, value);
            return value.ToString ();
            }

        /// <summary>Converts text to a value through the converter.</summary>
        public virtual object ConvertFromString (string text)
            {
            return m_converter.ConvertFromString (this, System.Globalization.CultureInfo.CurrentCulture, text);
            }

        /// <summary>True when the converter can make a value from the given type.</summary>
        protected virtual bool CanConvertFrom (Type type)
            {
            return null != m_converter && m_converter.CanConvertFrom (this, type);
            }

        /// <summary>Called after a dropped-down editor closes.</summary>
        protected virtual void OnDropDownClosed ()
            {
            }

        private void CommitText ()
            {
            if (m_textBox.ReadOnly || !m_textBox.Visible)
                return;
            try
                {
                Value = ConvertFromString (m_textBox.Text);
                }
            catch (Exception)
                {
                // Text the converter refuses puts the last valid value back.
                m_textBox.Text = ConvertToString (m_value);
                }
            }

        private void OpenEditor ()
            {
            if (null == m_editor)
                return;
            object newValue = m_editor.EditValue (this, this, m_value);
            if (!Equals (newValue, m_value))
                Value = newValue;
            }

        #region ITypeDescriptorContext
        IContainer ITypeDescriptorContext.Container { get { return Container; } }
        object ITypeDescriptorContext.Instance { get { return m_value; } }
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor { get { return m_propertyDescriptor; } }
        bool ITypeDescriptorContext.OnComponentChanging () { return true; }
        void ITypeDescriptorContext.OnComponentChanged () { }
        object IServiceProvider.GetService (Type serviceType)
            {
            if (serviceType == typeof (IWindowsFormsEditorService))
                return this;
            return GetService (serviceType);
            }
        #endregion

        #region IWindowsFormsEditorService
        /// <summary>Shows the control dropped down below this editor until CloseDropDown or a click outside.</summary>
        public void DropDownControl (Control control)
            {
            m_dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            ToolStripControlHost host = new ToolStripControlHost (control) { AutoSize = false, Size = control.Size, Margin = Padding.Empty, Padding = Padding.Empty };
            m_dropDown.Items.Add (host);
            bool open = true;
            m_dropDown.Closed += delegate { open = false; };
            m_dropDown.Show (this, new Point (0, Height));
            while (open && !IsDisposed)
                {
                Application.DoEvents ();
                System.Threading.Thread.Sleep (10);
                }
            host.Control.Parent = null;
            m_dropDown.Dispose ();
            m_dropDown = null;
            OnDropDownClosed ();
            }

        public void CloseDropDown ()
            {
            if (null != m_dropDown)
                m_dropDown.Close ();
            }

        public DialogResult ShowDialog (Form dialog)
            {
            return dialog.ShowDialog (this);
            }
        #endregion
        }
    }
