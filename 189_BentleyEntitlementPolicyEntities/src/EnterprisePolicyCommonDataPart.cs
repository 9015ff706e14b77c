/*
 * Carries the Part of the common policy data: creation and expiry times, the child-master
 * relations, the default qualifiers and a feature-string flag. Every setter is private, so all of
 * them are set once through the constructor.
 */
using CommonModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterprisePolicyCommonDataPart
    {
        [DataMember]
        [Required]
        public DateTime CreatedDateTime { get; private set; }

        /// <summary>
        /// EnterprisePolicyCommonData reads only the date part of this value when it judges expiry.
        /// </summary>
        [DataMember]
        [Required]
        public DateTime ExpiresOn { get; private set; }

        /// <summary>
        /// May hold soft-deleted entries. GetSels drops any entry whose IsDeleted is not "False"
        /// before it matches requests.
        /// </summary>
        [DataMember]
        [Required]
        public List<IdxSel> ChildMasterRelations { get; private set; }
        [DataMember]
        [Required]
        public List<Qualifier> DefaultQualifiers { get; private set; }
        [DataMember]
        [Required]
        public bool UseFeatureStringsForMasterChild { get; private set; }


        /// <summary>
        /// Stores the lists by reference as given, so later changes the caller makes to them show
        /// through here.
        /// </summary>
        public EnterprisePolicyCommonDataPart(
            DateTime createdDateTime,
            DateTime expiresOn,
            List<IdxSel> childMasterRelations,
            List<Qualifier> defaultQualifiers,
            bool useFeatureStringsForMasterChild)
        {
            CreatedDateTime = createdDateTime;
            ExpiresOn = expiresOn;
            ChildMasterRelations = childMasterRelations;
            DefaultQualifiers = defaultQualifiers;
            UseFeatureStringsForMasterChild = useFeatureStringsForMasterChild;
        }

    }
}
