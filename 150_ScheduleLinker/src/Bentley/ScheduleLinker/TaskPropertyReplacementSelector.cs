/*
 * A fixed-size dialog that lets the rule editor choose a task property as the replacement value
 * for a rule parameter. The constructor builds a drop-down filled from TaskPropertyEnumerator,
 * plus OK and Cancel buttons. On OK, the selected item's code snippet and name are stored into
 * m_replacement through ParameterSelectorHelper, and the rule framework reads them back through
 * ParameterInstance. The IRuleParameterValueSelector members state that this selector handles only
 * the "TaskInfoType" context and uint parameters.
 */
using System;
using System.Runtime.InteropServices;

using System.Collections.Generic;
using System.Collections;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using Bentley.Interop.MicroStationDGN;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.Rules;
using Bentley.Rules.UI;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// A combo box capabile of displaying Replacement Values within a Rule Item
    /// </summary>
    public class TaskPropertyReplacementSelector : Form, IRuleParameterValueSelector
    {
        /// <summary>
        /// This container is filled by ParameterSelectorHelper.TrySetParameterValue when OK
        /// succeeds.
        /// </summary>
        IECNamedValueContainer m_replacement;
        ComboBox m_list;
        const string CONTEXT_TYPE = "TaskInfoType";

        void CancelButtonClick(object sender, EventArgs eventArgs)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// With nothing selected the handler leaves DialogResult unchanged, so the dialog stays
        /// open. If storing the value fails, the dialog closes as Cancel.
        /// </summary>
        void OkButtonClick(object sender, EventArgs eventArgs)
        {
            if (null != m_list.SelectedItem)
            {
                TaskPropertyReplacement replacement = (TaskPropertyReplacement)m_list.SelectedItem;

                if (ParameterSelectorHelper.TrySetParameterValue(ref m_replacement, replacement.CodeSnippet, replacement.Name))
                {
                    DialogResult = DialogResult.OK;
                    return;
                }

                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// If any step throws, succeeded stays false and the finally block disposes the partly
        /// built form before the exception propagates.
        /// </summary>
        public TaskPropertyReplacementSelector()
        {
            bool succeeded = false;
            try
            {
                Size buttonSize = Localization.GetSize("ReplacementSelector_Buttons_Size");
                Button cancelButton = new Button();
                cancelButton.SuspendLayout();
                cancelButton.Text = Localization.GetString("Button_Cancel");
                cancelButton.Size = buttonSize;
                cancelButton.Click += CancelButtonClick;
                cancelButton.ResumeLayout();

                Button okButton = new Button();
                okButton.SuspendLayout();
                okButton.Text = Localization.GetString("Button_Ok");
                okButton.Click += OkButtonClick;
                okButton.Size = buttonSize;
                okButton.ResumeLayout();

                FlowLayoutPanel flowLayout = new FlowLayoutPanel();
                flowLayout.SuspendLayout();
                flowLayout.Padding = new Padding(0, 8, 0, 0);
                // With right-to-left flow, Cancel is added first and sits at the far right, with
                // OK to its left.
                flowLayout.FlowDirection = FlowDirection.RightToLeft;
                flowLayout.Dock = DockStyle.Bottom;
                flowLayout.AutoSize = true;
                flowLayout.WrapContents = false;
                flowLayout.Controls.Add(cancelButton);
                flowLayout.Controls.Add(okButton);
                flowLayout.ResumeLayout();

                m_list = new ComboBox();
                m_list.SuspendLayout();
                m_list.AutoSize = true;
                // DropDownList allows picking only listed task properties; the user cannot type
                // free text.
                m_list.DropDownStyle = ComboBoxStyle.DropDownList;
                m_list.DisplayMember = "Name";
                m_list.ValueMember = "IntValue";
                m_list.Dock = DockStyle.Top;

                // Items are loaded while the combo box layout is suspended, so it is laid out
                // once.
                LoadTaskProperties();

                m_list.ResumeLayout();

                SuspendLayout();
                Text = Localization.GetString("Title_TaskPropertyReplacementSelector");
                Controls.Add(m_list);
                Controls.Add(flowLayout);
                Size clientSize = Localization.GetSize("TaskPropertyReplacementSelector_Size");
                ClientSize = clientSize;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                DockPadding.All = 8;
                ResumeLayout();
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Items appear in the order the enumerator yields them, and the using block disposes the
        /// enumerator.
        /// </summary>
        void LoadTaskProperties()
        {
            using (TaskPropertyEnumerator taskPropertiesEnumerator = new TaskPropertyEnumerator())
            {
                while (taskPropertiesEnumerator.MoveNext())
                {
                    TaskPropertyReplacement taskProperty = taskPropertiesEnumerator.Current;
                    m_list.Items.Add(taskProperty);
                }
            }
        }

        /// <summary>
        /// Selects the first item whose EnumValue equals propValue. If no item matches, the current
        /// selection stays as it is. The enumerator is disposed by hand, as foreach would do.
        /// </summary>
        void SetListValue(TaskInfoType propValue)
        {
            IEnumerator listEnum = m_list.Items.GetEnumerator();
            try
            {
                while (listEnum.MoveNext())
                {
                    TaskPropertyReplacement taskProp = (TaskPropertyReplacement)listEnum.Current;
                    if (taskProp.EnumValue == propValue)
                    {
                        m_list.SelectedItem = taskProp;
                        break;
                    }
                }
            }
            finally
            {
                IDisposable disposeEnum = listEnum as IDisposable;
                if (disposeEnum != null)
                    disposeEnum.Dispose();
            }
        }

        #region IRuleParameterValueSelector Members

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SupportsContextType(string replacementContextType)
        {
            // The comparison is ordinal and case-sensitive.
            return string.Equals(replacementContextType, CONTEXT_TYPE);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SupportsType(string parameterType)
        {
            // Only parameters whose type name matches uint are accepted.
            return RuleEditorHelper.TypeNameMatchesSupportedType(parameterType, new Type[] { typeof(uint) });
        }

        public virtual IECNamedValueContainer ParameterInstance
        {
            get { return m_replacement; }
        }

        public virtual bool RequiresConnection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// The getter always returns false and the setter discards its value.
        /// </summary>
        public virtual bool ShowAdvancedConfigurationOptions
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { }
        }

        #endregion
    }
}
