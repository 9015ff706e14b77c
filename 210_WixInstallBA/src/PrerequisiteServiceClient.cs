// CODEGEN: Generating message contract since the wrapper name (GetDataUsingDataContractRequest) of message GetDataUsingDataContractRequest does not match the default value (GetDataUsingDataContract)
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetDataUsingDataContractRequest
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDataUsingDataContract", Namespace="http://tempuri.org/", Order=0)]
    public GetDataUsingDataContractRequestBody Body;

    /// <remarks/>
    public GetDataUsingDataContractRequest()
    {
    }

    /// <remarks/>
    public GetDataUsingDataContractRequest(GetDataUsingDataContractRequestBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetDataUsingDataContractRequestBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public tempuri.org.CompositeType composite;

    /// <remarks/>
    public GetDataUsingDataContractRequestBody()
    {
    }

    /// <remarks/>
    public GetDataUsingDataContractRequestBody(tempuri.org.CompositeType composite)
    {
        this.composite = composite;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetDataUsingDataContractResponse
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDataUsingDataContractResponse", Namespace="http://tempuri.org/", Order=0)]
    public GetDataUsingDataContractResponseBody Body;

    /// <remarks/>
    public GetDataUsingDataContractResponse()
    {
    }

    /// <remarks/>
    public GetDataUsingDataContractResponse(GetDataUsingDataContractResponseBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetDataUsingDataContractResponseBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public tempuri.org.CompositeType GetDataUsingDataContractResult;

    /// <remarks/>
    public GetDataUsingDataContractResponseBody()
    {
    }

    /// <remarks/>
    public GetDataUsingDataContractResponseBody(tempuri.org.CompositeType GetDataUsingDataContractResult)
    {
        this.GetDataUsingDataContractResult = GetDataUsingDataContractResult;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetPrerequisiteMappingsRequest
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPrerequisiteMappings", Namespace="http://tempuri.org/", Order=0)]
    public GetPrerequisiteMappingsRequestBody Body;

    /// <remarks/>
    public GetPrerequisiteMappingsRequest()
    {
    }

    /// <remarks/>
    public GetPrerequisiteMappingsRequest(GetPrerequisiteMappingsRequestBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetPrerequisiteMappingsRequestBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public System.Xml.XmlElement xmlInput;

    /// <remarks/>
    public GetPrerequisiteMappingsRequestBody()
    {
    }

    /// <remarks/>
    public GetPrerequisiteMappingsRequestBody(System.Xml.XmlElement xmlInput)
    {
        this.xmlInput = xmlInput;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetPrerequisiteMappingsResponse
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPrerequisiteMappingsResponse", Namespace="http://tempuri.org/", Order=0)]
    public GetPrerequisiteMappingsResponseBody Body;

    /// <remarks/>
    public GetPrerequisiteMappingsResponse()
    {
    }

    /// <remarks/>
    public GetPrerequisiteMappingsResponse(GetPrerequisiteMappingsResponseBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetPrerequisiteMappingsResponseBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public System.Xml.XmlElement GetPrerequisiteMappingsResult;

    /// <remarks/>
    public GetPrerequisiteMappingsResponseBody()
    {
    }

    /// <remarks/>
    public GetPrerequisiteMappingsResponseBody(System.Xml.XmlElement GetPrerequisiteMappingsResult)
    {
        this.GetPrerequisiteMappingsResult = GetPrerequisiteMappingsResult;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetPrerequisiteManifestsRequest
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPrerequisiteManifests", Namespace="http://tempuri.org/", Order=0)]
    public GetPrerequisiteManifestsRequestBody Body;

    /// <remarks/>
    public GetPrerequisiteManifestsRequest()
    {
    }

    /// <remarks/>
    public GetPrerequisiteManifestsRequest(GetPrerequisiteManifestsRequestBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetPrerequisiteManifestsRequestBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public System.Xml.XmlElement xmlInput;

    /// <remarks/>
    public GetPrerequisiteManifestsRequestBody()
    {
    }

    /// <remarks/>
    public GetPrerequisiteManifestsRequestBody(System.Xml.XmlElement xmlInput)
    {
        this.xmlInput = xmlInput;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetPrerequisiteManifestsResponse
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPrerequisiteManifestsResponse", Namespace="http://tempuri.org/", Order=0)]
    public GetPrerequisiteManifestsResponseBody Body;

    /// <remarks/>
    public GetPrerequisiteManifestsResponse()
    {
    }

    /// <remarks/>
    public GetPrerequisiteManifestsResponse(GetPrerequisiteManifestsResponseBody Body)
    {
        this.Body = Body;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
public class GetPrerequisiteManifestsResponseBody
{

    /// <remarks/>
    [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
    public System.Xml.XmlElement GetPrerequisiteManifestsResult;

    /// <remarks/>
    public GetPrerequisiteManifestsResponseBody()
    {
    }

    /// <remarks/>
    public GetPrerequisiteManifestsResponseBody(System.Xml.XmlElement GetPrerequisiteManifestsResult)
    {
        this.GetPrerequisiteManifestsResult = GetPrerequisiteManifestsResult;
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class PrerequisiteServiceClient : System.ServiceModel.ClientBase<IPrerequisiteService>, IPrerequisiteService
{
    
    /// <remarks/>
    public PrerequisiteServiceClient()
    {
    }
    
    /// <remarks/>
    public PrerequisiteServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName)
    {
    }
    
    /// <remarks/>
    public PrerequisiteServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
    {
    }
    
    /// <remarks/>
    public PrerequisiteServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
    {
    }
    
    /// <remarks/>
    public PrerequisiteServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress)
    {
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetDataResponse IPrerequisiteService.GetData(GetDataRequest request) {
        return base.Channel.GetData(request);
    }
    
    public string GetData(int value) {
        GetDataRequest inValue = new GetDataRequest();
        inValue.Body = new GetDataRequestBody();
        inValue.Body.value = value;
        GetDataResponse retVal = ((IPrerequisiteService)(this)).GetData(inValue);
        return retVal.Body.GetDataResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetDataUsingDataContractResponse IPrerequisiteService.GetDataUsingDataContract(GetDataUsingDataContractRequest request) {
        return base.Channel.GetDataUsingDataContract(request);
    }
    
    public tempuri.org.CompositeType GetDataUsingDataContract(tempuri.org.CompositeType composite) {
        GetDataUsingDataContractRequest inValue = new GetDataUsingDataContractRequest();
        inValue.Body = new GetDataUsingDataContractRequestBody();
        inValue.Body.composite = composite;
        GetDataUsingDataContractResponse retVal = ((IPrerequisiteService)(this)).GetDataUsingDataContract(inValue);
        return retVal.Body.GetDataUsingDataContractResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetPrerequisiteMappingsResponse IPrerequisiteService.GetPrerequisiteMappings(GetPrerequisiteMappingsRequest request) {
        return base.Channel.GetPrerequisiteMappings(request);
    }
    
    public System.Xml.XmlElement GetPrerequisiteMappings(System.Xml.XmlElement xmlInput) {
        GetPrerequisiteMappingsRequest inValue = new GetPrerequisiteMappingsRequest();
        inValue.Body = new GetPrerequisiteMappingsRequestBody();
        inValue.Body.xmlInput = xmlInput;
        GetPrerequisiteMappingsResponse retVal = ((IPrerequisiteService)(this)).GetPrerequisiteMappings(inValue);
        return retVal.Body.GetPrerequisiteMappingsResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetPrerequisiteManifestsResponse IPrerequisiteService.GetPrerequisiteManifests(GetPrerequisiteManifestsRequest request) {
        return base.Channel.GetPrerequisiteManifests(request);
    }
    
    public System.Xml.XmlElement GetPrerequisiteManifests(System.Xml.XmlElement xmlInput) {
        GetPrerequisiteManifestsRequest inValue = new GetPrerequisiteManifestsRequest();
        inValue.Body = new GetPrerequisiteManifestsRequestBody();
        inValue.Body.xmlInput = xmlInput;
        GetPrerequisiteManifestsResponse retVal = ((IPrerequisiteService)(this)).GetPrerequisiteManifests(inValue);
        return retVal.Body.GetPrerequisiteManifestsResult;
    }
}

// CODEGEN: Generating message contract since the wrapper name (GetDataResponse) of message GetDataResponse does not match the default value (GetData)
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public class GetDataResponse
{

    /// <remarks/>
    [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDataResponse", Namespace="http://tempuri.org/", Order=0)]
    public GetDataResponseBody Body;

    /// <remarks/>
    public GetDataResponse()
    {
    }

    /// <remarks/>
    public GetDataResponse(GetDataResponseBody Body)
    {
        this.Body = Body;
    }
}
