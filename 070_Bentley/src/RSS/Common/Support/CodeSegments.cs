/*
 * Delegate types through which callers supply localized strings and named icon bitmaps.
 */
using System.Drawing;

namespace Bentley.RSS.Common.Support
{
    public delegate string GetLocalizedStringDelegate(string name);

    public delegate Bitmap GetIconBitmapByNameDelegate(string name, Size size);
}
