/*
 * Groups user messages for printing. PrintDefinitionMessages holds the messages of one print
 * definition under its name, and PrintSetMessages holds a list of such groups plus messages for
 * the whole set. Each Serialize builds a Messages element under the given element, with one
 * Message child per UserMessage, and lets UserMessage.Serialize fill each child. The constructors
 * create the lists, but the setters accept any list, and a null list makes Serialize throw.
 */
using System.Collections.Generic;
using System.Xml;
using Bentley.Exceptions;
namespace Bentley.Print
{
    public sealed class PrintDefinitionMessages
    {
        string m_printDefinitionName;
        List<UserMessage> m_messages;
        public PrintDefinitionMessages()
        {
            m_messages = new List<UserMessage>();
        }
        public class PropertyName
        {
            public static string PrintDefinitionName = ("PrintDefinitionName");
            public static string Messages = ("Messages");
            public static string Message = ("Message");
        }

        public void Serialize(XmlElement xmlElement)
        {
	        // New elements are created by the document that owns xmlElement, since XmlDocument
	        // only allows appending nodes created by that same document.
	        XmlDocument doc = xmlElement.OwnerDocument;
	        
	        string printDefinitionName = m_printDefinitionName;
	        
	        XmlServices.AppendElement(xmlElement, PrintDefinitionMessages.PropertyName.PrintDefinitionName, printDefinitionName);
	        XmlElement definitionMessages = doc.CreateElement(PrintDefinitionMessages.PropertyName.Messages);
	        xmlElement.AppendChild(definitionMessages);
	        foreach (UserMessage item in m_messages)
	        {
		        XmlElement message = doc.CreateElement(PrintDefinitionMessages.PropertyName.Message);
		        // Each Message child is attached before it is filled, so the children appear in
		        // list order.
		        definitionMessages.AppendChild(message);
		        item.Serialize(message);
	        }
        }
        public string PrintDefinitionName
        {
            get { return m_printDefinitionName; }
            set { m_printDefinitionName = value; }
        }

        public List<UserMessage> Messages
        {
            get { return m_messages; }
            set { m_messages = value; }
        }
    }

    public sealed class PrintSetMessages
    {
        List<PrintDefinitionMessages> m_printDefMessagesList;
        List<UserMessage> m_messages;

        public class PropertyName
        {
	        public static string Messages = ("Messages");
	        public static string Message = ("Message");
            public static string Set = ("Set");
            public static string Definitions = ("Definitions");
            public static string Definition = ("Definition");
        }

        /// <summary>
        /// Private, and writes only the set-level messages; the per-definition groups in
        /// PrintDefMessagesList are not written here.
        /// </summary>
        private void Serialize(XmlElement xmlElement)
        {
	        XmlDocument doc = xmlElement.OwnerDocument;
	        XmlElement setMessages = doc.CreateElement(PrintSetMessages.PropertyName.Messages);
	        xmlElement.AppendChild(setMessages);
	        foreach (UserMessage item in m_messages)
	        {
		        XmlElement message = doc.CreateElement(PrintSetMessages.PropertyName.Message);
		        setMessages.AppendChild(message);
		        item.Serialize(message);
	        }
        }

        public PrintSetMessages()
        {
            m_printDefMessagesList = new List<PrintDefinitionMessages>();
            m_messages = new List<UserMessage>();
        }

        public List<PrintDefinitionMessages> PrintDefMessagesList
        {
            get { return m_printDefMessagesList; }
            set { m_printDefMessagesList = value; }
        }

        public List<UserMessage> Messages
        {
            get { return m_messages; }
            set { m_messages = value; }
        }
    }
}
