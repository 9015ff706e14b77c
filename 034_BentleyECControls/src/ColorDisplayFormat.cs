/*
 * Chooses how a color is shown: Argb (0) or KnownColor (1).
 */
namespace Bentley.EC.Controls {
    public enum ColorDisplayFormat {
        Argb = 0,
        KnownColor = 1,
    }
}
