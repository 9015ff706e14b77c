using System.Net;
using Bentley.Entitlement.ApiContracts.PolicyService;
using Bentley.Entitlement.ApiContracts.Search;
using Newtonsoft.Json;
using Xunit;

namespace Bentley.Entitlement.ApiContracts.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void PatchPayloadIsAJsonPatchArray()
        {
            var payload = JsonConvert.DeserializeObject<PatchPayload>("[{\"op\":\"replace\",\"path\":\"/endDate\",\"value\":\"2025-01-01\"}]");

            Assert.Equal("replace", payload.Operations[0].op);
            Assert.Equal("/endDate", payload.Operations[0].path);
            Assert.StartsWith("[{\"op\":\"replace\"", JsonConvert.SerializeObject(payload));
            var error = Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<PatchPayload>("{\"op\":\"add\"}"));
            Assert.Equal("Invalid PatchPayload model.", error.Message);
        }

        [Fact]
        public void IndexStatusMapsToResponseCodes()
        {
            Assert.Equal(ResponseCode.Queued, ResponseHelper.GetResponseCode(35));
            Assert.Equal(ResponseCode.InProgress, ResponseHelper.GetResponseCode(40));
            Assert.Equal(ResponseCode.Success, ResponseHelper.GetResponseCode(43));
            Assert.Equal(ResponseCode.Failure, ResponseHelper.GetResponseCode(7));
            ResponseData internalError = ResponseHelper.GetResponse(HttpStatusCode.InternalServerError, System.Guid.Empty, ResponseCode.Failure, "stack trace");
            Assert.Equal("Failure", internalError.Message);
            Assert.Null(internalError.RequestId);
        }

        [Fact]
        public void NullInAKeyThatAllowsNullLeavesANumberOrFlagAtItsDefault()
        {
            var securable = JsonConvert.DeserializeObject<UserSecurableResponse>("{\"key\":\"k\",\"pcplId\":\"p\",\"PrincipalType\":\"User\",\"secId\":\"s\",\"ultSAPId\":\"1\",\"cntIso\":\"US\",\"prodId\":null,"
                + "\"prodName\":null,\"fstr\":null,\"acsKindOvrd\":null,\"ultId\":null,\"ovrdnDate\":null,\"ovrdnBy\":null,\"relType\":null,\"Tags\":\"\",\"updateDateTime\":null,\"deleted\":null}");

            Assert.Equal(0, securable.ProductId);
            Assert.False(securable.IsDeleted);
        }
    }
}
