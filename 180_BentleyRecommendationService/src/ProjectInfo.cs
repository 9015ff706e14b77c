#region Using Directives
using Bentley.Connect.Client.API.V1.Interface;
#endregion

namespace Bentley.Recommendation.Service
    {
    using System;

    /// <summary>
    ///     A data contract for project info
    /// </summary>
    /// <remarks>
    ///     Basically through with this to use our own primitives and not be dependent on the Project Service's
    ///     data structure. Also allows us to modify fields independent.
    /// </remarks>
    public class ProjectInfo
        {
        /// <summary>
        ///     Gets or sets a bool indicated whether this project is active
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        ///     Gets or sets the asset Id
        /// </summary>
        public int AssetID { get; set; }

        /// <summary>
        ///     Gets or sets the asset name.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        ///     Gets or sets the project description, if any.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///     Gets or sets the project ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        ///     Gets or sets the industry id.
        /// </summary>
        public int IndustryID { get; set; }

        /// <summary>
        ///     Gets or sets the industry name of the project
        /// </summary>
        public string IndustryName { get; set; }

        /// <summary>
        ///     Gets or sets the last modified date-time string.
        /// </summary>
        /// <remarks>string for now from project service. Will change to DateTime when we do the client side work </remarks>
        public string LastModified { get; set; }

        /// <summary>
        ///     Gets or sets the location of the project
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        ///     Gets or sets the name of the project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the project 'number' (some kind of identifier)
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        ///     Gets or sets the status of this project.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        ///     Gets or sets whether this Project is marked as Favorite.
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        ///     Gets or sets whether this Project is marked as Recent.
        /// </summary>
        public bool IsRecent { get; set; }

        /// <summary>
        ///     Initializes a new instance of the Project class
        /// </summary>
        public ProjectInfo(IProjectInfo iProjectInfo)
            {
            // Any exception here is logged and swallowed, so a failure leaves every later property
            // at its default (null strings, zero IDs, empty Guid) and the caller gets a partly
            // filled object with no error.
            try
                {
                // Only the exact text "true", in any letter case, counts as active; null, empty or
                // any other text such as "1" or "yes" gives false.
                Active = (iProjectInfo.Active ?? "").Equals("true", StringComparison.InvariantCultureIgnoreCase);
                AssetID = iProjectInfo.AssetTypeId;
                // Strings are normalized to empty rather than null so callers can use them without
                // null checks.
                AssetName = iProjectInfo.AssetType ?? "";
                Description = iProjectInfo.Description ?? "";
                if (null == iProjectInfo.Id)
                    {
                    string msg = string.Format("No ID available in Project name={0}  number={1}", iProjectInfo.Name ?? "", iProjectInfo.Number ?? "");
                    Logging.Error(msg);
                    }
                // A null Id becomes the empty Guid rather than an exception, so the object is
                // still built; the error was already logged above. A non-null Id that is not a
                // valid Guid string makes the Guid constructor throw, which the catch below
                // swallows.
                ID = new Guid(iProjectInfo.Id ?? "00000000-0000-0000-0000-000000000000");
                IndustryID = iProjectInfo.IndustryId;
                IndustryName = iProjectInfo.Industry ?? "";
                LastModified = iProjectInfo.LastModified ?? "";
                Location = iProjectInfo.Location ?? "";
                Name = iProjectInfo.Name ?? "";
                Number = iProjectInfo.Number ?? "";
                Status = iProjectInfo.Status ?? "";
                IsFavorite = iProjectInfo.IsFavorite;
                IsRecent = iProjectInfo.IsMRU;
				}
            catch (Exception ex)
                {
                Logging.OperationError("Type conversion error : ProjectInfo(IProjectInfo)", ex);
                }
            }

        /// <summary>
        ///     Initializes a new instance of the ProjectInfo class.
        /// </summary>
        public ProjectInfo()
            {
            }

        /// <summary>
        ///     Initializes a new instance of the ProjectInfo class
        /// </summary>
        /// <param name="id">Project Id</param>
        /// <param name="name">Project Name</param>
        public ProjectInfo(Guid id, string name)
            {
            // Every other property keeps its default here: strings stay null, unlike the
            // IProjectInfo constructor, which sets them to empty.
            ID = id;
            Name = name;
            }

        /// <summary>
        /// Localize the string properties according to the cloudCulture
        /// </summary>
        /// <param name="cloudCulture"></param>
        public void SetLocalizedNames(string cloudCulture)
            {
            // The name is cleared first so a failed lookup leaves an empty string, not the stale
            // unlocalized name.
            IndustryName = "";
            try
                {
                IndustryName = IndustryAssetManager.GetLocalizedIndustryName(IndustryID, cloudCulture);
                }
            catch (Exception ex)
                {
                Logging.OperationError("localize IndustryName", ex);
                }

            // Cleared for the same reason as IndustryName; the two lookups are independent, so one
            // failing does not stop the other.
            AssetName = "";
            try
                {
                // The asset lookup is keyed by both IndustryID and AssetID, so both must already
                // be set.
                AssetName = IndustryAssetManager.GetLocalizedAssetName(IndustryID, AssetID, cloudCulture);
                }
            catch (Exception ex)
                {
                Logging.OperationError("localize AssetName", ex);
                }
            }

        /// <summary>
        /// Converts this ProjectInfo object to the ServiceContract1 version of the object.
        /// Need this because SC versioning doesn't allow simply sharing a common SC class definition.
        /// </summary>
        /// <returns>ProjectInfo object (ServiceContract1 version)</returns>
        public ServiceContract1.ProjectInfo ToServiceContract1()
            {
            return new ServiceContract1.ProjectInfo
                {
                Active = this.Active,
                AssetID = this.AssetID,
                AssetName = this.AssetName,
                Description = this.Description,
                ID = this.ID,
                IndustryID = this.IndustryID,
                IndustryName = this.IndustryName,
                Name = this.Name,
                Number = this.Number,
                Location = this.Location,
                LastModified = this.LastModified,
                Status = this.Status,
                IsFavorite = this.IsFavorite,
                IsRecent = this.IsRecent,
                };
            }

        /// <summary>
        /// Converts this ProjectInfo object to the ServiceContract1B version of the object.
        /// Need this because SC versioning doesn't allow simply sharing a common SC class definition.
        /// </summary>
        /// <returns>ProjectInfo object (ServiceContract1B version)</returns>
        public ServiceContract1B.ProjectInfo ToServiceContract1B()
            {
            // This contract version carries no IsFavorite or IsRecent, so those two flags are lost
            // in this conversion.
            return new ServiceContract1B.ProjectInfo
                {
                Active = this.Active,
                AssetID = this.AssetID,
                AssetName = this.AssetName,
                Description = this.Description,
                ID = this.ID,
                IndustryID = this.IndustryID,
                LastModified = this.LastModified,
                IndustryName = this.IndustryName,
                Name = this.Name,
                Number = this.Number,
                Location = this.Location,
                Status = this.Status,
                };
            }

        /// <summary>
        /// Provides a shallow copy of this object.
        /// </summary>
        /// <returns>New copy of this object.</returns>
        public ProjectInfo DeepCopy()
            {
            // MemberwiseClone copies only the fields; the copy shares the same string instances,
            // which is harmless as strings are immutable and all other fields are value types.
            return (ProjectInfo)this.MemberwiseClone();
            }
        }
    }
