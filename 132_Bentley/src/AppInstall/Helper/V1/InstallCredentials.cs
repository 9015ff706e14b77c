using System.Runtime.Serialization;

namespace Bentley.AppInstall.Helper.V1
    {
    /// <summary>
    /// Holds the user name and password to use for an installation.
    /// </summary>
    [DataContract]
    public class InstallCredentials
        {
        /// <summary>
        /// Values are stored as given, with no null or empty check, so a null name or password is
        /// carried through serialization unchanged.
        /// </summary>
        public InstallCredentials (string name, string pswd)
            {
            Name = name;
            Password = pswd;
            }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        [DataMember]
        public string Name   { get; private set; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        [DataMember]
        public string Password   { get; private set; }
        }
    }
