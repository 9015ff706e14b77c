/*
 * Plain data classes for project records: ContextProjectList holds ProjectContext entries under
 * "instances", and each entry pairs instance metadata with a ProjectContextProperties object of
 * project details. No class here has logic.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    //ProjectContextProperties has all the project details
    public class ProjectContextProperties
    {
        public string Industry { get; set; }
        public string Type { get; set; }
        public string AssetId { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Latitude, Longitude and the two dates are strings, so these classes neither parse nor
        /// range-check them.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string CountryCode { get; set; }
        public string TimeZoneLocation { get; set; }
        public string RegisteredDate { get; set; }
        public string LastModifiedDate { get; set; }
        public bool IsRbacEnabled { get; set; }
        public int ContextTypeId { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string UltimateRefId { get; set; }
        public string DataLocationId { get; set; }
        public int Status { get; set; }
        public bool AllowExternalTeamMembers { get; set; }
    }

    //ProjectContext has a ProjectContext Properties
    public class ProjectContext
    {
        /// <summary>
        /// These members use lower camel case, unlike the Pascal case used in
        /// ProjectContextProperties.
        /// </summary>
        public string instanceId { get; set; }
        public string schemaName { get; set; }
        public string className { get; set; }
        public ProjectContextProperties properties { get; set; }
        public string eTag { get; set; }
    }

    //The container of projects is called "instances"
    internal class ContextProjectList
    {
        /// <summary>
        /// Internal, so only this assembly can use the list wrapper, while ProjectContext itself is
        /// public.
        /// </summary>
        public List<ProjectContext> instances { get; set; }
    }
}
