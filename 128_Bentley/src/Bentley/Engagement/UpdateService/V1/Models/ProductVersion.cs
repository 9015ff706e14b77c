/*
 * Holds a four-part product version (release, major, minor, build) and converts it between dotted
 * strings, a packed long and padded text forms. The packed long, built by LongValue and unpacked
 * by the long constructor, writes release followed by major, minor and build as four zero-padded
 * digits each. That value backs CompareTo, Equals, GetHashCode, == and !=. The > and < operators
 * instead compare the four fields in order, and <= and >= combine them with ==. The string
 * constructor hands undotted input to the long constructor and parses dotted input part by part.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class ProductVersion : IComparable
    {
        /// <summary>
        /// Assigned only in the constructors and never changed afterwards, so LongValue and the
        /// hash code stay stable for an instance.
        /// </summary>
        private int m_releaseVersion; 
        private int m_majorVersion;
        private int m_minorVersion;
        private int m_buildVersion;

        /// <summary>
        /// The formatting methods append a literal "." rather than DELIMETER, so changing DELIMETER
        /// affects parsing only.
        /// </summary>
        private static readonly char ZERO_CHAR = '0';
        private static readonly char DELIMETER = '.';

        /// <summary>
        /// Stores the parts without range checks; they survive a LongValue round trip only while
        /// major, minor and build each fit in four digits and none is negative.
        /// </summary>
        public ProductVersion(int releaseVersion, int majorVersion, int minorVersion, int buildVersion)
        {
            m_releaseVersion = releaseVersion;
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_buildVersion = buildVersion;
        }

        public ProductVersion(string versionString)
        {
            if (!string.IsNullOrEmpty(versionString) && versionString.IndexOf('.') == -1)
            {
                // A temporary instance decodes the packed digits and its parts are copied over;
                // non-numeric text throws FormatException from Convert.ToInt64 here without being
                // caught.
                var ver = new ProductVersion(Convert.ToInt64(versionString));
                m_releaseVersion = ver.m_releaseVersion;
                m_majorVersion = ver.m_majorVersion;
                m_minorVersion = ver.m_minorVersion;
                m_buildVersion = ver.m_buildVersion;
                return;
            }
            // Parts start at zero so dotted input with fewer than four parts leaves the missing
            // ones at 0.
            m_releaseVersion = 0;
            m_majorVersion = 0;
            m_minorVersion = 0;
            m_buildVersion = 0;

            if (versionString == null || (versionString != null && versionString.Length == 0))
                return;

            //the version format is x.x.x.x, split it up.
            if (versionString.IndexOf(DELIMETER) != -1)
            {
                string[] versions = versionString.Split(DELIMETER);

                try
                {
                    if (versions.Length > 0)
                        m_releaseVersion = Convert.ToInt32(versions[0]);

                    if (versions.Length > 1)
                        m_majorVersion = Convert.ToInt32(versions[1]);

                    if (versions.Length > 2)
                        m_minorVersion = Convert.ToInt32(versions[2]);

                    if (versions.Length > 3)
                        m_buildVersion = Convert.ToInt32(versions[3]);
                }
                catch (FormatException)
                {
                    // A non-numeric or empty part, as in "10.x" or "10..4", is reported as
                    // InvalidVersionStringException rather than FormatException.
                    throw new InvalidVersionStringException();
                }
            }
            else
            {
                try
                {
                    m_releaseVersion = Convert.ToInt32(versionString);
                }
                catch (FormatException)
                {
                    throw new InvalidVersionStringException();
                }
            }
        }

        /// <summary>
        /// Unpacks the LongValue layout: the last twelve digits hold major, minor and build at four
        /// digits each, and everything before them is release. Example: 10000500040000 has 14
        /// digits, so release is "10", major starts at index 2 ("0005"), minor at 6 ("0004") and
        /// build at 10 ("0000"), giving 10.5.4.0. The number needs at least thirteen digits for the
        /// substrings to be valid.
        /// </summary>
        public ProductVersion(long p)
        {
            var productVersion = p.ToString();
            var lengthOfProductVersion = productVersion.Length;
            var beggingIndexOfMajorVersion = lengthOfProductVersion - 12;
            var beggingIndexOfMinorVersion = beggingIndexOfMajorVersion + 4;
            var beggingIndexOfBuildVersion = beggingIndexOfMinorVersion + 4;

            m_releaseVersion = Convert.ToInt32(productVersion.Substring(0, productVersion.Length - 12));
            m_majorVersion = Convert.ToInt32(productVersion.Substring(beggingIndexOfMajorVersion, 4));
            m_minorVersion = Convert.ToInt32(productVersion.Substring(beggingIndexOfMinorVersion, 4));
            m_buildVersion = Convert.ToInt32(productVersion.Substring(beggingIndexOfBuildVersion, 4));
        }

        public int ReleaseVersion
        {
            get
            {
                return m_releaseVersion;
            }
        }

        public int MajorVersion
        {
            get
            {
                return m_majorVersion;
            }
        }

        public int MinorVersion
        {
            get
            {
                return m_minorVersion;
            }
        }

        public int BuildVersion
        {
            get
            {
                return m_buildVersion;
            }
        }

        public long LongValue
        {
            get
            {
                var productVersionString = string.Format("{0}{1}{2}{3}", m_releaseVersion,
                                                                         m_majorVersion.ToString().PadLeft(4, '0'),
                                                                         m_minorVersion.ToString().PadLeft(4, '0'),
                                                                         m_buildVersion.ToString().PadLeft(4, '0'));

                return Convert.ToInt64(productVersionString);
            }
        }

        public string GetVersionString()
        {
            return GetVersionString(1);
        }

        public string GetVersionString(int pad)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_minorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_buildVersion.ToString().PadLeft(pad, ZERO_CHAR));

            return builder.ToString();
        }

        //returns version for release 
        public string GetReleaseVersionString()
        {
            return GetReleaseVersionString(1);
        }

        public string GetReleaseVersionString(int pad)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));

            return builder.ToString();
        }

        //returns version for major updates 
        public string GetMajorVersionString()
        {
            return GetMajorVersionString(1);
        }

        public string GetMajorVersionString(int pad)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));

            return builder.ToString();
        }

        //returns version for release 
        public string GetReleaseString(int pad)
        {
            // Formats one part alone with the same padding rule as the dotted forms; release 7
            // with pad 3 gives "007".
            return m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        //returns version for major updates 
        public string GetMajorString(int pad)
        {
            return m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        public string GetMinorString(int pad)
        {
            return m_minorVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        public string GetBuildString(int pad)
        {
            return m_buildVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        public string GetMinorVersionString()
        {
            return GetMinorVersionString(1);
        }

        public string GetMinorVersionString(int pad)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_minorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));

            return builder.ToString();
        }

        /// <summary>
        /// Implemented IComparible to provide CompareTo method used in sorting and List Search methods
        /// </summary>
        /// <param name="obj">can be a ProductVersion object</param>
        /// <returns>0 if objects are equal, 1 if this greater than obj, -1 if this less than obj</returns>
        public int CompareTo(object obj)
        {
            // Orders by LongValue, so versions packing to the same number compare as 0; any other
            // argument, null included, throws ArgumentException because null is not a
            // ProductVersion.
            if (obj is ProductVersion )
            {
                ProductVersion other = (ProductVersion)obj;
                return LongValue.CompareTo(other.LongValue);
            }
            else
            {
                throw new ArgumentException("object is not a Version");
            }
        }


        /// <summary>
        /// Value equality through LongValue: both null is equal, exactly one null is not. The
        /// object casts and ReferenceEquals keep the null tests from calling this operator again.
        /// </summary>
        public static bool operator ==(ProductVersion a, ProductVersion b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if ((object)a == null || (object)b == null)
                return false;

            if (a.LongValue == b.LongValue)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gives the opposite of == in each of the three cases.
        /// </summary>
        public static bool operator !=(ProductVersion a, ProductVersion b)
        {
            // If both are null, return false.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return false;

            // If one is null, but not both, return true.
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return true;

            if ((a.LongValue != b.LongValue))
                return true;
            else
                return false;
        }

        public static bool operator >(ProductVersion a, ProductVersion b)
        {
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            if (a.m_releaseVersion > b.m_releaseVersion)
            {
                return true;
            }
            else if (a.m_releaseVersion < b.m_releaseVersion)
            {
                return false;
            }
            else if (a.m_releaseVersion == b.m_releaseVersion)
            {
                if (a.m_majorVersion > b.m_majorVersion)
                {
                    return true;
                }
                else if (a.m_majorVersion < b.m_majorVersion)
                {
                    return false;
                }
                else if (a.m_majorVersion == b.m_majorVersion)
                {
                    if (a.m_minorVersion > b.m_minorVersion)
                    {
                        return true;
                    }
                    else if (a.m_minorVersion < b.m_minorVersion)
                    {
                        return false;
                    }
                    else if (a.m_minorVersion == b.m_minorVersion)
                    {
                        if (a.m_buildVersion > b.m_buildVersion)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same field-by-field walk as &gt; with the comparison reversed; equal versions or a null
        /// operand give false.
        /// </summary>
        public static bool operator <(ProductVersion a, ProductVersion b)
        {
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            if (a.m_releaseVersion < b.m_releaseVersion)
            {
                return true;
            }
            else if (a.m_releaseVersion < b.m_releaseVersion)
            {
                return false;
            }
            else if (a.m_releaseVersion == b.m_releaseVersion)
            {
                if (a.m_majorVersion < b.m_majorVersion)
                {
                    return true;
                }
                else if (a.m_majorVersion < b.m_majorVersion)
                {
                    return false;
                }
                else if (a.m_majorVersion == b.m_majorVersion)
                {
                    if (a.m_minorVersion < b.m_minorVersion)
                    {
                        return true;
                    }
                    else if (a.m_minorVersion < b.m_minorVersion)
                    {
                        return false;
                    }
                    else if (a.m_minorVersion == b.m_minorVersion)
                    {
                        if (a.m_buildVersion < b.m_buildVersion)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// The null check comes first, so unlike == this returns false even when both sides are
        /// null.
        /// </summary>
        public static bool operator <=(ProductVersion a, ProductVersion b)
        {
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            if (a < b || a == b)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same null rule as &lt;=, combining &gt; with ==.
        /// </summary>
        public static bool operator >=(ProductVersion a, ProductVersion b)
        {
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            if (a > b || a == b)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a derived-type instance never equals a base
        /// one, then compares LongValue as == does.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            ProductVersion p = (ProductVersion)obj;
            return this.LongValue == p.LongValue;
        }

        /// <summary>
        /// XORs the low and high 32-bit halves of LongValue, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)(LongValue) ^ (int)(LongValue >> 32);
        }

        public override string ToString()
        {
            return GetVersionString(2);
        }

        /// <summary>
        /// This method returns if the given two versions upto a certain depth are compatible.
        /// </summary>
        /// <param name="b">The version to compare with (example: "10.05.04.00")</param>
        /// <param name="depth">the depth upto which the version has to be same. i.e, a depth of 1, all version must be </param>
        /// <returns>true or false based on the b version matching uptothe specified depth</returns>
        public bool IsSameBaseVersion(ProductVersion b, int depth)
        {
            // The depth-1 check always runs once depth passes validation, so this is set true
            // there or the method has already returned false.
            bool returnValue = false;
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }

            if (depth < 1)
            {
                throw new ArgumentException("Depth must be greather than or equal to 1", "depth");
            }

            if (depth >= 1)
            {
                if (this.ReleaseVersion == b.ReleaseVersion)
                    returnValue = true;
                else
                    return false;
            }

            if (depth >= 2)
            {
                if (this.MajorVersion == b.MajorVersion)
                    returnValue = true;
                else
                    return false;
            }

            if (depth >= 3)
            {
                if (this.MinorVersion == b.MinorVersion)
                    returnValue = true;
                else
                    return false;
            }

            if (depth >= 4)
            {
                if (this.BuildVersion == b.BuildVersion)
                    returnValue = true;
                else
                    return false;
            }

            return returnValue;
        }
    }
}
