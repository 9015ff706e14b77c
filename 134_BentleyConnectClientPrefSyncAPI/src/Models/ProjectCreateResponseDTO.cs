/*
 * Reads a project-creation result, and CovertToProjectInfo copies the created instance's id, Name
 * and Number into a ProjectInfo. It throws if the nested instance or its properties are missing.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectCreateResponseDTO
    {
        public ProjectCreateResponseChangedInstance changedInstance { get; set; }

        public ProjectInfo CovertToProjectInfo()
        {
            return new ProjectInfo()
            {
                instanceId = changedInstance.instanceAfterChange.instanceId,
                Name = changedInstance.instanceAfterChange.properties.Name,
                Number = changedInstance.instanceAfterChange.properties.Number
            };
        }
    }
}
