/*
 * Holds project responses in instances, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectResponseListDTO
    {
        public List<ProjectResponseDTO> instances { get; set; }
    }
}
