/*
 * Removes every Unicode "Other" category character (controls, format marks and similar) from a
 * string by collecting the runs of text between them and joining those runs. The pattern is built
 * on first use and kept in a static field for later calls.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.General;
using Bentley.MicroStation;
using Bentley.Internal.MicroStation;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks
{
    internal class ControlCharacters
    {
        private static Regex s_Filter = (Regex) null;

        private static Regex RegexFilter
        {
            get
            {
                if (null == s_Filter)
                {
                    // [^\p{C}]+ matches each maximal run of characters outside Unicode category C,
                    // so every match is a piece of text to keep.
                    s_Filter = new Regex(@"[^\p{C}]+", RegexOptions.Multiline);
                }
                return s_Filter;
            }
        }

        public static string Filter(string input)
        {
            if ((string) null == input)
            {
                return (string) null;
            }
            Match match = RegexFilter.Match(input);
            if (!match.Success)
            {
                // Null is returned both for null input and when nothing survives, so an empty
                // string or one made only of control characters gives null, not "".
                return (string) null;
            }
            string result = (string) null;
            if (match.Success)
            {
                do
                {
                    string part = input.Substring(match.Index, match.Length);
                    // Runs are appended in order: "A\tB\r\nC" yields the matches "A", "B" and "C",
                    // giving "ABC".
                    result = result + part;
                    match = match.NextMatch();
                } while (match.Success);
            }
            return result;
        }
    }
}
