using System;
using System.Drawing;
using System.Windows.Forms;
using AltaRel.DrawingControl2d;
using Xunit;

namespace AltaRel.DrawingControl2d.Tests
{
    /// <summary>
    /// A 200x200 control with one layer of two filled squares: "A" from (0,0) to (40,40) and "B" from
    /// (60,60) to (100,100). With the default 5% margin the drawing is fitted at 200/105 pixels a
    /// unit, world (50,50) at the screen centre.
    /// </summary>
    public class DrawingControl2dTests : IDisposable
    {
        /// <summary>Raises the control's own mouse and key handlers; a press takes the mouse capture as Windows does.</summary>
        class TestControl : DrawingControl2d
        {
            public void Click(int x, int y) { Drag(new Point(x, y), new Point(x, y)); }

            public void Drag(Point from, Point to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Capture = true;
                if (from != to)
                    OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            }

            public void Wheel(int delta, int x, int y) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta)); }

            public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        }

        class AddMode : AddItemMouseMode
        {
            public AddMode(AddItemFeedback feedback) : base(null, new AddItemModeData(1, 2)) { SetFeedback(feedback); }

            public void Redraw() { RedrawFeedback(); }
        }

        const int PenId = 1, BrushId = 1;
        readonly Form form = new Form { ClientSize = new Size(200, 200) };
        readonly TestControl control = new TestControl { Dock = DockStyle.Fill };
        MouseOnItemEventArgs clicked, boxed;

        public DrawingControl2dTests()
        {
            form.Controls.Add(control);
            Drawing drawing = control.Drawing;
            drawing.Pens.SetObject(PenId, new Pen(Color.Black, 0));
            drawing.Brushes.SetObject(BrushId, new SolidBrush(Color.Red));
            drawing.Background = Color.White;
            drawing.AllowedNavigation = NavigationFlags.AllowAll;
            drawing.Layers.AddLayer("shapes", layer =>
            {
                layer.AddPolygon("A", PenId, BrushId, Square(0, 40));
                layer.AddPolygon("B", PenId, BrushId, Square(60, 100));
            });
            var mode = new QueryItemMouseModeAllowBox(new[] { "shapes" }, MousePickFlags.LClick, null);
            mode.eventLClick += args => clicked = args;
            mode.eventPolyFind += args => boxed = args;
            drawing.MouseMode = mode;
            form.Show();
            control.DisplayDataChanges();
        }

        public void Dispose() { form.Dispose(); }

        static PointF[] Square(float min, float max)
        {
            return new[] { new PointF(min, min), new PointF(max, min), new PointF(max, max), new PointF(min, max) };
        }

        object ClickedId(int x, int y)
        {
            clicked = null;
            control.Click(x, y);
            Assert.NotNull(clicked);
            return clicked.Result == MouseItemResult.Single ? clicked.SingleItem.Item : null;
        }

        Color PixelAt(int x, int y)
        {
            using (var bitmap = new Bitmap(200, 200))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 200));
                return bitmap.GetPixel(x, y);
            }
        }

        [Fact]
        public void LayerBoundAndRendering_PlaceTheItemsOnScreen()
        {
            Assert.Equal(new RectangleF(0, 0, 100, 100), control.Drawing.Layers.Bound);
            // world (20,20) -> screen 100 - 30 * 200/105 = 42.9; world (50,50) -> the screen centre, in the gap.
            Assert.Equal(Color.Red.ToArgb(), PixelAt(43, 43).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelAt(100, 100).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), PixelAt(157, 157).ToArgb());
        }
        [Fact]
        public void Click_FindsTheItemUnderTheScreenPoint_AndAMissReportsNoItem()
        {
            Assert.Equal("A", ClickedId(43, 43));
            Assert.Equal("B", ClickedId(157, 157));
            Assert.Null(ClickedId(100, 100));
        }

        [Fact]
        public void WheelZoomAndArrowPan_ChangeWhatLiesUnderAScreenPoint()
        {
            // At home screen 130 is world 65.75, inside B.
            Assert.Equal("B", ClickedId(130, 130));
            // Four wheel steps at the centre double the scale about world (50,50): 130 -> 57.9, the gap.
            for (int i = 0; i < 4; i++)
                control.Wheel(120, 100, 100);
            Assert.Null(ClickedId(130, 130));
            Assert.Equal(Color.White.ToArgb(), PixelAt(130, 130).ToArgb());
            // Left and Up each pan a tenth of the window (5.25 units): 130 -> 63.1, inside B again.
            control.Key(Keys.Left);
            control.Key(Keys.Up);
            Assert.Equal("B", ClickedId(130, 130));
            // Home returns to the fitted view.
            control.Key(Keys.Home);
            Assert.Equal("A", ClickedId(43, 43));
        }

        [Fact]
        public void BoxDrag_FindsTheItemsInsideThePolygon()
        {
            // Screen (2,2)-(120,120) is world (-1.4,-1.4)-(60.5,60.5): all of A, only a corner of B.
            control.Drag(new Point(2, 2), new Point(120, 120));
            Assert.NotNull(boxed);
            Assert.Equal(new object[] { "A" }, boxed.GetLayerItems("shapes").Items.ToArray());
        }

        [Fact]
        public void ArcClick_HitsOnlyTheDrawnPartOfTheEllipse()
        {
            control.Drawing.Layers.AddLayer("arcs", layer => layer.AddArc("arc", PenId, new RectangleF(0, 0, 100, 100), 0, 270));
            control.DisplayDataChanges();
            var arcMode = new QueryItemMouseMode(new[] { "arcs" }, MousePickFlags.LClick, null);
            arcMode.eventLClick += args => clicked = args;
            control.Drawing.MouseMode = arcMode;
            // Screen (167,167) is world (85.2,85.2), on the arc at 45 degrees; (167,33) is at 315, on the undrawn quarter.
            Assert.Equal("arc", ClickedId(167, 167));
            Assert.Null(ClickedId(167, 33));
        }

        [Fact]
        public void AddItemFeedback_DrawsThroughItsOverride_AlsoAfterEndingAMouseAreaThatWasNeverStarted()
        {
            int draws = 0;
            var mode = new AddMode(new AddItemFeedback { DrawOverride = layer => draws++ });
            control.Drawing.MouseMode = mode;
            mode.Redraw();
            Assert.Equal(1, draws);
            mode.EndMouseArea(false, Keys.None);
            mode.Redraw();
            Assert.Equal(2, draws);
        }

        [Fact]
        public void DefaultStringFormat_StaysNearAligned_WhileTheRotatedFormatIsCentred()
        {
            Assert.Equal(StringAlignment.Near, control.Drawing.DefaultStringFormat.Alignment);
            Assert.Equal(StringAlignment.Center, control.Drawing.RotatedStringFormat.Alignment);
        }

        [Fact]
        public void FailingBuilder_KeepsItsEarlierItemsAndIsNotRetried_AndAddsOutsideABuildAreIgnored()
        {
            int builds = 0;
            Layer layer = control.Drawing.Layers.AddLayer("failing", l =>
            {
                builds++;
                l.AddPolygon("C", PenId, BrushId, Square(45, 55));
                throw new InvalidOperationException("builder failed");
            });
            control.DisplayDataChanges();
            control.DisplayDataChanges();
            Assert.Equal(1, builds);
            var failingMode = new QueryItemMouseMode(new[] { "failing" }, MousePickFlags.LClick, null);
            failingMode.eventLClick += args => clicked = args;
            control.Drawing.MouseMode = failingMode;
            Assert.Equal("C", ClickedId(100, 100));
            // Outside the builder the layer takes no new items.
            layer.AddPolygon("D", PenId, BrushId, Square(0, 40));
            control.DisplayDataChanges();
            Assert.Null(ClickedId(43, 43));
        }
    }
}
