using System;
using System.Configuration;
using System.Xml;


namespace Bentley.ExtensionDiscovery
	{
	/// <summary>
	/// Returns a configuration section as its XML node.
	/// </summary>
	public class ConfigurationSectionHandler : IConfigurationSectionHandler
		{
		/// <summary>
		/// Main processor for the section.
		/// </summary>
		public object Create (object parent, object configContext, XmlNode section)
			{
			if (section == null)
				throw new ArgumentNullException ("section");

			return section;
			}
		}
	}
