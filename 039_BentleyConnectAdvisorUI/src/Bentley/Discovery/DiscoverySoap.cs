namespace Bentley.Discovery
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(ConfigurationName = "Bentley.Discovery.DiscoverySoap")]
    internal interface DiscoverySoap
    {
        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/GetRegions", ReplyAction = "*")]
        System.Xml.XmlElement GetRegions();

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/GetUrl", ReplyAction = "*")]
        string GetUrl(string urlName, int region);
    }
}
