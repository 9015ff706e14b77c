/*
 * Property bags for project, translated-property and MRU payloads, each built from instances that
 * carry instanceId, className, schemaName and, mostly, eTag. ProjectDTO and ProjectInstance both
 * wrap ProjectPropertiesDTO. RootProjectObject holds one instance and ProjectListDTO holds a list.
 * MruList and TranslatedRoot follow the same list-of-instances shape with their own property
 * types.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Newtonsoft.Json;

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    internal class RootProjectObject
    {
        public ProjectInstance instance { get; set; }
    }

    /// <summary>
    /// Unlike ProjectDTO, has no instanceId or eTag.
    /// </summary>
    internal class ProjectInstance
    {
        public string className { get; set; }

        public string schemaName { get; set; }

        public ProjectPropertiesDTO properties { get; set; }
    }

    /// <summary>
    /// Most values are strings, including dates, Active and Status, so callers parse them
    /// themselves.
    /// </summary>
    internal class ProjectPropertiesDTO
    {
        public string Name { get; set; }

        public string Active { get; set; }

        public string AssetType { get; set; }

        public string Industry { get; set; }

        public string LastModified { get; set; }

        public string Location { get; set; }

        public string Number { get; set; }

        public string RegisteredDate { get; set; }

        public string Status { get; set; }

        public bool eBBacked { get; set; }

        public string LinkToIndustryAssets { get; set; }

        public string LinkToIndustry { get; set; }

        public string LinkToAssetType { get; set; }
        /// <summary>
        /// Nullable so a missing coordinate stays null instead of reading as 0;
        /// LocationIsUsingLatLong is a separate flag.
        /// </summary>
        public Nullable<double> Latitude { get; set; }

        public Nullable<double> Longitude { get; set; }

        public bool LocationIsUsingLatLong { get; set; }

        /// <summary>
        /// Plain flags with no logic here; any code filling this type must set them itself.
        /// </summary>
        public bool IsFavorite { get; set; }
        public bool IsMRU { get; set; }

        /// <summary>
        /// Newtonsoft maps the JSON name "Country_Code" to this property, so renaming the property
        /// leaves the JSON name unchanged.
        /// </summary>
        [JsonProperty ("Country_Code")]
        public string CountryCode { get; set; }

        public bool IsRbacEnabled { get; set; }
    };

    internal class ProjectDTO
    {
        public string instanceId { get; set; }
        
        public string className { get; set; }

        public string schemaName { get; set; }

        public string eTag { get; set; }

        public ProjectPropertiesDTO properties { get; set; }
    };

    /// <summary>
    /// A key paired with its display text, nested under TranslatedPropertyInstance.properties.
    /// </summary>
    public class TranslatedProperty
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
    };

    public class TranslatedPropertyInstance
    {
        public string instanceId { get; set; }

        public string schemaName { get; set; }

        public string className { get; set; }

        public TranslatedProperty properties { get; set; }

        public string eTag { get; set; }
    };

    public class TranslatedRoot
    {
        public List<TranslatedPropertyInstance> instances { get; set; }
    }

    internal class ProjectMruProperties
    {
        public string ProjectGuid { get; set; }

        public string ProjectName { get; set; }

        /// <summary>
        /// Kept as a string, like ProjectPropertiesDTO.LastModified.
        /// </summary>
        public string LastModified { get; set; }
    }

    internal class ProjectMruItem
    {
        public string instanceId { get; set; }

        public string className { get; set; }

        public string schemaName { get; set; }

        public string eTag { get; set; }

        public ProjectMruProperties properties { get; set; }
    }

    internal class MruList
    {
        public List<ProjectMruItem> instances { get; set; }
    }

    internal class ProjectListDTO
    {
        public List<ProjectDTO> instances { get; set; }
    }
}
