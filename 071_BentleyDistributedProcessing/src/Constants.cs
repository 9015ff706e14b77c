/*
 * Holds shared strings: three macro names that begin with an asterisk, and the localized label for
 * the all-groups choice.
 */
using System.Text;

namespace Bentley.DistributedProcessing
    {
    public static class Constants
        {
        public static string UstationBaseMacro = "*Ustation";
        public static string NavigatorBaseMacro = "*Navigator";
        public static string ProductBaseMacro = "*Product";
        public static string AllGroup =
                Bentley.DistributedProcessing.Localization.I18N.GetString
                ("All");
        }
    }
