/*
 * Holds one schema reference as a name, version and prefix, and compares two references by value.
 * Two references are equal only when all three strings match, and both Equals overloads and the ==
 * operator apply that same check, with != negating ==. The hash combines the three strings so that
 * equal values give equal hashes.
 */
namespace Bentley.ECObjects
{
    public struct SchemaReferenceInfo
    {
        public string Name { get; set;}
        public string Version { get; set; }
        /// <summary>
        /// Joins name and version with a dot, so Name "Units" and Version "01.00" give
        /// "Units.01.00"; a null part adds nothing to the result.
        /// </summary>
        public string FullName { get { return Name + '.' + Version; } }
        public string Prefix { get; set; }

        public override bool Equals (object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals (this, obj))
                return true;

            if (obj is SchemaReferenceInfo)
            {
                SchemaReferenceInfo otherInfo = (SchemaReferenceInfo) obj;

                // Two references that differ only in Prefix are still unequal.
                if (Name == otherInfo.Name && Version == otherInfo.Version)
                    return Prefix == otherInfo.Prefix;

                return false;
            }

            return false;
        }

        public bool Equals (SchemaReferenceInfo info)
        {
            if ((object) info == null)
                return false;

            if (ReferenceEquals (this, info))
                return true;

            if (Name == info.Name && Version == info.Version)
                return Prefix == info.Prefix;

            return false;
        }   

        public static bool operator == (SchemaReferenceInfo firstInfo, SchemaReferenceInfo secondInfo) 
        {
            if (ReferenceEquals (firstInfo, secondInfo))
                return true;

            if ((object) firstInfo == null || (object) secondInfo == null)
                return false;

            if (firstInfo.Name == secondInfo.Name && firstInfo.Version == secondInfo.Version)
                return firstInfo.Prefix == secondInfo.Prefix;

            return false;
        }

        public static bool operator != (SchemaReferenceInfo firstInfo, SchemaReferenceInfo secondInfo) 
        {
            return !(firstInfo == secondInfo); 
        }

        public override int GetHashCode()
        {
            // XORs the three string hashes, hashing a null field as the empty string, so a null
            // field and an empty one hash alike.
            return (Name ?? string.Empty).GetHashCode() ^ (Version ?? string.Empty).GetHashCode() ^ (Prefix ?? string.Empty).GetHashCode();
        }
    }
}
