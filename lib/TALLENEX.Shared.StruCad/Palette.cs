/*
 * Fixed System.Drawing colours and brushes exposed as static properties, so every caller draws a
 * given state in the same colour. Most colours have a brush property of the same colour, so
 * Selected and SelectedBrush are both red. Each getter returns the same value on every call.
 */
using System.Drawing;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// The colours pieces and their features are drawn in, with a brush of each fill colour.
    /// </summary>
    public static class Palette
    {
        /// <summary>
        /// The three edge colours have no matching brush property.
        /// </summary>
        public static Color PieceEdge { get { return Color.Black; } }
        public static Color PieceEdgeBevelled { get { return Color.DarkOrange; } }
        public static Color RemovedMaterialEdges { get { return Color.LightGray; } }
        public static Color Selectable { get { return Color.Blue; } }
        public static Color SelectableRearFace { get { return Color.LightSteelBlue; } }
        public static Color SelectableCopeLabel { get { return Color.DarkGreen; } }
        public static Color NotSelectable { get { return Color.Gray; } }
        public static Color Selected { get { return Color.Red; } }
        public static Color PartialSelected { get { return Color.Orange; } }
        public static Color HiLighted { get { return Color.Magenta; } }
        public static Color Scribe { get { return Color.Green; } }
        public static Color Bevel { get { return Color.Goldenrod; } }

        /// <summary>
        /// Each brush is the shared System.Drawing.Brushes instance for its colour and is used
        /// across the process, so callers must not dispose it.
        /// </summary>
        public static Brush SelectableBrush { get { return Brushes.Blue; } }
        public static Brush SelectableRearFaceBrush { get { return Brushes.LightSteelBlue; } }
        /// <summary>
        /// Pairs with SelectableCopeLabel, both dark green, despite its different word order.
        /// </summary>
        public static Brush SelectableBrushCopeLabel { get { return Brushes.DarkGreen; } }
        public static Brush NotSelectableBrush { get { return Brushes.Gray; } }
        public static Brush SelectedBrush { get { return Brushes.Red; } }
        public static Brush PartialSelectedBrush { get { return Brushes.Orange; } }
        public static Brush HiLightedBrush { get { return Brushes.Magenta; } }
        public static Brush ScribeBrush { get { return Brushes.Green; } }
        public static Brush BevelBrush { get { return Brushes.Goldenrod; } }
    }
}
