using System;
using System.Windows.Media;

namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// Gets or sets color values making up a key color.
    /// </summary>
    /// <remarks>Lets you specify the RGB components of the key color.
    /// The RGB implicitly defines the hue and tint of the key color.
    /// </remarks>
    public class DgnKeyColor : DgnColor, ICloneable
        {
        #region private member

        // Relative Location of the color in the gradient fill
        double m_location;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="location"></param>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        public DgnKeyColor(double location, byte red, byte green, byte blue)
            : this(location,Color.FromRgb(red,green,blue))
            { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="location"></param>
        /// <param name="color"></param>
        public DgnKeyColor(double location, Color color)
            {
            // Location is set last so that an out-of-range value throws only after the colour
            // fields are filled in.
            this.DgnColorType = DgnColorType.Rgb;
            this.Color = color;
            this.Location = location;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="location"></param>
        /// <param name="color"></param>
        public DgnKeyColor(double location, DgnColor color)
            {
            // Only the type and RGB are copied; the index, book and name are not taken from the
            // source.
            this.DgnColorType = color.DgnColorType;
            this.Color = color.Color;
            Location = location;
            }
        #endregion

        #region public member

        /// <summary>
        /// Relative location of the color in the cycle of the Color Table.
        /// </summary>
        /// <remarks>Value is between 0.0 and 1.0</remarks>
        public double Location
            {
            get
                {
                return m_location;
                }
            set
                {
                // An unchanged value skips the range check. The field starts at 0, so a location
                // of 0 is accepted without a test.
                if ( m_location != value)
                    {
                    // Both bounds are inclusive, so 0.0 and 1.0 are valid.
                    if (0.0 > value || 1.0 < value)
                        throw new ArgumentException("Value should be between 0 and 1.");

                    m_location = value;
                    }
                }
            }

        /// <summary>
        /// Base on the DgnColorType, create the DgnColor object.
        /// </summary>
        public DgnColor DgnColor
            {
            get
                {
                // The result is a new plain DgnColor rather than this key, so callers get no
                // Location from it. ByLevel and ByCell results carry index -1 and -2.
                switch (this.DgnColorType)
                    {
                    case DgnColorType.ColorBook:
                        return CreateColorBookColor(this.BookName, this.ColorName, this.R, this.G, this.B);
                    case DgnColorType.Indexed:
                        return CreateIndexColor((byte)this.ColorIndex, this.R, this.G, this.B);
                    case DgnColorType.ByLevel:
                        return CreateByLevelColor(this);
                    case DgnColorType.ByCell:
                        return CreateByCellColor(this);
                    default:
                        return CreateRGBColor(this.R, this.G, this.B);
                    }
                }
            }
        #endregion

        #region ICloneable Members

        public object Clone()
            {
            // Only Location and RGB are passed on, so the clone is always an Rgb key.
            return new DgnKeyColor(this.Location, this.Color);
            }
        #endregion
        }
    }
