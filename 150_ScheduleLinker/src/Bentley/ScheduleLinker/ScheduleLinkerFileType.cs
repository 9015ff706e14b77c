/*
 * Supplies the settings file suffix, used to name the default settings file, and its localized
 * description.
 */
using System.Text;

namespace Bentley.ScheduleLinker
{
    internal sealed class ScheduleLinkerFileType
    {
        public static string Extension { get { return "TaskLinkingRules.xml"; } }
        public static string Description { get { return Localization.GetString("Text_FileType"); } }
    }
}
