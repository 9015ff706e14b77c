/*
 * Holds the catalog GPRData list and the shared part of enterprise policy data, and filters both
 * by requested securables. Results come back as already completed tasks, so callers can await them
 * although no asynchronous work happens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Bentley.SES.Core.Abstractions.Util;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    [DataContract]
    public class EnterprisePolicyCommonData
    {
        [DataMember]
        [Required]
        public List<GPRData> GPRDatas { get; set; }

        [DataMember]
        [Required]
        public EnterprisePolicyCommonDataPart Part { get; private set; }

        public EnterprisePolicyCommonData(List<GPRData> gprDatas, EnterprisePolicyCommonDataPart part)
        {
            GPRDatas = gprDatas;
            Part = part;
        }

        /// <summary>
        /// Returns Part's relations unfiltered when the relations or the requested list are empty,
        /// and null when Part or its relations are null. Otherwise it keeps each relation whose
        /// ProductId string equals a requested ProductId, for example 42 matching "42". A feature
        /// string match is also required only when useFeatureStringSelIndex is true.
        /// </summary>
        public Task<List<ChildMasterRelation>> GetSels(List<RequestedSecurable> requestedSecurables, bool useFeatureStringSelIndex)
        {
            var selChildMasterRelations = Part?.ChildMasterRelations;
            if (Part?.ChildMasterRelations?.Any() == true && requestedSecurables?.Any() == true)
                selChildMasterRelations = selChildMasterRelations.Where(s => requestedSecurables.Any(r => s.ProductId == r.ProductId.ToString() && (!useFeatureStringSelIndex || FeatureString.Equal(s.FeatureString, r.FeatureString)))).ToList();

            return Task.FromResult(selChildMasterRelations);
        }

        /// <summary>
        /// Compares calendar dates only. A null Part makes the lifted comparison false, so missing
        /// data counts as not expired.
        /// </summary>
        private bool IsDataExpired() => Part?.ExpiresOn.Date < DateTime.UtcNow.Date;

        /// <summary>
        /// Returns an empty list when no securables are requested. Otherwise it returns the GPR
        /// entries that match a request on both ProductId, compared as a string, and feature
        /// string.
        /// </summary>
        public Task<List<GPRData>> GetSecurableAttributeValues(List<RequestedSecurable> requestedSecurables)
        {
            var securableAttributable = new List<GPRData>();

            if (requestedSecurables?.Any() != true)
                return Task.FromResult(securableAttributable);

            var gprDatas = GPRDatas.Where(g => requestedSecurables.Any(r => r.ProductId.ToString() == g.ProductId && FeatureString.Equal(r.FeatureString, g.FeatureString)))?.ToList();

            return Task.FromResult(gprDatas);
        }
    }
}
