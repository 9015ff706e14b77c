/*
 * Shows IECProperty objects as PropertyItem entries and lets callers read or set them by property,
 * or select one by name. The Properties setter rebuilds the list through AddPropertyToComboBox,
 * which appends the property's type name to the display text when two names clash.
 * ShowDisplayLabel is stored here and copied onto every item; each item then shows its own Text if
 * set, or else the property's DisplayLabel or Name. Every item in the list is expected to be a
 * PropertyItem, since the loops cast each one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Control that lets you select <see cref="IECProperty"/>
    /// </summary>
    public class IECPropertyComboBox : ImageComboBox
    {
        private IContainer components;

        /// <summary>
        /// Default copied onto each item as it is added, and onto all existing items when
        /// ShowDisplayLabel changes.
        /// </summary>
        bool m_showLabel = true;

        /// <summary>
        /// Instantiates a new instance of <see cref="IECPropertyComboBox" />
        /// </summary>
        public IECPropertyComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets/sets whether to show the property's DisplayLabel or its name
        /// </summary>
        public bool ShowDisplayLabel
        {
            get { return m_showLabel; }
            set 
            {
                m_showLabel = value;
                foreach (PropertyItem item in this.Items)
                    item.ShowDisplayLabel = value; 
                // Invalidate makes the control repaint so the changed labels show.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets the selected <see cref="IECProperty" />
        /// </summary>
        public IECProperty SelectedProperty
        {
            get { return (this.SelectedItem as PropertyItem) == null ? null : (this.SelectedItem as PropertyItem).Property; }
            set
            {
                // The == on the interface type compares references, so only the same property
                // instance matches. Setting null selects the first item built from a bare label,
                // since its Property is null. With no match the selection is left unchanged.
                foreach (PropertyItem item in this.Items)
                    if (item != null && item.Property == value)
                    {
                        this.SelectedItem = item;
                        return;
                    }
            }
        }

        /// <summary>
        /// Gets/Sets the properties being displayed
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<IECProperty> Properties
        {
            get 
            {
                List<IECProperty> retValue = new List<IECProperty>();

                foreach (PropertyItem prop in this.Items)
                {
                    if (prop != null && prop.Property != null)
                        retValue.Add(prop.Property);
                }

                return retValue; 
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // BeginUpdate and EndUpdate stop the control from redrawing after each removal and
                // add.
                this.BeginUpdate();
                this.Items.Clear();
                foreach (IECProperty prop in value)
                {
                    AddPropertyToComboBox(prop);
                }
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Selects the given property in the combo-box
        /// </summary>
        /// <param name="propertyNameAccessor"></param>
        public void Select(String propertyNameAccessor)
        {
            // Names are compared exactly and case-sensitively, and the first match wins. The found
            // instance is passed to SelectedProperty, which scans the items again by reference.
            foreach (PropertyItem item in this.Items)
            {
                if (item.Property != null && item.Property.Name == propertyNameAccessor)
                {
                    this.SelectedProperty = item.Property;
                    break;
                }
            }
        }

        private void AddPropertyToComboBox(IECProperty property)
        {
            // Only the first item whose property has the same name gets renamed before the new
            // item is added.
            for (int i = 0; i < this.Items.Count; i++)
            {
                PropertyItem item1 = this.Items[i] as PropertyItem;
                if (item1.Property != null && item1.Property.Name == property.Name)
                {
                    GetUniquePropertyName(ref item1);

                    PropertyItem item2 = new PropertyItem(property);
                    // ShowDisplayLabel must be set before the rename, because the rename starts
                    // from ToString, which picks DisplayLabel or Name from this flag.
                    item2.ShowDisplayLabel = m_showLabel;
                    GetUniquePropertyName(ref item2);

                    this.Items.Add(item2);

                    return;
                }
            }
            // No name clash: the item is added with no suffix and its text follows
            // ShowDisplayLabel.
            this.Items.Add(new PropertyItem(property) { ShowDisplayLabel = m_showLabel });
        }
        
        private void GetUniquePropertyName(ref PropertyItem item)
        {
            // For a property named Width whose type is named double, the text becomes "Width
            // (double)". Once Text is set, it takes precedence, so later ShowDisplayLabel changes
            // no longer affect this item.
            string name = item.ToString();
            if (item.Property != null)
            {
                name += " (";
                name += item.Property.Type.Name;
                name += ")";
                item.Text = name;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }

    /// <summary>
    /// List item that keeps its IECProperty in Tag and builds its text and tooltip from it.
    /// </summary>
    public class PropertyItem : ImageListBoxItem, IToolTip
    {
        private bool m_showLabel = true;

        public PropertyItem(string label)
            : base(label)
        {
            this.Indent = false;
        }

        public PropertyItem(IECProperty property)
            : this (property, -1)
        {
        }

        /// <summary>
        /// Tag is assigned before SetToolTip because the tooltip reads Property back from Tag.
        /// </summary>
        public PropertyItem(IECProperty property, int imageIndex)
        {
            this.Tag = property;
            this.Indent = false;
            this.ImageIndex = imageIndex;
            SetToolTip(property);
        }

        public bool ShowDisplayLabel
        {
            get { return m_showLabel; }
            set { m_showLabel = value; }
        }

        public IECProperty Property
        {
            get { return this.Tag as IECProperty; }
        }

        public override string ToString()
        {
            return GetDisplayString();
        }

        /// <summary>
        /// Gets the display string to be put inside the combo box
        /// </summary>
        private string GetDisplayString()
        {
            // An explicit Text takes precedence; otherwise the label comes from the property,
            // chosen by ShowDisplayLabel.
            string s = this.Text;
            if (s == null && this.Property != null)
            {
                s = this.ShowDisplayLabel ? this.Property.DisplayLabel : this.Property.Name;
            }
            return s;
        }

        /// <summary>
        /// Sets the items's tool tip
        /// </summary>
        private void SetToolTip(IECProperty prop)
        {
            // With a property, the tooltip is the display string, a newline, then the schema's
            // DisplayLabel, a colon and the owning class's DisplayLabel. Without one it is only
            // the display string. The text is fixed here, when the item is built.
            this.ToolTip = Property != null ?
                string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}\n{1}: {2}", GetDisplayString(), prop.ClassDefinition.Schema.DisplayLabel, prop.ClassDefinition.DisplayLabel) :
                GetDisplayString();
        }

        #region IToolTip Members

        public string ToolTip { get; set; }

        #endregion
    }
}
