using System;
using System.Linq;

namespace Bentley.Cloud.ThickClient
{
    /// <summary>
    /// A product version of up to four numbers, "Major.Minor.Build.Revision"; missing numbers are 0,
    /// so "10.0" is 10.0.0.0 and "10.00.01" is 10.0.1.0.
    /// </summary>
    public class Version
    {
        private readonly int[] m_parts = new int[4];

        /// <summary>
        /// Throws ArgumentNullException, FormatException or OverflowException on a string that isn't
        /// one to four dot-separated non-negative numbers.
        /// </summary>
        public Version(string version)
        {
            if (version == null)
                throw new ArgumentNullException(nameof(version));
            var parts = version.Trim().Split('.');
            if (parts.Length > 4)
                throw new FormatException($"Version '{version}' has more than four parts.");
            for (int i = 0; i < parts.Length; i++)
                m_parts[i] = checked((int)uint.Parse(parts[i]));
        }

        public Version(int major, int minor, int build, int revision)
        {
            m_parts = new[] { major, minor, build, revision };
        }

        public int Major => m_parts[0];
        public int Minor => m_parts[1];
        public int Build => m_parts[2];
        public int Revision => m_parts[3];

        /// <summary>
        /// The four numbers packed 16 bits each, Major highest: 10.0.1.2 is 0x000A_0000_0001_0002.
        /// </summary>
        public long VersionID => ((long)Major << 48) | ((long)Minor << 32) | ((long)Build << 16) | (long)Revision;

        /// <summary>
        /// The first numberOfParts numbers (1 to 4) joined with dots, without leading zeros.
        /// </summary>
        public string GetVersionString(int numberOfParts = 4)
        {
            return string.Join(".", m_parts.Take(Math.Max(1, Math.Min(4, numberOfParts))));
        }

        public override string ToString()
        {
            return GetVersionString();
        }
    }
}
