using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms.TabbedToolBox;
using Xunit;

namespace Bentley.UI.Tests
{
    public class ToolBoxTests
    {
        [Fact]
        public void ToolAddedToAnOpenTabIsShown()
        {
            using (var form = new Form { ClientSize = new Size(200, 300) })
            {
                var tab = new ToolBoxTab("Draw", ViewMode.List, 16) { Dock = DockStyle.Top };
                form.Controls.Add(tab);
                form.Show();
                tab.IsSelected = true;

                Control tool = tab[tab.AddItem("Line", ViewMode.List, 16)];
                Assert.True(tool.Visible);
            }
        }

        [Fact]
        public void BilevelItemTooNarrowForOneIconKeepsOneRow()
        {
            using (var form = new Form { ClientSize = new Size(200, 300) })
            {
                var item = new ToolBoxItemBase("Shapes", ViewMode.BilevelIcons, 24) { Width = 40 };
                item.PopulatingChildren += (sender, children) =>
                {
                    children.Add(new ToolBoxItemBase("Circle", ViewMode.Icons, 24));
                    children.Add(new ToolBoxItemBase("Square", ViewMode.Icons, 24));
                };
                form.Controls.Add(item);
                form.Show();

                Assert.Equal(30, item.PreferredHeight);
            }
        }
    }
}
