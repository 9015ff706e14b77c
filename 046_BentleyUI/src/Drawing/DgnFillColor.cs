using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// Gets or sets a flag to indicate the element fill color, fill color mode, and fill color gradient information if MSElement.Gradient_Fill is true.
    /// Can inherit from DgnColor to realize NULLS color.
    /// </summary>
    public class DgnFillColor : DgnColor, ICloneable
        {
        #region private member

        // Controls orientation of gradient fill fill/pattern
        private double m_gradientAngle;

        // Controls hue of gradient 0.0 to 1.0
        private double m_tint;

        // Controls severity of gradient 0.0 to 1.0
        private double m_shift;

        // Gradient Mode
        private GradientMode m_gradientMode;

        // Gradient Color Mode TwoColor, ThreeColor, multi-color, single color
        private GradientColorType m_colorType;

        // keys of gradient fill
        private ObservableCollection<DgnKeyColor> m_keys;

        //Controls wether the ColorTable is in direct or inverted order when applying Gradient Fill.
        private bool m_inverted;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DgnFillColor()
            {
            // The base RGB is left at default(Color), transparent black. ColorType stays at its
            // enum default until a key-taking constructor sets it.
            this.DgnColorType = DgnColorType.GradientFill;
            m_gradientMode = GradientMode.Linear;
            m_keys = new ObservableCollection<DgnKeyColor>();
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rgbColor"></param>
        public DgnFillColor(Color rgbColor)
            : this(new DgnKeyColor(0,rgbColor))
            { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="color"></param>
        public DgnFillColor(DgnKeyColor color)
            : this()
            {
            // A single-colour fill holds exactly one key. The Color constructor places that key at
            // location 0.
            m_keys.Add(color);
            m_colorType = GradientColorType.SingleColor;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rgbColor1"></param>
        /// <param name="rgbColor2"></param>
        public DgnFillColor(Color rgbColor1, Color rgbColor2)
            : this(new DgnKeyColor(0,rgbColor1))
            {
            // The two-colour ramp runs from location 0 to location 1, the full range that
            // DgnKeyColor.Location accepts.
            m_keys.Add( new DgnKeyColor(1,rgbColor2));
            m_colorType = GradientColorType.TwoColor;
            }

        #endregion

        #region public member

        /// <summary>
        /// Orientation of the gradient angle. Value is between 0 and MaxAngle
        /// </summary>
        public double GradientAngle
            {
            get
                {
                return m_gradientAngle;
                }
            set
                {
                m_gradientAngle = value;
                }
            }

        /// <summary>
        /// Controls hue of the gradient between 0.0 and 1.0
        /// </summary>
        /// <remarks>If both Shift and Tint are 0, then fill is solid. If different from 0, Fill colors are varying by Tint or Shift over the area.</remarks>
        public double Tint
            {
            get
                {
                return m_tint;
                }
            set
                {
                m_tint = value;
                }
            }

        /// <summary>
        /// Controls severity of the gradient between 0.0 to 1.0
        /// </summary>
        /// <remarks>If both Shift and Tint are 0, then fill is solid. If different from 0, Fill colors are varying by Tint or Shift over the area.</remarks>
        public double Shift
            {
            get
                {
                return m_shift;
                }
            set
                {
                m_shift = value;
                }
            }

        /// <summary>
        /// Gets or sets the Gradient Mode.
        /// </summary>
        public GradientMode GradientMode
            {
            get
                {
                return m_gradientMode;
                }
            set
                {
                m_gradientMode = value;
                }
            }

        /// <summary>
        /// Gets or sets the color mode.
        /// </summary>
        /// <remarks>Mixed mode means multi-color mode.</remarks>
        public GradientColorType ColorType
            {
            get
                {
                return m_colorType;
                }
            set
                {
                m_colorType = value;
                }
            }

        /// <summary>
        /// Controls wether the ColorTable is in direct or inverted order when applying Gradient Fill.
        /// </summary>
        public bool Inverted
            {
            get
                {
                return m_inverted;
                }
            set
                {
                m_inverted = value;
                }
            }

        /// <summary>
        /// Gets Key colors than the gradient ramps between.
        /// </summary>
        public ObservableCollection<DgnKeyColor> Keys
            {
            get
                {
                return m_keys;
                }

            // The setter replaces the collection object itself. Handlers subscribed to the old
            // ObservableCollection do not see changes made to the new one.
            set
                {
                m_keys = value;
                }
            }

        #endregion

        #region ICloneable Members

        public object Clone()
            {
            // MemberwiseClone would share the key collection between the copies. A new collection
            // with cloned keys keeps later edits from reaching the original.
            DgnFillColor fillColor = this.MemberwiseClone() as DgnFillColor;
            fillColor.Keys = new ObservableCollection<DgnKeyColor>();
            foreach (DgnKeyColor key in this.Keys)
                {
                fillColor.Keys.Add(key.Clone() as DgnKeyColor);
                }
            return fillColor;
            }

        #endregion
        }
    }
