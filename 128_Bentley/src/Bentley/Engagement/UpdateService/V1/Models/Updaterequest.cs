/*
 * Builds the request a client sends to the update service: activation key, machine details,
 * options, configuration settings and installed products, all serialized as a data contract.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class UpdateRequest
    {
        [DataMember]        
        public string ActivationKey { get; set; }
        [DataMember]        
        public MachineInfo MachineInfo { get; set; }
        [DataMember]        
        public UpdateOptions Options { get; set; }
        [DataMember]
        public List<UpdateConfigurationSetting> UpdateConfigSettings { get; set; }
        /// <summary>
        /// A public field rather than a property, pre-set to an empty list so that products can be
        /// added right after any constructor runs.
        /// </summary>
        [DataMember]        
        public List<InstalledProduct> InstalledProducts = new List<InstalledProduct>();

        public UpdateRequest()
        {
            // Every constructor turns IncludeX86OnX64 on, and none of them sets
            // UpdateConfigSettings, which stays null.
            Options = new UpdateOptions() { IncludeX86OnX64 = true };
        }

        public UpdateRequest(string activationKey, string computerSid, string osArchitecture,
            int osLanguage, string osVersion)
        {
            ActivationKey = activationKey;
            MachineInfo = new MachineInfo(computerSid, osArchitecture, osLanguage, osVersion);                               
            Options = new UpdateOptions() { IncludeX86OnX64 = true };
        }

        public UpdateRequest(string activationKey, MachineInfo machineInfo)
        {
            ActivationKey = activationKey;
            MachineInfo = machineInfo;                        
            Options = new UpdateOptions() { IncludeX86OnX64 = true };
        }
    }
}
