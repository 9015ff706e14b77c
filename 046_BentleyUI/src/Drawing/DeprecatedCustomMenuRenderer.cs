/*
 * Paints WinForms menu item backgrounds and the image margin, overriding the professional
 * renderer's versions. Colors and blends come from DeprecatedColorManager; UseVistaColoring
 * chooses between gradient fills with a window-frame border and solid hover fills. Gradient
 * brushes are built through ColorUtilities. Drop-down items are inset by a fixed padding before
 * painting, while top-level items use their full bounds.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Bentley.UI.Drawing
{
    /// <summary>
    /// This class is actually deprecated.
    /// </summary>
	public class DeprecatedCustomMenuRenderer : ToolStripProfessionalRenderer
	{
        /// <summary>
        /// Insets drop-down highlights 2 px on the left and 1 px on the right, so a 100-wide item
        /// is painted 97 wide starting at x 2.
        /// </summary>
        private Padding m_DownMenuItemPaintPadding;

		public DeprecatedCustomMenuRenderer()
		{
			m_DownMenuItemPaintPadding = new Padding( 2, 0, 1, 0 );
		}
        
		/// <summary>
		/// Fills the image margin with a horizontal gradient across AffectedBounds, disposing the
		/// brush right after the fill.
		/// </summary>
		protected override void OnRenderImageMargin( ToolStripRenderEventArgs args )
		{
			using ( LinearGradientBrush fillBrush = ColorUtilities.CreateHorizontalLinearGradientBrushFromBlend( args.AffectedBounds, DeprecatedColorManager.GetKnownBlend( DeprecatedColorManager.KnownBlend.MenuIconBackground ) ) )
				args.Graphics.FillRectangle( fillBrush, args.AffectedBounds );
		}

		protected override void OnRenderMenuItemBackground( ToolStripItemRenderEventArgs args )
		{
			// Starts at 0,0 in the item's own coordinates and covers the item's full size.
			Rectangle itemRect = new Rectangle( Point.Empty, args.Item.Size );

			// Items with no area have nothing to paint, so they return before any brush is
			// created.
			if ( itemRect.Width <= 0 || itemRect.Height <= 0 )
				return;

			if ( args.Item.IsOnDropDown )
			{
                itemRect = DrawingUtilities.ShrinkRectangleByPadding( itemRect, m_DownMenuItemPaintPadding );

                // Only items that are both selected and enabled get a highlight; selected disabled
                // items get no background at all.
                if( args.Item.Selected )
                {
                    if ( args.Item.Enabled )
                    {
                        if ( DeprecatedColorManager.UseVistaColoring )
                        {
                            using ( LinearGradientBrush fillBrush = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend( itemRect, DeprecatedColorManager.GetKnownBlend( DeprecatedColorManager.KnownBlend.HoveredToolBoxButton ) ) )
                                args.Graphics.FillRectangle( fillBrush, itemRect );

                            // Width - 1 and Height - 1 keep the outline inside itemRect, because
                            // DrawRectangle covers one pixel beyond the given size.
                            using ( Pen borderPen = new Pen( Color.FromKnownColor( KnownColor.WindowFrame ) ) )
                                args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                        }
                        else
                        {
                            using ( Brush fillBrush = new SolidBrush( DeprecatedColorManager.GetKnownColor( DeprecatedColorManager.KnownColor.HoveredMenuItemFill ) ) )
                                args.Graphics.FillRectangle( fillBrush, itemRect );

                            // The non-Vista border takes its color from the renderer's ColorTable
                            // rather than DeprecatedColorManager.
                            using ( Pen borderPen = new Pen( ColorTable.MenuItemBorder ) )
                                args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                        }
                    }
                }
                else if ( args.Item.Owner != null && args.Item.BackColor != args.Item.Owner.BackColor )
                {
                    // Fills only when the item has an owner whose BackColor differs from the
                    // item's; otherwise nothing is painted here.
                    using ( Brush back = new SolidBrush( args.Item.BackColor ) )
                        args.Graphics.FillRectangle( back, itemRect );
                }
            }
            else
            {
                // Pressed is tested before Selected, so a pressed top-level item keeps the pressed
                // fill even while hovered.
                if ( args.Item.Pressed )
                {
                    using ( SolidBrush pushedBrush = new SolidBrush( DeprecatedColorManager.GetKnownColor( DeprecatedColorManager.KnownColor.MenuItemPressed ) ) )
                        args.Graphics.FillRectangle( pushedBrush, itemRect );
                    
                    // The fill is the same either way; only the border color depends on the
                    // coloring mode.
                    if ( DeprecatedColorManager.UseVistaColoring )
                    {
                        using ( Pen borderPen = new Pen( Color.FromKnownColor( KnownColor.WindowFrame ) ) )
                            args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                    }
                    else
                    {
                        using ( Pen borderPen = new Pen( this.ColorTable.MenuBorder ) )
                            args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                    }
                }
                else if ( args.Item.Selected )
                {
                    // Same as the drop-down hover, except the non-Vista border uses the manager's
                    // hover stroke color.
                    if ( args.Item.Enabled )
                    {
                        if ( DeprecatedColorManager.UseVistaColoring )
                        {
                            using ( LinearGradientBrush fillBrush = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend( itemRect, DeprecatedColorManager.GetKnownBlend( DeprecatedColorManager.KnownBlend.HoveredToolBoxButton ) ) )
                                args.Graphics.FillRectangle( fillBrush, itemRect );

                            using ( Pen borderPen = new Pen( Color.FromKnownColor( KnownColor.WindowFrame ) ) )
                                args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                        }
                        else
                        {
                            using ( SolidBrush fillBrush = new SolidBrush( DeprecatedColorManager.GetKnownColor( DeprecatedColorManager.KnownColor.HoveredMenuItemFill ) ) )
                                args.Graphics.FillRectangle( fillBrush, itemRect );

                            using ( Pen borderPen = new Pen( DeprecatedColorManager.GetKnownColor( DeprecatedColorManager.KnownColor.HoveredMenuItemStroke ) ) )
                                args.Graphics.DrawRectangle( borderPen, itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1 );
                        }
                    }
                }
                else if ( args.Item.Owner != null && args.Item.BackColor != args.Item.Owner.BackColor )
                {
                    // Same owner-color check as for drop-down items.
                    using ( Brush back = new SolidBrush( args.Item.BackColor ) )
                        args.Graphics.FillRectangle( back, itemRect );
                }
            }
		}
	}
}
