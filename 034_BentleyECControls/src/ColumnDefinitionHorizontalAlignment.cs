/*
 * Names three horizontal alignments for a column definition: Left, Center and Right.
 */
namespace Bentley.EC.Controls {
    public enum ColumnDefinitionHorizontalAlignment {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
