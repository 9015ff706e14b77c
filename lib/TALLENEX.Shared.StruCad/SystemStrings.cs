using System.Reflection;
using System.Text;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// The shared system texts.
    /// </summary>
    public static class StruCadSystemStrings
    {
        public static string ArrayCaption { get { return "Array"; } }
        public static string CustomGapCaption { get { return "Custom gap"; } }
        public static string HoleArrayComponentItemCaption { get { return "Item {0}"; } }
        public static string ImperialCaption { get { return "Imperial"; } }
        public static string MetricCaption { get { return "Metric"; } }
        public static string PositionXCaption { get { return "Position X"; } }
        public static string PositionYCaption { get { return "Position Y"; } }
        public static string YesCaption { get { return "Yes"; } }
        public static string NoCaption { get { return "No"; } }
    }

    /// <summary>
    /// Looks up system texts by key.
    /// </summary>
    public static class SystemStringHandler
    {
        /// <summary>
        /// The StruCadSystemStrings text of the key. A key it has no text for is shown as its
        /// words: the "DescriptionCaption" or "Caption" ending is dropped and the capitalised
        /// words are spaced, so "SlotLengthCaption" gives "Slot length".
        /// </summary>
        public static string GetString(string key)
        {
            PropertyInfo property = typeof(StruCadSystemStrings).GetProperty(key, BindingFlags.Public | BindingFlags.Static);
            if (property != null)
            {
                return (string)property.GetValue(null, null);
            }

            string words = key;
            foreach (string ending in new[] { "DescriptionCaption", "Caption" })
            {
                if (words.EndsWith(ending) && words.Length > ending.Length)
                {
                    words = words.Substring(0, words.Length - ending.Length);
                    break;
                }
            }

            return SpaceWords(words);
        }

        /// <summary>
        /// The text of an enum value: the value's name plus "Caption" looked up as a key, e.g.
        /// Regular gives the text of "RegularCaption".
        /// </summary>
        public static string GetLocalisedEnumValue(object enumValue)
        {
            return enumValue == null ? string.Empty : GetString(enumValue + "Caption");
        }

        private static string SpaceWords(string name)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                bool wordStart = i > 0 && char.IsUpper(c) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]) && char.IsUpper(name[i - 1])));
                if (wordStart)
                {
                    text.Append(' ');
                    text.Append(i + 1 < name.Length && char.IsLower(name[i + 1]) ? char.ToLowerInvariant(c) : c);
                }
                else
                {
                    text.Append(c);
                }
            }

            return text.ToString();
        }
    }
}
