/*
 * Prints the piece view's drawing on a page. Each page body scales the drawing bounds to fit
 * inside the page margins and centres them there. It then sets a border rectangle matching the
 * margin area and draws every part except the ruler, before the base document renders its own page
 * body.
 */
using Infragistics.Win.UltraWinToolbars;
using TALLENEX.Shared.Utility;
using Infragistics.Win.Printing;
using System.Drawing.Printing;
using System.Drawing;

using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public class CamPrintDocument: UltraPrintDocument
    {
        #region - Private Components -

        private PieceView mPieceView;

        #endregion

        #region - Construction -

        public CamPrintDocument(PieceView pieceView)
            :base()
        {
            mPieceView = pieceView;
        }

        #endregion

        #region - Overriden Components -

        protected override void OnPrintPageBody(System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (mPieceView != null)
            {
                // Compares the width-to-height ratios of the margin area and the drawing. For
                // example, 800x1000 margins give 0.8 and a 200x100 drawing gives 2.0, so the
                // drawing is relatively wider and width decides the scale: 800/200 = 4, and its
                // height of 400 fits within 1000.
                float fitCanvasToPage = (float)e.MarginBounds.Width / e.MarginBounds.Height;
                float fitPieceToCanvas = (float)mPieceView.DrawingBounds.Width / mPieceView.DrawingBounds.Height;
                float scale;
                if (fitCanvasToPage < fitPieceToCanvas)
                {
                    scale = (float)e.MarginBounds.Width / mPieceView.DrawingBounds.Width;
                }
                else
                {
                    scale = (float)e.MarginBounds.Height / mPieceView.DrawingBounds.Height;
                }
                PointF offset = mPieceView.DrawingBounds.GetCentre();

                // Subtracts the margin centre, converted to drawing units by dividing by the
                // scale, so the drawing's centre lines up with the centre of the margin area.
                offset.X -= (e.MarginBounds.Width / 2f + e.MarginBounds.X) / scale;
                offset.Y -= (e.MarginBounds.Height / 2f + e.MarginBounds.Y) / scale;
                mPieceView.ViewOffset = offset;
                mPieceView.ViewScale = scale;

                PointF border = mPieceView.DrawingBounds.GetCentre();

                border.X -= e.MarginBounds.Width / scale / 2;
                border.Y -= e.MarginBounds.Height / scale / 2;
                mPieceView.BorderRect = new RectangleF(border, new SizeF(e.MarginBounds.Width / scale, e.MarginBounds.Height / scale));

                DrawComponentParts parts;

                parts = DrawComponentParts.All;
                parts &= ~DrawComponentParts.Ruler;

                mPieceView.DrawPiece(e.Graphics, parts, e.MarginBounds.Width, e.MarginBounds.Height);

            }

            // Runs whether or not a view was given, after the piece has been drawn.
            base.OnPrintPageBody(e);
        }

        #endregion
    }
}
