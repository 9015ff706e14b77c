/*
 * Checks three policy entity rules: a HashData string built from user, token and relying party
 * must read back, RequestData must be refused by data-annotation validation when no machine name
 * is given, and RestrictedMachine deletion must depend on quarters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Bentley.SES.Core.Abstractions.Models;
using Xunit;

namespace Bentley.Entitlement.PolicyEntities.Tests
{
    public class PolicyEntitiesTests
    {
        [Fact]
        public void TokenHashReadsBackItsClaims()
        {
            var user = new UserInfo { UltimateSAPId = "1001", UsageCountryISO = "US", UserId = new Guid("11111111-2222-3333-4444-555555555555") };
            var token = new CloudToken(new DateTime(2025, 1, 2, 3, 4, 5, 6), new List<ProductKey> { new ProductKey { ProductId = 1001, FeatureString = "A" }, new ProductKey { ProductId = 1002 } });

            // The hash joins the user's fields, the products, the relying party and the token time
            // (as yyyyMMddHHmmssfff) with "::". Each product is id "$$" feature, and products are
            // separated by ",", so a product without a feature still ends in "$$".
            string hash = new HashData(user, token, "https://rp").GetHash();
            var read = new HashData(hash);

            Assert.Equal("1001::US::11111111-2222-3333-4444-555555555555::1001$$A,1002$$::https://rp::20250102030405006", hash);
            Assert.Equal("1001$$A,1002$$", read.Products);
            Assert.Equal("https://rp", read.AppliesToAddress);
            // A string with too few "::" parts cannot fill every field and throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new HashData("1001::US::user"));
        }

        [Fact]
        public void RequestWithoutMachineIsRejected()
        {
            var request = new RequestData("https://rp", DateTime.UtcNow, "en", null, new List<RequestedSecurable>(), null, null);
            var results = new List<ValidationResult>();

            // TryValidate collects failures into the list, one of them naming MachineName, while
            // Validate throws ValidationException for the same request.
            Assert.False(request.TryValidate(results));
            Assert.Contains(results, r => r.MemberNames.Contains("MachineName"));
            Assert.Throws<ValidationException>(() => request.Validate());
        }

        [Fact]
        public void RestrictedMachineIsRemovableFromTheNextQuarter()
        {
            // Two dates in the same quarter do not allow deletion; a date in the following quarter
            // does, even one day later.
            Assert.False(RestrictedMachine.IsMachineCanBeDeleted(new DateTime(2024, 10, 1), new DateTime(2024, 12, 31)));
            Assert.True(RestrictedMachine.IsMachineCanBeDeleted(new DateTime(2024, 12, 31), new DateTime(2025, 1, 1)));
        }
    }
}
