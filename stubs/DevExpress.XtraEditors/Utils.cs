// Stands in for DevExpress.Utils, DevExpress.LookAndFeel and DevExpress.Data of DevExpress WinForms (not served by
// NuGet): appearance settings (colours, font, text options) that the stand-in controls apply to the framework's controls.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum Locations { Default, Left, Top, Right, Bottom }

    /// <summary>Which appearance values are in force.</summary>
    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public WordWrap WordWrap { get; set; }
        public VertAlignment VAlignment { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public Trimming Trimming { get; set; }
    }

    /// <summary>Colours, font and text options of an element; Changed lets the owning control apply them.</summary>
    public class AppearanceObject
    {
        private Color _foreColor = Color.Empty, _backColor = Color.Empty;
        private Font _font;
        public event System.EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BackColor { get { return _backColor; } set { _backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Font Font { get { return _font; } set { _font = value; Options.UseFont = true; OnChanged(); } }

        /// <summary>Sets the values in force on a framework control.</summary>
        public void ApplyTo(System.Windows.Forms.Control c)
        {
            if (Options.UseForeColor && !_foreColor.IsEmpty) c.ForeColor = _foreColor;
            if (Options.UseBackColor && !_backColor.IsEmpty) c.BackColor = _backColor;
            if (Options.UseFont && _font != null) c.Font = _font;
        }

        private void OnChanged() { Changed?.Invoke(this, System.EventArgs.Empty); }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; }
        public string SkinName { get; set; }
    }
}
