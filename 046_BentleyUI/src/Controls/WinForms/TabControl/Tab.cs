/***************************Required Namespaces*******************************/
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.TabControl
{
    ///	<summary>
    ///	Class that encapsulation methods for the tabs.
    ///	</summary>
    public class Tab : Component
    {
        /***************************Constructors**************************************/
        ///	<summary>
        ///	Constructor
        ///	</summary>
        public Tab()
        {
            m_TextFormat = new StringFormat(StringFormatFlags.NoWrap);
            m_TextFormat.Alignment = StringAlignment.Center;
            m_TextFormat.LineAlignment = StringAlignment.Center;
        }
        ///	<summary>
        ///	Constructor that creates a tab with the given text.
        ///	</summary>
        public Tab(string sText) : this()
        {
            m_sText = sText;
        }
        ///	<summary>
        ///	Constructor that creates a tab with the given text using the specified font.
        ///	</summary>
        public Tab(string sText, Font oFont) : this()
        {
            m_Font = oFont;
            m_sText = sText;
        }

        ///	<summary>
        ///	Destructor
        ///	</summary>
        ~Tab()
        {
            // Fonts, region and format are owned by the tab and released here, including fonts
            // that were passed into the constructor or property setters.
            if (m_ActiveFont != null) m_ActiveFont.Dispose();
            if (m_HotFont != null) m_HotFont.Dispose();
            if (m_Font != null) m_Font.Dispose();
            if (m_oRgn != null) m_oRgn.Dispose();
            if (m_TextFormat != null) m_TextFormat.Dispose();

            m_ActiveFont = null;
            m_HotFont = null;
            m_Font = null;
            m_oRgn = null;
            m_TextFormat = null;
            m_aPoints = null;
        }

        /***************************Instance Variables********************************/
        protected int m_nX;
        protected int m_nY;
        protected int m_nHeight;
        protected short m_nSlope;
        protected short m_nImgSpace;
        protected bool m_bOverlaySlope = false;

        protected Font m_Font;
        protected Font m_HotFont;
        protected Font m_ActiveFont;
        protected StringFormat m_TextFormat;

        protected TabBorders m_nBorderSides;
        protected TabStyle m_nStyle;

		internal TabCtl m_oParent = null;
        protected Region m_oRgn;
        protected Point[] m_aPoints = null;
        protected Rectangle m_ImgArea = new Rectangle(0, 0, 0, 0);
        protected Rectangle m_TxArea = new Rectangle(0, 0, 0, 0);
        protected TabDirection m_nDirection = TabDirection.Top;
        protected string m_toolTipText = null;

        protected string m_sText = "Tab";
        protected int m_nWidth = 40;
        protected int m_nImage = -1;
        protected int m_nHotImage = -1;
        protected short m_nBorderSpace = 3;
        protected bool m_bAutoWidth = true;
        protected bool m_bVisible = true;
        protected Color m_LOColor = Color.Transparent;
        protected Color m_LIColor = Color.Transparent;
        protected Color m_TOColor = Color.Transparent;
        protected Color m_TIColor = Color.Transparent;
        protected Color m_ROColor = Color.DarkGray;
        protected Color m_RIColor = Color.Transparent;
        protected Color m_BOColor = Color.Transparent;
        protected Color m_BIColor = Color.Transparent;
        protected Color m_ALOColor = Color.White;
        protected Color m_ALIColor = Color.Transparent;
        protected Color m_ATOColor = Color.Transparent;
        protected Color m_ATIColor = Color.Transparent;
        protected Color m_AROColor = Color.Black;
        protected Color m_ARIColor = Color.Transparent;
        protected Color m_ABOColor = Color.Black;
        protected Color m_ABIColor = Color.FromArgb(247, 243, 233);
        protected Color m_BackColor = Color.FromArgb(247, 243, 233);
        protected Color m_HotBackColor = Color.FromArgb(247, 243, 233);
        protected Color m_ActiveBackColor = SystemColors.Control;
        protected Color m_ForeColor = Color.DarkGray;
        protected Color m_HotForeColor = Color.Blue;
        protected Color m_ActiveForeColor = SystemColors.ControlText;
        protected TabBorders m_nABorderSides = TabBorders.All;
        protected ContentAlignment m_nImgAlign = ContentAlignment.MiddleLeft;

        internal int m_nIndex = -1;
        protected int m_nRealWidth = -1;
        protected bool m_bSizeChanged = true;
        protected TabState m_nState = TabState.Invisible;
        protected int m_nMinWidth = -1;
        protected int m_nMaxWidth = -1;
        private bool m_showCloseIcon;

        private Color m_closerColorActive = Color.Black;
        private Color m_closerColor = Color.DarkGray;
        private Color m_borderColor = SystemColors.ControlDark;
        private Size m_sizeCloseIcon = new Size(6, 6);

        /***************************Properties****************************************/

        /// <summary>
        /// Gets or sets a value indicating whether the close icon is shown on the tab.
        /// </summary>
        [Category("Behavior")]
        [Browsable(false)]
        public virtual bool ShowCloseIcon
        {
            get { return m_showCloseIcon; }
            set
            {
                m_showCloseIcon = value;
                // Showing the close icon left-aligns the text so the icon, placed after the
                // measured text, lines up with where the text ends.
                TextFormat.Alignment = StringAlignment.Near;
                // With no parent the areas cannot be measured here, so resizing is left to the
                // next Width or Update call.
                if (m_oParent != null)
                    UpdateAreas(-1);

                PropertyChange("ShowCloseIcon", true);
            }
        }
        ///	<summary>
        ///	Value indicating the order of the tab in the tabs collection.
        ///	</summary>
        [Browsable(false)]
        [Category("Behavior")]
        public virtual int Index
        {
            get { return m_nIndex; }
            set
            {
                if (m_oParent == null)
                    return;

                // The parent collection moves this tab; without a parent, setting the index does
                // nothing.
                m_oParent.Tabs.SetObjectIndex(this, value);
            }
        }
        ///	<summary>
        ///	Tab Style. Changing this value will effect predefined properties.
        ///	</summary>
        [Category("Appearance")]
        [DefaultValue(TabStyle.None)]
        [Bindable(false)]
        public virtual TabStyle Style
        {
            set
            {
                if (m_nStyle == value)
                    return;

                m_nStyle = value;

                // Applying a style overwrites the colours, border sides and slope with that
                // style's defaults.
                UpdateStyle();

                PropertyChange("TabStyle", true);
            }
            get
            { return m_nStyle; }
        }
        ///	<summary>
        ///	Property indicating whether the tab is visible.
        ///	</summary>
        [Category("Behavior")]
        [Bindable(false)]
        [DefaultValue(true)]
        public virtual bool Visible
        {
            get
            { return m_bVisible; }
            set
            {
                m_bVisible = value;
                PropertyChange("Visible", true);
            }
        }
        ///	<summary>
        ///	Value indicating the text displayed on the tab.
        ///	</summary>
        [DefaultValue("Tab")]
        [Bindable(false)]
        [Category("Appearance")]
        public virtual string Text
        {
            set
            {
                m_sText = value;
                PropertyChange("Text", true);
            }
            get
            { return m_sText; }
        }
        ///	<summary>
        ///	Value indicating the tool tip text for the tab.
        ///	</summary>
        [DefaultValue(null)]
        [Category("Appearance")]
        [Bindable(false)]
        public string ToolTipText
        {
            set { m_toolTipText = value; }
            get { return m_toolTipText; }
        }
        ///	<summary>
        ///	Value indicating the index of the image contained in the tab controls image
        ///	list(s).
        ///	</summary>
        [Bindable(false)]
        [DefaultValue(-1)]
        [Category("Appearance")]
        public virtual int ImageIndex
        {
            set
            {
                m_nImage = value;
                PropertyChange("ImageIndex", true);
            }
            get
            { return m_nImage; }
        }
        ///	<summary>
        ///	Value indicating the index of the hot image contained in the tab controls image
        ///	list(s).
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        [DefaultValue(-1)]
        public virtual int HotImageIndex
        {
            set
            {
                m_nHotImage = value;
                PropertyChange("HotImageIndex", true);
            }
            get
            { return m_nHotImage; }
        }
        ///	<summary>
        ///	Gets or sets the amount of space around the image when drawn.
        ///	</summary>
        [DefaultValue(0)]
        [Bindable(false)]
        [Category("Appearance")]
        public virtual int ImageSpace
        {
            set
            {
                m_nImgSpace = (short)value;
                PropertyChange("ImageSpace", true);
            }
            get
            { return m_nImgSpace; }
        }
        ///	<summary>
        ///	Value indicating the aligment of the tab image.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public virtual ContentAlignment ImageAlign
        {
            set
            {
                m_nImgAlign = value;
                PropertyChange("ImageAlign", true);
            }
            get
            { return m_nImgAlign; }
        }
        ///	<summary>
        ///	Value indicating the width of the tab. If AutoWidth is true then this returns
        ///	the width of the whole tab region.
        ///	</summary>
        [Category("Appearance")]
        [Bindable(false)]
        public virtual int Width
        {
            set
            {
                // While auto width is on the width comes from the content, so a set width is
                // ignored rather than stored.
                if (m_bAutoWidth)
                    return;

                if (value <= 0)
                    throw new ArgumentException("Width must be greater then 0");

                // The value is cut to a short before being kept in the int field, so widths above
                // 32767 do not round-trip.
                m_nWidth = (short)value;

                PropertyChange("Width", true);
            }
            get
            {
                // Reading the width recomputes stale areas first, which needs a parent when no tab
                // font is set.
                if (m_bSizeChanged)
                    UpdateAreas(-1);

                return m_nWidth;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_nWidth has been changed from its default value.
        /// </summary>
        public bool ShouldPersistWidth()
        {
            // Forty matches the field's initial width, so only a changed fixed width is saved.
            return !m_bAutoWidth && m_nWidth != 40;
        }

        public void ResetWidth() { m_nWidth = 40; m_bSizeChanged = true; }

        ///	<summary>
        ///	Value indicating the total width of the tab including the overlap of the tabs.
        ///	</summary>
        [Browsable(false)]
        public virtual int RealWidth
        {
            get
            {
                if (m_bSizeChanged)
                    UpdateAreas(-1);

                return m_nRealWidth;
            }
        }
        ///	<summary>
        ///	Value indicating the minimum width of the tab.
        ///	</summary>
        [Browsable(false)]
        public virtual int MinWidth
        {
            get
            { return m_nMinWidth; }
        }
        ///	<summary>
        ///	Value indicating the maximum width of the tab.
        ///	</summary>
        [Browsable(false)]
        public virtual int MaxWidth
        {
            get
            { return m_nMaxWidth; }
        }
        ///	<summary>
        ///	Value indicating the slope of the tab. This value will be above 0 if the RealWidth
        ///	property is larger then the Width value.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual int Slope
        {
            set
            {
                m_nSlope = (short)value;
                PropertyChange("Slope", true);
            }
            get
            { return m_nSlope; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_nSlope has been changed from its default value.
        /// </summary>
        public bool ShouldPersistSlope()
        {
            // Excel and InterDev styles use a slope of seven by default; every other style uses
            // zero.
            if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
                return m_nSlope != 7;
            else
                return m_nSlope != 0;
        }

        public void ResetSlope()
        {
            if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
                Slope = 7;
            else
                Slope = 0;
        }

        ///	<summary>
        ///	Value indicating whether the width of the tab is automatic and will be resized
        ///	depending on its contents.
        ///	</summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Bindable(false)]
        public virtual bool AutoWidth
        {
            set
            {
                m_bAutoWidth = value;

                // Turning auto width on clears the fixed width; turning it off starts from 25 if
                // no fixed width remains.
                if (m_bAutoWidth)
                    m_nWidth = 0;
                else if (m_nWidth == 0)
                    m_nWidth = 25;

                PropertyChange("AutoWidth", true);
            }
            get
            { return m_bAutoWidth; }
        }
        ///	<summary>
        ///	Normal state back color.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual Color BackColor
        {
            set
            {
                m_BackColor = value;
                PropertyChange("BackColor", false);
            }
            get
            { return m_BackColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_BackColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistBackColor()
        {
            if (m_nStyle == TabStyle.Excel)
                return m_BackColor != SystemColors.Control;
            else if (m_nStyle == TabStyle.InterDev)
                return m_BackColor != Color.DarkGray;
            else
                return m_BackColor != Color.FromArgb(247, 243, 233);
        }

        public void ResetBackColor()
        {
            if (m_nStyle == TabStyle.Excel)
                BackColor = SystemColors.Control;
            else if (m_nStyle == TabStyle.InterDev)
                BackColor = Color.DarkGray;
            else
                BackColor = Color.FromArgb(247, 243, 233);
        }

        ///	<summary>
        ///	Hot state back color.
        ///	</summary>
        [Category("Appearance")]
        [Bindable(false)]
        public virtual Color HotBackColor
        {
            set
            {
                m_HotBackColor = value;
                PropertyChange("HotBackColor", false);
            }
            get
            { return m_HotBackColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_HotBackColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistHotBackColor()
        {
            if (m_nStyle == TabStyle.Excel)
                return m_HotBackColor != SystemColors.Control;
            else if (m_nStyle == TabStyle.InterDev)
                return m_HotBackColor != Color.DarkGray;
            else
                return m_HotBackColor != Color.FromArgb(247, 243, 233);
        }

        public void ResetHotBackColor()
        {
            if (m_nStyle == TabStyle.Excel)
                HotBackColor = SystemColors.Control;
            else if (m_nStyle == TabStyle.InterDev)
                HotBackColor = Color.DarkGray;
            else
                HotBackColor = Color.FromArgb(247, 243, 233);
        }

        ///	<summary>
        ///	Active state back color.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual Color ActiveBackColor
        {
            set
            {
                m_ActiveBackColor = value;
                PropertyChange("ActiveBackColor", false);
            }
            get
            { return m_ActiveBackColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_ActiveBackColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistActiveBackColor()
        {
            if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
                return m_ActiveBackColor != Color.White;
            else
                return m_ActiveBackColor != SystemColors.Control;
        }

        public void ResetActiveBackColor()
        {
            if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
                ActiveBackColor = Color.White;
            else
                ActiveBackColor = SystemColors.Control;
        }

        ///	<summary>
        ///	Normal state fore color.
        ///	</summary>
        [Category("Appearance")]
        [Bindable(false)]
        public virtual Color ForeColor
        {
            set
            {
                m_ForeColor = value;
                PropertyChange("ForeColor", false);
            }
            get
            { return m_ForeColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_ForeColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistForeColor()
        {
            if (m_nStyle == TabStyle.InterDev)
                return m_ForeColor != Color.White;
            else if (m_nStyle == TabStyle.Excel)
                return m_ForeColor != SystemColors.ControlText;
            else
                return m_ForeColor != Color.DarkGray;
        }

        public void ResetForeColor()
        {
            if (m_nStyle == TabStyle.InterDev)
                ForeColor = Color.White;
            else if (m_nStyle == TabStyle.Excel)
                ForeColor = SystemColors.ControlText;
            else
                ForeColor = Color.DarkGray;
        }

        ///	<summary>
        ///	Hot state fore color.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual Color HotForeColor
        {
            set
            {
                m_HotForeColor = value;
                PropertyChange("HotForeColor", false);
            }
            get
            { return m_HotForeColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_HotForeColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistHotForeColor()
        {
            if (m_nStyle == TabStyle.InterDev)
                return m_HotForeColor != Color.Black;
            else
                return m_HotForeColor != Color.Blue;
        }

        public void ResetHotForeColor()
        {
            if (m_nStyle == TabStyle.InterDev)
                HotForeColor = Color.Black;
            else
                HotForeColor = Color.Blue;
        }

        ///	<summary>
        ///	Active state fore color.
        ///	</summary>
        [Category("Appearance")]
        [Bindable(false)]
        public virtual Color ActiveForeColor
        {
            set
            {
                m_ActiveForeColor = value;
                PropertyChange("ActiveForeColor", false);
            }
            get
            { return m_ActiveForeColor; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_ActiveForeColor has been changed from its default value.
        /// </summary>
        public bool ShouldPersistActiveForeColor()
        {
            return m_ActiveForeColor != SystemColors.ControlText;
        }

        public void ResetActiveForeColor()
        {
            ActiveForeColor = SystemColors.ControlText;
        }

        ///	<summary>
        ///	Normal state font.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual Font Font
        {
            set
            {
                // The font being replaced is disposed, so a font handed to this tab must not be
                // shared with other users.
                if (m_Font != null)
                    m_Font.Dispose();

                m_Font = value;
                PropertyChange("Font", true);
            }
            get
            { return m_Font; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_Font has been changed from its default value.
        /// </summary>
        public bool ShouldPersistFont()
        {
            return m_Font != null;
        }

        public void ResetFont()
        {
            // Setting null disposes the current font; drawing and measuring then fall back to the
            // parent font.
            Font = null;
        }

        ///	<summary>
        ///	Hot state font. If this value is null then the control will use the
        ///	normal font.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual Font HotFont
        {
            set
            {
                if (m_HotFont != null)
                    m_HotFont.Dispose();

                m_HotFont = value;
                PropertyChange("HotFont", false);
            }
            get
            { return m_HotFont; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_HotFont has been changed from its default value.
        /// </summary>
        public bool ShouldPersistHotFont()
        {
            return m_HotFont != null;
        }

        public void ResetHotFont()
        {
            HotFont = null;
        }


        [Category("Appearance")]
        [Bindable(false)]
        public virtual Font ActiveFont
        {
            set
            {
                if (m_ActiveFont != null)
                    m_ActiveFont.Dispose();

                m_ActiveFont = value;
                PropertyChange("ActiveFont", false);
            }
            get
            { return m_ActiveFont; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_ActiveFont has been changed from its default value.
        /// </summary>
        public bool ShouldPersistActiveFont()
        {
            return m_ActiveFont != null;
        }

        public void ResetActiveFont()
        {
            ActiveFont = null;
        }


        ///	<summary>
        ///	Value indicating which sides of the tab should have a border drawn around them
        ///	in the normal state. The border color for a side can be changed using the
        ///	BorderColor method.
        ///	</summary>
        [Bindable(false)]
        [Category("Appearance")]
        public virtual TabBorders BorderSides
        {
            set
            {
                m_nBorderSides = value;
                PropertyChange("BorderSides", false);
            }
            get
            { return m_nBorderSides; }
        }

        /// <summary>
        /// Returns a value indicating whether the value of the
        /// m_nBorderSides has been changed from its default value.
        /// </summary>
        public bool ShouldPersistBorderSides()
        {
            if (m_nStyle == TabStyle.InterDev || m_nStyle == TabStyle.Excel)
                return m_nBorderSides != TabBorders.All;
            else
                return m_nBorderSides != TabBorders.None;
        }

        public void ResetBorderSides()
        {
            if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
                BorderSides = TabBorders.All;
            else
                BorderSides = TabBorders.None;
        }

        ///	<summary>
        ///	Value indicating which sides of the tab should have a border drawn around them
        ///	in the active state. The border color for a side can be changed using the
        ///	BorderColor method.
        ///	</summary>
        [DefaultValue(TabBorders.All)]
        [Category("Appearance")]
        [Bindable(false)]
        public virtual TabBorders ActiveBorderSides
        {
            set
            {
                m_nABorderSides = value;
                PropertyChange("ActiveBorderSides", false);

            }
            get
            { return m_nABorderSides; }
        }
        ///	<summary>
        ///	Value indicating whether the slope of the tab should be superimposed over the
        ///	width of the tab.
        ///	</summary>
        [Category("Appearance")]
        [Bindable(false)]
        [DefaultValue(false)]
        public virtual bool OverlaySlope
        {
            set
            {
                m_bOverlaySlope = value;
                PropertyChange("OverlaySlope", true);
            }
            get
            { return m_bOverlaySlope; }
        }
        ///	<summary>
        ///	Value indicating the space to leave between the border and its contents.
        ///	</summary>
        [DefaultValue(3)]
        [Bindable(false)]
        [Category("Appearance")]
        public virtual int BorderSpace
        {
            set
            {
                m_nBorderSpace = (short)value;
                PropertyChange("BorderSpace", true);
            }
            get
            { return m_nBorderSpace; }
        }
        ///	<summary>
        ///	StringFormat used when drawing the text for the tab.
        ///	</summary>
        [DefaultValue(null)]
        [Category("Appearance")]
        [Bindable(false)]
        public virtual StringFormat TextFormat
        {
            set
            {
                // The old format is disposed when replaced, so the same instance must not be in
                // use elsewhere.
                if (m_TextFormat != null)
                    m_TextFormat.Dispose();

                m_TextFormat = value;
                PropertyChange("TextFormat", false);
            }
            get
            { return m_TextFormat; }
        }

        ///	<summary>
        ///	Set the color of a tabs border.
        ///	</summary>
        public virtual void BorderColor(TabBorders nBorder, Color nColor)
        {
            switch (nBorder)
            {
                case TabBorders.LeftOuter:
                    m_LOColor = nColor;
                    return;
                case TabBorders.LeftInner:
                    m_LIColor = nColor;
                    return;
                case TabBorders.TopOuter:
                    m_TOColor = nColor;
                    return;
                case TabBorders.TopInner:
                    m_TIColor = nColor;
                    return;
                case TabBorders.RightOuter:
                    m_ROColor = nColor;
                    return;
                case TabBorders.RightInner:
                    m_RIColor = nColor;
                    return;
                case TabBorders.BottomOuter:
                    m_BOColor = nColor;
                    return;
                case TabBorders.BottomInner:
                    m_BIColor = nColor;
                    return;

            }

            // Only the eight single-side values are accepted; combined values such as All fall
            // through to this exception.
            throw new ArgumentException("Invalid tab border");
        }
        ///	<summary>
        ///	Get the color of a tabs border.
        ///	</summary>
        public virtual Color BorderColor(TabBorders nBorder)
        {
            switch (nBorder)
            {
                case TabBorders.LeftOuter:
                    // Even reading a border colour raises a change notification to the parent.
                    PropertyChange("BorderColor", false);
                    return m_LOColor;
                case TabBorders.LeftInner:
                    PropertyChange("BorderColor", false);
                    return m_LIColor;
                case TabBorders.TopOuter:
                    PropertyChange("BorderColor", false);
                    return m_TOColor;
                case TabBorders.TopInner:
                    PropertyChange("BorderColor", false);
                    return m_TIColor;
                case TabBorders.RightOuter:
                    PropertyChange("BorderColor", false);
                    return m_ROColor;
                case TabBorders.RightInner:
                    PropertyChange("BorderColor", false);
                    return m_RIColor;
                case TabBorders.BottomOuter:
                    PropertyChange("BorderColor", false);
                    return m_BOColor;
                case TabBorders.BottomInner:
                    PropertyChange("BorderColor", false);
                    return m_BIColor;
            }

            throw new ArgumentException("Invalid tab border");
        }

        ///	<summary>
        ///	Set the color of a tabs active border.
        ///	</summary>
        public virtual void ActiveBorderColor(TabBorders nBorder, Color nColor)
        {
            switch (nBorder)
            {
                case TabBorders.LeftOuter:
                    m_ALOColor = nColor;
                    return;
                case TabBorders.LeftInner:
                    m_ALIColor = nColor;
                    return;
                case TabBorders.TopOuter:
                    m_ATOColor = nColor;
                    return;
                case TabBorders.TopInner:
                    m_ATIColor = nColor;
                    return;
                case TabBorders.RightOuter:
                    m_AROColor = nColor;
                    return;
                case TabBorders.RightInner:
                    m_ARIColor = nColor;
                    return;
                case TabBorders.BottomOuter:
                    m_ABOColor = nColor;
                    return;
                case TabBorders.BottomInner:
                    m_ABIColor = nColor;
                    return;

            }

            throw new ArgumentException("Invalid tab border");
        }

        ///	<summary>
        ///	Get the color of a tabs active border.
        ///	</summary>
        public virtual Color ActiveBorderColor(TabBorders nBorder)
        {
            switch (nBorder)
            {
                case TabBorders.LeftOuter:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ALOColor;
                case TabBorders.LeftInner:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ALIColor;
                case TabBorders.TopOuter:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ATOColor;
                case TabBorders.TopInner:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ATIColor;
                case TabBorders.RightOuter:
                    PropertyChange("ActiveBorderColor", false);
                    return m_AROColor;
                case TabBorders.RightInner:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ARIColor;
                case TabBorders.BottomOuter:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ABOColor;
                case TabBorders.BottomInner:
                    PropertyChange("ActiveBorderColor", false);
                    return m_ABIColor;
            }

            throw new ArgumentException("Invalid tab border");
        }

        ///	<summary>
        ///	Value indicating the current state of the tab.
        ///	</summary>
        [Browsable(false)]
        public virtual TabState State
        {
            get
            { return m_nState; }
        }
        ///	<summary>
        ///	Value indicating whether the tab is in the active state.
        ///	</summary>
        [Browsable(false)]
        public bool IsActive
        {
            get
            {
                // States are flags, so a tab can be active and hot at once; IsNormal is true only
                // when no flag is set.
                return ((m_nState & TabState.Active) == TabState.Active);
            }
        }
        ///	<summary>
        ///	Value indicating whether the tab has been made invisible.
        ///	</summary>
        [Browsable(false)]
        public bool IsInvisible
        {
            get
            {
                return ((m_nState & TabState.Invisible) == TabState.Invisible);
            }
        }
        ///	<summary>
        ///	Value indicating whether the tab is hot.
        ///	</summary>
        [Browsable(false)]
        public bool IsHot
        {
            get
            {
                return ((m_nState & TabState.Hot) == TabState.Hot);
            }
        }
        ///	<summary>
        ///	Value indicating whether the tab is in a normal state.
        ///	</summary>
        [Browsable(false)]
        public bool IsNormal
        {
            get
            {
                return (m_nState == TabState.Normal);
            }
        }
        ///	<summary>
        ///	Value indicating the parent tab control.
        ///	</summary>
        [Browsable(false)]
        public TabCtl Parent
        {
            get
            { return m_oParent; }
        }
        ///	<summary>
        ///	Value indicating the Region occupied by the tab.
        ///	</summary>
        [Browsable(false)]
        public Region Region
        {
            get
            { return m_oRgn; }
        }
        ///	<summary>
        ///	Value indicating the polygon coordinates of the Region.
        ///	</summary>
        [Browsable(false)]
        public virtual Point[] Coordinates
        {
            get
            { return m_aPoints; }
        }
        [Browsable(false)]
        public virtual int X
        {
            get { return m_nX; }
        }
        [Browsable(false)]
        public virtual int Y
        {
            get { return m_nY; }
        }
        ///	<summary>
        ///	Value indicating the height of the tab.
        ///	</summary>
        [Browsable(false)]
        public virtual int Height
        {
            get
            { return m_nHeight; }
        }
        [Browsable(false)]
        public virtual Point Location
        {
            get { return new Point(m_nX, m_nY); }
        }
        [Browsable(false)]
        public virtual Size Size
        {
            get { return new Size(m_nWidth, m_nHeight); }
        }

        /// <summary>
        /// Gets the rectangle occupied by the close image.
        /// </summary>
        [Browsable(false)]
        public Rectangle CloseIconRectangle
        {
            get
            {
                // An empty rectangle is returned when there is no parent, so hit testing then
                // fails except at the origin.
                Rectangle rect = Rectangle.Empty;

                if (m_oParent != null)
                {
                    using (var g = m_oParent.CreateGraphics())
                    {
                        // The text is measured again here with a fresh Graphics from the parent,
                        // so the icon follows the text end rather than the right edge of the text
                        // area.
                        int textWidth = Convert.ToInt32(Math.Ceiling(
                            g.MeasureString(m_sText, m_Font == null ? m_oParent.Font : m_Font).Width));
                        rect = new Rectangle(Point.Empty, m_sizeCloseIcon);
                        rect.Offset(m_nX, m_nY);
                        // The icon sits two pixels after the text and is centred on the text area
                        // height. Example: text area height 20 and icon height 6 give a vertical
                        // offset of 7.
                        rect.Offset(m_TxArea.Left + textWidth + 2, (m_TxArea.Height - m_sizeCloseIcon.Height) / 2);
                    }
                }

                return rect;
            }
        }

        /***************************Methods*******************************************/
        ///	<summary>
        ///	Method that tests whether the given point falls within the tab.
        ///	</summary>
        public virtual bool HitTest(int X, int Y)
        {
            if (m_oRgn == null)
                return false;

            return m_oRgn.IsVisible((float)X, (float)Y);
        }

        ///	<summary>
        ///	Method that tests whether the close icon was hit.
        ///	</summary>
        public virtual bool HitTestCloseIcon(Point point)
        {
            if (!ShowCloseIcon)
                return false;

            Rectangle rect = this.CloseIconRectangle;
            // The hit area is grown by four pixels each way so the small icon is easier to click.
            rect.Inflate(4, 4);
            return rect.Contains(point);
        }

        ///	<summary>
        ///	Method that redraws the tab.
        ///	</summary>
        public void Invalidate()
        {
            if (m_oParent == null)
                return;

            // Only the tab's own region is repainted; before the first Update the region is null.
            m_oParent.Invalidate(Region);
        }
        ///	<summary>
        ///	Method that tests whether the given point falls within the tab.
        ///	</summary>
        public virtual bool HitTest(Point pos)
        {
            if (m_oRgn == null)
                return false;

            return m_oRgn.IsVisible(pos);
        }
        ///	<summary>
        ///	Method that closes the tab down, this function sets the tab control that owns the tab
        ///	to dirty the state of the TabControl.
        ///	</summary>
        public virtual void Close()
        {
            // Closing is allowed only for tabs that show the close icon; the tab is hidden, not
            // removed.
            if (!this.ShowCloseIcon)
                return;

            Visible = false;

            if (m_oParent != null)
                m_oParent.TabsChanged();
        }

        ///	<summary>
        ///	Method that is called when one of the tabs properties is changed.
        ///	Inherited controls can override this function for special control.
        ///	</summary>
        protected virtual void PropertyChange(string sProperty, bool bSizeChanged)
        {
            // Only size-affecting changes mark the areas for recomputation; colour and font-state
            // changes only notify the parent.
            if (bSizeChanged)
                m_bSizeChanged = true;

            if (m_oParent != null)
                m_oParent.TabChanged(this, sProperty, bSizeChanged);
        }
        ///	<summary>
        ///	Method that is called to update the tab widths and image and text areas.
        ///	</summary>
        protected virtual void UpdateAreas(int nMaxWidth)
        {
            if (nMaxWidth != -1)
                m_nMaxWidth = nMaxWidth;

            Bitmap bm = new Bitmap(1, 1);
            Graphics gx = Graphics.FromImage(bm);

            // Each side gets the slope run plus two pixels unless the slope is overlaid on the
            // width, plus the border space. Example: slope 7, border space 3 gives (7 + 2) * 2 + 3
            // * 2 = 24.
            int nBorderTotalWidth = (m_bOverlaySlope ? 0 : (Math.Abs(m_nSlope) + 2) * 2) + m_nBorderSpace * 2;
            // Measuring on a 1x1 bitmap gives text metrics without needing a parent handle. With
            // no tab font the parent font is read, so this path needs m_oParent to be set.
            int nTextWidth = Convert.ToInt32(Math.Ceiling(gx.MeasureString(m_sText,
                                                m_Font == null ? m_oParent.Font : m_Font).Width));

            // A hot image alone still reserves image space, and it is sized from the normal list
            // when one exists, otherwise from the hot list.
            bool bHasImage = m_oParent != null && ((m_nImage >= 0 && m_oParent.m_ImageList != null) ||
                                        (m_nHotImage >= 0 && (m_oParent.m_ImageList != null ||
                                        m_oParent.m_HotImageList != null)));

            int nImgHeight = 0;
            int nImgWidth = 0;

            if (bHasImage)
            {
                ImageList oList = m_oParent.m_ImageList == null ? m_oParent.m_HotImageList : m_oParent.m_ImageList;

                nImgHeight = oList.ImageSize.Height;
                nImgWidth = oList.ImageSize.Width;
            }

            // Is the image aligned with the text
            bool bSideImg = (m_nImgAlign == ContentAlignment.TopCenter ||
                             m_nImgAlign == ContentAlignment.MiddleCenter ||
                             m_nImgAlign == ContentAlignment.BottomCenter);

            // With a centred image the text and image are stacked, so only the wider of the two
            // counts toward the width.
            if (bHasImage)
                if (bSideImg)
                    nTextWidth = Math.Max(nImgWidth, nTextWidth);

            // The minimum keeps the border and slope run plus either the image or five pixels of
            // content.
            m_nMinWidth = nBorderTotalWidth + (bHasImage ? nImgWidth : 5);

            // Content-driven width applies only when auto width is on and no cap is given;
            // otherwise the width is the fixed or capped width, never below the minimum.
            if (m_nMaxWidth == -1 && m_bAutoWidth)
            {
                // Example: 24 pixels of border, 50 pixels of text, a 16 pixel image at the left
                // and 2 pixels image space give 24 + 50 + 16 + 2 = 92, and 102 with the close
                // icon.
                m_nRealWidth = nBorderTotalWidth + nTextWidth +
                    ((bHasImage) ? (nImgWidth + (bSideImg ? 0 : m_nImgSpace)) : 0);

                // Ten extra pixels leave room for the close icon drawn just right of the text.
                if (ShowCloseIcon)
                    m_nRealWidth += 10;

                if (m_bAutoWidth)
                    m_nWidth = m_nRealWidth;
            }
            else
                m_nRealWidth = Math.Max(m_nMinWidth, m_nMaxWidth == -1 ? m_nWidth : m_nMaxWidth);

            if (bHasImage)
            {
                switch (m_nImgAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        m_ImgArea.Y = 0;
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Vertical placement is relative to the tab height, so it is correct only
                        // when m_nHeight has already been set, which Update does before calling
                        // here.
                        m_ImgArea.Y = m_nHeight / 2 - nImgHeight / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        m_ImgArea.Y = m_nHeight - nImgHeight;
                        break;
                }

                switch (m_nImgAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Image is left aligned
                        m_ImgArea.X = m_nBorderSpace + (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope) + 2);
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Image is aligned to the center
                        m_ImgArea.X = m_nRealWidth / 2 - nImgWidth / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Image is aligned to the right
                        m_ImgArea.X = m_nWidth - m_nBorderSpace - nImgWidth - (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope) + 2);
                        break;
                }

                m_ImgArea.Width = nImgWidth;
                m_ImgArea.Height = nImgHeight;
            }
            else
            {
                m_ImgArea.X = 0;
                m_ImgArea.Y = 0;
                m_ImgArea.Width = 0;
                m_ImgArea.Height = 0;
            }

            // A MiddleCenter image is drawn over the text, so the text keeps the full inner width.
            if (!bHasImage || m_nImgAlign == ContentAlignment.MiddleCenter)
            {
                // Text should fill the entire space between the slopes
                m_TxArea.X = (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope) + 2) + m_nBorderSpace;
                m_TxArea.Width = m_nRealWidth - nBorderTotalWidth;
                m_TxArea.Y = 0;
                m_TxArea.Height = m_nHeight;
            }
            else
            {
                switch (m_nImgAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Text will appear to the right of the image
                        m_TxArea.X = m_ImgArea.Right + m_nImgSpace;
                        m_TxArea.Width = m_nRealWidth - nBorderTotalWidth - nImgWidth - m_nImgSpace;
                        m_TxArea.Y = 0;
                        m_TxArea.Height = m_nHeight;
                        break;
                    case ContentAlignment.TopCenter:
                        // Text will appear below the image
                        m_TxArea.X = (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope) + 2) + m_nBorderSpace;
                        m_TxArea.Width = m_nRealWidth - nBorderTotalWidth;
                        m_TxArea.Y = m_ImgArea.Bottom + m_nImgSpace;
                        m_TxArea.Height = m_nHeight - m_ImgArea.Height - m_nImgSpace;
                        break;
                    case ContentAlignment.BottomCenter:
                        // Text will appear above the image
                        m_TxArea.X = (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope) + 2) + m_nBorderSpace;
                        m_TxArea.Width = m_nRealWidth - nBorderTotalWidth;
                        m_TxArea.Y = 0;
                        m_TxArea.Height = m_nHeight - m_ImgArea.Height - m_nImgSpace;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Text will appear to the left of the image
                        m_TxArea.X = (m_bOverlaySlope ? 0 : Math.Abs(m_nSlope)) + m_nBorderSpace;
                        m_TxArea.Width = m_nRealWidth - nBorderTotalWidth - nImgWidth - m_nImgSpace;
                        m_TxArea.Y = 0;
                        m_TxArea.Height = m_nHeight;
                        break;
                }

                // A tab narrower or shorter than its image leaves no text area, and DrawTab then
                // skips the text.
                if (m_TxArea.Width < 0 || m_TxArea.Height < 0)
                {
                    m_TxArea.X = 0;
                    m_TxArea.Y = 0;
                    m_TxArea.Width = 0;
                    m_TxArea.Height = 0;
                }
            }

            gx.Dispose();
            bm.Dispose();

            // Clearing the flag lets Width and RealWidth return cached values until the next
            // size-affecting change.
            m_bSizeChanged = false;
        }

        ///	<summary>
        ///	Method that updates the tabs visible state of X=-1 and Y=-1.
        ///		X is the X position of the tab.
        ///		Y is the Y position of the tab.
        ///		nMaxWidth is the maximum width of the tab.
        ///		nState is the state of the tab.
        ///	</summary>
        internal virtual void Update(int X, int Y, int nHeight, int nMaxWidth, TabState nState)
        {
            // If nothing changed then do not bother updating
            if (m_nX == X && m_nY == Y && m_nHeight == nHeight && m_nState == nState &&
                !m_bSizeChanged && m_nMaxWidth == nMaxWidth)
                return;

            m_nX = X;
            m_nY = Y;

            // Areas are recomputed only when a size-affecting property changed, the width cap
            // changed or the height changed; a pure move reuses the cached image and text areas.
            if (m_bSizeChanged || nMaxWidth != m_nMaxWidth || m_nHeight != nHeight)
            {
                m_nHeight = nHeight;
                // UpdateAreas stores nMaxWidth itself when it is not -1; the assignment after it
                // also covers -1, so returning to uncapped sizing clears an earlier cap.
                UpdateAreas(nMaxWidth);
                m_nMaxWidth = nMaxWidth;
            }

            UpdateCoordinates();

            if (m_oRgn != null)
                m_oRgn.Dispose();

            // One type byte per corner, matching the four points set by UpdateCoordinates.
            byte[] nTypes = {(byte)PathPointType.Start,(byte)PathPointType.Line,
								(byte)PathPointType.Line,(byte)PathPointType.Line};

            // Go round having to offset the top right and bottom right back one so that the
            // hit detection works (fixes bugs in GDI+)
            m_aPoints[1].Offset(-1, 0);
            // The first and second corners are pulled in by one and two pixels only while the
            // Region is built, so hit tests along the right edge do not report points outside the
            // painted shape, then restored so drawing uses the full corners.
            m_aPoints[2].Offset(-2, 0);

            // Every PathPointType entry after Start is Line, so the four corners form a closed
            // quadrilateral: top left, top right, bottom right, bottom left.
            m_oRgn = new Region(new GraphicsPath(m_aPoints, nTypes));

            m_aPoints[1].Offset(1, 0);
            m_aPoints[2].Offset(2, 0);

            // The state is written directly, so the invisible-state cleanup in UpdateState is not
            // run from here.
            m_nState = nState;
        }
        ///	<summary>
        ///	Method tha updates the state of the tab.
        ///		nState is the state of the tab.
        ///	</summary>
        internal virtual void UpdateState(TabState nState)
        {
            if (m_nState == nState)
                return;

            // The visible members are released only on the change into invisible; a tab already
            // invisible is not cleaned again.
            if ((nState & TabState.Invisible) == TabState.Invisible && !IsInvisible)
                // The tab has been made invisible
                DisposeVisible();

            m_nState = nState;
        }

        ///	<summary>
        ///	Method that adds a new state to the tab.
        ///		nState is the state to add to the tab.
        ///	</summary>
        internal void EnableState(TabState nState)
        {
            // Adds flags through UpdateState, so turning on Invisible also releases the region and
            // corners.
            UpdateState(m_nState | nState);
        }
        ///	<summary>
        ///	Method that removes a state from the tab.
        ///		nState is the state to remove from the tab.
        ///	</summary>
        internal void DisableState(TabState nState)
        {
            // Clears only the given flags and keeps every other state bit.
            UpdateState((TabState)((int)m_nState & (~(int)nState)));
        }
        ///	<summary>
        ///	Method that draws the tab.
        ///		g is the canvas to draw to.
        ///	</summary>
        internal virtual void DrawTab(Graphics g)
        {
            // A tab with no region has not been placed yet or has been made invisible, so there is
            // nothing to draw.
            if (m_oRgn == null)
                return;

            // The background is filled before the clip is set because FillRegion already limits
            // itself to the region.
            OnDrawBackground(g);

            // Text, image and close icon are clipped to the tab shape so they cannot spill over
            // the slopes or neighbour tabs.
            g.Clip = m_oRgn;

            if (!m_TxArea.IsEmpty)
                OnDrawText(g);

            OnDrawImage(g);
            OnDrawCloseImage(g);

            // The clip is reset before borders, which are drawn on the outline and would partly be
            // clipped away otherwise.
            g.ResetClip();

            OnDrawBorders(g);
        }
        ///	<summary>
        ///	Method that disposes of the tabs visible members.
        ///	</summary>
        protected virtual void DisposeVisible()
        {
            // Dropping the region and corners makes HitTest return false and DrawTab skip the tab
            // until the next Update places it.
            if (m_oRgn != null)
                m_oRgn.Dispose();

            m_oRgn = null;
            m_aPoints = null;

            // Zeroing the position makes the next Update see a changed position, so it rebuilds
            // the region even if the tab returns to where it was.
            m_nX = 0;
            m_nY = 0;
        }
        ///	<summary>
        ///	Method that calculates the corner coordinates of the tab.
        ///	</summary>
        protected virtual void UpdateCoordinates()
        {
            // Example for top tab:
            //
            //	A A A		A = Points
            //		B B		B = Slope
            //		  C C	C = Real Width
            //
            // We will normalize the slope see if it is >= 0 if so then
            // it is on the right side else on the left side. We will
            // then scale it depending on the direction.

            int slope = m_nSlope * ((m_nDirection == TabDirection.Top) ? 1 : -1);
            bool right = (slope >= 0);

            Point topLeft, topRight, bottomRight, bottomLeft;

            if (right)
            {
                topLeft = new Point(m_nX, m_nY);
                topRight = new Point(m_nX + m_nRealWidth, m_nY);
                // Example with X 0, real width 80, slope 7, height 20: corners are (0,0), (80,0),
                // (73,20), (7,20).
                bottomRight = new Point(m_nX + m_nRealWidth - slope, m_nY + m_nHeight);
                bottomLeft = new Point(m_nX + slope, m_nY + m_nHeight);
            }
            else
            {
                topLeft = new Point(m_nX - slope, m_nY);
                topRight = new Point(m_nX + m_nRealWidth + slope, m_nY);
                bottomRight = new Point(m_nX + m_nRealWidth, m_nY + m_nHeight);
                bottomLeft = new Point(m_nX, m_nY + m_nHeight);
            }

            m_aPoints = new System.Drawing.Point[4] { topLeft, topRight, bottomRight, bottomLeft };
        }
        ///	<summary>
        ///	Method that draws the image area of the tab.
        ///		g is the canvas to draw to.
        ///	</summary>
        protected virtual void OnDrawImage(Graphics g)
        {
            if (m_oParent == null)
                return;

            // When hot the hot index is used even if it is -1, in which case no image is drawn
            // while hot.
            int index = IsHot ? m_nHotImage : m_nImage;

            if (index == -1)
                return;

            // The hot state falls back to the normal list when no hot list is set.
            ImageList il = IsHot && m_oParent.m_HotImageList != null ?
                                    m_oParent.m_HotImageList : m_oParent.m_ImageList;

            if (il == null)
                return;

            // Image and text areas are kept relative to the tab, so they are shifted to control
            // coordinates for drawing and shifted back afterwards.
            m_ImgArea.Offset(m_nX, m_nY);

            try
            {
                // An image index outside the list fails inside Draw; the failure is swallowed so
                // one bad index does not stop the rest of the tab from drawing.
                il.Draw(g, m_ImgArea.X, m_ImgArea.Y, index);
            }
            catch { }

            m_ImgArea.Offset(m_nX * -1, m_nY * -1);
        }

        /// <summary>
        /// Gets the generic closer button path.
        /// </summary>
        /// <param name="closerRect">The closer rectangle.</param>
        private static GraphicsPath GetCloserButtonPath(Rectangle closerRect)
        {
            var path = new GraphicsPath();
            // The button outline is a square two pixels outside the icon with its corners cut by
            // one pixel.
            path.AddLine(closerRect.X - 1, closerRect.Y - 2, closerRect.Right + 1, closerRect.Y - 2);
            path.AddLine(closerRect.Right + 2, closerRect.Y - 1, closerRect.Right + 2, closerRect.Bottom + 1);
            path.AddLine(closerRect.Right + 1, closerRect.Bottom + 2, closerRect.X - 1, closerRect.Bottom + 2);
            path.AddLine(closerRect.X - 2, closerRect.Bottom + 1, closerRect.X - 2, closerRect.Y - 1);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Gets the generic closer path.
        /// </summary>
        /// <param name="closerRect">The closer rectangle.</param>
        protected static GraphicsPath GetCloserPath(Rectangle closerRect)
        {
            GraphicsPath path = new GraphicsPath();
            // The two diagonals are separate figures so they are drawn as a cross without a line
            // joining them.
            path.AddLine(closerRect.X, closerRect.Y, closerRect.Right, closerRect.Bottom);
            path.CloseFigure();
            path.AddLine(closerRect.Right, closerRect.Y, closerRect.X, closerRect.Bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Draws the close image.
        /// </summary>
        /// <param name="graphics">The Graphics object.</param>
        protected virtual void OnDrawCloseImage(Graphics graphics)
        {
            if (m_oParent == null)
                return;

            if (!this.ShowCloseIcon)
                return;

            // Antialiasing is turned on here and is not restored, so drawing after this call keeps
            // it.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect = this.CloseIconRectangle;

            // The hover highlight is decided from the current mouse position at paint time, so it
            // changes only when the tab is redrawn.
            if (HitTestCloseIcon(m_oParent.PointToClient(Control.MousePosition)))
            {
                using (var closeButtonPath = GetCloserButtonPath(rect))
                {
                    graphics.FillPath(Brushes.White, closeButtonPath);

                    using (var borderPen = new Pen(m_borderColor))
                        graphics.DrawPath(borderPen, closeButtonPath);
                }

                using (GraphicsPath closerPath = GetCloserPath(rect))
                using (Pen closerPen = new Pen(m_closerColorActive))
                {
                    closerPen.Width = 2.0F;
                    graphics.DrawPath(closerPen, closerPath);
                }
            }
            else
            {
                using (GraphicsPath closerPath = GetCloserPath(rect))
                using (Pen closerPen = new Pen(m_closerColor))
                {
                    closerPen.Width = 2.0F;
                    graphics.DrawPath(closerPen, closerPath);
                }
            }
        }

        ///	<summary>
        ///	Method that draws the background area of the tab.
        ///		g is the canvas to draw to.
        ///	</summary>
        protected virtual void OnDrawBackground(Graphics g)
        {
            // Active takes precedence over hot for the background, but for the text colour and
            // font hot is tested first.
            Color c = IsActive ? m_ActiveBackColor : IsHot ? m_HotBackColor : m_BackColor;
            g.FillRegion(new SolidBrush(c), m_oRgn);
        }
        ///	<summary>
        ///	Method that draws the text area of the tab.
        ///		g is the canvas to draw to.
        ///	</summary>
        protected virtual void OnDrawText(Graphics g)
        {
            // With no font set anywhere, the parent font is used; without a parent the text is
            // skipped.
            Font f = IsHot && m_HotFont != null ? m_HotFont : IsActive && m_ActiveFont != null ? m_ActiveFont : m_Font;

            if (f == null && m_oParent == null)
                return;

            if (f == null)
                f = m_oParent.Font;

            Color c = IsHot ? m_HotForeColor : IsActive ? m_ActiveForeColor : m_ForeColor;

            m_TxArea.Offset(m_nX, m_nY);
            // The text uses the tab's StringFormat, which defaults to a single centred line.
            g.DrawString(m_sText, f, new SolidBrush(c), m_TxArea, m_TextFormat);
            m_TxArea.Offset(m_nX * -1, m_nY * -1);
        }
        ///	<summary>
        ///	Method that draws the borders
        ///		g is the canvas to draw to.
        ///	</summary>
        protected virtual void OnDrawBorders(Graphics g)
        {
            // The pen is reused for every side, with only its colour changed per side.
            Pen p = new Pen(Color.Black, 1);

            bool bActive = IsActive;
            TabBorders nBorders = bActive ? m_nABorderSides : m_nBorderSides;

            if ((nBorders & TabBorders.TopOuter) == TabBorders.TopOuter)
            {
                p.Color = bActive ? m_ATOColor : m_TOColor;
                // The top border ends one pixel short of the right corner to match the Region,
                // which was built with that corner pulled in.
                m_aPoints[1].Offset(-1, 0);
                g.DrawLine(p, m_aPoints[0], m_aPoints[1]);
                m_aPoints[1].Offset(1, 0);
            }

            if ((nBorders & TabBorders.TopInner) == TabBorders.TopInner)
            {
                p.Color = bActive ? m_ATIColor : m_TIColor;
                // Inner borders are drawn one pixel inside the outer ones; the corners are moved
                // only for the call and put back so the shared corner array stays unchanged.
                m_aPoints[0].Offset(0, 1);
                m_aPoints[1].Offset(-1, 1);
                g.DrawLine(p, m_aPoints[0], m_aPoints[1]);
                m_aPoints[0].Offset(0, -1);
                m_aPoints[1].Offset(1, -1);
            }

            if ((nBorders & TabBorders.BottomOuter) == TabBorders.BottomOuter)
            {
                p.Color = bActive ? m_ABOColor : m_BOColor;
                // The bottom borders are raised one and two pixels so they fall inside the tab's
                // bottom edge.
                m_aPoints[3].Offset(0, -1);
                m_aPoints[2].Offset(-1, -1);
                g.DrawLine(p, m_aPoints[3], m_aPoints[2]);
                m_aPoints[3].Offset(0, 1);
                m_aPoints[2].Offset(1, 1);
            }

            if ((nBorders & TabBorders.BottomInner) == TabBorders.BottomInner)
            {
                p.Color = bActive ? m_ABIColor : m_BIColor;
                m_aPoints[3].Offset(0, -2);
                m_aPoints[2].Offset(-1, -2);
                g.DrawLine(p, m_aPoints[3], m_aPoints[2]);
                m_aPoints[3].Offset(0, 2);
                m_aPoints[2].Offset(1, 2);
            }

            if ((nBorders & TabBorders.LeftOuter) == TabBorders.LeftOuter)
            {
                p.Color = bActive ? m_ALOColor : m_LOColor;
                m_aPoints[3].Offset(0, -1);
                g.DrawLine(p, m_aPoints[0], m_aPoints[3]);
                m_aPoints[3].Offset(0, 1);
            }

            if ((nBorders & TabBorders.LeftInner) == TabBorders.LeftInner)
            {
                p.Color = bActive ? m_ALIColor : m_LIColor;
                m_aPoints[0].Offset(1, 0);
                m_aPoints[3].Offset(1, -1);
                g.DrawLine(p, m_aPoints[0], m_aPoints[3]);
                m_aPoints[0].Offset(-1, 0);
                m_aPoints[3].Offset(-1, 1);
            }

            if ((nBorders & TabBorders.RightOuter) == TabBorders.RightOuter)
            {
                p.Color = bActive ? m_AROColor : m_ROColor;
                m_aPoints[1].Offset(-1, 0);
                m_aPoints[2].Offset(-1, -1);
                g.DrawLine(p, m_aPoints[1], m_aPoints[2]);
                m_aPoints[1].Offset(1, 0);
                m_aPoints[2].Offset(1, 1);
            }

            if ((nBorders & TabBorders.RightInner) == TabBorders.RightInner)
            {
                p.Color = bActive ? m_ARIColor : m_RIColor;
                m_aPoints[1].Offset(-2, 0);
                m_aPoints[2].Offset(-2, -1);
                g.DrawLine(p, m_aPoints[1], m_aPoints[2]);
                m_aPoints[1].Offset(2, 0);
                m_aPoints[2].Offset(2, 1);
            }

            p.Dispose();
        }

        protected void UpdateStyle()
        {
            // With style None the current colours are kept and the direction is not touched.
            if (m_nStyle == TabStyle.None)
                return;

            if (m_nStyle == TabStyle.VisualStudio)
            {
                m_nSlope = 0;
                m_LOColor = Color.Transparent;
                m_LIColor = Color.Transparent;
                m_TOColor = Color.Transparent;
                m_TIColor = Color.Transparent;
                m_ROColor = Color.DarkGray;
                m_RIColor = Color.Transparent;
                m_BOColor = Color.Transparent;
                m_BIColor = Color.Transparent;
                m_ALOColor = Color.White;
                m_ALIColor = Color.Transparent;
                m_ATOColor = Color.Transparent;
                m_ATIColor = Color.Transparent;
                m_AROColor = Color.Black;
                m_ARIColor = Color.Transparent;
                m_ABOColor = Color.Black;
                m_ABIColor = Color.FromArgb(247, 243, 233);
                m_BackColor = Color.FromArgb(247, 243, 233);
                m_HotBackColor = Color.FromArgb(247, 243, 233);
                m_ActiveBackColor = SystemColors.Control;
                m_ForeColor = Color.DarkGray;
                m_HotForeColor = Color.Blue;
                m_ActiveForeColor = SystemColors.ControlText;
                m_nBorderSides = TabBorders.None;
                m_nABorderSides = TabBorders.All;
            }
            else if (m_nStyle == TabStyle.Excel || m_nStyle == TabStyle.InterDev)
            {
                m_nSlope = 7;
                m_LOColor = Color.Black;
                m_LIColor = Color.White;
                m_TOColor = Color.Transparent;
                m_TIColor = Color.Transparent;
                m_ROColor = Color.Black;
                m_RIColor = m_nStyle == TabStyle.Excel ? Color.DarkGray : Color.DarkGray;
                m_BOColor = m_nStyle == TabStyle.Excel ? Color.DarkGray : Color.Black;
                m_BIColor = Color.Transparent;
                m_ALOColor = Color.Black;
                m_ALIColor = Color.White;
                m_ATOColor = Color.White;
                m_ATIColor = Color.White;
                m_AROColor = Color.Black;
                m_ARIColor = Color.White;
                m_ABOColor = Color.DarkGray;
                m_ABIColor = Color.Transparent;
                m_BackColor = m_nStyle == TabStyle.Excel ? SystemColors.Control : Color.DarkGray;
                m_HotBackColor = m_nStyle == TabStyle.Excel ? SystemColors.Control : Color.DarkGray;
                m_ActiveBackColor = Color.White;
                m_ForeColor = m_nStyle == TabStyle.Excel ? SystemColors.ControlText : Color.White;
                m_HotForeColor = m_nStyle == TabStyle.Excel ? Color.Blue : Color.Black;
                m_ActiveForeColor = SystemColors.ControlText;
                m_nBorderSides = TabBorders.All;
                m_nABorderSides = TabBorders.All;
            }

            // Style colours are written for top tabs, so the direction is reset to Top and then
            // flipped to the parent's direction if that differs.
            m_nDirection = TabDirection.Top;
            UpdateDirection();
        }

        internal void UpdateDirection()
        {
            if (m_oParent == null)
                return;

            // Direction changes only swap once, so repeated calls for the same parent direction do
            // not flip the colours back.
            if (m_nDirection == m_oParent.m_nDirection)
                return;

            m_nDirection = m_oParent.m_nDirection;

            // Top and bottom colours are exchanged so the border against the content area keeps
            // its colour when tabs flip sides.
            Color temp = m_ABIColor;
            m_ABIColor = m_ATIColor;
            m_ATIColor = temp;

            temp = m_ABOColor;
            m_ABOColor = m_ATOColor;
            m_ATOColor = temp;

            temp = m_BIColor;
            m_BIColor = m_TIColor;
            m_TIColor = temp;

            temp = m_BOColor;
            m_BOColor = m_TOColor;
            m_TOColor = temp;

            // The VisualStudio style sets its active top colours again after the swap instead of
            // keeping the swapped ones.
            if (m_nStyle == TabStyle.VisualStudio)
            {
                if (m_nDirection == TabDirection.Top)
                {
                    m_ATOColor = Color.Transparent;
                    m_ATIColor = Color.Transparent;
                }
                else
                {
                    m_ATOColor = Color.White;
                    m_ATIColor = Color.Transparent;
                }
            }
        }
    }
}
