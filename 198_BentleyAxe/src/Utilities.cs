using System;

namespace Bentley.Axe {
	/// <summary>
	/// A class attribute to provide a 1 sentence description of the class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class BriefDescriptionAttribute:Attribute {
		/// <summary>
		/// Read by reflection to show a one-line summary of the extension.
		/// </summary>
		private string m_briefDescr;

		public BriefDescriptionAttribute(string description):base() {
			m_briefDescr=description;
		}
		
		public string BriefDescription {
			get {
				return m_briefDescr;
			}
		}
	}

	/// <summary>
	/// A class attribute to contain an XML sample for the 
	/// configration of the class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ConfigurationTemplateAttribute:Attribute {
		/// <summary>
		/// Holds a sample configuration element as XML text; entities such as &amp;amp; stay
		/// escaped until the text is parsed.
		/// </summary>
		private string m_xmlConfig;

		public ConfigurationTemplateAttribute(string xmlFragment):base() {
			m_xmlConfig=xmlFragment;
		}
		
		public string XmlConfig {
			get {
				return m_xmlConfig;
			}
		}
	}
}
