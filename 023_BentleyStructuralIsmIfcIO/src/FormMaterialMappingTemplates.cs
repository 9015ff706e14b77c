#region Using declarations
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.SynchronizerSupport;
#endregion

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    ///     This class implements the dialog box for editing the material mapping templates.
    /// </summary>
    internal partial class FormMaterialMappingTemplates : Form
    {

        #region Constructors

        public FormMaterialMappingTemplates(ImportSession session, EventHandler applyButtonEventHandler = null)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the control and sets its Session to
            // null.
            m_materialMappingTemplatesCtrl.Session = session;

            // We have to make sure that the form will be closed when something changed in the form in order to guarantee 
            // that the DgnType conflicts will be resolved before the import process
            m_btnApply.Click += btnClose_Click;
            // Handlers run in the order they were added, so this handler sees the templates
            // already written to the session. A null handler adds nothing.
            m_btnApply.Click += applyButtonEventHandler;
            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.ImportIfcMaterialTemplForm);
        }

        #endregion // Constructors

        #region Event Handlers

        private void FormMaterialMappingTemplates_Load(object sender, EventArgs e)
        {
            m_materialMappingTemplatesCtrl.FillMappingTemplatesList();

            //Restore position from saved value
            Rectangle pos = Settings.Default.FormMaterialMappingTemplatesPosition;
            // A zero size means no position was saved yet; the column widths then also keep their
            // designer weights.
            if (pos.Width <= 0 || pos.Height <= 0)
                return;

            // The whole rectangle must fit on one screen. Otherwise only the size is restored and
            // Windows picks the position.
            if (Screen.AllScreens.Any(screen => screen.Bounds.Contains(pos)))
                DesktopBounds = pos;
            else
                Size = new Size(pos.Width, pos.Height);

            m_materialMappingTemplatesCtrl.SetColumnWidths(Settings.Default.TemplateListColumnWidthsOnForm);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            m_materialMappingTemplatesCtrl.UpdateMaterialMappingTemplates();
        }

        private void FormMaterialMappingTemplates_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on every close, whichever button closed the form.
            Settings.Default.FormMaterialMappingTemplatesPosition = DesktopBounds;
            Settings.Default.TemplateListColumnWidthsOnForm = m_materialMappingTemplatesCtrl.GetColumnWidths();
            Settings.Default.Save();
        }

        #endregion // Event Handlers
    }
}
