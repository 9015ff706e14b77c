namespace Bentley.Discovery {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Bentley.Discovery.DiscoverySoap")]
    internal interface DiscoverySoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRegions", ReplyAction="*")]
        System.Xml.XmlElement GetRegions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUrl", ReplyAction="*")]
        string GetUrl(string urlName, int region);
    }
}
