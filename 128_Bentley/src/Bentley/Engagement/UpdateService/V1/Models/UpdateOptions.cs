/*
 * Serializable update options: a flag named for x86 on x64 and a numeric fallback language.
 */
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{

    [DataContract]
    public class UpdateOptions
    {
        [DataMember]
        public bool IncludeX86OnX64 { get; set; }
        [DataMember]
        public int FallBackLanguage { get; set; }

        public UpdateOptions()
        { }
    }
}
