using System;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// One entry of a file dialog filter: a label and its extension list ("*.dgn;*.dwg"), written
    /// as "label|extensions" the way dialog filter strings join them.
    /// </summary>
    public class FilterItem
        {
        public FilterItem (string label, string extensionList)
            {
            Label = label;
            ExtensionList = extensionList;
            }

        public string Label { get; private set; }

        public string ExtensionList { get; private set; }

        public override string ToString ()
            {
            return Label + FilterFactory.FILTER_TOKEN + ExtensionList;
            }
        }
    }
