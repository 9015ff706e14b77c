/*
 * Holds the update service's answer: an error message, a numeric status and the list of offered
 * packages.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class UpdateResponse
    {
        [DataMember]        
        public string ErrorMessage { get; set; }
        [DataMember]        
        public int Status;
        [DataMember]        
        public List<UpdatePackage> Updates;
        /// <summary>
        /// These two lists carry no DataMember attribute, so they are left out of the serialized
        /// contract.
        /// </summary>
        public List<UpdatePackage> BlockedUpdates = new List<UpdatePackage>();
        public List<UpdatePackage> AlteredUpdates = new List<UpdatePackage>();

        public UpdateResponse()
        {
            this.ErrorMessage = string.Empty;
            this.Updates = new List<UpdatePackage>();
        }
    }
}
