using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Server;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.UI.Tests
{
    /// <summary>
    /// The catalogue server (028's SCService, started as the service control manager starts it), a client
    /// joined through SpcConnection and the section picker over it, in an application domain whose
    /// configuration is this assembly's App.config.
    /// </summary>
    public class PickerSession : MarshalByRefObject
    {
        private ServiceBase _service;
        private SpcCatalogManager _manager;

        public void StartServer()
        {
            // The client's assembly resolver wants an SPC server installation folder.
            string serverDir = Path.Combine(Path.GetTempPath(), "spc-ui-tests");
            Directory.CreateDirectory(Path.Combine(serverDir, "Implementation\\5.0\\Winx64\\"));
            Environment.SetEnvironmentVariable("SPC_SERVER_DIR", serverDir);

            _service = new SCService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_service, new object[] { new string[0] });
            _manager = SpcConnection.Connect(SpcConnection.RegisterClient("PickerTests", "en-US"), "1.0");
        }

        public void Stop()
        {
            if (_manager != null)
                _manager.Dispose();
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_service, null);
        }

        /// <summary>
        /// Fills the picker from the catalogue, presses Search for the first profile type, then selects
        /// the second row and presses Add Profile. Gives the profile type, the listed designations and
        /// the designations of the sections the picker handed on.
        /// </summary>
        public string[][] SearchAndAdd()
        {
            SpcSectionAndMaterialPicker picker = new SpcSectionAndMaterialPicker();
            List<SpcSection> added = new List<SpcSection>();
            picker.SectionsSelected += (sender, sections) => added.AddRange(sections);
            picker.SetDbManager(_manager);

            Control section = picker.SectionPicker;
            ((Button)section.Controls.Find("SearchButton", true)[0]).PerformClick();
            DataGridView rows = (DataGridView)section.Controls.Find("profileGrid", true)[0].Controls[0];
            string[] listed = ((DataTable)rows.DataSource).Rows.Cast<DataRow>().Select(r => (string)r["Designation"]).ToArray();

            rows.ClearSelection();
            rows.Rows[1].Selected = true;
            ((Button)section.Controls.Find("addProfileButton", true)[0]).PerformClick();

            return new[]
            {
                new[] { section.Controls.Find("profile_comboBoxEditSectionType", true)[0].Text },
                listed,
                added.Select(s => s.Name).ToArray(),
            };
        }

        /// <summary>
        /// Presses Search for the first profile type; gives the grid's column headers, then each row's cells as
        /// shown.
        /// </summary>
        public string[][] SearchGrid()
        {
            SpcSectionAndMaterialPicker picker = new SpcSectionAndMaterialPicker();
            picker.SetDbManager(_manager);
            Control section = picker.SectionPicker;
            ((Button)section.Controls.Find("SearchButton", true)[0]).PerformClick();
            DataGridView rows = (DataGridView)section.Controls.Find("profileGrid", true)[0].Controls[0];
            return new[] { rows.Columns.Cast<DataGridViewColumn>().Select(c => System.Text.RegularExpressions.Regex.Replace(c.HeaderText, @"\s+", " ").Trim()).ToArray() }
                .Concat(rows.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray())).ToArray();
        }

        /// <summary>
        /// Adds user-defined sections UD1, UD2, UD3 of shape I, lists them in the picker's user-defined mode, sorts
        /// the list by designation, descending, and adds the top row. Gives the listed designations in order, then
        /// the designations handed on.
        /// </summary>
        public string[][] PickSortedUserDefinedSection()
        {
            SpcShape shape = _manager.Shapes["I"];
            SpcSectionTemplate template = _manager.SectionTemplates[shape.DefaultTemplateID];
            foreach (string name in new[] { "UD1", "UD2", "UD3" })
            {
                SpcSection section = Client.Sections.SpcParametricSection.CreateParametricSection(_manager, name, template);
                section.StartInput();
                section["d"].DNativeData = 12.2;
                section["bf"].DNativeData = 6.49;
                section["tf"].DNativeData = 0.38;
                section["tw"].DNativeData = 0.23;
                section["Designation"].SNativeData = name;
                section.EndInput();
                shape.AddNewPrismaticSection(shape.ID, section);
            }

            SpcSectionAndMaterialPicker picker = new SpcSectionAndMaterialPicker();
            List<SpcSection> added = new List<SpcSection>();
            picker.SectionsSelected += (sender, sections) => added.AddRange(sections);
            picker.SetDbManager(_manager);
            Control sectionPicker = picker.SectionPicker;
            ((DevExpress.XtraEditors.ComboBoxEdit)sectionPicker.Controls.Find("comboBoxEditShapeType", true)[0]).SelectedIndex = 1;
            DevExpress.XtraEditors.ImageComboBoxEdit shapes = (DevExpress.XtraEditors.ImageComboBoxEdit)sectionPicker.Controls.Find("profile_comboBoxEditSectionType", true)[0];
            shapes.SelectedIndex = shapes.Properties.Items.IndexOfValue(shape);
            ((Button)sectionPicker.Controls.Find("SearchButton", true)[0]).PerformClick();
            DataGridView rows = (DataGridView)sectionPicker.Controls.Find("profileGrid", true)[0].Controls[0];
            rows.Sort(rows.Columns["Designation"], System.ComponentModel.ListSortDirection.Descending);
            rows.ClearSelection();
            rows.Rows[0].Selected = true;
            ((Button)sectionPicker.Controls.Find("addProfileButton", true)[0]).PerformClick();

            return new[]
            {
                rows.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells["Designation"].Value).ToArray(),
                added.Select(s => s.Name).ToArray(),
            };
        }

        /// <summary>
        /// Shows the catalogue's material in the given property panel; gives the values of its Name and Fy rows.
        /// </summary>
        public string[] ShowMaterial(string panel, string type, string name)
        {
            SpcMaterial material = _manager.GetMaterials(type, "RTRIM(Name) = '" + name + "'", "").First();
            Control control;
            switch (panel)
            {
                case "Material": { var c = new Controls.CMSMaterialPropertyControl(); c.InitProperty(material); control = c; break; }
                case "Section": { var c = new Controls.SpcSectionPropertyControl(); c.InitProperty(material); control = c; break; }
                case "Deck": { var c = new Controls.CMSDeckPropertyControl(); c.InitProperty(material); control = c; break; }
                default: { var c = new Controls.CMSPipeSupportPropertyControl(); c.InitProperty(material); control = c; break; }
            }
            PropertyList list = (PropertyList)control.Controls.Find("propertyList1", true)[0];
            return new[] { "Name", "Fy" }.Select(id => Convert.ToString(list.GetValueFromCtrl(id)).Trim()).ToArray();
        }

        private class BareJoist : CMSJoist
        {
            public BareJoist(SpcCatalogManager manager, string name, string span) : base(manager, name)
            {
                _modelProfile = new CMSJoistModel("in", this);
                _properties.Add("Span", new SpcProperty(null, "Span", SpcPropertyType.SCString, "", "NoUnit") { Category = SpcPropertyCategory.Common, SNativeData = span });
            }
        }

        /// <summary>
        /// Shows an unnamed joist, a joist, a material and a joist in turn in the joist panel; gives the Span row's
        /// value after each joist and the Name row's value after the material.
        /// </summary>
        public string[] ShowJoistsAndMaterial()
        {
            var c = new Controls.CMSJoistPropertyControl();
            PropertyList list = (PropertyList)c.Controls.Find("propertyList1", true)[0];
            c.InitProperty(new BareJoist(_manager, "", "0"));
            c.InitProperty(new BareJoist(_manager, "J1", "10"));
            string first = Convert.ToString(list.GetValueFromCtrl("Span"));
            c.InitProperty(_manager.GetMaterials("ASTM", "RTRIM(Name) = 'A992'", "").First());
            string material = Convert.ToString(list.GetValueFromCtrl("Name")).Trim();
            c.InitProperty(new BareJoist(_manager, "J2", "20"));
            return new[] { first, material, Convert.ToString(list.GetValueFromCtrl("Span")) };
        }
    }

    public sealed class PickerServerFixture : IDisposable
    {
        private AppDomain _domain;
        public PickerSession Session { get; private set; }

        public PickerServerFixture()
        {
            Assembly tests = typeof(PickerSession).Assembly;
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(tests.Location);
            setup.ConfigurationFile = tests.Location + ".config";
            _domain = AppDomain.CreateDomain("picker", null, setup);
            Session = (PickerSession)_domain.CreateInstanceAndUnwrap(tests.FullName, typeof(PickerSession).FullName);
            Session.StartServer();
        }

        public void Dispose()
        {
            // The domain is left to the process's end: unloading it under Mono while WCF threads wind down can abort.
            Session.Stop();
        }
    }

    public class SectionPickerTests : IClassFixture<PickerServerFixture>
    {
        private readonly PickerSession _session;

        public SectionPickerTests(PickerServerFixture fixture)
        {
            _session = fixture.Session;
        }

        [Fact]
        public void Search_ListsTheSectionsOfTheProfileType_AndAddHandsOnTheSelectedOne()
        {
            string[][] result = _session.SearchAndAdd();

            Assert.Equal(new[] { "W shapes" }, result[0]);
            Assert.Equal(new[] { "W10X49", "W12X26", "W14X22" }, result[1]);
            Assert.Equal(new[] { "W12X26" }, result[2]);
        }

        [Fact]
        public void Search_ShowsEachSectionsAreaAndWeight()
        {
            string[][] grid = _session.SearchGrid();

            Assert.Equal(new[] { "Designation", "A (in2)", "W (lbf/ft)" }, grid[0]);
            Assert.Equal(4, grid.Length);
            Assert.Equal(14.21, double.Parse(grid[1][1], System.Globalization.CultureInfo.InvariantCulture), 2);
            Assert.All(grid.Skip(1), row => Assert.True(double.Parse(row[2], System.Globalization.CultureInfo.InvariantCulture) > 0));
        }

        [Fact]
        public void UserDefinedSections_AddHandsOnTheSelectedRow_WhenTheListIsSorted()
        {
            string[][] result = _session.PickSortedUserDefinedSection();

            Assert.Equal(new[] { "UD3", "UD2", "UD1" }, result[0]);
            Assert.Equal(new[] { "UD3" }, result[1]);
        }

        [Fact]
        public void JoistPanel_ShowsEachJoistAndMaterialInTurn()
        {
            Assert.Equal(new[] { "10", "A992", "20" }, _session.ShowJoistsAndMaterial());
        }

        [Theory]
        [InlineData("Material")]
        [InlineData("Section")]
        [InlineData("Deck")]
        [InlineData("PipeSupport")]
        public void PropertyPanel_ShowsAMaterialsGradeAndStrength(string panel)
        {
            string[] values = _session.ShowMaterial(panel, "ASTM", "A992");

            Assert.Equal(new[] { "A992", 50.0.ToString("F5") + " ksi" }, values);
        }
    }
}
