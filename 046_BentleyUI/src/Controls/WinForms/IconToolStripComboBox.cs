using System;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>An IconComboBox hosted in a tool strip (the markup manager's filter box).</summary>
    public class IconToolStripComboBox : ToolStripControlHost
        {
        public IconToolStripComboBox () : base (new IconComboBox ())
            {
            ComboBox.SelectedIndexChanged += (sender, e) => SelectedIndexChanged?.Invoke (this, e);
            }

        public IconComboBox ComboBox { get { return (IconComboBox)Control; } }

        public event EventHandler SelectedIndexChanged;

        public ComboBox.ObjectCollection Items { get { return ComboBox.Items; } }
        public int SelectedIndex { get { return ComboBox.SelectedIndex; } set { ComboBox.SelectedIndex = value; } }
        public int MaxDropDownItems { get { return ComboBox.MaxDropDownItems; } set { ComboBox.MaxDropDownItems = value; } }
        public ComboBoxStyle DropDownStyle { get { return ComboBox.DropDownStyle; } set { ComboBox.DropDownStyle = value; } }
        public IconComboItem CurrentItem { get { return ComboBox.CurrentItem; } set { ComboBox.CurrentItem = value; } }
        public void BeginUpdate () { ComboBox.BeginUpdate (); }
        public void EndUpdate () { ComboBox.EndUpdate (); }
        }
    }
