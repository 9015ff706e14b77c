/*
 * Draws a spinning busy indicator. Each tick of the timer moves m_progress on to the next spoke
 * and repaints. OnPaint then draws every spoke with an opacity set by how far it lies behind
 * m_progress. Setting Active starts or stops the timer; while stopped, every spoke is drawn at one
 * middle opacity.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// The busy indicator of WaitForm: NumberSpoke spokes between the inner and outer radius around the
    /// centre; while Active, the darkest spoke moves on one step every RotationSpeed milliseconds and the
    /// spokes behind it fade.
    /// </summary>
    public class LoadingCircle : Control
        {
        private readonly Timer m_timer = new Timer ();
        /// <summary>
        /// Index of the darkest spoke, from 0 to NumberSpoke less one.
        /// </summary>
        private int m_progress;

        public LoadingCircle ()
            {
            // Double buffering avoids flicker from the frequent repaints, and ResizeRedraw keeps
            // the circle centred after a resize.
            SetStyle (ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Color = Color.DarkGray;
            NumberSpoke = 10;
            InnerCircleRadius = 8;
            OuterCircleRadius = 10;
            SpokeThickness = 4;
            RotationSpeed = 100;
            // Math.Max keeps the modulo from dividing by a NumberSpoke of zero or less. If
            // NumberSpoke shrinks, the next tick wraps m_progress back into range.
            m_timer.Tick += delegate { m_progress = (m_progress + 1) % Math.Max (1, NumberSpoke); Invalidate (); };
            }

        public Color Color { get; set; }
        public int NumberSpoke { get; set; }
        public int InnerCircleRadius { get; set; }
        public int OuterCircleRadius { get; set; }
        public int SpokeThickness { get; set; }

        public int RotationSpeed
            {
            get { return m_timer.Interval; }
            // A value of zero or less is ignored, and the previous interval is kept.
            set { if (value > 0) m_timer.Interval = value; }
            }

        public bool Active
            {
            get { return m_timer.Enabled; }
            set { m_timer.Enabled = value; Invalidate (); }
            }

        protected override void OnPaint (PaintEventArgs e)
            {
            base.OnPaint (e);
            int count = Math.Max (1, NumberSpoke);
            PointF center = new PointF (Width / 2f, Height / 2f);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < count; ++i)
                {
                // The spoke at the current step is darkest; each one behind it is lighter.
                int age = (m_progress - i + count) % count;
                // With 10 spokes, the current spoke gets 255 and the one nine steps behind it gets
                // 255 - 9*200/10 = 75.
                int alpha = Active ? 255 - age * 200 / count : 128;
                // Angle 0 points right, and because y grows downward, higher indexes go clockwise.
                double angle = 2 * Math.PI * i / count;
                using (Pen pen = new Pen (Color.FromArgb (alpha, Color), SpokeThickness))
                    {
                    pen.StartCap = pen.EndCap = LineCap.Round;
                    e.Graphics.DrawLine (pen,
                        center.X + (float) (InnerCircleRadius * Math.Cos (angle)), center.Y + (float) (InnerCircleRadius * Math.Sin (angle)),
                        center.X + (float) (OuterCircleRadius * Math.Cos (angle)), center.Y + (float) (OuterCircleRadius * Math.Sin (angle)));
                    }
                }
            }

        protected override void Dispose (bool disposing)
            {
            if (disposing)
                m_timer.Dispose ();
            base.Dispose (disposing);
            }
        }
    }
