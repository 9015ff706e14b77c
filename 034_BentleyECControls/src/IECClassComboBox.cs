using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Combobox that contains a list of <see cref="IECClass"/>s
    /// </summary>
    public class IECClassComboBox : IconComboBox
    {
        IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="IECClassComboBox"/> class.
        /// </summary>
        public IECClassComboBox()
        {
            InitializeComponent();
        }

        #region Public Members

        /// <summary>
        /// Gets or sets the classes contained in the control.
        /// </summary>
        /// <value>The classes contained in the control.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<IECClass> Classes
        {
            get
            {
                // Items that are not ClassItems, or that carry no class (label-only items), are
                // left out, so the count can be lower than Items.Count.
                List<IECClass> retValue = new List<IECClass>();

                // The foreach casts every item to ClassItem, so an item of another type in Items
                // throws InvalidCastException here.
                foreach (ClassItem classItem in this.Items)
                {
                    if (classItem != null && classItem.Class != null)
                        retValue.Add(classItem.Class);
                }

                return retValue;
            }

            set
            {
                if (value == null)
                    throw new NullReferenceException("Classes must be specified!");

                // Replaces the whole list; the previous selection and any images loaded on demand
                // for the old items are lost.
                this.Items.Clear();

                foreach (IECClass ecl in value)
                {
                    this.Items.Add(new ClassItem(ecl));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected class.
        /// </summary>
        public IECClass SelectedClass
        {
            get { return (this.SelectedItem as ClassItem) == null ? null : (this.SelectedItem as ClassItem).Class; }
            set
            {
                // Only the first matching item is selected. When nothing matches, SelectedIndex is
                // left unchanged rather than cleared.
                for (int index = 0; index < this.Items.Count; index++)
                {
                    ClassItem i = this.Items[index] as ClassItem;
                    // A null value matches only an item that is not a ClassItem. A ClassItem whose
                    // Class is null is compared through ECClassHelper.AreEqual instead.
                    if ((i == null && value == null) ||
                        (i != null && Bentley.ECObjects.Schema.ECClassHelper.AreEqual(i.Class, value))
                    )
                    {
                        // Loads the image before the selection changes, so the selected item is
                        // drawn with its icon at once.
                        if (i != null)
                            OnImageDisplaying(i);
                        this.SelectedIndex = index;
                        break;
                    }
                }
            }
        }
        #endregion

        #region Public Internal/Protected Members
        /// <summary>
        /// Raises the <see cref="DrawItem"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DrawItemEventArgs"/> that contains the event data.</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when the edit portion draws with no selection; an index past the end can
            // come from a draw that is still pending after Items shrank.
            if (e.Index == -1 || e.Index >= this.Items.Count)
                return;

            ClassItem item = this.Items[e.Index] as ClassItem;
            if (item == null)
                return;

            // Images are fetched lazily, only when an item is first drawn, so a long class list
            // does not load every icon up front.
            OnImageDisplaying(item);

            base.OnDrawItem(e);
        }

        /// <summary>
        /// Called when the image is being displayed.  If there is no image, this will fire the
        /// <see cref="ImageDisplaying"/> event to try to get an appropriate image.
        /// </summary>
        protected virtual void OnImageDisplaying(ClassItem item)
        {
            // Asks the handler at most once per item while it returns an image. If the handler
            // leaves Image null, it is asked again on the next draw.
            if (item.Class != null && item.Image == null && ImageDisplaying != null)
            {
                ImageDisplayingEventArgs e = new ImageDisplayingEventArgs(item.Class);
                ImageDisplaying(this, e);
                item.Image = e.Image;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can supply images; with no subscriber, items are
        /// drawn without icons.
        /// </summary>
        internal event ImageDisplayingEventArgsHandler ImageDisplaying;
        #endregion

        #region ImageDisplayingEventArgs
        internal class ImageDisplayingEventArgs : EventArgs
        {
            private IECClass m_class;
            private Image m_image;

            public ImageDisplayingEventArgs(IECClass ecClass)
            {
                m_class = ecClass;
            }
            public IECClass Class { get { return m_class; } }
            public Image Image { get { return m_image; } set { m_image = value; } }
        }
        internal delegate void ImageDisplayingEventArgsHandler(object sender, ImageDisplayingEventArgs e);
        #endregion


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
    /// Item in an <see cref="IECClassComboBox"/>
    /// </summary>
    public class ClassItem : IconComboItem
    {
        private IECClass m_ecClass;


        /// <summary>
        /// Initializes a new instance of the <see cref="ClassItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="indent">The indent.</param>
        /// <param name="image">The image.</param>
        /// <param name="ecClass">The EC class.</param>
        /// <param name="tag">The tag.</param>
        public ClassItem(string label, int indent, Image image, IECClass ecClass, object tag)
            : base(label, indent, image, tag)
        {
            m_ecClass = ecClass;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassItem"/> class.
        /// </summary>
        /// <param name="ecClass">The EC class.</param>
        /// <param name="image">The image.</param>
        /// <param name="tag">The tag.</param>
        public ClassItem(IECClass ecClass, Image image, object tag)
            : base(ecClass.DisplayLabel, 0, image, tag)
        {
            m_ecClass = ecClass;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassItem"/> class.
        /// </summary>
        /// <param name="ecClass">The EC class.</param>
        /// <param name="tag">The tag.</param>
        public ClassItem(IECClass ecClass, object tag)
            : this(ecClass, (Image)null, tag)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassItem"/> class.
        /// </summary>
        /// <param name="ecClass">The EC class.</param>
        public ClassItem(IECClass ecClass)
            : this(ecClass, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="tag">The tag.</param>
        public ClassItem(string label, object tag)
            : base(label, 0, null, tag)
        {
        }

        /// <summary>
        /// Gets the EC class.
        /// </summary>
        public IECClass Class { get { return m_ecClass; } }
    }

    /// <summary>
    /// Compares <see cref="ClassItem"/>s by their text.
    /// </summary>
    public class ItemComparer : System.Collections.Generic.IComparer<ClassItem>
    {
        #region IComparer<ClassItem> Members

        public int Compare(ClassItem item1, ClassItem item2)
        {
            int retValue = 0;

            // Ordinal comparison is not forced, so the order follows the current culture. A null
            // item throws.
            retValue = string.Compare(item1.ToString(), item2.ToString());
            if (retValue != 0)
                return retValue;
            
            return retValue;
        }

        #endregion
    }}
