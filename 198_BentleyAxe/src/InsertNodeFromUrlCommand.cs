/*
 * Fetches XML from the location named by the configured href and appends it as children of the
 * selected node. Init stores the editor and configuration and loads an optional transform. Invoke
 * resolves href against the selected document's base URI. With neither select-mask nor a transform
 * configured, it streams top-level content straight into fragments. Otherwise it loads the whole
 * file, optionally transforms it, and imports either the nodes matched by select-mask or the root
 * element. Every failure inside Invoke is wrapped as "Insert Failed" and reported through the
 * editor, and Invoke returns null on every path.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// InsertNodeFromUrlCommand is used to insert XML from a URL as a child of the selected node
    /// </summary>
    [BriefDescription("Fetches data from URL, inserts as child of selected node.")]
    [ConfigurationTemplate(
        "<Extension " +
        " menu=' '" +
        " popup=' '" +
        " navigator-menu=' '" +
        " navigator-popup=' '" +
        " view-menu=' '" +
        " view-popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " select-mask=' '" +
        " command-name=' '" +
        " shortcut=' '" +
        " xslt=' '" +
        " href=' ' /> ")]
    public class InsertNodeFromUrlCommand : INodeCommand
    {
        /*
        * CONSTANTS
        */
        protected const string HREF_ATTRIBUTE = "href";
        /// <summary>
        /// XPath run against the fetched, and possibly transformed, document to choose what gets
        /// imported; if this attribute is present at all, Invoke takes the load-whole-document
        /// path.
        /// </summary>
        protected const string SELECT_MASK_ATTRIBUTE = "select-mask";
        protected const string XSLT_ATTRIBUTE = "xslt";

        IEditor m_editor;

        XmlElement m_configurationData;

        /*
        * STATE
        */
        XslTransform m_xslt;

        /*
        *  INSTANCE METHODS
        */

        /// <summary>
        /// constructor
        /// </summary>
        public InsertNodeFromUrlCommand()
        {
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="configurationData">part of the editor configuration data, specific to this extension instance.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_configurationData = configurationData;

            // A null transform here, together with no select-mask attribute, lets Invoke use the
            // streaming path.
            m_xslt = Utility.LoadTransform(editor, configurationData);
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument), or null</returns>
        public virtual Control Invoke(ISelection node)
        {
            try
            {
                // With no selection, or a selection without a node, nothing is fetched and null is
                // returned.
                if ((node != null) && (node.XmlNode != null))
                {
                    XmlNode content = node.XmlNode;

                    // A missing href attribute throws here, and the catch below reports it as
                    // Insert Failed.
                    string uriString = Utility.StringFromXPath(content, m_configurationData.Attributes[HREF_ATTRIBUTE].Value, m_editor);

                    // A selected document with an empty BaseURI makes this constructor throw,
                    // which is reported as Insert Failed.
                    Uri uri = new Uri(content.OwnerDocument.BaseURI);
                    uri = new Uri(uri, uriString, false);

                    if ((m_configurationData.Attributes[SELECT_MASK_ATTRIBUTE] == null) && (m_xslt == null))
                    {
                        XmlTextReader reader = new XmlTextReader(uri.AbsoluteUri);
                        // A null resolver keeps the reader from fetching external DTDs or entities
                        // referenced by the file.
                        reader.XmlResolver = null;
                        // MoveToContent skips the declaration, whitespace, comments and processing
                        // instructions, and returns None at end of input, which ends the loop.
                        XmlNodeType type = reader.MoveToContent();

                        while (type != XmlNodeType.None)
                        {
                            XmlDocumentFragment part = content.OwnerDocument.CreateDocumentFragment();
                            // ReadOuterXml consumes the whole current element and leaves the
                            // reader after it, so the next MoveToContent finds the following
                            // top-level content.
                            string outerXml = reader.ReadOuterXml();
                            // Parsing the text through InnerXml creates the nodes directly in the
                            // target document, so no ImportNode is needed on this path.
                            part.InnerXml = outerXml;
                            part.Normalize();

                            // Appending a fragment moves its children under the selected node, and
                            // the fragment is left empty.
                            content.AppendChild(part);
                            type = reader.MoveToContent();
                        }
                    }
                    else
                    {
                        XmlDocument document = new XmlDocument();
                        XmlTextReader documentReader = new XmlTextReader(uri.AbsoluteUri);
                        documentReader.XmlResolver = null;
                        document.Load(documentReader);

                        if (m_xslt != null)
                        {
                            // The transform output replaces the fetched document; a null result
                            // ends Invoke without inserting anything.
                            document = Utility.TransformNode(document.DocumentElement, m_configurationData, m_xslt, m_editor.Resolver);
                            if (document == null)
                            {
                                return null;
                            }
                        }

                        // GetAttribute returns an empty string when the attribute is absent, so a
                        // transform-only configuration falls through to importing the whole root.
                        string selectMask = m_configurationData.GetAttribute(SELECT_MASK_ATTRIBUTE);

                        if ((selectMask != null) && (String.Empty != selectMask))
                        {
                            // The editor's namespace manager lets prefixes used in select-mask
                            // resolve.
                            XmlNodeList results = document.SelectNodes(selectMask, m_editor.NamespaceManager);
                            foreach (XmlNode child in results)
                            {
                                // Nodes from another document cannot be appended directly, so each
                                // match is deep-copied into the selected node's document first.
                                content.AppendChild(content.OwnerDocument.ImportNode(child, true));
                            }
                        }
                        else
                        {
                            content.AppendChild(content.OwnerDocument.ImportNode(document.DocumentElement, true));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The original exception is kept as the inner exception.
                m_editor.ReportException(new Exception("Insert Failed", exception));
            }

            return null;
        }
    }
}
