/*
 * Reads an XML document whose root element is IECModel into a model: either the model given to the
 * constructor or, if none was given, one created by reflection from the root's Type attribute.
 * Each child of the root goes as XML text to an ECInstanceXmlReader. That reader's LocateInstance
 * callback is answered from the model being filled, so it can only find instances added from
 * earlier children. The stream and string subclasses load an XmlDocument with no resolver and then
 * run the same Deserialize(XmlDocument).
 */
using System;
using System.IO;
using System.Xml;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
{
	/// <summary>
	/// Deserialize a model.
	/// </summary>
	public class ECModelXmlReader
	{
		#region Constants
		internal const string ROOT_NODE = "IECModel";
		#endregion

		private object				m_schemaContext;
		private IECModel		m_model;
		/// <summary>
		/// Keeps the constructor's model apart from m_model, the working model, which may instead
		/// be one created from the document.
		/// </summary>
		private IECModel		m_suppliedModel;

		#region Constructors
		public ECModelXmlReader ()
		{
			m_model = null;
		}

		/// <param name="model"></param>
		public ECModelXmlReader (IECModel model)
		{
			m_model = m_suppliedModel = model;
		}

		/// <param name="schemaContext"></param>
		public ECModelXmlReader (object schemaContext)
		{
			m_schemaContext = schemaContext;
			m_model = null;
		}

		/// <param name="schemaContext"></param>
		/// <param name="model"></param>
		public ECModelXmlReader (object schemaContext, IECModel model)
		{
			m_schemaContext = schemaContext;
			m_model = m_suppliedModel = model;
		}
		#endregion

		#region Methods
        /// <summary>
		/// Deserializes to the supplied IECModel
		/// </summary>
		public IECModel Deserialize (XmlDocument doc)
		{
			// Resets m_model on each call; without this, a model created by FindModel on an
			// earlier call would be filled again instead of a new one being built from this
			// document.
			m_model = m_suppliedModel;
			if (m_model == null)
				FindModel(doc);

			// The bare name is matched on the document's child axis, so only a root element named
			// IECModel is found.
			XmlNode		modelNode = doc.SelectSingleNode (ROOT_NODE);
			if (modelNode == null)
				throw new ECObjectsException (string.Format ("Missing node '{0}'", ROOT_NODE));
			
			ECInstanceXmlReader instanceDeserializer = new ECInstanceXmlReader ();
			instanceDeserializer.LocateInstance = new LocateInstanceDelegate (GetInstance);
			instanceDeserializer.SchemaContext = m_schemaContext;

			// Deserialize the Instances
			IECInstance	instance;
			
			foreach (XmlNode childInstance in modelNode.ChildNodes)
			{
				// Each child is passed as its OuterXml string; a null result is skipped rather
				// than added to the model.
				instance = instanceDeserializer.Deserialize (childInstance.OuterXml);

				if (instance != null)
					m_model.AddInstance (instance);
			}

			return m_model;
		}

		private IECInstance GetInstance (IECSchema schema, string fullClassName, string instanceId, CreateInstanceDelegate createInstanceDelegate)
		{
			// Adapter with the LocateInstanceDelegate signature; it ignores createInstanceDelegate
			// and searches m_model, which Deserialize has already set.
			return GetInstance (schema, fullClassName, instanceId, m_model);
		}

		/// <summary>
		/// Retrieve an instance from the provided model.
		/// </summary>
		/// <param name="schema">Schema of the instance.</param>
		/// <param name="fullClassName">Classname of the instance, can include schema prefix (will be ignored) i.e. S:CLASS</param>
		/// <param name="instanceId">Instance Id of the instance.</param>
		public static IECInstance GetInstance(IECSchema schema, string fullClassName, string instanceId, IECModel model)
		{
			IECInstance		instance = null;

			if (model == null)
				return instance;

			string className, schemaName, fullSchemaName;
			ECObjects.ParseClassName(out className, out fullSchemaName, fullClassName);
			
			// With no schema part in the class name, the caller's schema name is used.
			if (null == fullSchemaName)
				schemaName = schema.Name;
			else
			{
				int majorVersion, minorVersion;
				ECObjects.ParseFullSchemaName (out schemaName, out majorVersion, out minorVersion, fullSchemaName);
			}
			
			// The key holds only the schema name, so the parsed major and minor versions play no
			// part in the lookup.
			ECKey	key = new ECKey (schemaName, className, instanceId);
			instance = model.GetInstance (key);

			// A missing instance is an error here; null is returned only when there is no model.
			if (instance == null)
			{
				string localError = ECObjects.GetLocalizedString("InstanceNotFoundInModel");
				string error = string.Format(localError, instanceId, className, schemaName, model.Name);
				throw new ECObjectsException (error);
			}

			return instance;
		}
		
		#endregion

		private void FindModel(XmlDocument doc)
		{
			XmlNode		modelNode = doc.SelectSingleNode (ROOT_NODE);
			if (modelNode == null)
				throw new ECObjectsException (string.Format ("Missing node '{0}'", ROOT_NODE));

			// The Type attribute must be present and hold a name Type.GetType can resolve. If it
			// can't be resolved, isn't an IECModel, or its constructor throws, m_model stays null
			// and ArgumentError is thrown below.
			string		assemblyQualifiedModelName = modelNode.Attributes["Type"].Value;
			Type		t = Type.GetType (assemblyQualifiedModelName);
			if (t != null && typeof(IECModel).IsAssignableFrom (t))
			{
				try
				{
					m_model = Activator.CreateInstance (t) as IECModel;
				}
				catch (Exception)
				{
				}
			}
			if (m_model == null)
				throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "m_model");

			// Name, Description and DisplayLabel are optional; absent ones leave the new model's
			// values untouched.
			if (modelNode.Attributes["Name"] != null)
				m_model.Name = modelNode.Attributes["Name"].Value;
			if (modelNode.Attributes["Description"] != null)
				m_model.Description = modelNode.Attributes["Description"].Value;
			if (modelNode.Attributes["DisplayLabel"] != null)
				m_model.DisplayLabel = modelNode.Attributes["DisplayLabel"].Value;
		}
	}

	/// <summary>
	/// Deserialize a model from an XML Text Stream.
	/// </summary>
	public class ECModelXmlStreamReader : ECModelXmlReader
	{
		private Stream m_stream;

		public ECModelXmlStreamReader (IECModel model) : base(model)
		{
			m_stream = null;
		}

		public ECModelXmlStreamReader (object schemaContext, IECModel model) : base(schemaContext, model)
		{
			m_stream = null;
		}

		public ECModelXmlStreamReader (object schemaContext, IECModel model, Stream stream) : base(schemaContext, model)
		{
			m_stream = stream;
		}

		public IECModel Deserialize()
		{
			if (m_stream == null)
				throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "m_stream");

			XmlDocument doc = new XmlDocument();
			// With no resolver, loading does not fetch external resources such as a DTD the XML
			// refers to.
			doc.XmlResolver = null;

			doc.Load(m_stream);

			return Deserialize(doc);
		}

		public IECModel Deserialize (Stream stream)
		{
			// Stores the stream, so a later parameterless Deserialize reads the same stream again
			// from its current position.
			m_stream = stream;
			return Deserialize ();
		}
	}

	/// <summary>
	/// Deserialize a model from an XML string.
	/// </summary>
	public class ECModelXmlStringReader : ECModelXmlReader
	{
		private string m_string;

		public ECModelXmlStringReader()
			: base()
		{
			m_string = null;
		}

		public ECModelXmlStringReader(IECModel model)
			: base(model)
		{
			m_string = null;
		}

		public ECModelXmlStringReader(object schemaContext)
			: base(schemaContext)
		{
			m_string = null;
		}

		public ECModelXmlStringReader(object schemaContext, IECModel model)
			: base(schemaContext, model)
		{
			m_string = null;
		}

		public ECModelXmlStringReader(object schemaContext, string xmlString)
			: base(schemaContext)
		{
			m_string = xmlString;
		}

		public ECModelXmlStringReader(object schemaContext, IECModel model, string xmlString)
			: base(schemaContext, model)
		{
			m_string = xmlString;
		}

		public IECModel Deserialize()
		{
			if (m_string == null)
				throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "m_string");

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			doc.LoadXml(m_string);
			return Deserialize(doc);
		}

		public IECModel Deserialize(string xmlString)
		{
			// Stores the string, so a later parameterless Deserialize parses it again into a fresh
			// model or into the supplied one.
			m_string = xmlString;
			return Deserialize();
		}
	}
}
