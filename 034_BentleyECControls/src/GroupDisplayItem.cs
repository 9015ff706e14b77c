using System.Collections.Generic;
using System.Drawing;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// An entry of a group combo box: a group header or an item under it, with an icon, a tool
    /// tip, the object it stands for (Tag), and a longer text that tells apart entries whose
    /// texts clash.
    /// </summary>
    public class GroupDisplayItem
    {
        public GroupDisplayItem(string text, Image image, object tag)
        {
            Text = text;
            Image = image;
            Tag = tag;
            ToolTip = string.Empty;
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public object Tag { get; set; }

        public bool IsGroup { get; set; }

        public string ConflictDisplayText { get; set; }

        public string ToolTip { get; set; }

        /// <summary>Whether a group shows its items.</summary>
        public bool Expanded { get; set; }

        /// <summary>Whether typed text filters this entry (otherwise it is drawn greyed as a plain heading).</summary>
        public bool CanFilter { get; set; } = true;

        /// <summary>Whether another entry has the same text, so ConflictDisplayText is shown.</summary>
        public bool HasConflicts { get; set; }

        /// <summary>The items of a group.</summary>
        public List<GroupDisplayItem> Items { get; } = new List<GroupDisplayItem>();

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>The entries of a group combo box, in display order.</summary>
    public class IconGroupDisplayItemCollection : List<GroupDisplayItem>
    {
        public object[] ToObjectArray()
        {
            return ConvertAll(i => (object)i).ToArray();
        }
    }
}
