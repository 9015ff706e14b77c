using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Specifies how colors should be displayed.
    /// </summary>
    public enum ColorDisplayFormat
    {
        /// <summary>Argb.</summary>
        Argb = 0,

        /// <summary>KnownColor.</summary>
        KnownColor = 1
    }
}
