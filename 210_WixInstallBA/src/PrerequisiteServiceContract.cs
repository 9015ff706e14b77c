// The prerequisite service's contract and the message types of its GetData operation, which the generated client
// (PrerequisiteServiceClient.cs) implements and wraps but does not hold; written from that client.

/// <remarks/>
[System.ServiceModel.ServiceContractAttribute(ConfigurationName = "IPrerequisiteService")]
public interface IPrerequisiteService
{
    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPrerequisiteService/GetData", ReplyAction = "http://tempuri.org/IPrerequisiteService/GetDataResponse")]
    GetDataResponse GetData(GetDataRequest request);

    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPrerequisiteService/GetDataUsingDataContract", ReplyAction = "http://tempuri.org/IPrerequisiteService/GetDataUsingDataContractResponse")]
    GetDataUsingDataContractResponse GetDataUsingDataContract(GetDataUsingDataContractRequest request);

    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPrerequisiteService/GetPrerequisiteMappings", ReplyAction = "http://tempuri.org/IPrerequisiteService/GetPrerequisiteMappingsResponse")]
    GetPrerequisiteMappingsResponse GetPrerequisiteMappings(GetPrerequisiteMappingsRequest request);

    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPrerequisiteService/GetPrerequisiteManifests", ReplyAction = "http://tempuri.org/IPrerequisiteService/GetPrerequisiteManifestsResponse")]
    GetPrerequisiteManifestsResponse GetPrerequisiteManifests(GetPrerequisiteManifestsRequest request);
}

/// <remarks/>
[System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
public class GetDataRequest
{
    [System.ServiceModel.MessageBodyMemberAttribute(Name = "GetData", Namespace = "http://tempuri.org/", Order = 0)]
    public GetDataRequestBody Body;
}

/// <remarks/>
[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
public class GetDataRequestBody
{
    [System.Runtime.Serialization.DataMemberAttribute(Order = 0)]
    public int value;
}

/// <remarks/>
[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
public class GetDataResponseBody
{
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
    public string GetDataResult;
}

namespace tempuri.org
{
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CompositeType", Namespace = "http://schemas.datacontract.org/2004/07/PrerequisiteService")]
    public class CompositeType
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool BoolValue;

        [System.Runtime.Serialization.DataMemberAttribute]
        public string StringValue;
    }
}
