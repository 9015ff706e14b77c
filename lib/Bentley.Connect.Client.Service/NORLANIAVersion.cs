using System;
using System.Runtime.Serialization;

namespace Bentley.Connect.Client.Service
{
    /// <summary>
    /// The client's four-part version as the API service hands it out (GetClientVersion) and its callers compare it:
    /// the common Version, made serializable so that it can cross the service boundary.
    /// </summary>
    [Serializable]
    public class NORLANIAVersion : Bentley.Connect.Client.Common.Version, ISerializable
    {
        public NORLANIAVersion(int releaseVersion, int majorVersion, int minorVersion, int buildVersion)
            : base(releaseVersion, majorVersion, minorVersion, buildVersion) { }

        public NORLANIAVersion(string versionString) : base(versionString) { }

        protected NORLANIAVersion(SerializationInfo info, StreamingContext context)
            : base(info.GetInt32("Release"), info.GetInt32("Major"), info.GetInt32("Minor"), info.GetInt32("Build")) { }

        /// <summary>The version as one number: release, then major, minor and build at four digits each (10.3.0.45 → 10000300000045).</summary>
        public long VersionID => long.Parse(GetReleaseString(1) + GetMajorString(4) + GetMinorString(4) + GetBuildString(4));

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Release", ReleaseVersion);
            info.AddValue("Major", MajorVersion);
            info.AddValue("Minor", MinorVersion);
            info.AddValue("Build", BuildVersion);
        }
    }
}
