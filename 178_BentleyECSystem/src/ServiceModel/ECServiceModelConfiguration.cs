using System;
using System.Configuration;
using System.ServiceModel.Configuration;
using Bentley.Exceptions;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Provides extensions to System.Configuration.ConfigurationManager.
    /// Assists in extracting service model configuration section-related
    /// functionality.
    /// </summary>
    public class ECServiceModelConfiguration
        {
        /// <summary>
        /// Retrieves the XML elements of the endpoint using the specified binding and contract.
        /// </summary>
        /// <param name="contractType">Type object that represents the interface defining the method and property fingerprints.</param>
        /// <returns>Single endpoint element with the specified contract, defined for client-server communication.  The element has a "Name" attribute identifying it as a specific endpoint.</returns>
        /// <memberof>ECServiceModelConfiguration</memberof>
        public static ChannelEndpointElement GetClientEndpointForContract (Type contractType)
            {
            if (null == contractType)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException (
                    "contractType"));
                }
            // Returns null, rather than throwing, when the client section is missing from the
            // configuration.
            ClientSection clientSection = ConfigurationManager.GetSection ("system.serviceModel/client") as ClientSection;
            if (null == clientSection)
                {
                return null;
                }
            foreach (ChannelEndpointElement channelEndpoint in clientSection.Endpoints)
                {
                // Matches when contractType is, or implements, an interface with the endpoint's contract
                // name; the first matching endpoint in configuration order wins.
                if (contractType.FullName == channelEndpoint.Contract
                    || contractType.Name == channelEndpoint.Contract
                    || contractType.GetInterface (channelEndpoint.Contract) != null)
                    {
                    return channelEndpoint;
                    }
                }
            return null;
            }

        /// <summary>
        /// Retrieves the transport binding of the specified endpoint element.
        /// </summary>
        /// <param name="endpoint">The ChannelEndpointElement defined for client-server communication containing the "name" of the binding.</param>
        /// <returns>StandardBindingElement using the specified endpoint.</returns>
        /// <memberof>ECServiceModelConfiguration</memberof>
        public static StandardBindingElement GetBindingForEndpoint (ChannelEndpointElement endpoint)
            {
            if (null == endpoint)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException (
                    "endpoint"));
                }
            BindingsSection bindingsSection = ConfigurationManager.GetSection ("system.serviceModel/bindings") as BindingsSection;
            if (null == bindingsSection)
                {
                return null;
                }
            StandardBindingElement bindingElement = null;
            // Only these three binding kinds are looked up. Any other binding, or a configuration
            // name that is not present, returns null.
            switch (endpoint.Binding)
                {
                case "wsDualHttpBinding":
                    {
                    if (bindingsSection.WSDualHttpBinding.ContainsKey (endpoint.BindingConfiguration))
                        bindingElement =
                            bindingsSection.WSDualHttpBinding.Bindings[endpoint.BindingConfiguration];
                    break;
                    }
                case "wsHttpBinding":
                    {
                    if (bindingsSection.WSHttpBinding.ContainsKey (endpoint.BindingConfiguration))
                        bindingElement =
                            bindingsSection.WSHttpBinding.Bindings[endpoint.BindingConfiguration];
                    break;
                    }
                case "netNamedPipeBinding":
                    {
                    if (bindingsSection.NetNamedPipeBinding.ContainsKey (endpoint.BindingConfiguration))
                        bindingElement =
                            bindingsSection.NetNamedPipeBinding.Bindings[endpoint.BindingConfiguration];
                    break;
                    }

                default:
                    {
                    break;
                    }
                }
            return bindingElement;
            }
        }
    }
