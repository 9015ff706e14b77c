/*
 * Draws the control through two off-screen bitmaps: each paint calls Redraw, which renders a
 * static layer into a background bitmap, copies it into a screen bitmap, adds the dynamic layer,
 * then draws the finished image onto the control. SetModel stores the model for the control to
 * hold.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public class SC2DCadControl : DevExpress.XtraEditors.XtraUserControl
    {
        private SpcModel _model;
        private Bitmap _backGScreenBmp;
        private Bitmap _ScreenBmp;
        private IContainer components;

        public SC2DCadControl()
        {
            InitializeComponent();
            // InitializeComponent has already set the size, so these start at 422 by 475.
            _backGScreenBmp = new Bitmap(this.Width, this.Height);
            _ScreenBmp = new Bitmap(this.Width, this.Height);
            _model = null;
        }

        public void SetModel(SpcModel model)
        {
            _model = model;
        }

        private void SC2DCadControl_Paint(object sender, PaintEventArgs e)
        {
            Redraw();
        }

        private void DrawAllStaticElements(Graphics gr)
        {
        }

        private void DrawAllDynamicElements(Graphics gr)
        {
        }

        public void Redraw()
        {
            var doUpdate = true;
            // Bitmaps are rebuilt only when the size changed and both sides are positive, because
            // a zero-sized Bitmap throws.
            if (this.Width > 0 && this.Height > 0 && _ScreenBmp.Size != this.Size)
            {
                _backGScreenBmp.Dispose();
                _ScreenBmp.Dispose();
                _backGScreenBmp = new Bitmap(this.Width, this.Height);
                _ScreenBmp = new Bitmap(this.Width, this.Height);
            }
            var g = CreateGraphics();
            // doUpdate is always true here, so the static layer is repainted on every call.
            if (doUpdate)
            {
                using (var gstatic = Graphics.FromImage(_backGScreenBmp))
                {
                    gstatic.Clear(Color.Black);
                    DrawAllStaticElements(gstatic);
                }
            }

            using (var gmain = Graphics.FromImage(_ScreenBmp))
            {
                gmain.Clear(Color.Black);
                // The background goes down first, so dynamic elements end up on top of it.
                gmain.DrawImageUnscaled(_backGScreenBmp, 0, 0);
                DrawAllDynamicElements(gmain);
                // The control gets one finished image at a time, not each layer separately.
                g.DrawImageUnscaled(_ScreenBmp, 0, 0);
            }

            g.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SC2DCadControl";
            this.Size = new Size(422, 475);
            this.Paint += new PaintEventHandler(this.SC2DCadControl_Paint);
            this.ResumeLayout(false);
        }
    }
}
