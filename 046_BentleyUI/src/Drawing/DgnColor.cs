using System;
using System.Windows.Media;

namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// Define the color to be used in Microstation elements. 
    /// Color Index, ColorBook index, and RGB .
    /// </summary>
    public class DgnColor
        {
        /// <summary>
        /// m_colorIndex keeps its default of 0 for Rgb and ColorBook colours. Only the Indexed,
        /// ByLevel and ByCell constructors assign it.
        /// </summary>
        private DgnColorType m_colorType;
        private int m_colorIndex;
        private Color m_mediaColor;
        private string m_colorBook;
        private string m_colorName;

        internal DgnColor() { }

        private DgnColor(DgnColorType colorType, Color rgbColor)
            {
            m_colorType = colorType;
            m_mediaColor = rgbColor;
            // ColorIndex carries sentinels for these types: -1 means ByLevel and -2 means ByCell.
            // They keep such colours apart in Equals from indexed colours with the same RGB.
            if (colorType == DgnColorType.ByLevel)
                m_colorIndex = -1;
            else if (colorType == DgnColorType.ByCell)
                m_colorIndex = -2;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rgbColor"></param>
        private DgnColor(Color rgbColor)
            {
            m_colorType = DgnColorType.Rgb;
            m_mediaColor = rgbColor;
            }
        
        /// <summary>
        /// The book and name are returned only while the type is ColorBook. If the type is later
        /// changed through the internal setter, BookName and ColorName return null.
        /// </summary>
        private DgnColor(string colorBook, string colorName, Color rgbColor)
            {
            m_colorType = DgnColorType.ColorBook;
            m_colorBook = colorBook;
            m_colorName = colorName;
            m_mediaColor = rgbColor;
            }
        
        private DgnColor(byte colorIndex, Color rgbColor)
            {
            m_colorType = DgnColorType.Indexed;
            m_colorIndex = colorIndex;
            m_mediaColor = rgbColor;
            }
        /// <summary>
        /// Color type
        /// </summary>
        public DgnColorType DgnColorType
            {
            get { return m_colorType; }
            internal set { m_colorType = value; }
            }

        /// <summary>
        /// Color book name
        /// </summary>
        public string BookName
            {
            get
                {
                if (this.DgnColorType == DgnColorType.ColorBook)
                    return m_colorBook;
                return null;
                }
            }

        /// <summary>
        /// Color name in color book
        /// </summary>
        public string ColorName
            {
            get
                {
                if (this.DgnColorType == DgnColorType.ColorBook)
                    return m_colorName;
                return null;
                }
            }

        /// <summary>
        /// Gets the color as System.Drawing.Color value.
        /// </summary>
        public System.Drawing.Color SDColor
            {
            get
                {
                // Alpha is carried across as well. The Create* factories use Color.FromRgb, so
                // their colours have A = 255.
                return System.Drawing.Color.FromArgb(m_mediaColor.A, m_mediaColor.R, m_mediaColor.G, m_mediaColor.B);
                }
            }

        /// <summary>
        /// Gets or sets the color as System.Windows.Media.Color value.
        /// </summary>
        public Color Color
            {
            get
                {
                return m_mediaColor;
                }
            set
                {
                m_mediaColor = value;
                }
            }

        /// <summary>
        /// Gets or sets the red channel-color value.
        /// </summary>
        public byte R
            {
            get
                {
                return m_mediaColor.R;
                }
            set
                {
                // m_mediaColor is a struct field, so setting a channel changes this instance in
                // place.
                m_mediaColor.R = value;
                }
            }

        /// <summary>
        /// Gets or sets the green channel-color value.
        /// </summary>
        public byte G
            {
            get
                {
                return m_mediaColor.G;
                }
            set
                {
                m_mediaColor.G = value;
                }
            }

        /// <summary>
        /// Gets or sets the blue channel-color value.
        /// </summary>
        public byte B
            {
            get
                {
                return m_mediaColor.B;
                }
            set
                {
                m_mediaColor.B = value;
                }
            }

        /// <summary>
        /// Gets the Color Index.
        /// </summary>
        public int ColorIndex
            {
            get
                {
                return m_colorIndex;
                }
            }

        #region override object

        public override bool Equals(object obj)
            {
            DgnColor color = obj as DgnColor;
            if (color == null)
                return false;

            // Book name and colour name are not compared. Two ColorBook colours with equal RGB are
            // equal even if they come from different books.
            return (color.DgnColorType == this.DgnColorType && color.Color == this.Color && color.ColorIndex == this.ColorIndex);

            }

        public override int GetHashCode()
            {
            // Only fields that Equals also compares are hashed, which keeps equal objects on equal
            // hash codes.
            return (this.Color.GetHashCode() ^ this.DgnColorType.GetHashCode());
            }
        #endregion

        #region Public Static Method

        /// <summary>
        /// Create a DgnColor using the RGB components.
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <returns></returns>
        public static DgnColor CreateRGBColor(byte red, byte green, byte blue)
            {
            Color c = Color.FromRgb(red, green, blue);
            return new DgnColor(c);
            }

        /// <summary>
        /// Create a DgnColor using Index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <returns></returns>
        public static DgnColor CreateIndexColor(byte index, byte red, byte green, byte blue)
            {
            Color c = Color.FromRgb(red, green, blue);
            return new DgnColor(index, c);
            }

        /// <summary>
        /// Create a DgnColor using the ColorBook Index and color name.
        /// </summary>
        /// <param name="colorBook"></param>
        /// <param name="colorName"></param>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <returns></returns>
        public static DgnColor CreateColorBookColor(string colorBook, string colorName, byte red, byte green, byte blue)
            {
            Color c = Color.FromRgb(red, green, blue);
            return new DgnColor(colorBook, colorName, c);
            }

        /// <summary>
        /// Create a ByLevelColor. Can only used in Keys in DgnFillColor.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static DgnColor CreateByLevelColor(DgnColor color)
            {
            // Only the RGB of the source is kept; its type and index are replaced. A null source
            // throws when its Color is read.
            return new DgnColor(DgnColorType.ByLevel, color.Color);
            }

        /// <summary>
        /// Create a ByCellColor. Can only used in Keys in DgnFillColor.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static DgnColor CreateByCellColor(DgnColor color)
            {
            return new DgnColor(DgnColorType.ByCell, color.Color);
            }
        #endregion

        }
    }
