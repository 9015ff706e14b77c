/*
 * Holds one message for the user (text, details, key, tag, severity and an alert flag) and records
 * the managed thread that created it. Each constructor fills every field and takes the tag from
 * the shared static DefaultTag unless a tag is passed in. Only fields marked DataMember travel
 * through data-contract serialization. Serialize writes a smaller XML form with just text, details
 * and severity.
 */
using System;
using System.Threading;
using System.Runtime.Serialization;
using System.Xml;
using Bentley.Exceptions;
namespace Bentley.Print
{
	[DataContract]
    public class UserMessage : MarshalByRefObject, IUserMessage
    {
		[DataMember]
		private string                  m_text;
		[DataMember]
		private string                  m_details;
		[DataMember]
		private string                  m_key;
		[DataMember]
		private string                  m_tag;
		[DataMember]
		private UserMessageSeverity     m_severity;
		[DataMember]
		private bool                    m_isAlert;
		/// <summary>
		/// These are not data members, and DataContractSerializer does not run constructors. A
		/// deserialized message therefore has the flag false and the id 0, while a constructed one
		/// has the flag true.
		/// </summary>
		private bool                    m_isDefinedManagedThreadId;
		private int                     m_managedThreadId;

		/// <summary>
		/// This value is shared by all instances and read only when a message is constructed. It is
		/// null until assigned.
		/// </summary>
		private static string           s_defaultTag;

		/// <summary>
		/// This constructor sets empty strings, whereas the others store text, details and key
		/// exactly as passed, null included.
		/// </summary>
		public UserMessage()
		{
			m_severity   = UserMessageSeverity.Undefined;
			m_text       = String.Empty;
			m_details    = String.Empty;
			m_key        = String.Empty;
			m_tag        = s_defaultTag;
			m_isAlert    = false;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		public UserMessage(UserMessageSeverity severity, string text)
		{
			m_severity   = severity;
			m_text       = text;
			m_details    = String.Empty;
			m_key        = String.Empty;
			m_tag        = s_defaultTag;
			m_isAlert    = false;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		public UserMessage(UserMessageSeverity severity, string text, string key)
		{
			m_severity   = severity;
			m_text       = text;
			m_details    = String.Empty;
			m_key        = key;
			m_tag        = s_defaultTag;
			m_isAlert    = false;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		public UserMessage(UserMessageSeverity severity, string text, string details, string key)
		{
			m_severity   = severity;
			m_text       = text;
			m_details    = details;
			m_key        = key;
			m_tag        = s_defaultTag;
			m_isAlert    = false;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		public UserMessage(UserMessageSeverity severity, string text, string details, string key, bool isAlert)
		{
			m_severity   = severity;
			m_text       = text;
			m_details    = details;
			m_key        = key;
			m_tag        = s_defaultTag;
			m_isAlert    = isAlert;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		/// <summary>
		/// This is the only constructor that ignores DefaultTag, so passing null leaves the tag
		/// null.
		/// </summary>
		public UserMessage(UserMessageSeverity severity, string text, string details, string key, string tag, bool isAlert)
		{
			m_severity   = severity;
			m_text       = text;
			m_details    = details;
			m_key        = key;
			m_tag        = tag;
			m_isAlert    = isAlert;
			m_managedThreadId = Thread.CurrentThread.ManagedThreadId;
			m_isDefinedManagedThreadId = true;
		}

		/// <summary>
		/// These are the child element names Serialize writes under the given element.
		/// </summary>
		private class PropertyName
		{
			public static string Text     = ("Text");
			public static string Details  = ("Details");
			public static string Severity = ("Severity");
		}

		/// <summary>
		/// Key, Tag, IsAlert and the thread id are not written. Values are read through the virtual
		/// properties, so a subclass override changes the output.
		/// </summary>
		public void Serialize (XmlElement xmlElement)
		{
			XmlServices.CreateElement(xmlElement, PropertyName.Text, Text);
			XmlServices.CreateElement(xmlElement, PropertyName.Details, Details);
			// Severity is written as its underlying integer, so a member whose value is 2 becomes
			// the text "2", not its name.
			string severity = ((int)Severity).ToString();
			XmlServices.CreateElement(xmlElement, PropertyName.Severity, severity);
		}

		public virtual string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public virtual string Details
		{
			get { return m_details; }
			set { m_details = value; }
		}

		public virtual UserMessageSeverity Severity
		{
			get { return m_severity; }
			set { m_severity = value; }
		}

		public virtual bool IsAlert
		{
			get { return m_isAlert; }
			set { m_isAlert = value; }
		}

		public virtual string Key
		{
			get { return m_key; }
			set { m_key = value; }
		}

		public virtual string Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		/// <summary>
		/// Both thread properties are read-only and fixed by the constructor.
		/// </summary>
		public virtual bool IsDefinedManagedThreadId
		{
			get { return m_isDefinedManagedThreadId; }
		}

		public virtual int ManagedThreadId
		{
			get { return m_managedThreadId; }
		}

		/// <summary>
		/// Assigning this does not retag existing messages, because each one took the value when it
		/// was built.
		/// </summary>
		public static string DefaultTag
		{
			get { return s_defaultTag; }
			set { s_defaultTag = value; }
		}
    }
}
