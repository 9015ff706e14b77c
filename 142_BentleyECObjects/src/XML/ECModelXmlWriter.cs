using System;
using System.IO;
using System.Xml;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
{
	/// <summary>
	/// Serialize a model.
	/// </summary>
	public class ECModelXmlWriter
	{
		/// <summary>
		/// Whether or not to write without formatting
		/// </summary>
		private bool m_unformatted;
		/// <summary>
		/// Whether or not to use the report format
		/// </summary>
		private bool m_useReportFormat;

		#region Properties

		public bool Unformatted
		{
			get { return m_unformatted; }
			set { m_unformatted = value; }
		}

		public bool UseReportFormat
		{
			get { return m_useReportFormat; }
			set { m_useReportFormat = value; }
		}
		#endregion

		public ECModelXmlWriter()
		{
			return;
		}

		/// <summary>
		/// Serializes the model and its instances
		/// </summary>
		/// <param name="xmlTextWriter"></param>
		/// <param name="model"></param>
		public void Serialize(XmlWriter xmlTextWriter, IECModel model)  
		{  
			ECInstanceXmlWriter	instanceSerializer = new ECInstanceXmlWriter ();
			instanceSerializer.Unformatted = this.Unformatted;
			instanceSerializer.UseReportFormat = this.UseReportFormat;
                       
			// The element name must match the reader's root node name or the output cannot be
			// loaded back.
			xmlTextWriter.WriteStartElement("IECModel");

			// The assembly-qualified type name is what the reader hands to Type.GetType to
			// recreate the model.
			xmlTextWriter.WriteAttributeString("Type", model.GetType().AssemblyQualifiedName);  

			// Absent attributes leave the reader's model values unchanged, so null fields never
			// become empty strings.
			if(model.Name != null)
				xmlTextWriter.WriteAttributeString("Name", model.Name);  

			if(model.Description != null)
				xmlTextWriter.WriteAttributeString("Description", model.Description);  

			if(model.DisplayLabel != null)
				xmlTextWriter.WriteAttributeString("DisplayLabel", model.DisplayLabel);  

			// We now serialize all the instances without their relationship instances,
			//		and then we add the relationships in at the end.  This is because some relationships
			//		may actually require to have their instances loaded before the relationship instance to work.

			foreach (IECInstance instance in model.GetInstances())
			{
				// Relationship instances are left for the second pass so that every instance they
				// refer to is written before them.
				if (instance as IECRelationshipInstance != null)
					continue;
                
				instanceSerializer.Serialize (xmlTextWriter, instance);
			}
            
			foreach (IECInstance instance in model.GetRelationshipInstances())
			{
				instanceSerializer.Serialize (xmlTextWriter, instance);
			}

			xmlTextWriter.WriteEndElement();

			// Flushes but does not close, so the caller's writer stays usable.
			xmlTextWriter.Flush();
		}
	}

	/// <summary>
	/// Serialize a model to an XML Text Stream
	/// </summary>
	public class ECModelXmlStreamWriter : ECModelXmlWriter, IDisposable
	{
		private XmlWriter	m_writer = null;
		private bool		m_disposed = false;

		public ECModelXmlStreamWriter (Stream stream)
		{
			if (stream == null)
			{
				// Marks the object disposed before throwing; with no writer yet there is nothing
				// to close.
				Dispose();
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "stream");
			}

			// Written as UTF-16; readers must accept that encoding.
			m_writer = new XmlTextWriter (stream, System.Text.Encoding.Unicode);
		}

		#region ECXmlWriter Members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!m_disposed)
			{
				if(disposing && m_writer != null)
				{
					m_writer.Close();
					m_writer		= null;
				}
				m_disposed	= true;
			}
		}

		public void Close()
		{
			Dispose();
		}

		#endregion

		/// <summary>
		/// Serializes the <paramref name="model"/>, for later use.
		/// </summary>
		/// <param name="model"></param>
		public void Serialize(IECModel model)
		{
			if (model == null)		
				throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "model");

			// Throws if called after Dispose, because the writer has been set to null.
			Serialize (m_writer, model);
		}
	}

	/// <summary>
	/// Serialize a model to a XML string.
	/// </summary>
	public class ECModelXmlStringWriter : ECModelXmlWriter
	{
		public ECModelXmlStringWriter ()
		{
		}

		public string Serialize (IECModel model)
		{
			MemoryStream	memStream = new MemoryStream();
			// UTF-16 is required so the result matches the reader's default detection from the
			// byte-order mark.
			XmlTextWriter	stringWriter = new XmlTextWriter (memStream, System.Text.Encoding.Unicode);		

			Serialize (stringWriter, model);
        
			// Rewinds so the reader starts at the first byte written; Serialize has already
			// flushed.
			memStream.Seek(0, System.IO.SeekOrigin.Begin);

			StreamReader reader = new StreamReader( memStream );
			String	s = reader.ReadToEnd();

			// Closed only after the text is read, because closing the writer also closes the
			// memory stream.
			stringWriter.Close();
			return s;
		}
	}
}
