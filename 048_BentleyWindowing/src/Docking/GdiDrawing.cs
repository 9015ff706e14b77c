/*
 * Draws halftone outlines of one or more rectangles straight onto the screen for drag and dock
 * targets. Each rectangle becomes a hollow GDI region, and the regions are XOR-combined into one
 * clip region. That region is inverted with a cached 8x8 checkerboard pattern brush. Because
 * PATINVERT XORs the pattern into the screen, calling again with the same arguments restores the
 * pixels if nothing beneath has changed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Bentley.Windowing.Win32;

namespace Bentley.Windowing.Docking
    {
    public sealed class GdiDrawing
        { 
        private GdiDrawing() {}

        /// <summary>
        /// Mode for CombineRgn that keeps only the area covered by exactly one of the two source
        /// regions.
        /// </summary>
        private const int RGN_XOR = 3;
        /// <summary>
        /// Raster operation that XORs the selected brush pattern with the destination pixels.
        /// </summary>
        private const uint PATINVERT = 0x005A0049;
        private const uint BS_PATTERN = 3;

        /// <summary>
        /// Pattern brush built on first use by GetHalfToneBrush and reused by every later draw.
        /// </summary>
        private static IntPtr _halfToneBrush = IntPtr.Zero;

        //=============================================================================
        public static void
        DrawDockTargetRectangle (Rectangle drawRectangle, int borderWidth, bool indicatorDrawn)
            {
            Rectangle[] drawRectangles = new Rectangle[1];
            drawRectangles[0] = drawRectangle;
            
            DrawDragTargetRectangles (drawRectangles, borderWidth, indicatorDrawn);
            }
        
        //=============================================================================
        public static void
        DrawDragTargetRectangles (Rectangle[] drawRectangles, int borderWidth, bool indicatorDrawn)
            {
            // An empty array draws nothing and never acquires a screen DC.
            if (drawRectangles.Length == 0)
                return;
            
            IntPtr resultRegion = CreateRectangleGdiRegion (drawRectangles[0], borderWidth);
 
            // Create a single region to encapsulate the border of all
            // drawRectangles.
            for (int i = 1; i < drawRectangles.Length; i++)
                {
                IntPtr r1 = CreateRectangleGdiRegion (drawRectangles[i], borderWidth);
                // XOR means overlapping border parts drop out: two identical rectangles cancel to
                // an empty region.
                Gdi32.CombineRgn (resultRegion, resultRegion, r1, RGN_XOR);
                Gdi32.DeleteObject (r1);
                }
           
            // A null window handle yields a DC for the whole screen, so the outline is drawn over
            // every window.
            IntPtr wndHdc = User32.GetDC (IntPtr.Zero);
            
            // Set the borders that will be affected by writing to the DC...
            Gdi32.SelectClipRgn (wndHdc, resultRegion);
            
            // Get the bounds of the clip region so that we don't have to write to
            // the entire desktop...
            RECT clipBox = new RECT();
            // PatBlt then covers only the region's bounding box, and the clip region limits the
            // change to the border pixels inside it.
            Gdi32.GetClipBox (wndHdc, ref clipBox);
            
            IntPtr halfToneBrush = GetHalfToneBrush ();
 
            // Select our greybrush...
            IntPtr oldBrush = Gdi32.SelectObject (wndHdc, halfToneBrush);
            
            Gdi32.PatBlt (wndHdc, clipBox.left, clipBox.top,
                                    clipBox.right-clipBox.left, clipBox.bottom-clipBox.top,
                                    PATINVERT);

            // Cleanup...
            Gdi32.SelectObject (wndHdc, oldBrush);
            // Restore the brush and clear the clip before releasing the DC; resultRegion is owned
            // here and deleted once drawing is done.
            Gdi32.SelectClipRgn (wndHdc, IntPtr.Zero);
            Gdi32.DeleteObject (resultRegion);

            User32.ReleaseDC (IntPtr.Zero, wndHdc);
            }
        
        //=============================================================================
        private static IntPtr
        CreateRectangleGdiRegion (Rectangle rectangle, int borderWidth)
            {
            IntPtr regionResult;
            
            // Create a hollow rectangle...
            RECT rc1 = new RECT();
            rc1.left = rectangle.Left;
            rc1.top = rectangle.Top;
            rc1.right  = rectangle.Right;
            rc1.bottom = rectangle.Bottom;
            // Full rectangle region; it is returned as-is when no hole can be cut.
            IntPtr region1 = Gdi32.CreateRectRgnIndirect (ref rc1);
            
            // Make sure the region isn't completely filled when the border is thicker than
            // the rectangle width...
            if (borderWidth <= 0 || rectangle.Width <= borderWidth || rectangle.Height <= borderWidth )
                regionResult = region1;

            else // Create a hollow region...
                { 
                // With a 50x30 rectangle and border 4, the inner rectangle is 42x22, leaving a
                // 4-pixel frame; a border of 30 or more returns the solid region instead.
                rc1.left += borderWidth;
                rc1.top += borderWidth;
                rc1.right -= borderWidth;
                rc1.bottom -= borderWidth;
      
                IntPtr region2 = Gdi32.CreateRectRgnIndirect (ref rc1);
 
                RECT rcTmp = new RECT();
                rcTmp.left = 0;
                rcTmp.top = 0;
                rcTmp.right  = 0;
                rcTmp.bottom = 0;
 
                // CombineRgn writes into an existing region, so an empty one is created as the
                // destination.
                regionResult = Gdi32.CreateRectRgnIndirect (ref rcTmp);
                Gdi32.CombineRgn (regionResult, region1, region2, RGN_XOR);

                // Cleanup...
                Gdi32.DeleteObject (region1);
                // Only the combined region survives; the caller must delete it.
                Gdi32.DeleteObject (region2);
                }
                
            return regionResult;
            }
        
        //=============================================================================
        private static IntPtr
        GetHalfToneBrush ()
            {
            if (_halfToneBrush != IntPtr.Zero)
                return _halfToneBrush;

            Bitmap bmp= new Bitmap (8, 8, PixelFormat.Format32bppArgb);
            Color greyColor = Color.FromArgb(255,128,128,128);
            Color blackColor = Color.FromArgb(255,0,0,0);
            {
            bool bGrey = true;
            // bGrey flips on every pixel, returning to its start after 8 columns, so the extra
            // flip per row makes each row start with the opposite colour, giving a checkerboard.
            for (int i = 0; i < 8; i++)
                {
                for (int j = 0; j < 8; j++)
                    {
                    bmp.SetPixel (i, j, bGrey ? greyColor : blackColor);
                    bGrey = !bGrey;
                    }

                bGrey = !bGrey;
                }
            }
            IntPtr hBitmap = bmp.GetHbitmap ();

            LOGBRUSH lb = new LOGBRUSH();
            lb.lbStyle = BS_PATTERN;
            // For BS_PATTERN, lbHatch carries the bitmap handle that the brush tiles.
            lb.lbHatch = (uint)(int)hBitmap;
            _halfToneBrush = Gdi32.CreateBrushIndirect (ref lb);
            return _halfToneBrush;
            }
        
        }
    }
