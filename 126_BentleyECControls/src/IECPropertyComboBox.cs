using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Property;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{

    /// <summary>
    /// Represents an enhanced combo-box that uses image and text (stored as IECProperties) from an associated ECClass.
    /// </summary>  
    /// <example>
    /// Here is an example showing how to use a PropertyComboBox to display the IECProperties of an ECClass.
    /// <code>
    /// <literal>
    /// //Get the associated ECClass using the RuleSchema class
    /// RuleSchema schema = new RuleSchema(connection);
    /// IECClass ecClass = schema.GetClass("PersonClass");
    /// 
    /// //Create the instance   
    /// IECPropertyComboBox propertyComboBox1 = new IECPropertyComboBox();
    /// 
    /// //Assign the class to the combobox
    /// ecClass.AssignToControl(propertyComboBox1, connection);
    /// </literal>
    /// </code>
    /// </example>
    public class IECPropertyComboBox : ImageComboBox
    {

        private System.ComponentModel.IContainer components;

        private bool m_showLabel = true;

        /// <summary>
        /// Creates a new IECPropertyComboBox
        /// </summary>
        public IECPropertyComboBox()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets/Sets whether to show the display labels.  By default, all items will display the ECProperty's display label.  If false, all items will display the ECProperty's name. 
        /// </summary>
        public bool ShowDisplayLabel
        {
            get
            {
                return m_showLabel;
            }

            set
            {
                m_showLabel = value;
                // The flag is pushed to every existing item so a change applies at once; items
                // added later take this value when they are created.
                foreach (PropertyItem item in Items)
                    item.ShowDisplayLabel = value;
                // Item text is computed in ToString at draw time, so a repaint is needed for the
                // new label mode to show.
                Invalidate();
            }
        }

        /// <summary>
        /// The selected IECProperty
        /// </summary>
        public IECProperty SelectedProperty
        {
            get
            {
                PropertyItem item = SelectedItem as PropertyItem;
                return item == null ? null : item.Property;
            }
            set
            {
                foreach (PropertyItem item in Items)
                {
                    // Matching is by reference, not by name; a property equal in name but a
                    // different instance selects nothing, and an unmatched value leaves the
                    // current selection unchanged.
                    if (item != null && item.Property == value)
                    {
                        SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the IECProperties that are populated to this ComboBox.  Note: You can also assign the ECClass by calling the ECClass.AssignToControl(IECPropertyComboBox) method or through the RuleSchema.AttachToControl method.
        /// </summary>
        [
          DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
          Browsable(false),
        ]
        public IList<IECProperty> Properties
        {
            get
            {
                // A fresh list is built on each get, so adding to or removing from the returned
                // list does not change the combo box.
                List<IECProperty> properties = new List<IECProperty>();
                foreach (PropertyItem item in Items)
                {
                    if (item != null && item.Property != null)
                        properties.Add(item.Property);
                }
                return properties;

            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // BeginUpdate/EndUpdate keep the control from redrawing once per added item while
                // the list is rebuilt.
                BeginUpdate();
                Items.Clear();
                // A null entry in the list would throw in AddPropertyToComboBox when its Name is
                // read.
                foreach (IECProperty property in value)
                {
                    AddPropertyToComboBox(property);
                }
                EndUpdate();
            }
        }

        /// <summary>
        /// Finds and select the IECProperty with the specified name (property accessor).
        /// </summary>
        /// <param name="propertyNameAccessor">Name to specified property to select.</param>
        public void Select(string propertyNameAccessor)
        {
            foreach (PropertyItem item in Items)
            {
                // Comparison is by Name, not display label, and is case-sensitive; with duplicate
                // names the first item in list order wins.
                if (item.Property != null && item.Property.Name == propertyNameAccessor)
                {
                    SelectedProperty = item.Property;
                    return;
                }
            }
        }


        private void AddPropertyToComboBox(IECProperty property)
        {
            // Every existing item is assumed to be a PropertyItem; any other item type would make
            // pr null and throw here.
            for (int i = 0; i < Items.Count; i++)
            {
                PropertyItem pr = Items[i] as PropertyItem;
                // On a name clash both the existing item and the new one get a type suffix, e.g.
                // two "Length" properties become "Length (double)" and "Length (string)".
                if (pr.Property != null && pr.Property.Name == property.Name)
                {
                    // A third item with the same name suffixes the first match again, so its text
                    // becomes e.g. "Length (double) (double)".
                    GetUniquePropertyName(ref pr);
                    PropertyItem item = new PropertyItem(property);
                    item.ShowDisplayLabel = m_showLabel;
                    GetUniquePropertyName(ref item);
                    Items.Add(item);
                    return;
                }
            }

            Items.Add(new PropertyItem(property) { ShowDisplayLabel = m_showLabel });
        }

        private void GetUniquePropertyName(ref PropertyItem item)
        {
            // ToString returns Text once it is set, so calling this on an item already renamed
            // appends a second suffix.
            string name = item.ToString();

            if (item.Property != null)
            {
                name += " (";
                name += item.Property.Type.Name;
                name += ")";

                // Setting Text fixes the label, so later ShowDisplayLabel changes no longer affect
                // this item.
                item.Text = name;
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Represents the list items of an IECPropertyComboBox.  Simply inherits from ImageListBoxItem.
    /// </summary>
    public class PropertyItem : ImageListBoxItem
    {
        private bool m_showLabel = true;
        /// <summary>
        /// Creates a new PropertyItem
        /// </summary>
        public PropertyItem(string label)
            : base(label)
        {
            Indent = false;
        }

        /// <summary>
        /// Creates a new PropertyItem 
        /// </summary>
        public PropertyItem(IECProperty property)
            : this(property, -1)
        {
        }

        /// <summary>
        /// Creates a new PropertyItem 
        /// </summary>
        public PropertyItem(IECProperty property, int imageIndex)
        {
            Tag = property;
            Indent = false;
            ImageIndex = imageIndex;
        }

        /// <summary>
        /// Gets/Sets whether to show the display labels.  By default, all items will display the ECProperty's display label.  If false, all items will display the ECProperty's name. 
        /// </summary>
        public bool ShowDisplayLabel
        {
            get
            {
                return m_showLabel;
            }

            set
            {
                m_showLabel = value;
            }
        }

        /// <summary>
        /// Returns the IECProperty that this item represents.
        /// </summary>
        public IECProperty Property
        {
            get
            {
                return Tag as IECProperty;
            }
        }

        /// <summary>
        /// Returns the item's display label
        /// </summary>
        public override string ToString()
        {
            string displayLabel = Text;

            // Text overrides the label; only when no text was set does the item fall back to
            // DisplayLabel or Name.
            if (displayLabel == null && Property != null)
                displayLabel = ShowDisplayLabel ? Property.DisplayLabel : Property.Name;

            return displayLabel;
        }
    }

}
