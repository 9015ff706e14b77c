namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// How a DgnColor is specified: plain RGB, an index into the colour table, a colour-book entry, the
    /// element's level or cell colour, or a gradient fill.
    /// </summary>
    public enum DgnColorType
        {
        Rgb,
        Indexed,
        ColorBook,
        ByLevel,
        ByCell,
        GradientFill
        }

    /// <summary>
    /// Shape of a gradient fill.
    /// </summary>
    public enum GradientMode
        {
        Linear
        }

    /// <summary>
    /// Number of key colours of a gradient fill.
    /// </summary>
    public enum GradientColorType
        {
        SingleColor,
        TwoColor
        }
    }
