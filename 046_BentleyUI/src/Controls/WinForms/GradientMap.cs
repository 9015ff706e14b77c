namespace Bentley.UI.Controls.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// User control to provide representation of a color gradient.
    /// </summary>
    public class GradientMap : Control
    {
        /// <summary>
        /// An image with gradient color, used for anything decipline.
        /// </summary>
        private Bitmap m_colorBitmap;

        /// <summary>
        /// List of color key points.
        /// </summary>
        private List<GradientKeyColor> m_gradientKeyColors;

        /// <summary>
        /// Maximum number of color divisions for a color key.
        /// </summary>
        private int m_maximumKeys;

        /// <summary>
        /// Orientation of the control.
        /// </summary>
        private Orientation m_orientation;

        /// <summary>
        /// List of sliders currently selected.
        /// </summary>
        private List<SliderControl> m_selectedSliders;

        /// <summary>
        /// Default thumb bar color for the slider.
        /// </summary>
        private Color m_sliderColor = SystemColors.Control;

        /// <summary>
        /// Object holding the slider controls used for selecting a color.
        /// </summary>
        private List<SliderControl> m_sliders = new List<SliderControl>();

        /// <summary>
        /// Slider thumb mouse down point.
        /// </summary>
        private Point m_sliderMouseDownPoint = Point.Empty;

        /// <summary>
        /// Default thumb size.
        /// </summary>
        private int m_sliderThumbSize = 10;

        /// <summary>
        /// Indicates whether user is dragging on the slider or not.
        /// </summary>
        private bool m_dragging;

        /// <summary>
        /// Event handler for gradient map change.
        /// </summary>
        public event EventHandler<EventArgs> GradientMapChanged;

        /// <summary>
        /// Event handler for a gradient key point.
        /// </summary>
        public event EventHandler<GradientKeyEventArgs> GradientKeyMouseDown;

        /// <summary>
        /// Event handler for a gradient key double click event.
        /// </summary>
        public event EventHandler<GradientKeyEventArgs> GradientKeyDoubleClick;

        /// <summary>
        /// Gets the graphical area used to draw the gradient.
        /// </summary>
        private Rectangle GradientBitmapRectangle
        {
            get
            {
                // Only the thumb's half size is taken from the axis across the gradient, leaving
                // room on one side for the sliders.
                int widthOffset = Orientation.Horizontal == this.m_orientation ? 0 : this.m_sliderThumbSize / 2;
                int heightOffset = Orientation.Horizontal == this.m_orientation ? this.m_sliderThumbSize / 2 : 0;
                Rectangle r = this.ClientRectangle;
                // The gradient is inset by one thumb size on each side so sliders centred on the
                // ends of the key range stay within the control.
                return new Rectangle(r.X + this.m_sliderThumbSize, this.ClientRectangle.Y + this.m_sliderThumbSize, this.Width - (2 * this.m_sliderThumbSize) - widthOffset, this.Height - (2 * this.m_sliderThumbSize) - heightOffset);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientMap"/> class.
        /// </summary>
        /// <param name="fillColors">List of key colors to represent the gradient.</param>
        /// <param name="maximumNumberOfKeys">Number of color divisions.</param>
        /// <param name="orientation">Orientation of the slider.</param>
        public GradientMap(List<GradientKeyColor> fillColors, int maximumNumberOfKeys, Orientation orientation)
        {
            // Fewer than two keys also throws ArgumentNullException, not only null.
            if (null == fillColors || 1 >= fillColors.Count)
            {
                throw new ArgumentNullException("fillColors");
            }

            if (maximumNumberOfKeys < fillColors.Count)
            {
                throw new ArgumentException("Number of colors in the gradient should be less than or equal to maximumNumberOfKeys.");
            }

            // The caller's list is kept and sorted in place, so the caller sees the reordering and
            // any later edits made here.
            this.m_gradientKeyColors = fillColors;
            this.m_gradientKeyColors.Sort(new GradientKeyColorComparer());

            // Exact comparison: after sorting, the first key must sit at exactly 0.0 and the last
            // at exactly 1.0, which the delete and drag code rely on to lock the end keys.
            if (0.0 != this.m_gradientKeyColors[0].KeyLocation)
            {
                throw new ArgumentException("No color key found at location 0.0");
            }

            if (1.0 != this.m_gradientKeyColors[this.m_gradientKeyColors.Count - 1].KeyLocation)
            {
                throw new ArgumentException("No color key found at location 1.0");
            }

            this.m_maximumKeys = maximumNumberOfKeys;
            this.m_orientation = orientation;
            this.m_selectedSliders = new List<SliderControl>();
        }

        /// <summary>
        /// Gets a list of color keys.
        /// </summary>
        public List<GradientKeyColor> GradientKeyColors
        {
            get
            {
                return this.m_gradientKeyColors;
            }
        }

        /// <summary>
        /// Gets or sets the color for Slider.
        /// </summary>
        public Color SliderColor
        {
            get
            {
                return this.m_sliderColor;
            }

            set
            {
                if (Color.Empty == value)
                {
                    throw new ArgumentNullException("value");
                }

                this.m_sliderColor = value;
                // Before the handle exists there are no sliders yet; OnCreateControl builds them
                // later with the new value.
                if (this.Created)
                {
                    this.ReloadMap();
                }
            }
        }

        /// <summary>
        /// Gets or sets the thumb for the sliders.
        /// </summary>
        public int SliderThumbSize
        {
            get
            {
                return this.m_sliderThumbSize;
            }

            set
            {
                // Zero is accepted; a negative value throws ArgumentNullException despite not
                // being null.
                if (0 > value)
                {
                    throw new ArgumentNullException("value");
                }

                this.m_sliderThumbSize = value;
                if (this.Created)
                {
                    this.ReloadMap();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of sliders.
        /// </summary>
        public int MaximumNumberOfKeys
        {
            get
            {
                return this.m_maximumKeys;
            }

            set
            {
                if (1 >= value)
                {
                    throw new ArgumentException("Value should be greater than or equal to 2.");
                }

                // This is not checked against the current key count, so a smaller maximum only
                // stops new keys from being added.
                this.m_maximumKeys = value;
            }
        }

        /// <summary>
        /// Updates the key color at current index.
        /// </summary>
        /// <param name="index">Index of the key to set the color.</param>
        /// <param name="color">Color to be set.</param>
        public void UpdateKeyColorAtIndex(int index, Color color)
        {
            if (0 > index || this.m_gradientKeyColors.Count <= index)
            {
                throw new IndexOutOfRangeException();
            }

            if (Color.Empty == color)
            {
                throw new ArgumentNullException("color");
            }

            GradientKeyColor colorKey = this.m_gradientKeyColors[index];
            // The key is changed in place; the slider holding it as its backing object is
            // repainted so its thumb can reflect the change.
            colorKey.KeyColor = color;

            foreach (SliderControl slider in this.m_sliders)
            {
                if (slider.BackingObject == colorKey)
                {
                    slider.Invalidate();
                    break;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Sets the GradientKeyColor list for gradient map.
        /// </summary>
        /// <param name="keyColors">List of key colors.</param>
        public void SetGradientKeyColors(List<GradientKeyColor> keyColors)
        {
            // Too many, too few or null keys all throw ArgumentNullException.
            if (null == keyColors || this.m_maximumKeys < keyColors.Count || 2 > keyColors.Count)
            {
                throw new ArgumentNullException("keyColors");
            }

            this.m_gradientKeyColors = keyColors;
            // The list is replaced before the end checks, so if those throw the control keeps the
            // new, invalid list.
            this.m_gradientKeyColors.Sort(new GradientKeyColorComparer());

            if (0.0 != this.m_gradientKeyColors[0].KeyLocation)
            {
                throw new ArgumentException("No color key found at location 0.0");
            }

            if (1.0 != this.m_gradientKeyColors[this.m_gradientKeyColors.Count - 1].KeyLocation)
            {
                throw new ArgumentException("No color key found at location 1.0");
            }

            this.ReloadMap();
        }

        #region Private helper methods

        /// <summary>
        /// Creates the sliders.
        /// </summary>
        private void CreateSliders()
        {
            // Rebuilding discards all slider controls, so any selection referring to them is
            // cleared first.
            this.m_selectedSliders.Clear();
            this.m_gradientKeyColors.Sort(new GradientKeyColorComparer());
            foreach (SliderControl oldSlider in this.m_sliders)
            {
                oldSlider.Dispose();
            }

            this.m_sliders.Clear();
            // Removes every child control, not only sliders.
            this.Controls.Clear();

            for (int i = 0; i < this.m_gradientKeyColors.Count; i++)
            {
                GradientKeyColor colorKey = this.m_gradientKeyColors[i];
                // KeyIndex is rewritten to match the sorted position on every rebuild.
                colorKey.KeyIndex = i;

                // Do not create slider for read-only color key.
                if (colorKey.ReadOnly)
                {
                    // Read-only keys still bound their neighbours' ranges but get no slider, so
                    // m_sliders indices do not always match key indices.
                    continue;
                }

                double minLocation = 0.0;
                double maxLocation = 1.0;

                // Each slider may move only between its neighbouring keys, which keeps the list
                // sorted while dragging.
                if (i > 0)
                {
                    minLocation = this.m_gradientKeyColors[i - 1].KeyLocation;
                }

                if (i < this.m_gradientKeyColors.Count - 1)
                {
                    maxLocation = this.m_gradientKeyColors[i + 1].KeyLocation;
                }

                Point sliderLocation = this.GetSliderLocation(colorKey);
                // The slider runs across the gradient, so its orientation is the opposite of the
                // control's.
                var sliderControl = new SliderControl((Orientation.Vertical == this.m_orientation) ? Orientation.Horizontal : Orientation.Vertical, minLocation, maxLocation, colorKey);
                if (Orientation.Vertical == this.m_orientation)
                {
                    sliderControl.Width = this.Width;
                    sliderControl.Height = this.m_sliderThumbSize;
                }
                else
                {
                    sliderControl.Width = this.m_sliderThumbSize;
                    sliderControl.Height = this.Height;
                }

                sliderControl.BackColor = this.m_sliderColor;
                sliderControl.CustomThumbColor = colorKey.KeyColor;
                sliderControl.Location = sliderLocation;
                sliderControl.MouseMove += this.slider_MouseMove;
                sliderControl.MouseDoubleClick += this.slider_MouseDoubleClick;
                sliderControl.MouseDown += this.slider_MouseDown;
                sliderControl.MouseUp += this.slider_MouseUp;
                sliderControl.KeyDown += this.slider_KeyDown;
                sliderControl.Dock = DockStyle.None;

                this.Controls.Add(sliderControl);
                this.m_sliders.Add(sliderControl);
            }
        }

        /// <summary>
        /// Event handler for mouse up.
        /// </summary>
        /// <param name="sender">SliderControl being sent when mouse up is triggered.</param>
        /// <param name="e">Mouse event handler.</param>
        private void slider_MouseUp(object sender, MouseEventArgs e)
        {
            SliderControl slider = sender as SliderControl;
            if (null != slider)
            {
                // A mouse up that ends a drag only clears the drag flag and leaves the selection
                // as it was.
                if (!this.m_dragging)
                {
                    if (MouseButtons.Left == e.Button)
                    {
                        // Only Control alone toggles; Control combined with another modifier acts
                        // as a plain click.
                        bool iscntrlDown = ModifierKeys == Keys.Control;
                        if (!iscntrlDown)
                        {
                            foreach (SliderControl c in this.m_selectedSliders)
                            {
                                if (slider != c)
                                {
                                    c.Selected = false;
                                }
                            }

                            this.m_selectedSliders.Clear();
                            this.m_selectedSliders.Add(slider);
                            slider.Selected = true;
                        }
                        else
                        {
                            if (this.m_selectedSliders.Contains(slider))
                            {
                                this.m_selectedSliders.Remove(slider);
                                slider.Selected = false;
                            }
                            else
                            {
                                this.m_selectedSliders.Add(slider);
                                slider.Selected = true;
                            }
                        }
                    }
                }
                else
                {
                    this.m_dragging = false;
                }
            }
        }

        /// <summary>
        /// Event handler for a key down on slider control.
        /// </summary>
        /// <param name="sender">Slider control.</param>
        /// <param name="e">KeyEvent Arguments.</param>
        private void slider_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard supported only for Delete Key at present.
            if (Keys.Delete == e.KeyCode)
            {
                // Deletion only edits the key list; ReloadMap afterwards rebuilds sliders, so the
                // list being iterated is not changed during the loop.
                foreach (SliderControl control in this.m_selectedSliders)
                {
                    GradientKeyColor color = control.BackingObject as GradientKeyColor;

                    // Do not allow removal of extreme sliders.
                    if (null != color && 0.0 != color.KeyLocation && 1.0 != color.KeyLocation)
                    {
                        if (this.m_gradientKeyColors.Contains(color))
                        {
                            this.m_gradientKeyColors.Remove(color);
                        }
                    }
                }

                this.ReloadMap();

                // Fire the event for gradient change.
                if (null != this.GradientMapChanged)
                {
                    // The KeyEventArgs is passed as the EventArgs of the change event.
                    this.GradientMapChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Event handler for slider mouse down.
        /// </summary>
        /// <param name="sender">SliderControl being sent when mouse down is triggered.</param>
        /// <param name="e">Mouse event handler.</param>
        private void slider_MouseDown(object sender, MouseEventArgs e)
        {
            // Resetting first means a click with another button leaves the drag origin at 0,0.
            this.m_sliderMouseDownPoint = Point.Empty;
            SliderControl slider = sender as SliderControl;
            if (null != slider)
            {
                if (MouseButtons.Left == e.Button)
                {
                    bool iscntrlDown = ModifierKeys == Keys.Control;
                    if (!iscntrlDown)
                    {
                        foreach (SliderControl c in this.m_selectedSliders)
                        {
                            if (slider != c)
                            {
                                c.Selected = false;
                            }
                        }

                        this.m_selectedSliders.Clear();
                        this.m_selectedSliders.Add(slider);
                        slider.Selected = true;
                    }

                    Point screenPoint = slider.PointToScreen(e.Location);
                    // Stored in this control's coordinates so drag deltas are measured against the
                    // parent, not the slider that moves under the mouse.
                    this.m_sliderMouseDownPoint = this.PointToClient(screenPoint);
                }

                // Enable OnGradientKey mouse down event.
                if (null != this.GradientKeyMouseDown)
                {
                    GradientKeyEventArgs keyArgs = new GradientKeyEventArgs((GradientKeyColor)slider.BackingObject);
                    this.GradientKeyMouseDown(this, keyArgs);
                    // When not cancelled the sliders are rebuilt, which drops the selection just
                    // made in this handler.
                    if (!keyArgs.Cancel)
                    {
                        this.ReloadMap();
                        if (null != this.GradientMapChanged)
                        {
                            this.GradientMapChanged(this, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for slider mouse double click.
        /// </summary>
        /// <param name="sender">SliderControl being sent when mouse double click is triggered.</param>
        /// <param name="e">Mouse event handler.</param>
        private void slider_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SliderControl slider = sender as SliderControl;
            if (this.m_sliders.Contains(slider))
            {
                GradientKeyColor key = (GradientKeyColor)slider.BackingObject;
                if (this.m_gradientKeyColors.Contains(key))
                {
                    if (null != this.GradientKeyDoubleClick)
                    {
                        GradientKeyEventArgs keyArgs = new GradientKeyEventArgs(key);
                        this.GradientKeyDoubleClick(this, keyArgs);
                        if (!keyArgs.Cancel)
                        {
                            int index = this.m_gradientKeyColors.IndexOf(key);
                            // The handler may substitute a different key object, which replaces
                            // the original at the same position.
                            this.m_gradientKeyColors[index] = keyArgs.GradientKey;
                            this.ReloadMap();

                            // Fire the event for gradient change.
                            if (null != this.GradientMapChanged)
                            {
                                this.GradientMapChanged(this, e);
                            }
                        }
                    }
                    else
                    {
                        // Show the color dialog.
                        ColorDialog dlg = new ColorDialog();
                        dlg.Color = key.KeyColor;
                        // Only the color changes, so the thumb and gradient are updated without
                        // rebuilding the sliders.
                        if (DialogResult.OK == dlg.ShowDialog())
                        {
                            ((GradientKeyColor)slider.BackingObject).KeyColor = dlg.Color;
                            slider.CustomThumbColor = dlg.Color;
                            this.Invalidate();

                            // Fire the event for gradient change since user changed the slider color.
                            if (null != this.GradientMapChanged)
                            {
                                this.GradientMapChanged(this, e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for a slider mouse move.
        /// </summary>
        /// <param name="sender">SliderControl being sent when mouse up is triggered.</param>
        /// <param name="e">Mouse event handler.</param>
        private void slider_MouseMove(object sender, MouseEventArgs e)
        {
            SliderControl slider = sender as SliderControl;
            if (null != slider)
            {
                if (MouseButtons.Left == e.Button)
                {
                    // Any left-button move counts as a drag, so the following mouse up skips
                    // selection changes.
                    this.m_dragging = true;
                    var screenPoint = slider.PointToScreen(e.Location);
                    var parentPoint = this.PointToClient(screenPoint);
                    int displacement;

                    if (Orientation.Horizontal == this.m_orientation)
                    {
                        displacement = parentPoint.X - this.m_sliderMouseDownPoint.X;
                    }
                    else
                    {
                        displacement = parentPoint.Y - this.m_sliderMouseDownPoint.Y;
                    }

                    // Zero displacement leaves the drag origin unchanged, so sub-step motion
                    // accumulates.
                    if (0 == displacement)
                    {
                        return;
                    }
                    else
                    {
                        // Do not move locked sliders at extremes.
                        foreach (SliderControl s in this.m_selectedSliders)
                        {
                            GradientKeyColor colorKey = (GradientKeyColor)s.BackingObject;
                            // An end key in the selection blocks the whole drag.
                            if ((0.0 == colorKey.KeyLocation) || (1.0 == colorKey.KeyLocation))
                            {
                                return;
                            }

                            double changedKeyLocation;
                            if (Orientation.Horizontal == this.m_orientation)
                            {
                                // Pixels convert to key units by the gradient length: 30 pixels
                                // over a width of 300 adds 0.1.
                                changedKeyLocation = colorKey.KeyLocation + ((double)displacement / (double)this.GradientBitmapRectangle.Width);
                            }
                            else
                            {
                                changedKeyLocation = colorKey.KeyLocation + ((double)displacement / (double)this.GradientBitmapRectangle.Height);
                            }

                            // If new location is not feasible return.
                            if (changedKeyLocation < s.MinLocation || changedKeyLocation > s.MaxLocation)
                            {
                                return;
                            }
                        }

                        // If above test s are passed move the sliders.
                        foreach (SliderControl s in this.m_selectedSliders)
                        {
                            this.MoveSlider(s, displacement);
                        }

                        // The origin moves only after a successful step, so a rejected move is
                        // retried from the same point.
                        this.m_sliderMouseDownPoint = parentPoint;

                        // Fire the event for gradient change.
                        if (null != this.GradientMapChanged)
                        {
                            this.GradientMapChanged(this, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Move slider of a control.
        /// </summary>
        /// <param name="control">Slider control.</param>
        /// <param name="displacement">Slider displacement.</param>
        private void MoveSlider(SliderControl control, int displacement)
        {
            GradientKeyColor colorKey = (GradientKeyColor)control.BackingObject;
            double changedKeyLocation;
            if (Orientation.Horizontal == this.m_orientation)
            {
                changedKeyLocation = colorKey.KeyLocation + ((double)displacement / (double)this.GradientBitmapRectangle.Width);
            }
            else
            {
                changedKeyLocation = colorKey.KeyLocation + ((double)displacement / (double)this.GradientBitmapRectangle.Height);
            }

            // The bounds are inclusive, so a key may reach its neighbour's location and give a
            // zero-length segment.
            if (changedKeyLocation >= control.MinLocation && changedKeyLocation <= control.MaxLocation)
            {
                int newSliderIndex = this.m_sliders.IndexOf(control);
                int keyIndex = this.m_gradientKeyColors.IndexOf(colorKey);
                // Neighbouring sliders' bounds are updated so they cannot cross this key.
                // Read-only keys have no slider, so neighbours in m_sliders may not be adjacent
                // keys.
                if (0 < newSliderIndex && 0 < keyIndex && this.m_sliders[newSliderIndex - 1].BackingObject == this.m_gradientKeyColors[keyIndex - 1])
                {
                    this.m_sliders[newSliderIndex - 1].MaxLocation = changedKeyLocation;
                }

                if (this.m_sliders.Count - 1 > newSliderIndex && this.m_gradientKeyColors.Count - 1 > keyIndex && this.m_sliders[newSliderIndex + 1].BackingObject == this.m_gradientKeyColors[keyIndex + 1])
                {
                    this.m_sliders[newSliderIndex + 1].MinLocation = changedKeyLocation;
                }

                // Persist the changed location to the key.
                colorKey.KeyLocation = changedKeyLocation;

                // Move slider.
                control.Location = this.GetSliderLocation(colorKey);
                // Forces an immediate repaint so the gradient follows the drag without waiting for
                // idle.
                this.Update();
            }
        }

        /// <summary>
        /// Reload the map with repositioned sliders and refreshed gradient area.
        /// </summary>
        private void ReloadMap()
        {
            this.CreateSliders();
            this.Invalidate();
        }

        /// <summary>
        /// Draw gradient gradient of key colors.
        /// </summary>
        /// <param name="graphics">Graphics to draw onto.</param>
        private void DrawGradient(Graphics graphics)
        {
            // Color.Empty is transparent black, so unpainted parts of the bitmap stay transparent.
            graphics.Clear(Color.Empty);

            var mode = (Orientation.Horizontal == this.m_orientation) ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;

            // Iterate till one gradient less than total number of color keys, a gradient requires two colors.
            for (int i = 0; i < this.m_gradientKeyColors.Count - 1; i++)
            {
                GradientKeyColor colorKeyA = this.m_gradientKeyColors[i];
                GradientKeyColor colorKeyB = this.m_gradientKeyColors[i + 1];

                // Calculate the color key widths.
                float keyLength = (float)((LinearGradientMode.Horizontal == mode) ? this.GradientBitmapRectangle.Width * (colorKeyB.KeyLocation - colorKeyA.KeyLocation) : this.GradientBitmapRectangle.Height * (colorKeyB.KeyLocation - colorKeyA.KeyLocation));
                float startValue;

                // Keys sharing a location give zero length and are skipped, since a gradient brush
                // cannot span zero size.
                if (keyLength > 0)
                {
                    startValue = (float)((LinearGradientMode.Horizontal == mode) ? this.GradientBitmapRectangle.Width * colorKeyA.KeyLocation : this.GradientBitmapRectangle.Height * colorKeyA.KeyLocation);
                    RectangleF keyArea;

                    // Calculate the color key longitudes.
                    if (LinearGradientMode.Horizontal == mode)
                    {
                        keyArea = new RectangleF(startValue, 0, keyLength, this.GradientBitmapRectangle.Height);
                    }
                    else
                    {
                        keyArea = new RectangleF(0, startValue, this.GradientBitmapRectangle.Width, keyLength);
                    }

                    try
                    {
                        Brush keyBrush = new LinearGradientBrush(keyArea, colorKeyA.KeyColor, colorKeyB.KeyColor, mode);
                        graphics.FillRectangle(keyBrush, keyArea);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Ignored
                    }
                }
            }
        }

        /// <summary>
        /// Method to convert location into a color.
        /// </summary>
        /// <param name="point">Location of color.</param>
        /// <returns>Color at a point on the bitmap.</returns>
        private Color LocationToColor(Point point)
        {
            return this.m_colorBitmap.GetPixel(point.X, point.Y);
        }

        /// <summary>
        /// Method to get slider location.
        /// </summary>
        /// <param name="colorKey">Color key for which to get slider location.</param>
        /// <returns>Slider location.</returns>
        private Point GetSliderLocation(GradientKeyColor colorKey)
        {
            Point controlLocation = new Point();
            Rectangle colorBounds = this.GradientBitmapRectangle;

            if (Orientation.Vertical == this.m_orientation)
            {
                // The slider is centred on the key: with top 10, height 200 and location 0.5,
                // keyPosition is 110 and a thumb of 10 puts the slider at 105.
                double keyPosition = Math.Floor(colorBounds.Top + (colorBounds.Height * colorKey.KeyLocation));
                controlLocation.X = Convert.ToInt32(colorBounds.Left - this.m_sliderThumbSize);
                controlLocation.Y = Convert.ToInt32(keyPosition - (this.m_sliderThumbSize / 2));
            }

            if (Orientation.Horizontal == this.m_orientation)
            {
                double keyPosition = Math.Floor(colorBounds.Left + (colorBounds.Width * colorKey.KeyLocation));
                controlLocation.X = Convert.ToInt32(keyPosition - (this.m_sliderThumbSize / 2));
                controlLocation.Y = Convert.ToInt32(colorBounds.Top - this.m_sliderThumbSize);
            }

            return controlLocation;
        }

        #endregion

        #region Graphical events

        /// <summary>
        /// Overridable to control the creation of control.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.CreateSliders();
        }

        /// <summary>
        /// OnPaint method, also paints the component.
        /// </summary>
        /// <param name="e">Paint Event Args.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap is rebuilt on every paint, so LocationToColor always reads the gradient
            // as last drawn.
            if (null != this.m_colorBitmap)
            {
                this.m_colorBitmap.Dispose();
            }

            this.m_colorBitmap = new Bitmap(this.GradientBitmapRectangle.Width, this.GradientBitmapRectangle.Height);
            Graphics graphics = Graphics.FromImage(this.m_colorBitmap);
            this.DrawGradient(graphics);

            // Drawn through a separate Graphics rather than e.Graphics, offset by two pixels
            // across the gradient.
            Graphics parentGraphics = this.CreateGraphics();
            int parentHOffset = Orientation.Horizontal == this.m_orientation ? 0 : 2;
            int parentVOffset = Orientation.Horizontal == this.m_orientation ? 2 : 0;
            parentGraphics.DrawImageUnscaled(this.m_colorBitmap, this.m_sliderThumbSize + parentHOffset, this.m_sliderThumbSize + parentVOffset);
            graphics.Dispose();
            parentGraphics.Dispose();
        }

        /// <summary>
        /// Method to handle mouse down events.
        /// </summary>
        /// <param name="e">MouseEventArgs related to mouse down event.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Create a gradient key at location of mouse down.
            Point p = new Point(e.X - this.m_sliderThumbSize, e.Y - this.m_sliderThumbSize);
            double mouseLocationRatio;

            if (Orientation.Horizontal == this.m_orientation)
            {
                mouseLocationRatio = (double)p.X / this.GradientBitmapRectangle.Width;
            }
            else
            {
                mouseLocationRatio = (double)p.Y / this.GradientBitmapRectangle.Height;
            }

            // Check if the location lies in the gradient area and key creation is possible.
            if (this.GradientBitmapRectangle.Contains(e.Location) && this.m_gradientKeyColors.Count < this.m_maximumKeys)
            {
                // A point outside the bitmap makes GetPixel throw ArgumentOutOfRangeException,
                // which cancels the new key.
                try
                {
                    // Determine the color at that location.
                    Color clr = this.LocationToColor(p);

                    // Create a key.
                    GradientKeyColor colorKey = new GradientKeyColor(clr, mouseLocationRatio, this.m_gradientKeyColors.Count);

                    // The new key is appended, then ReloadMap sorts the list into place and gives
                    // it a slider and its index.
                    this.m_gradientKeyColors.Add(colorKey);
                    this.ReloadMap();

                    // Select the slider.
                    foreach (SliderControl s in this.m_sliders)
                    {
                        // The rebuild cleared the selection, so the new slider becomes the only
                        // selected one.
                        if (s.BackingObject == colorKey)
                        {
                            s.Selected = true;
                            this.m_selectedSliders.Add(s);
                            break;
                        }
                    }

                    // Fire event for change in gradient.
                    if (null != this.GradientMapChanged)
                    {
                        this.GradientMapChanged(this, new EventArgs());
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Ignored
                }
            }
        }
        #endregion
    }
}
