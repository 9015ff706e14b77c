/*
 * Makes disabled and dimmed copies of a bitmap pixel by pixel, and insets a rectangle by a
 * padding. Both bitmap methods work on a Clone and leave src unchanged.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Drawing
{
	public static class DrawingUtilities
	{
		public static Bitmap GenerateDisabledBitmap( Bitmap src, Color backColor )
		{
			Bitmap disabledBitmap = src.Clone() as Bitmap;

			for ( int pixelRow = 0; pixelRow < src.Height; pixelRow++ )
			{
				for ( int pixelColumn = 0; pixelColumn < src.Width; pixelColumn++ )
				{
					Color pixel = disabledBitmap.GetPixel( pixelColumn, pixelRow );

					if ( pixel.A == 0 )
						continue;

					double luma = 0;

					// Pixel luma is moved halfway toward 255 and scaled to 0..1, then used to tint
					// backColor. Example: luma 100 becomes 177.5, then 0.696, so a backColor
					// channel of 200 becomes 139. Alpha is kept.
					luma = 0.3 * pixel.R + 0.59 * pixel.G + 0.11 * pixel.B;
					luma = Math.Min( luma + ( 255 - luma ) / 2, 255 );
					luma /= 255;
					Color newPixel = Color.FromArgb( pixel.A, ( byte ) ( luma * backColor.R ), ( byte ) ( luma * backColor.G ), ( byte ) ( luma * backColor.B ) );

					disabledBitmap.SetPixel( pixelColumn, pixelRow, newPixel );
				}
			}

			return disabledBitmap;
		}

		public static Bitmap GenerateDarkGrayBitmap( Bitmap src )
		{
			Bitmap dimmedBitmap = src.Clone() as Bitmap;
			Color darkGray = Color.FromArgb(34, 34, 34);

			for (int Y = 0; Y < dimmedBitmap.Height; Y++)
			{
				for ( int X = 0; X < dimmedBitmap.Width; X++ )
				{
					// Paints every fourth index and offsets odd rows by 2, giving a staggered
					// pattern. With Height 16, row 0 paints X 0, 4, 8 and so on, and row 1 paints
					// X 2, 6 and so on.
					int nATMaskIndex = (Y * dimmedBitmap.Height) + (X);
					if (Y % 2 != 0)
						nATMaskIndex += 2;
					bool paintPixel = (nATMaskIndex % 4 == 0);

					if (paintPixel)
						dimmedBitmap.SetPixel(X, Y, darkGray);
				}
			}

			return dimmedBitmap;
		}

		public static Rectangle ShrinkRectangleByPadding( Rectangle rect, Padding pad )
		{
			// Horizontal and Vertical are the summed side paddings: padding (2, 0, 1, 0) moves X
			// by 2 and narrows Width by 3.
			return new Rectangle( rect.X + pad.Left, rect.Y + pad.Top, rect.Width - pad.Horizontal, rect.Height - pad.Vertical );
		}
	}
}
