/*
 * Reads the markup templates in a design library file, sorts them by name ignoring case, and shows
 * them in a combo box or a menu drop-down. The helper gets the templates through MarkupAddin, and
 * its parameterless overload reads the file from the saved markup settings. The combo box selects
 * an entry by its text. It can also add a placeholder entry for a name that is not in the list,
 * keeping at most one such entry. The menu item makes one button per template and raises
 * TemplateSelected with the text of the clicked button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Markup;
using System.Windows.Forms;

namespace Bentley.MarkupManager
{
    class TemplateControlHelper
    {
        /// <summary>
        /// Null entries sort first and names compare ignoring case, so "alpha" sorts before "Beta".
        /// </summary>
        public static int CompareTemplateName(TemplateInfo a, TemplateInfo b)
        {
            if (a == null && b == null)
            { return 0; }
            if (a == null)
            { return -1; }
            if (b == null)
            { return 1; }
            return string.Compare(a.Name, b.Name, true);
        }

        public static IList<TemplateInfo> GetTemplates(string file)
        {
            var files = MarkupAddin.GetTemplatesInFile(file);
            // An empty list is returned instead of null, so callers such as the combo box can loop
            // over the result without a check.
            if (files == null || files.Count == 0)
            { return new List<TemplateInfo>(); }
            var sortedFiles = new List<TemplateInfo>();
            sortedFiles.AddRange(files);
            sortedFiles.Sort(CompareTemplateName);
            return sortedFiles;
        }

        public static IList<TemplateInfo> GetTemplates()
        {
            MarkupSettings m = new MarkupSettings(MarkupAddin.PersistentSettings);
            return GetTemplates(m.DgnLib);
        }

    }

    /// <summary>
    /// A combo box which holds the available markup templates, sorted by name.
    /// </summary>
    class TemplateComboBox: ComboBox
    {
        public TemplateComboBox()
        {
            Load();
        }

        public TemplateComboBox(string file)
        {
            Load(file);
        }

        /// <summary>
        /// Replaces all items. The placeholder entries added by SelectTemplate are cleared as well.
        /// </summary>
        public void Load(IList<TemplateInfo> templates)
        {
            // Pauses repainting until EndUpdate, so the control redraws once and not once per
            // added item.
            this.BeginUpdate();
            this.Items.Clear();

            foreach (var c in templates)
            {
                this.Items.Add(c);
            }

            this.EndUpdate();
        }

        public void Load()
        {
            this.Load(TemplateControlHelper.GetTemplates());
        }

        public void Load(string file)
        {
            this.Load(TemplateControlHelper.GetTemplates(file));
        }

        /// <summary>
        /// Stands in for a template name that is not in the loaded list. ToString returns that
        /// name, so the combo box shows it and can find it by text.
        /// </summary>
        class DeadTemplate
        {
            private string m_value;
            public DeadTemplate(string value)
            {
                m_value = value;
            }
            public override string  ToString()
            {
                return m_value;
            }
        }

        private bool SelectItem(string item)
        {
            // FindStringExact matches the whole item text ignoring case, and returns -1 when
            // nothing matches.
            int index = this.FindStringExact(item);
            if (index < 0) { return false; }
            this.SelectedIndex = index;
            return true;
        }

        public bool SelectTemplate(string template, bool addIfMissing)
        {
            if (string.IsNullOrEmpty(template)) { return false; }
            if (SelectItem(template)) 
            { return true; }
            if (!addIfMissing)
            { return false; }

            // Copies the items first, because removing from Items while looping over it directly
            // would throw.
            foreach (var obj in this.Items.Cast<object>().ToList())
            {
                if (obj is DeadTemplate)
                { this.Items.Remove(obj); }
            }

            var temp = new DeadTemplate(template);
            this.Items.Add(temp);
            return this.SelectItem(template);
        }
    }

    delegate void TemplateEventHandler(object sender, TemplateEventArgs e);

    class TemplateEventArgs: EventArgs
    {
        private string m_templateName;

        public TemplateEventArgs(string template)
        {
            this.m_templateName = template;
        }

        public string TemplateName
        {
            get { return m_templateName; }
        }
    }

    class TemplateMenuDropDown : ToolStripMenuItem
    {

        public void Load()
        {
            this.DropDownItems.Clear();
            ToolStripButton temp;
            foreach (var t in TemplateControlHelper.GetTemplates())
            {
                temp = new ToolStripButton();
                temp.Text = t.Name;
                temp.ToolTipText = t.Description;
                temp.Click += new EventHandler(TemplateClicked);
                this.DropDownItems.Add(temp);                
            }
        }

        private void TemplateClicked(object sender, System.EventArgs e)
        {
            if (!(sender is ToolStripButton))
            { return; }

            // The button text is the template name set in Load, so it is passed on as the selected
            // template.
            string template = ((ToolStripButton)sender).Text;

            OnTemplateSelected(new TemplateEventArgs(template));
        }

        protected void OnTemplateSelected(TemplateEventArgs e)
        { TemplateSelected(this, e); }

        public event TemplateEventHandler TemplateSelected;

    }
}
