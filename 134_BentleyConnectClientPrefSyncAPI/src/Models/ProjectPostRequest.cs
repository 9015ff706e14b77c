/*
 * Builds the body for creating a project. Create fills a Project instance in the GlobalSchema
 * schema from the caller's name and number.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectCreateRquestInstanceDTO
    {
        public ProjectCreateRequestDTO instance { get; set; }

        public static ProjectCreateRquestInstanceDTO Create(string name, string number)
        {
            return new ProjectCreateRquestInstanceDTO()
            {
                instance = new ProjectCreateRequestDTO()
                {
                    className = "Project",
                    schemaName = "GlobalSchema",
                    properties = new ProjectDTO()
                    {
                        Name = name,
                        Number = number,
                        Active = true,
                        AssetType = "40",
                        Industry = "2",
                        Location = "Philadelphia",
                        Status = 1
                    }
                }
            };
        }
    }


    public class ProjectCreateRequestDTO
    {
        public string className { get; set; }
        public string schemaName { get; set; }
        public ProjectDTO properties { get; set; }
    }
}
