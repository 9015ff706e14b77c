/*
 * Shared, expiring settings for enterprise policy: master-child relations, default qualifiers, and
 * flags for anonymizing, summarizing and excluding feature logs. Every property is set once in the
 * constructor and has a private setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class EnterprisePolicyCommonDataPart
    {
        [DataMember]
        [Required]
        public DateTime CreatedDateTime { get; private set; }

        /// <summary>
        /// EnterprisePolicyCommonData treats this part as expired once this date falls before
        /// today's UTC date; the time of day is ignored.
        /// </summary>
        [DataMember]
        [Required]
        public DateTime ExpiresOn { get; private set; }

        /// <summary>
        /// GetSels filters this list, and it returns null when the list is null.
        /// </summary>
        [DataMember]
        [Required]
        public List<ChildMasterRelation> ChildMasterRelations { get; private set; }

        [DataMember]
        [Required]
        public List<Qualifier> DefaultQualifiers { get; private set; }

        [DataMember]
        [Required]
        public bool UseFeatureStringsForMasterChild { get; private set; }

        [DataMember]
        [Required]
        public bool Anonymize { get; private set; }

        [DataMember]
        [Required]
        public bool Summarize { get; private set; }

        [DataMember]
        [Required]
        public bool ExcludeFeatureLogs { get; private set; }

        /// <summary>
        /// UseFeatureStringsForMasterChild has no matching parameter and is always set to true
        /// here.
        /// </summary>
        public EnterprisePolicyCommonDataPart(DateTime createdDateTime, DateTime expiresOn, List<ChildMasterRelation> childMasterRelations,
                                              List<Qualifier> defaultQualifiers, bool anonymize, bool summarize,
                                              bool excludeFeatureLogs)
        {
            CreatedDateTime = createdDateTime;
            ExpiresOn = expiresOn;
            ChildMasterRelations = childMasterRelations;
            DefaultQualifiers = defaultQualifiers;
            UseFeatureStringsForMasterChild = true;
            Anonymize = anonymize;
            Summarize = summarize;
            ExcludeFeatureLogs = excludeFeatureLogs;
        }
    }
}
