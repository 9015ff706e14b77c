/*
 * Lists the bevel shapes as fixed integer values, Box (0) through Spacer (6).
 */
namespace Bentley.EC.Controls {
    public enum BevelType {
        Box = 0,
        Frame = 1,
        TopLine = 2,
        BottomLine = 3,
        LeftLine = 4,
        RightLine = 5,
        Spacer = 6,
    }
}
