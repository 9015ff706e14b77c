/*
 * Project instance with an eTag and properties; ConvertToProjectInfo copies its id, name and
 * number into a ProjectInfo.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectResponseDTO
    {
        public string instanceId { get; set; }
        public string className { get; set; }
        public string schemaName { get; set; }
        public string eTag { get; set; }
        public ProjectDTO properties { get; set; }

        /// <summary>
        /// Reads properties with no null check, so a null properties throws NullReferenceException;
        /// eTag, className and schemaName are not copied.
        /// </summary>
        public ProjectInfo ConvertToProjectInfo()
        {
            return new ProjectInfo()
                        {
                            instanceId = instanceId,
                            Name = properties.Name,
                            Number = properties.Number

                        };
        }
    }
}
