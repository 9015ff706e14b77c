using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.UI.Controls;
using DevExpress.XtraEditors;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.UI.Tests
{
    public class PropertyControlTests
    {
        private static SpcProperty Text(string id, string unit, string value)
        {
            SpcProperty p = new SpcProperty(null, id, SpcPropertyType.SCString, "", unit) { Category = SpcPropertyCategory.Other };
            p.SNativeData = value;
            return p;
        }

        private static PropertyList ListOf(Control control)
        {
            return (PropertyList)control.Controls.Find("propertyList1", true)[0];
        }

        [Fact]
        public void AntennaPanel_ShowsALaterAntenna_AfterOneWithNoType()
        {
            AntennaPropertyControl control = new AntennaPropertyControl();
            foreach (string type in new[] { "", "T1" })
            {
                CMSAntenna antenna = new CMSAntenna(null, "A" + type) { AntennaTypeID = type };
                antenna.Properties.Add("Height", Text("Height", "NoUnit", "12" + type));
                control.InitProperty(antenna);
            }

            Assert.Equal("12T1", ListOf(control).GetValueFromCtrl("Height"));
        }

        [Fact]
        public void JoistPanel_ShowsAMaterialsTextPropertyThatHasAUnit()
        {
            SpcMaterial material = new SpcMaterial(null);
            material.Properties.Add("Grade", Text("Grade", "ksi", "A992"));
            CMSJoistPropertyControl control = new CMSJoistPropertyControl();
            control.InitProperty(material);

            Assert.Equal("A992", ListOf(control).GetValueFromCtrl("Grade"));
        }

        [Fact]
        public void CoordinateCell_KeepsTheEditedPoint_WhenFocusLeaves()
        {
            SXRepositoryItemTextEditCoord item = new SXRepositoryItemTextEditCoord(null);
            item.SetCoordDetails(4, 1, 2, 3, 2);
            using (Form form = new Form())
            {
                BaseEdit cell = item.CreateEditor();
                TextBox other = new TextBox { Top = 40 };
                form.Controls.Add(cell);
                form.Controls.Add(other);
                form.Show();
                cell.Focus();
                cell.Text = "5,6,7";
                other.Focus();

                Assert.True(other.Focused);
                Assert.Equal(new[] { 5.0, 6.0, 7.0 }, new[] { item.XCoord, item.YCoord, item.ZCoord });
            }
        }
    }
}
