/*
 * Defines two icon style values, each with the icon flag set; the disabled one adds the disabled
 * flag.
 */
namespace Bentley.MicroStation.Templates
{
using Bentley.MicroStation;
using Bentley.MicroStation.WinForms;

    public class CustomizeConstants
    {
        public const IconStyle DisabledStyle    = IconStyle.StyleFlag_Icon | IconStyle.StyleFlag_Disabled;
        public const IconStyle NormalStyle      = IconStyle.StyleFlag_Icon;
    }
}
