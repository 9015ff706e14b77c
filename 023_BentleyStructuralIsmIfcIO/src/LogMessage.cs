// One entry of the import/export log that ProgressIndicator collects and FormProgress lists; written from
// its callers. Its level is the image index of the log list (I.png, W.png, E.png).
using System;
using System.Text.RegularExpressions;

namespace Bentley.Structural.Ism.IfcIO
{
    internal enum MessageLevel
    {
        Info = 0,
        Warning = 1,
        Error = 2,
    }

    internal class LogMessage
    {
        public string MsgTime { get; private set; }
        public MessageLevel Level { get; private set; }
        public string Message { get; private set; }
        public string Element { get; private set; }
        /// <summary>The unformatted text: messages of one category differ only in their arguments.</summary>
        public string Category { get; private set; }

        public LogMessage(string element, string format, params object[] args)
        {
            MsgTime = DateTime.Now.ToString("HH:mm:ss");
            Element = element ?? "";
            format = format ?? "";
            Category = format;
            // A "*I:", "*W:" or "*E:" prefix names the level; otherwise the text's own words do.
            Match prefix = Regex.Match(format, @"^\*([IWE]):");
            if (prefix.Success)
            {
                Level = prefix.Groups[1].Value == "E" ? MessageLevel.Error : prefix.Groups[1].Value == "W" ? MessageLevel.Warning : MessageLevel.Info;
                format = format.Substring(prefix.Length);
            }
            else
                Level = Regex.IsMatch(format, "error|failure|exception", RegexOptions.IgnoreCase) ? MessageLevel.Error : MessageLevel.Info;
            // The texts number their arguments %1, %2, ...
            Message = Regex.Replace(format, @"%(\d+)", m =>
            {
                int i = int.Parse(m.Groups[1].Value) - 1;
                return args != null && i < args.Length ? Convert.ToString(args[i]) : m.Value;
            });
        }
    }
}
