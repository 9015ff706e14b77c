using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using Xunit;

namespace Bentley.UsageLogging.ApiContracts.Tests
{
    public class CheckoutContractTests
    {
        [Fact]
        public void CheckoutRecordFromServiceKeepsTimesAndComputesItsKey()
        {
            string json = "{\"id\":\"ignored\",\"UltimateID\":\"1001\",\"CountryISO\":\"US\",\"ProductID\":5,\"ChildProductID\":0," +
                          "\"FeatureString\":\"fs\",\"MachineName\":\"PC1\",\"ImsID\":\"ims\",\"StartTimeZ\":\"2024-05-01T10:00:00Z\",\"EndTimeZ\":\"2024-05-08T10:30:15.25Z\"}";

            CheckoutRecord record = JsonConvert.DeserializeObject<CheckoutRecord>(json);

            Assert.Equal("2024-05-01T10:00:00Z", record.StartTimeZ);
            Assert.Equal("2024-05-08T10:30:15.25Z", record.EndTimeZ);
            Assert.Equal("1001::US::5::fs::PC1::ims", record.Id);
            record.ChildProductID = 7;
            Assert.Equal("1001::US::5::fs::PC1::ims::7", record.Id);
        }

        [Fact]
        public void ApiResponseResultReadsTheServiceWireNames()
        {
            var response = JsonConvert.DeserializeObject<ApiResponseResult<int, ApiResponseStatus>>(
                "{\"status\":\"NotFound\",\"msg\":\"no key\",\"reqID\":\"6f1c1d5e-2b7a-4c51-9a8e-0c4f7a3b2d10\",\"result\":3}");

            Assert.Equal(ApiResponseStatus.NotFound, response.Status);
            Assert.Equal("no key", response.Message);
            Assert.Equal(3, response.Result);
            Assert.Equal(new Guid("6f1c1d5e-2b7a-4c51-9a8e-0c4f7a3b2d10"), response.RequestId);
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<ApiResponseResult<int, ApiResponseStatus>>("{\"msg\":\"x\"}"));
        }

        [Fact]
        public void UnknownUsageTypeIsReportedAsAValidationError()
        {
            var request = new CheckoutRequestBase { UltimateId = "1001", UsageType = "Production" };
            var errors = new List<ValidationResult>();
            Assert.True(Validator.TryValidateObject(request, new ValidationContext(request), errors, true));

            request.UsageType = "Rental";
            Assert.False(Validator.TryValidateObject(request, new ValidationContext(request), errors, true));
            Assert.Contains("'Rental'", Assert.Single(errors).ErrorMessage);
        }
    }
}
