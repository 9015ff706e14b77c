namespace Bentley.Discovery {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class DiscoverySoapClient : System.ServiceModel.ClientBase<Bentley.Discovery.DiscoverySoap>, Bentley.Discovery.DiscoverySoap {
        public DiscoverySoapClient() {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiscoverySoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiscoverySoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Xml.XmlElement GetRegions() {
            return base.Channel.GetRegions();
        }
        
        public string GetUrl(string urlName, int region) {
            string result = "";
            try {
                return base.Channel.GetUrl(urlName, region);
            } catch (System.IO.FileNotFoundException) {
                throw;
            } catch (System.Exception) {
                throw;
            }
            return result;
        }
    }
}
