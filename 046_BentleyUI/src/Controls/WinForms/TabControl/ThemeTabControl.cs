/*
 * A tab control that, when the dark theme is on at construction, takes over painting and draws
 * each tab header itself as a filled, white-outlined box with the page's text. The constructor
 * reads ThemeManager.Instance.IsDarkThemeEnabled once to turn on user painting. OnPaint then loops
 * over the tabs, building each outline with GetPath and drawing the label with PaintTabText, using
 * the colour fields. BackColor instead checks the theme flag on every get and set.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Bentley.UI.Controls.WinForms.TabControl
{
    public class ThemeTabControl : System.Windows.Forms.TabControl
    {
        private Color m_backColor;
        private Color m_tabBackColor;
        private Color m_tabSelectedBackColor;
        private Color m_tabForeColor;

        public ThemeTabControl()
        {
            m_backColor = Color.Transparent;
            m_tabBackColor = Color.Gray;
            m_tabSelectedBackColor = Color.DimGray;
            m_tabForeColor = Color.White;

            if (ThemeManager.Instance.IsDarkThemeEnabled)
            {
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

                // Sets each header's height to the font height plus two pixels, so a 13-pixel font
                // gives 15-pixel headers.
                this.ItemSize = new Size(0, this.Font.Height + 2);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Custom tabs are drawn whenever the control paints itself, as set at construction,
            // so switching the theme later does not leave the headers unpainted.
            if (this.GetStyle(ControlStyles.UserPaint))
            {
                for (int i = 0; i < this.TabCount; i++)
                {
                    SolidBrush backBrush;
                    // The selected tab gets its own fill colour, and GetPath also makes it taller.
                    if (this.SelectedIndex == i)
                    {
                        backBrush = new SolidBrush(m_tabSelectedBackColor);
                    }
                    else
                    {
                        backBrush = new SolidBrush(m_tabBackColor);
                    }
                    // Every tab gets a one-pixel white outline. The brush and pen are made and
                    // disposed on each pass of the loop.
                    Pen borderPen = new Pen(Color.White, 1);
                    GraphicsPath path = this.GetPath(i);
                    e.Graphics.FillPath(backBrush, path);
                    e.Graphics.DrawPath(borderPen, path);
                    backBrush.Dispose();
                    borderPen.Dispose();
                    this.PaintTabText(e.Graphics, i);
                }
            }
        }

        private GraphicsPath GetPath(int index)
        {
            GraphicsPath resultPath = new GraphicsPath();
            resultPath.Reset();
            Rectangle rect = this.GetTabRect(index);
            int left = index == 0 ? this.TabPages[0].Location.X : rect.Left; // Make the lines that are adjacent to content area not to get displayed border
            const int topBorderThickness = 1;
            // Pushes the bottom edge one pixel below the tab rectangle so the header reaches down
            // to the content area.
            int bottom = rect.Bottom + topBorderThickness; 
            const int topOfSelectedAreaMargin = 2; // Top of line should be below top of the border around content area
            // A selected tab is raised by two pixels, and then every tab is moved down by one.
            // With rect.Top of 2, a selected tab starts at 1 and an unselected tab at 3.
            int top = this.SelectedIndex == index ? rect.Top - topOfSelectedAreaMargin : rect.Top;
            top += topBorderThickness;
            Point bottomLeft = new Point(left, bottom);
            Point topLeft =   new Point(left, top);
            Point topRight =  new Point(rect.Right, top);
            Point bottomRigth = new Point(rect.Right, bottom);
            // The four segments run bottom-left, top-left, top-right, bottom-right and back to the
            // start, which closes the box for FillPath.
            resultPath.AddLine(bottomLeft, topLeft);
            resultPath.AddLine(topLeft, topRight);
            resultPath.AddLine(topRight, bottomRigth);
            resultPath.AddLine(bottomRigth, bottomLeft);
            return resultPath;
        }

        private void PaintTabText(Graphics graph, int index)
        {
            Rectangle tabTextRect = this.GetTabRect(index);
            // Insets the text two pixels on each side and one pixel from the top but keeps the
            // full height. A tab rect of (10, 2, 60, 18) becomes (12, 3, 56, 18).
            tabTextRect = new Rectangle(tabTextRect.Left + 2,
                                        tabTextRect.Top + 1,
                                        tabTextRect.Width - 4,
                                        tabTextRect.Height);
            string tabName = this.TabPages[index].Text;
            StringFormat tabStringFormat = new StringFormat();
            tabStringFormat.Alignment = StringAlignment.Near;
            tabStringFormat.LineAlignment = StringAlignment.Center;
            // Labels wider than the inset rectangle are cut off with an ellipsis, not wrapped.
            tabStringFormat.Trimming = StringTrimming.EllipsisCharacter;

            Brush brush = null;
            // Disabled pages are labelled in dark blue and ignore TabForeColor.
            if (!this.TabPages[index].Enabled)
            {
                brush = new SolidBrush(Color.DarkBlue);
            }
            else
            {
                brush = new SolidBrush(TabForeColor);
            }
            graph.DrawString(tabName, this.Font, brush, tabTextRect, tabStringFormat);
            brush.Dispose();
        }
        private const int WM_SETFONT = 0x30;
        private const int WM_FONTCHANGE = 0x1d;

        #region Override Properties
        /// <summary>
        /// The flag is read on each access. While the dark theme is on, values go to m_backColor
        /// and the base colour is left alone, so changing the theme changes which stored value is
        /// returned.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (ThemeManager.Instance.IsDarkThemeEnabled)
                {
                    return m_backColor;
                }
                else
                {
                    return base.BackColor;
                }
            }
            set
            {
                if (ThemeManager.Instance.IsDarkThemeEnabled)
                {
                    m_backColor = value;
                }
                else
                {
                    base.BackColor = value;
                }
            }
        }
        #endregion Override Properties

        /// <summary>
        /// Read on every paint. Setting it does not invalidate the control, so a new colour shows
        /// at the next repaint.
        /// </summary>
        public Color TabBackColor
        {
            get { return m_tabBackColor; }
            set { m_tabBackColor = value; }
        }

        public Color TabSelectedBackColor
        {
            get { return m_tabSelectedBackColor; }
            set { m_tabSelectedBackColor = value; }
        }
        public Color TabForeColor
        {
            get { return m_tabForeColor; }
            set { m_tabForeColor = value; }
        }
    }
}
