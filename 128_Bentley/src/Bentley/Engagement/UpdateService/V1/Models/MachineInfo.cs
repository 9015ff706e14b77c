/*
 * Data-contract model holding a machine's identifier, OS architecture, numeric OS language and OS
 * version string. The empty constructor serves deserializers, and the other sets all four members
 * in one call.
 */
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{

    [DataContract]
    public class MachineInfo
    {
        [DataMember]
        public string ComputerSID { get; set; }
        [DataMember]
        public string OSArchitecture { get; set; }
        [DataMember]
        public int OSLanguage { get; set; }
        [DataMember]
        public string OSVersion { get; set; }

        public MachineInfo()
        { }

        public MachineInfo(string computerSID, string osArchitecture, int osLanguage, string osVersion)
        {
            ComputerSID = computerSID;
            OSArchitecture = osArchitecture;
            OSLanguage = osLanguage;
            OSVersion = osVersion;
        }
    }
}
