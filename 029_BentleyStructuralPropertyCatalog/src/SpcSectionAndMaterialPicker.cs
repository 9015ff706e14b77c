using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;
using DevExpress.XtraEditors;

namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Holds a section picker and a material picker side by side over one catalog. The pickers send
    /// their picks here, and the host hears them through SectionsSelected and MaterialsSelected.
    /// While "Link material to section" is checked, the section picker's filters drive the material
    /// picker and only the material picker adds.
    /// </summary>
    public class SpcSectionAndMaterialPicker : XtraUserControl
    {
        public delegate void OnLinkMaterialToSectionHandler(SpcTableProperty tabPropertyForMaterial, SpcTableProperty tabPropertyForCountry, SpcSectionType selectedSecType);
        public delegate void SectionsSelectedHandler(object sender, List<SpcSection> sections);
        public delegate void MaterialsSelectedHandler(object sender, List<SpcMaterial> materials);

        /// <summary>Raised with the section picker's material, country and section type while linked.</summary>
        public event OnLinkMaterialToSectionHandler OnLinkMaterialToSection;
        public event SectionsSelectedHandler SectionsSelected;
        public event MaterialsSelectedHandler MaterialsSelected;

        private readonly SpcSectionPicker _sectionPicker = new SpcSectionPicker();
        private readonly SpcMaterialPicker _materialPicker = new SpcMaterialPicker();
        private readonly CheckBox _linkCheck = new CheckBox();

        public SpcSectionAndMaterialPicker()
        {
            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            _sectionPicker.Dock = DockStyle.Fill;
            _materialPicker.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(_sectionPicker);
            split.Panel2.Controls.Add(_materialPicker);
            _linkCheck.Text = "Link material to section";
            _linkCheck.Dock = DockStyle.Top;
            _linkCheck.Enabled = false;
            _linkCheck.CheckedChanged += (s, e) => SetLinked(_linkCheck.Checked);
            Controls.Add(split);
            Controls.Add(_linkCheck);
            Size = new System.Drawing.Size(560, 420);
            split.SplitterDistance = 280;
        }

        public SpcSectionPicker SectionPicker { get { return _sectionPicker; } }
        public SpcMaterialPicker MaterialPicker { get { return _materialPicker; } }

        /// <summary>
        /// Fills both pickers from the catalog. Linking needs both filled, so it is offered only from
        /// here on.
        /// </summary>
        public void SetDbManager(SpcCatalogManager dbManager)
        {
            _sectionPicker.SetDbManager(dbManager, this);
            _materialPicker.SetDbManager(dbManager, this);
            _linkCheck.Enabled = true;
        }

        private void SetLinked(bool linked)
        {
            _sectionPicker.SetAddProfileButtonState(!linked);
            _materialPicker.SetStatePerSectionLink(!linked);
            _materialPicker.SetAddMaterialState(true);
        }

        internal void SendSectionDataToMaterial(SpcTableProperty tabPropertyForMaterial, SpcTableProperty tabPropertyForCountry, SpcSectionType selectedSecType)
        {
            if (OnLinkMaterialToSection != null)
            {
                OnLinkMaterialToSection(tabPropertyForMaterial, tabPropertyForCountry, selectedSecType);
            }
        }

        internal void SendSelectedSection(List<SpcSection> sections)
        {
            if (SectionsSelected != null)
            {
                SectionsSelected(this, sections);
            }
        }

        internal void SendSelectedMaterial(List<SpcMaterial> materials)
        {
            if (MaterialsSelected != null)
            {
                MaterialsSelected(this, materials);
            }
        }
    }
}
