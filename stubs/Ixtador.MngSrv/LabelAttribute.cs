// Stand-in for the slope-design host's Label attribute: the display text the host shows for a
// reinforcement type, one of its inputs or outputs, or an enum option.
using System;

namespace Ixtador
{
    [AttributeUsage(AttributeTargets.All)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
