using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Xunit;

namespace Bentley.UI.Tests
{
    public class WinFormsControlsTests
    {
        [Fact]
        public void ButtonWithoutAnImageListCanBePainted()
        {
            // ButtonTree's own button is made this way: text and a drop-down arrow, no image list.
            using (var button = new ImageButton { Text = "Task", PaintDownArrow = true, Size = new Size(80, 24) })
            using (var bitmap = new Bitmap(80, 24))
            {
                button.DrawToBitmap(bitmap, new Rectangle(0, 0, 80, 24));
            }
        }

        [Fact]
        public void ItemWithAnEntityHasNoIndentAndKeepsItsText()
        {
            using (var list = new HtmlListBox())
            {
                list.Items.Add("Tom &amp; Jerry");
                list.Items.Add("2;<b>Bolts</b>");

                Assert.Equal(0, list.ItemIndent(0));
                Assert.Equal("Tom &amp; Jerry", list.ItemText(0));
                Assert.Equal(2, list.ItemIndent(1));
                Assert.Equal("<b>Bolts</b>", list.ItemText(1));
            }
        }

        [Fact]
        public void RemovingANamedImageShiftsTheLaterNames()
        {
            var images = new NamedImageList();
            images.AddNamedImage("folder", new Bitmap(16, 16));
            images.AddNamedImage("link", new Bitmap(16, 16));
            images.AddNamedImage(null, new Bitmap(16, 16));

            images.RemoveNamedImage("folder");

            Assert.Equal(-1, images.GetNamedImage("folder"));
            Assert.Equal(0, images.GetNamedImage("link"));
            Assert.Equal(2, images.AddNamedImage(null, new Bitmap(16, 16)));
            Assert.Equal(3, images.ImageList.Images.Count);
        }

        [Fact]
        public void DropDownPinnedToTheScreenEdgesKeepsItsSize()
        {
            // The owner's window hangs over the screen's left edge, then over its top edge.
            foreach (Point formLocation in new[] { new Point(-300, 100), new Point(100, -300) })
            {
                using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = formLocation, Size = new Size(400, 200) })
                {
                    var popup = new IconPopup(new Size(16, 16)) { Location = new Point(10, 10) };
                    form.Controls.Add(popup);
                    form.Show();
                    using (var dropDown = new IconPopup.DropDownFormBase(popup) { ClientSize = new Size(150, 120) })
                    {
                        Rectangle workingArea = Screen.FromControl(popup).WorkingArea;
                        Assert.Equal(new Size(150, 120), dropDown.ClientSize);
                        Assert.True(workingArea.Contains(dropDown.DesktopLocation));
                    }
                }
            }
        }

        class Grid : BDataGrid
        {
            public void Click(Point point)
            {
                var args = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
                OnMouseDown(args);
                OnMouseUp(args);
            }
        }

        [Fact]
        public void ClickingTheFirstRowSelectsIt()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("Bolt");
            table.Rows.Add("Nut");
            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                var grid = new Grid { Dock = DockStyle.Fill, DataSource = table };
                form.Controls.Add(grid);
                form.Show();
                SelectedRowCollection added = null;
                grid.RowSelectAdd += (sender, args) => added = args.Rows;

                Rectangle cell = grid.GetCellBounds(0, 0);
                grid.Click(new Point(cell.X + 2, cell.Y + 2));

                Assert.NotNull(added);
                Assert.Equal(1, added.Count);
                Assert.True(added.Contains(0));
            }
        }

        class Tree : MultiSelectTreeView
        {
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        [Fact]
        public void AKeyPressedWithNoNodeSelectedReachesKeyDownOnce()
        {
            using (var tree = new Tree())
            {
                tree.Nodes.Add("Bolt");
                int keyDowns = 0;
                tree.KeyDown += (sender, args) => keyDowns++;

                tree.Press(Keys.Down);

                Assert.Equal(1, keyDowns);
            }
        }
    }
}
