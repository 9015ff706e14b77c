/*
 * Provides two comparers for schema objects: one orders properties by display label, and one tests
 * classes for equality so they can serve as keys in hashed collections.
 */
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
    {
    internal class ECPropertyComparer : IComparer<IECProperty>
        {
        public int Compare ( IECProperty property1, IECProperty property2 )
            {
            int returnVal = 0;
            // Ordering uses the display label alone, under string.Compare's culture-sensitive
            // rules, so two properties with equal labels compare as 0.
            returnVal = string.Compare ( property1.DisplayLabel, property2.DisplayLabel );

            if (0 != returnVal)
                return returnVal;

            return returnVal;
            }
        }

    public class ECClassComparer : IEqualityComparer<IECClass>
        {
        public bool Equals ( IECClass class1, IECClass class2 )
            {
            if (null == class1 && null == class2)
                return true;

            return ECClassHelper.AreEqual ( class1, class2 );
            }

        public int GetHashCode ( IECClass class1 )
            {
            if (null == class1)
                return 0;
            // The minor version is shifted 16 bits so it sits apart from the major: major 1 and
            // minor 2 contribute 1 ^ 131072 = 131073 to the name hashes.
            if (null != class1.Schema)
                return class1.Name.GetHashCode () ^ class1.Schema.Name.GetHashCode () ^ (class1.Schema.VersionMajor) ^ (class1.Schema.VersionMinor << 16);
            return class1.Name.GetHashCode ();
            }
        }
    }
