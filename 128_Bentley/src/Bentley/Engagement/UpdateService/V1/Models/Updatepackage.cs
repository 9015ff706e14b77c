/*
 * Describes one update package as a data contract, with every property marked for serialization.
 * It offers a parameterless constructor, a positional constructor and a copy constructor. Most
 * values are kept as text, including the release date, the version string and the type and
 * priority names. The package ID and language are integers, and the size is a 64-bit number.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class UpdatePackage
    {
        [DataMember]        
        public string DeliverableName { get; set; }
        [DataMember]
        public string DeliverableUpdateDescription { get; set; }
        [DataMember]
        public string PackageArchitecture { get; set; }
        [DataMember]
        public string PackageCommands { get; set; }
        [DataMember]
        public int PackageID { get; set; }
        [DataMember]
        public string PackageType { get; set; }
        [DataMember]
        public string Priority { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        /// <summary>
        /// Held as a string rather than a DateTime, so no date parsing or checking happens here and
        /// the text is stored exactly as given.
        /// </summary>
        [DataMember]
        public string ReleaseDate { get; set; }
        [DataMember]
        public string ReleaseType { get; set; }
        [DataMember]
        public string URI { get; set; }
        [DataMember]
        public int Language { get; set; }
        /// <summary>
        /// A long rather than an int, so sizes above int.MaxValue bytes still fit.
        /// </summary>
        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public String UpgradeCode { get; set; }
        [DataMember]
        public String VersionString { get; set; }
        
        [DataMember]
        public String Classification { get; set; }

        [DataMember]
        public String TargetProductVersion { get; set; }
        [DataMember]
        public String TargetProductType { get; set; }
        [DataMember]
        public String TargetUpgradeCode { get; set; }
        [DataMember]
        public string FileHash { get; set; }
        [DataMember]
        public string HelpPage { get; set; }

        /// <summary>
        /// Leaves every string property null and the numeric ones zero, for filling in the values
        /// afterwards through the setters.
        /// </summary>
        public UpdatePackage()
        {
        }

        /// <summary>
        /// Assigns each argument to the property of the same name. HelpPage and TargetUpgradeCode
        /// have no matching parameter, so they stay null on an instance built this way.
        /// </summary>
        public UpdatePackage(String deliverableName, String deliverableUpdateDescription, String packageArchitecture, String packageCommands, int packageID, String packageType, String priority, String productName, String releaseDate, 
            String releaseType, string uri, int language, long size, String sourceVersion, String upgradeCode, int sourceLanguage, String versionString, String classification,
            string targetProductVersion, string targetProductType, string fileHash)
        {
            DeliverableName = deliverableName;
            DeliverableUpdateDescription = deliverableUpdateDescription;
            PackageArchitecture = packageArchitecture;
            PackageCommands = packageCommands;
            PackageID = packageID;
            PackageType = packageType;
            Priority = priority;
            ProductName = productName;
            ReleaseDate = releaseDate;
            ReleaseType = releaseType;
            URI = uri;
            Language = language;
            Size = size;            
            UpgradeCode = upgradeCode;
            VersionString = versionString;
            Classification = classification;
            TargetProductVersion = targetProductVersion;
            TargetProductType = targetProductType;
            FileHash = fileHash;
        }

        /// <summary>
        /// Copies each property value from objectPackage except HelpPage and TargetUpgradeCode,
        /// which stay null on the new instance. Strings are immutable, so sharing their references
        /// does not tie the copy to later assignments on the source. A null objectPackage throws
        /// NullReferenceException on the first property read.
        /// </summary>
        public UpdatePackage(UpdatePackage objectPackage)
        {
            DeliverableName = objectPackage.DeliverableName;
            DeliverableUpdateDescription = objectPackage.DeliverableUpdateDescription;
            PackageArchitecture = objectPackage.PackageArchitecture;
            PackageCommands = objectPackage.PackageCommands;
            PackageID = objectPackage.PackageID;
            PackageType = objectPackage.PackageType;
            Priority = objectPackage.Priority;
            ProductName = objectPackage.ProductName;
            ReleaseDate = objectPackage.ReleaseDate;
            ReleaseType = objectPackage.ReleaseType;
            URI = objectPackage.URI;
            Language = objectPackage.Language;
            Size = objectPackage.Size;
            UpgradeCode = objectPackage.UpgradeCode;
            VersionString = objectPackage.VersionString;
            Classification = objectPackage.Classification;
            TargetProductVersion = objectPackage.TargetProductVersion;
            TargetProductType = objectPackage.TargetProductType;
            FileHash = objectPackage.FileHash;
        }
    }
}
