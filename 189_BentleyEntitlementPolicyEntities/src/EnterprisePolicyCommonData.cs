/*
 * Holds the policy data shared across an enterprise policy: the GPR attribute values, plus a Part
 * with the child-master relations and expiry. It answers lookups against that data for a set of
 * requested securables. GetSels and GetSecurableAttributeValues both match a request by turning
 * its numeric ProductId into a string, comparing it with the stored string ProductId, and checking
 * FeatureString.Equal. Both return tasks that are already complete, so callers can await them
 * although no work runs asynchronously.
 */
using CommonModels;
using Newtonsoft.Json;
using Bentley.SES.Core.Abstractions.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class EnterprisePolicyCommonData
    {
        [DataMember]
        [Required]
        public List<IdxSecurableAttributeValue> GPRDatas {  get; set; }

        [DataMember]
        [Required]
        public EnterprisePolicyCommonDataPart Part { get; private set; }

        public EnterprisePolicyCommonData(List<IdxSecurableAttributeValue> gprDatas, EnterprisePolicyCommonDataPart part)
        {
             GPRDatas = gprDatas;
             Part = part;
        }

        /// <summary>
        /// Keeps only relations whose IsDeleted text is "False" in any letter case, so "false"
        /// passes while "True", null or any other text drops out. A null list gives null, not an
        /// empty list.
        /// </summary>
        private List<IdxSel> GetActiveChildMasterRelations(List<IdxSel> childMasterRelations)
        {
            if (childMasterRelations == null)
            {
                return null;
            }

            var result = childMasterRelations
                .Where(r => ("False").Equals(r.IsDeleted, StringComparison.OrdinalIgnoreCase));
            if (result == null)
            {
                return null;
            }
            return result.ToList();
        }

        /// <summary>
        /// An empty or null request list returns every active relation unfiltered. When
        /// useFeatureStringSelIndex is false only ProductId has to match, so one relation matches
        /// every feature string of its product.
        /// </summary>
        public Task<List<IdxSel>> GetSels(List<RequestedSecurable> requestedSecurables, bool useFeatureStringSelIndex)
        {
            var result = GetActiveChildMasterRelations(Part?.ChildMasterRelations);

            if(Part?.ChildMasterRelations?.Any() == true) // don't get into this if there's no selIndex entries
            {
                if (requestedSecurables?.Any() == true)
                {
                    result = result?.Where(s => requestedSecurables
                    .Any(r => s.ProductId == r.ProductId.ToString()
                    && (!useFeatureStringSelIndex || FeatureString.Equal(s.FeatureString, r.FeatureString)))).ToList();
                }
            }
            

            return Task.FromResult(result);
        }

        /// <summary>
        /// Compares only the UTC date parts, so the data stays valid through the whole of its
        /// expiry day. With no Part it reports not expired.
        /// </summary>
        private bool IsDataExpired()
        {
            DateTime? expirationDate = Part?.ExpiresOn.Date;
            DateTime nowDate = DateTime.UtcNow.Date;
            if (!expirationDate.HasValue)
            {
                return false;
            }
            return expirationDate.Value < nowDate;
        }  

        /// <summary>
        /// Unlike GetSels, an empty or null request yields an empty list rather than everything,
        /// and feature strings are always compared.
        /// </summary>
        public Task<List<IdxSecurableAttributeValue>> GetSecurableAttributeValues(List<RequestedSecurable> requestedSecurables)
        {
            List<IdxSecurableAttributeValue> result = new List<IdxSecurableAttributeValue>();
            if (requestedSecurables?.Any() != true)
            {
                return Task.FromResult(result);
            }

            var res = GPRDatas.Where(g => requestedSecurables
            .Any(r => r.ProductId.ToString() == g.ProductId
                    && FeatureString.Equal(r.FeatureString, g.FeatureString)));

            return Task.FromResult(res?.ToList());
        }
    }
}
