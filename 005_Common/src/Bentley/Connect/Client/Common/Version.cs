using System;

namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// Version class. Note the use of one set of 4 integers, version 10 is 10.00.00.00 and so on.
    /// </summary>
    public class Version : IComparable
    {
        private static readonly char ZERO_CHAR = '0';
        private static readonly char DELIMETER = '.';

        private int m_releaseVersion;
        private int m_majorVersion;
        private int m_minorVersion;
        private int m_buildVersion;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="releaseVersion">releaseVersion</param>
        /// <param name="majorVersion">majorVersion</param>
        /// <param name="minorVersion">minorVersion</param>
        /// <param name="buildVersion">buildVersion</param>
        public Version( int releaseVersion, int majorVersion, int minorVersion, int buildVersion )
        {
            m_releaseVersion = releaseVersion;
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_buildVersion = buildVersion;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="versionString">A .net version string x.xx.xx.xx</param>
        public Version( string versionString )
        {
            m_releaseVersion = 0;
            m_majorVersion = 0;
            m_minorVersion = 0;
            m_buildVersion = 0;

            if (versionString == null || (versionString != null && versionString.Length == 0))
            {
                return;
            }
            else if (versionString.IndexOf(DELIMETER) == -1)
            {
                try
                {
                    m_releaseVersion = Convert.ToInt32(versionString);
                }
                catch (FormatException)
                {
                }
                return;
            }

            var tokens = versionString.Split(new char[] { DELIMETER });

            try
            {
                if (tokens.Length > 0) m_releaseVersion = Convert.ToInt32(tokens[0]);
                if (tokens.Length > 1) m_majorVersion = Convert.ToInt32(tokens[1]);
                if (tokens.Length > 2) m_minorVersion = Convert.ToInt32(tokens[2]);
                if (tokens.Length > 3) m_buildVersion = Convert.ToInt32(tokens[3]);
            }
            catch (FormatException)
            {
            }
        } //Version( string )

        /// <summary>
        /// The release version
        /// </summary>
        public int ReleaseVersion
        {
            get { return m_releaseVersion; }
        }

        /// <summary>
        /// The major version, i.e. xx.08.xx.xx 
        /// </summary>
        public int MajorVersion
        {
            get { return m_majorVersion; }
        }

        /// <summary>
        /// The minor version
        /// </summary>
        public int MinorVersion
        {
            get { return m_minorVersion; }
        }

        /// <summary>
        /// The build version - technically the 4th number :-)
        /// </summary>
        public int BuildVersion
        {
            get { return m_buildVersion; }
        }

        /// <summary>
        /// An integer representation of the version.  
        /// </summary>
        public int IntValue
        {
            get { return Convert.ToInt32(string.Format("{0}{1}{2}{3}", m_releaseVersion, m_majorVersion, m_minorVersion, m_buildVersion)); }
        }

        /// <summary>
        /// A human readable string of the form "10.0.12.34"
        /// </summary>
        /// <returns>A human readable string of the form "10.0.12.34"</returns>
        public string GetVersionString()
        {
            return GetVersionString(1);
        }

        /// <summary>
        /// A human readable string of the form "10.0.12.34"
        /// </summary>
        /// <param name="pad">The number of digits.</param>
        /// <returns>A human readable string of the form "10.0.12.34"</returns>
        public string GetVersionString(int pad)
        {
            return GetVersionString(pad, 4);
        }

        /// <summary>
        /// A human readable string of the form "10.0.12.34"
        /// </summary>
        /// <param name="pad">Minimum number of digits for each version number</param>
        /// <param name="numberOfDigits">number of digits to return</param>
        /// <returns>A human readable string of the form "10.0.12.34"</returns>
        public string GetVersionString(int pad, int numberOfDigits)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (numberOfDigits >= 1)
                builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));

            if (numberOfDigits >= 2)
            {
                builder.Append(".");
                builder.Append(m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            }

            if (numberOfDigits >= 3)
            {
                builder.Append(".");
                builder.Append(m_minorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            }

            if (numberOfDigits == 4)
            {
                builder.Append(".");
                builder.Append(m_buildVersion.ToString().PadLeft(pad, ZERO_CHAR));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Get the release version as a string with a padding of one digit
        /// </summary>
        public string GetReleaseVersionString()
        {
            return GetReleaseVersionString(1);
        }

        /// <summary>
        /// Get the release version as a string with cummulative_patch set to all zero
        /// </summary>
        public string GetReleaseVersionString(int pad)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));

            return builder.ToString();
        }

        /// <summary>
        ///  Get the major version number as a string with a padding of one digit
        /// </summary>
        public string GetMajorVersionString()
        {
            return GetMajorVersionString(1);
        }

        /// <summary>
        /// Get the major version number as a string with cummulative_patch set to all zero
        /// </summary>
        public string GetMajorVersionString(int pad)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append(m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));
            builder.Append(".");
            builder.Append(new string(ZERO_CHAR, pad));

            return builder.ToString();
        }

        ///<summary>
        ///Accessor for ReleaseVersion Property
        ///</summary>
        public string GetReleaseString(int pad)
        {
            return m_releaseVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        ///<summary>
        ///Accessor for MajorVersion Property
        ///</summary>
        public string GetMajorString(int pad)
        {
            return m_majorVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        ///<summary>
        ///Accessor for MinorVersion Property
        ///</summary>
        public string GetMinorString(int pad)
        {
            return m_minorVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        /// <summary>
        ///  Accessor for BuildVersion Property
        /// </summary>
        public string GetBuildString(int pad)
        {
            return m_buildVersion.ToString().PadLeft(pad, ZERO_CHAR);
        }

        /// <summary>
        /// Get the minor version number as a string with cummulative_patch set to all zero
        /// </summary>
        public string GetMinorVersionString()
        {
            return GetMinorVersionString(1);
        }

        /// <summary>
        /// Get the minor version number as a string with cummulative_patch set to all zero
        /// </summary>
        public string GetMinorVersionString(int pad)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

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
        ///  Compares two Versions.
        /// </summary>
        /// <param name="obj">The other version.</param>
        /// <returns>The comparison of the release, major, minor and build numbers, in that order.</returns>
        public int CompareTo(object obj)
        {
            if (obj is Version)
            {
                Version version = (Version)obj;
                int result = m_releaseVersion.CompareTo(version.m_releaseVersion);
                if (result == 0) result = m_majorVersion.CompareTo(version.m_majorVersion);
                if (result == 0) result = m_minorVersion.CompareTo(version.m_minorVersion);
                if (result == 0) result = m_buildVersion.CompareTo(version.m_buildVersion);
                return result;
            }
            else
            {
                throw new ArgumentException("object is not a Version");
            }
        }

        /// <summary>
        /// Provides an equality operator on two versions.
        /// </summary>
        /// <param name="a">The first version.</param>
        /// <param name="b">The second version.</param>
        /// <returns>True if both versions are equal. Else false.</returns>
        public static bool operator ==(Version a, Version b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            if (a.CompareTo(b) != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Provides an unequality operator on two versions.
        /// </summary>
        /// <param name="a">The first version.</param>
        /// <param name="b">The second version.</param>
        /// <returns>True if both versions are unequal. Else false.</returns>
        public static bool operator !=(Version a, Version b)
        {
            if (a == b) return false;

            return true;
        }

        /// <summary>
        ///  Greater than
        /// </summary>
        /// <param name="a">Version a</param>
        /// <param name="b">Version b</param>
        /// <returns>True if a is greater than b</returns>
        public static bool operator >(Version a, Version b)
        {
            if (a.m_releaseVersion > b.m_releaseVersion) return true;
            else if (a.m_releaseVersion < b.m_releaseVersion) return false;
            else // a.m_releaseVersion == b.m_releaseVersion)
            {
                if( a.m_releaseVersion == b.m_releaseVersion )
                {
                    if (a.m_majorVersion > b.m_majorVersion) return true;
                    if (a.m_majorVersion < b.m_majorVersion) return false;
                    if (a.m_majorVersion == b.m_majorVersion)
                    {
                        if (a.m_minorVersion > b.m_minorVersion) return true;
                        if (a.m_minorVersion < b.m_minorVersion) return false;
                        if (a.m_minorVersion == b.m_minorVersion)
                        {
                            if (a.m_buildVersion > b.m_buildVersion) return true;
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Less than
        /// </summary>
        /// <param name="a">Version a</param>
        /// <param name="b">Version b</param>
        /// <returns>True if a is less than b</returns>
        public static bool operator <(Version a, Version b)
        {
            if (a.m_releaseVersion < b.m_releaseVersion) return true;
            else if (a.m_releaseVersion < b.m_releaseVersion) return false;
            else // if (a.m_releaseVersion == b.m_releaseVersion)
            {
                if (a.m_releaseVersion == b.m_releaseVersion)
                {
                    if (a.m_majorVersion < b.m_majorVersion) return true;
                    if (a.m_majorVersion < b.m_majorVersion) return false;
                    if (a.m_majorVersion == b.m_majorVersion)
                    {
                        if (a.m_minorVersion < b.m_minorVersion) return true;
                        if (a.m_minorVersion < b.m_minorVersion) return false;
                        if (a.m_minorVersion == b.m_minorVersion)
                        {
                            if (a.m_buildVersion < b.m_buildVersion) return true;
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Less than or equal
        /// </summary>
        /// <param name="a">Version a</param>
        /// <param name="b">Version b</param>
        /// <returns>True if a is less than or equal to b</returns>
        public static bool operator <=(Version a, Version b)
        {
            if (a < b || a == b) return true;

            return false;
        }

        /// <summary>
        /// Greater than or equal
        /// </summary>
        /// <param name="a">Version a</param>
        /// <param name="b">Version b</param>
        /// <returns>True if a is greater than or equal to b</returns>
        public static bool operator >=(Version a, Version b)
        {
            if (a > b || a == b) return true;

            return false;
        }

        /// <summary>
        /// Override for equals.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True on equality, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Check for null values and compare run-time types.
            if (obj == null || GetType() != obj.GetType())
                return false;

            Version other = (Version)obj;

            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Override for Hashcode.
        /// </summary>
        /// <returns>Hash of the version components.</returns>
        public override int GetHashCode()
        {
            return unchecked(((m_releaseVersion * 31 + m_majorVersion) * 31 + m_minorVersion) * 31 + m_buildVersion);
        }

        /// <summary>
        /// Returns the string representation of the version.
        /// </summary>
        /// <returns>The verison string.</returns>
        public override string ToString()
        {
            return GetVersionString(2);
        }
    }
}
