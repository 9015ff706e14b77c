using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Lets the user check the classes a query searches, from a list the caller fills with
    /// AddClass. OK is refused while no class is checked.
    /// </summary>
    public class SelectClassesForm : Form
        {
        private readonly Label m_description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 32 };
        private readonly CheckedListBox m_classes = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button m_ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button m_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        private class ClassEntry
            {
            public IECClass Class;
            public string Label;
            public override string ToString () { return Label; }
            }

        public SelectClassesForm (AUIQueryBuilder queryBuilder)
            {
            QueryBuilder = queryBuilder;
            Text = LocalizedStrings.QueryForm_Title;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(m_cancel);
            buttons.Controls.Add(m_ok);
            Controls.Add(m_classes);
            Controls.Add(m_description);
            Controls.Add(buttons);
            AcceptButton = m_ok;
            CancelButton = m_cancel;
            m_ok.Click += (s, e) => { if (m_classes.CheckedItems.Count == 0) DialogResult = DialogResult.None; };
            }

        /// <summary>The query builder the classes are chosen for.</summary>
        public AUIQueryBuilder QueryBuilder { get; private set; }

        /// <summary>Whether the query may go on without chosen properties (passed on with the classes).</summary>
        public bool AllowNoSelectedProperties { get; set; }

        /// <summary>The text shown above the list.</summary>
        public string Description
            {
            get { return m_description.Text; }
            set { m_description.Text = value; }
            }

        public void AddClass (IECClass ecClass, bool isChecked)
            {
            AddClass(ecClass, ecClass.DisplayLabel, isChecked);
            }

        public void AddClass (IECClass ecClass, string label, bool isChecked)
            {
            m_classes.Items.Add(new ClassEntry { Class = ecClass, Label = label }, isChecked);
            }

        /// <summary>The checked classes, in list order.</summary>
        public List<IECClass> CheckedClasses
            {
            get
                {
                List<IECClass> classes = new List<IECClass>();
                foreach (ClassEntry entry in m_classes.CheckedItems)
                    classes.Add(entry.Class);
                return classes;
                }
            }
        }
    }
