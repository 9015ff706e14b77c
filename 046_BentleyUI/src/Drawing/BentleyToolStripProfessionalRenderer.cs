using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// An extended <see cref="ToolStripProfessionalRenderer"/> which supports the Bentley color tables that provides the color features implemented with owner drawing.
    /// </summary>
    public class BentleyToolStripProfessionalRenderer : ToolStripProfessionalRenderer
        {
        private static BentleyToolStripProfessionalRenderer s_sharedInstance;
        protected Padding m_dropDownMenuItemPaintPadding;

        /// <summary>
        /// Gets the shared instance of a <see cref="BentleyToolStripProfessionalRenderer"/> with a<see cref=" BentleyProfessionalColorTable"/> instance, <see cref="BentleyProfessionalColorTable.SharedInstance"/>.
        /// </summary>
        /// <value>
        /// The shared instance.
        /// </value>
        public static BentleyToolStripProfessionalRenderer SharedInstance
            {
            get
                {
                // The instance is created on first use and then reused by every caller, so every
                // tool strip given this instance shares one color table.
                if (s_sharedInstance == null)
                    {
                    s_sharedInstance = new BentleyToolStripProfessionalRenderer(BentleyProfessionalColorTable.SharedInstance);
                    }

                return s_sharedInstance;
                }
            }

        /// <summary>
        /// Gets the <see cref="ProfessionalColorTable"/> used by this renderer.
        /// </summary>
        /// <value>
        /// The color table.
        /// </value>
        public new BentleyProfessionalColorTable ColorTable
            {
            get
                {
                // This cast holds because both constructors pass a BentleyProfessionalColorTable
                // to the base class.
                return (BentleyProfessionalColorTable) base.ColorTable;
                }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="BentleyToolStripProfessionalRenderer"/> class.
        /// </summary>
        /// <param name="colorTable">The color table.</param>
        public BentleyToolStripProfessionalRenderer(BentleyProfessionalColorTable colorTable)
            : base(colorTable)
            {
            this.m_dropDownMenuItemPaintPadding = new Padding(2, 0, 1, 0);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="BentleyToolStripProfessionalRenderer"/> class.
        /// </summary>
        public BentleyToolStripProfessionalRenderer() : base(new BentleyProfessionalColorTable())
            {
            }

        /// <summary>
        /// Renders the background of a <see cref="T:System.Windows.Forms.ToolStripButton"/> item.
        /// </summary>
        /// <param name="args">An <see cref="T:System.Windows.Forms.ToolStripItemRenderEventArgs"/> that provides information about your <see cref="T:System.Windows.Forms.ToolStripItem"/>, such as its size and where it can be painted.</param>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs args)
            {
            ToolStripButton button = args.Item as ToolStripButton; 
            
            // Indeterminate counts as checked here, so it gets the same fill and border as
            // Checked.
            if (button.CheckState != CheckState.Unchecked)
                {
                // Checked buttons
                Rectangle bounds = new Rectangle(Point.Empty, button.Size);

                // A checked button under the mouse uses the pressed fill rather than the checked
                // fill.
                if (button.Selected)
                    {
                    RenderPressedButtonFill(args.Graphics, bounds);
                    }
                else
                    {
                    RenderCheckedButtonFill(args.Graphics, bounds);
                    }

                // Checked buttons always get the border, even when they are not hovered.
                using (Pen border = new Pen(this.ColorTable.ButtonSelectedBorder))
                    {
                    // DrawRectangle covers Width + 1 by Height + 1 pixels, so 1 is subtracted to
                    // keep the outline inside the item. For a 24x22 button the border spans x
                    // 0..23 and y 0..21.
                    args.Graphics.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    }
                }
            else
                {
                // Unchecked buttons use the shared pressed, selected and plain path with the hot
                // border turned on.
                this.RenderItemInternal(args, true);
                }
            }

        /// <summary>
        /// Renders the background of the check image margin displayed along the left side of a <see cref="T:System.Windows.Forms.ToolStripDropDownMenu"/> when the image margin is visible.
        /// </summary>
        /// <param name="args">A <see cref="T:System.Windows.Forms.ToolStripRenderEventArgs"/> that provides information about your <see cref="T:System.Windows.Forms.ToolStripItem"/>, such as its size and where it can be painted.</param>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs args)
            {
            Rectangle bounds = args.Item.ContentRectangle;

            bounds.X += 1;
            // The check box is made square, as wide as the content is tall. A content rectangle of
            // 60x20 becomes a 20x20 box starting one pixel right of the content's left edge.
            bounds.Width = bounds.Height; // we need square rectangle

            if (args.Item.Pressed)
                {
                using (Brush brush = new SolidBrush(this.ColorTable.CheckPressedBackground))
                    {
                    args.Graphics.FillRectangle(brush, bounds);
                    }
                }
            else
            if (args.Item.Selected)
                {
                using (Brush brush = new SolidBrush(this.ColorTable.CheckSelectedBackground))
                    {
                    args.Graphics.FillRectangle(brush, bounds);
                    }
                }
            else
                {
                using (Brush brush = new SolidBrush(this.ColorTable.CheckBackground))
                    {
                    args.Graphics.FillRectangle(brush, bounds);
                    }
                }

            using (Pen pen = new Pen(this.ColorTable.MenuItemBorder))
                {
                args.Graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }

            // a completely custom RenderCheckBackground() here without using VisualStyleRenderer 
            bounds = ControlUtilities.DeflateRectangle(bounds, new Padding(2));

            // The image is drawn into the box shrunk by 2 on each side, so a 20x20 box gives a
            // 16x16 image area and the one-pixel border drawn above stays clear. The image is
            // stretched to that size.
            args.Graphics.DrawImage(args.Image, bounds);
            }

        /// <summary>
        /// Renders the background of a menu item.
        /// </summary>
        /// <param name="args">A <see cref="T:System.Windows.Forms.ToolStripItemRenderEventArgs"/> that provides information about your <see cref="T:System.Windows.Forms.ToolStripItem"/>, such as its size and where it can be painted.</param>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs args)
            {
            ToolStripItem item = args.Item;
            Rectangle bounds = new Rectangle(Point.Empty, item.Size);

            if (item.IsOnDropDown)
                {
                // Drop-down items are inset 2 pixels on the left and 1 on the right, the same
                // amounts as m_dropDownMenuItemPaintPadding. A 100-pixel-wide item paints from x 2
                // and is 97 wide.
                bounds.X += 2;
                bounds.Width -= 3;
                }

            // A zero-sized area has nothing to paint, and the fill brushes below are built from
            // these bounds. The inset above can bring a 3-pixel-wide drop-down item to zero width.
            if (bounds.Width == 0 || bounds.Height == 0)
                {
                return;
                }

            // Disabled items get no background at all, not even their own BackColor, so hovering
            // over them shows no highlight.
            if (!item.Enabled)
                return;

            // The pressed look applies only to top-level menu items. A pressed item on a drop-down
            // falls through to the selected branch.
            if (!item.IsOnDropDown && item.Pressed)
                {
                using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateMenuItemPressedFillBrush(this.ColorTable, bounds))
                    {
                    args.Graphics.FillRectangle(brush, bounds);
                    }

                using (Pen pen = new Pen(this.ColorTable.MenuItemBorder))
                    {
                    args.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    }
                }
            else if (item.Selected)
                {
                using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateMenuItemSelectedFillBrush(this.ColorTable, bounds))
                    {
                    args.Graphics.FillRectangle(brush, bounds);
                    }

                using (Pen pen = new Pen(this.ColorTable.MenuItemBorder))
                    {
                    args.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    }
                }
            else
            {
            if (item.BackgroundImage != null)
                {
                return;
                }

            // If the item has no owner, or shares the owner's color, nothing is painted, because
            // the owner's background already shows through.
            if (item.Owner == null || item.BackColor == item.Owner.BackColor)
                {
                return;
                }

            using (Brush brush = new SolidBrush(item.BackColor))
                {
                args.Graphics.FillRectangle(brush, bounds);
                }
            }
            }

        /// <summary>
        /// Renders the background colors for a <see cref="T:System.Windows.Forms.ToolStripSplitButton"/>.
        /// </summary>
        /// <param name="args">A <see cref="T:System.Windows.Forms.ToolStripRenderEventArgs"/> that provides information about your <see cref="T:System.Windows.Forms.ToolStripItem"/>, such as its size and where it can be painted.</param>
        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs args)
            {
            ToolStripSplitButton splitButton = args.Item as ToolStripSplitButton;

            if (splitButton == null)
                {
                return;
                }

            Rectangle bounds = new Rectangle(Point.Empty, splitButton.Size);
            // The item counts as hot when either half, the button or the drop-down part, is
            // pressed or selected.
            bool hot = splitButton.Pressed || splitButton.ButtonPressed || splitButton.Selected || splitButton.ButtonSelected;

            if (hot)
                {
                // The whole item first gets the pressed or selected fill and the hot border. The
                // button half is painted over it below.
                RenderItemInternal(args, true);
                }

            // fill the button

            if (splitButton.ButtonPressed)
                {
                // The button area is shrunk by one pixel at the top, at the bottom and on the
                // outer edge. This keeps the hot border drawn above visible. The side facing the
                // splitter is not shrunk, and under right-to-left layout the padding is mirrored.
                Padding align = (splitButton.RightToLeft == RightToLeft.Yes) ? new Padding(0, 1, 1, 1) : new Padding(1, 1, 0, 1);
                Rectangle bounds2 = ControlUtilities.DeflateRectangle(splitButton.ButtonBounds, align);
                this.RenderPressedButtonFill(args.Graphics, bounds2);
                }
            else
            if (splitButton.Pressed)
                {
                // Pressed without ButtonPressed means the drop-down half is open. The whole item
                // then gets the menu-style pressed gradient and outline.
                this.RenderPressedGradient(args.Graphics, bounds);
                }

            // paint the seperator/dropdown
            Rectangle dropDownSplit = splitButton.DropDownButtonBounds;

            if (hot)
                {
                // draw in the separator bar
                if (!splitButton.Pressed)
                    {
                    using (Brush brush = new SolidBrush(this.ColorTable.ButtonSelectedBorder))
                        {
                        args.Graphics.FillRectangle(brush, splitButton.SplitterBounds);
                        }
                    }
                }

            ToolStripArrowRenderEventArgs dropDownArgs = new ToolStripArrowRenderEventArgs(
                                                                args.Graphics,
                                                                splitButton,
                                                                dropDownSplit,
                                                                SystemColors.ControlText,
                                                                ArrowDirection.Down);

            // The arrow is drawn in every state, including when the item is not hot, always in
            // SystemColors.ControlText.
            this.DrawArrow(dropDownArgs);
            }

        /// <summary>
        /// Renders button background.
        /// </summary>
        /// <param name="args">A <see cref="ToolStripItemRenderEventArgs"/> that provides information about your <see cref="ToolStripItem"/>, such as its size and where it can be painted.</param>
        /// <param name="useHotBorder">If set to <c>true</c> hot border will be used.</param>
        protected virtual void RenderItemInternal(ToolStripItemRenderEventArgs args, bool useHotBorder)
            {
            ToolStripItem item = args.Item;
            Rectangle bounds = new Rectangle(Point.Empty, item.Size);
            bool paintHotBorder = false;

            if (item.Pressed)
                {
                this.RenderPressedButtonFill(args.Graphics, bounds);
                // The border is drawn only for pressed or selected items, and only when the caller
                // asks for it.
                paintHotBorder = useHotBorder;
                }
            else
            if (item.Selected)
                {
                this.RenderSelectedButtonFill(args.Graphics, bounds);
                paintHotBorder = useHotBorder;
                }
            else
                {
                // handle the non selected case
                if (item.Owner != null && !item.BackColor.Equals(item.Owner.BackColor))
                    {
                    using (Brush brush = new SolidBrush(item.BackColor))
                        {
                        args.Graphics.FillRectangle(brush, bounds);
                        }
                    }
                }

            // Draw border if hot
            if (paintHotBorder)
                {
                using (Pen border = new Pen(this.ColorTable.ButtonSelectedBorder))
                    {
                    args.Graphics.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    }
                }
            }

        /// <summary>
        /// Renders checked button fill.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">Bounds of the button.</param>
        protected virtual void RenderCheckedButtonFill(Graphics graphics, Rectangle bounds)
            {
            // Each fill helper skips zero-sized areas, because the brush is built from the same
            // bounds it fills.
            if (bounds.Width == 0 || bounds.Height == 0)
                {
                return;
                }

            using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateButtonCheckedFillBrush(this.ColorTable, bounds))
                {
                graphics.FillRectangle(brush, bounds);
                }
            }

        /// <summary>
        /// Renders pressed button fill.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">Bounds of the button.</param>
        protected virtual void RenderPressedButtonFill(Graphics graphics, Rectangle bounds)
            {
            if (bounds.Width == 0 || bounds.Height == 0)
                {
                return;
                }

            using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush(this.ColorTable, bounds))
                {
                graphics.FillRectangle(brush, bounds);
                }
            }

        /// <summary>
        /// Renders selected button fill.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">Bounds of the button.</param>
        protected virtual void RenderSelectedButtonFill(Graphics graphics, Rectangle bounds)
            {
            if (bounds.Width == 0 || bounds.Height == 0)
                {
                return;
                }

            using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush(this.ColorTable, bounds))
                {
                graphics.FillRectangle(brush, bounds);
                }
            }

        /// <summary>
        /// Renders pressed gradient.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds of item.</param>
        protected virtual void RenderPressedGradient(Graphics graphics, Rectangle bounds)
            {
            if (bounds.Width == 0 || bounds.Height == 0)
                {
                return;
                }

            using (Brush brush = BentleyProfessionalColorTableBrushFactory.CreateMenuItemPressedFillBrush(this.ColorTable, bounds))
                {
                graphics.FillRectangle(brush, bounds);
                }

            // Unlike the button paths, this outline uses MenuBorder rather than
            // ButtonSelectedBorder, so an open split button looks like a pressed top-level menu
            // item.
            using (Pen pen = new Pen(this.ColorTable.MenuBorder))
                {
                graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }
    }
