//
//  GradientKeyColor.cs - Class for hosting "color key" information as used for gradient rendering
//
using System;
using System.ComponentModel;
using System.Linq;

using System.Drawing;
using System.Drawing.Design;

namespace Bentley.UI.Controls.WinForms
    {
    public class GradientKeyColor
        {
        // Member variables
        private double  m_location;
        private int m_colorIndex;
        private System.Drawing.Color    m_color     = System.Drawing.Color.Empty;
        private string  m_colorBookName             = string.Empty;
        private string  m_colorName                 = string.Empty;

        private bool    m_readOnly;


        /// <summary>
        /// Construction, accepting System.Drawing.Color (default implementation), the key position location and a color index.
        /// <para>
        /// The "key position location" is a double with values spanning from 0.0 to 1.0 where 0.0 represents the start of a range
        /// and 1.0 represents the end of a range.
        /// </para>  
        /// </summary>
        /// <param name="color">Color</param>
        /// <param name="location">Position of color "key" location</param>
        /// <param name="index">Color index</param>
        public GradientKeyColor(Color color, double location, int index)
            {
            // Color.Empty is rejected because drawing code elsewhere uses it to mean "no colour".
            if (Color.Empty == color)
                throw new System.ArgumentNullException("color");

            // Locations must lie in 0.0..1.0, both ends included. The constructor accepts a
            // negative index even though the KeyIndex setter rejects one.
            if (0.0 > location || 1.0 < location)
                throw new System.ArgumentException("Key location should be 0.0 to 1.0");

            m_color     = color;
            m_location  = location;
            m_colorIndex = index;
            }


        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the Color
        /// </summary>
        public System.Drawing.Color KeyColor
            {
            get { return m_color; }
            set 
            {
            if (Color.Empty == value)
                throw new System.ArgumentNullException("value");

                m_color = value;
            }
            }

        /// <summary>
        /// Gets or set the color key "position", with a normalized value of 0.0 to 1.0
        /// <para>
        /// The "key position location" is a double with values spanning from 0.0 to 1.0.
        /// </para>
        /// </summary>
        public double KeyLocation
            {
            get { return m_location; }
            set 
            {
            if (0.0 > value || 1.0 < value)
                throw new System.ArgumentException("Key location should be 0.0 to 1.0");

                m_location = value; 
            }
            }

        /// <summary>
        /// Gets or sets the Key ColorIndex
        /// </summary>
        public int KeyIndex
            {
            get 
                {
                return m_colorIndex;
                }
            set
                {
                if (0 > value)
                    throw new System.ArgumentException("Index should be non-negative");
                else
                    m_colorIndex = value;
                }
            }

        /// <summary>
        /// Gets or sets the color book name
        /// </summary>
        public string ColorBookName
            {
            get { return m_colorBookName; }
            set { m_colorBookName = value; }
            }

        /// <summary>
        /// Gets or Sets ColorNames
        /// </summary>
        public string ColorName
            {
            get 
                {
                // If the color name is not set then return the html color name
                if (string.IsNullOrEmpty(m_colorName))
                    return m_color.Name;

                return m_colorName;
                }
            set 
                {
                // Setting the name equal to the colour's own name is ignored, so the fallback
                // stays in effect. Storing null or empty also restores the fallback.
                if (value != m_color.Name)
                    m_colorName = value;
                }
            }

        /// <summary>
        /// Gets or sets the readonly mode of the color key
        /// </summary>
        public bool ReadOnly
            {
            get
                {
                return m_readOnly;
                }
            set
                {
                m_readOnly = value;
                }
            }

        #endregion Public Instance Properties


        #region Public Instance Methods

        /// <summary>
        /// Returns cloned copy of this instance
        /// </summary>
        /// <returns>Returns a copy of this instance</returns>
        public GradientKeyColor Clone()
            {
            // Copies the ColorName getter's value, so a fallback name becomes an explicit name on
            // the clone.
            return
                new GradientKeyColor(m_color, m_location, m_colorIndex)
                    {
                    ReadOnly = ReadOnly,
                    ColorBookName = ColorBookName,
                    ColorName = ColorName,
                    };
            }

        #endregion Public Instance Methods
        }
}
