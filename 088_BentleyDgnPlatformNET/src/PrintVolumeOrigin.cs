/*
 * Nine origin points on the bottom face; each value is 3 times the row (back 0 to front 2) plus
 * the column (left 0 to right 2), so BottomFrontRight = 3*2+2 = 8.
 */
namespace Bentley.DgnPlatformNET
{
    public enum PrintVolumeOrigin : int
    {
        BottomBackLeft = 0,
        BottomBackMiddle = 1,
        BottomBackRight = 2,
        BottomMiddleLeft = 3,
        BottomCenter = 4,
        BottomMiddleRight = 5,
        BottomFrontLeft = 6,
        BottomFrontCenter = 7,
        BottomFrontRight = 8
    }
}
