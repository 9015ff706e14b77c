/*
 * Imports an XML file into the editor, either as it is or through an XSLT transform, as set up in
 * Init. Init caches the status texts and builds file entries, each tying a root element name to a
 * prompt, a transform and parameters, plus command entries that name node commands to run
 * afterwards. The public ImportDocument checks the file's root element against the file entries,
 * or against an optional required root when there are none. It then adds the result to the editor
 * and runs the matching commands. It returns true when nothing was loaded and false on success.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using Bentley.Axe;

namespace Bentley.Axe {
	[BriefDescription("Import data from file; optionally uses XSLT to tranform the data.")]
	[ConfigurationTemplate("<Extension  menu='&amp;File.&amp;Open' view-menu='&amp;File.&amp;Open' popup=' ' xslt=' ' filter='XML files (*.xml)|*.xml|All Files (*.*)|*.*' /> ")]
	public class XsltImportCommand:INodeCommand, IMenuItemInitializer, ICommandLineCommand, IExtension, IToolBarButtonInitializer {
		
		protected const string FILTER_ATTRIBUTE = "filter";
		protected const string ROOT_NODE_ATTRIBUTE = "root-node";
		protected const string PROMPT_ATTRIBUTE = "prompt";
		protected const string CMDNAME_ATTRIBUTE = "name";

		/// <summary>
		/// This transform is used when there are no file entries. It is loaded on first use of
		/// Xslt, and m_xsltLoaded stays true even when the load gives null, so it is never retried.
		/// </summary>
		private XslTransform m_xslt;
		private bool m_xsltLoaded;

		private class FileEntry {
			private IEditor m_editor;
			private XmlElement m_elem;


			private XslTransform m_xslt;
			private bool m_xsltLoaded;
			private TransformParameterList m_params;

			public FileEntry(IEditor editor,XmlElement elem) {
				m_editor=editor;
				m_elem=elem;
				// Parameters are built when Init runs; the transform is loaded only the first time
				// this entry is imported.
				m_params=TransformParameterList.FromConfigData(elem,editor);
			}

			public string RootNode {
				get {
					return m_elem.GetAttribute(ROOT_NODE_ATTRIBUTE);
				}
			}

			public XslTransform XslTransform {
				get {
					if (!m_xsltLoaded) {
						// With trusted set, the transform is loaded with this assembly's evidence;
						// otherwise it is loaded with none.
						m_xslt=Utility.LoadTransform(m_editor,m_elem,Trusted?GetType().Assembly.Evidence:null);
						m_xsltLoaded=true;
					}
					return m_xslt;
				}
			}

			public string Prompt {
				get {
					return m_editor.GetExpandedString(m_elem.GetAttribute(PROMPT_ATTRIBUTE));
				}
			}

			public TransformParameterList ParameterList {
				get {
					return m_params;
				}
			}

			public bool IsConfigFile {
				get {
					return Utility.GetBoolAttribute(m_elem,"config-file",false);
				}
			}

			public bool Trusted {
				get {
					return Utility.GetBoolAttribute(m_elem,"trusted",false);
				}
			}
		}

		/// <summary>
		/// Wraps a &lt;command&gt; element naming a node command to run on the root of a loaded
		/// document whose root element matches.
		/// </summary>
		private class CommandEntry {
			private XmlElement m_elem;

			public CommandEntry(XmlElement elem) {
				m_elem=elem;
			}

			public string RootNode {
				get {
					return m_elem.GetAttribute(ROOT_NODE_ATTRIBUTE);
				}
			}

			public string Name {
				get {
					return m_elem.GetAttribute(CMDNAME_ATTRIBUTE);
				}
			}
		}
        
		private XmlElement m_configurationData;
		private IEditor m_editor;

		private System.Collections.ArrayList m_files;
		private System.Collections.ArrayList m_commands;
		
		private string m_title;
		private string m_failedMessage;
		private string m_openingMessage;
		private string m_foundRootMessage;
		private string m_noRootFoundMessage;
		private string m_noMatchingNodesMessage;
		private string m_rootNodeNotMatchingMessage;
		private string m_transformingMessage;
		private string m_loadedMessage;
		private string m_newDocumentMessage;

		public XsltImportCommand() {
		}

		public virtual void Init(IEditor editor, XmlElement configurationData) {
			m_configurationData=configurationData;
			m_editor=editor;
			m_title = editor.GetExpandedString(Utility.GetAttribute(configurationData, "title", "Import"));
			m_failedMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "failed-message", "Import Failed"));
			m_openingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "opening-message", "Opening {0}..."));
			m_foundRootMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "found-root-message", "Found root: {0}"));
			m_noRootFoundMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "notfound-root-message", "No root node found for {0}"));
			m_noMatchingNodesMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "no-matching-nodes-message", "The '{0}' root node contained in {1} does not match any known root nodes."));
			m_rootNodeNotMatchingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "root-node-not-matching-message", "The {0} root node contained in {1} does not match the required root node of {2}"));
			m_transformingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "transforming-message", "Transforming document..."));
			m_loadedMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "loaded-message", "{0} loaded"));
			m_newDocumentMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "new-document-message", "New document"));

			// Both lists stay null when the configuration has no child elements, and later code
			// checks for that; other element names are ignored, and a command without a name is
			// dropped.
			XmlNodeList childNodes=configurationData.SelectNodes("child::*",editor.NamespaceManager);
			if (childNodes.Count>0) {
				m_files=new System.Collections.ArrayList();
				m_commands=new System.Collections.ArrayList();

				foreach (XmlElement e in childNodes) {
					if (e.Name=="file") {
						m_files.Add(new FileEntry(editor,e));
					}
					else if (e.Name=="command") {
						string cmdName=e.GetAttribute(CMDNAME_ATTRIBUTE);
						if (cmdName.Length>0) {
							m_commands.Add(new CommandEntry(e));
						}
					}
				}
			}
		}

		private void HandleClick(object sender,System.EventArgs args) {
			Invoke();
		}
     
		private void Invoke() {
			try {
				OpenFileDialog fileDlg=new OpenFileDialog();
				fileDlg.AddExtension=true;
				fileDlg.CheckFileExists=true;
				fileDlg.CheckPathExists=true;
				fileDlg.DefaultExt=".xml";
				fileDlg.Filter=m_configurationData.GetAttribute(FILTER_ATTRIBUTE);
				fileDlg.DereferenceLinks=true;
				fileDlg.Multiselect=false;

				
				fileDlg.FileName=RecentFileCommand.GetMostRecentFile(m_editor.Settings);

				DialogResult dlgResult=fileDlg.ShowDialog();
				if (DialogResult.Cancel==dlgResult) {
					return;
				}
				// A true result means nothing was imported, so only successful imports reach the
				// recent-file list.
				bool wasError=ImportDocument(fileDlg.FileName);
				if (!wasError) {
					RecentFileCommand.AddRecentFile(m_editor.Settings,fileDlg.FileName,0);
				}
			} catch(Exception e) {
				// Errors from the dialog, the parser or the transform end here: the failure text
				// goes to the status bar and to the editor, wrapping the original exception.
				ShowStatusMessage(m_failedMessage,MessagePriority.Error,false);
				m_editor.ReportException(new Exception(m_failedMessage,e));
			}
		}

		private void ShowStatusMessage(string message,MessagePriority priority,bool doEvents) {
			Utility.ShowStatusMessage(m_editor,message,priority,doEvents);
		}

		private DialogResult PromptUser(string prompt) {
			// No dialog can be shown in command-line-only mode, so every prompt is answered Yes.
			if (m_editor.CommandLineOnly) {
				return DialogResult.Yes;
			}
			return MessageBox.Show(m_editor.Form,prompt,m_title,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		}

		public bool ImportDocument(string fileName) {
			ShowStatusMessage(String.Format(m_openingMessage,fileName),MessagePriority.Normal,true);			
			XPathDocument doc=new XPathDocument(fileName);
			string root=Utility.GetRootNode(doc);
			if (root.Length>0) {
				ShowStatusMessage(String.Format(m_foundRootMessage,root),MessagePriority.Debug,true);
			}
			else {
				ShowStatusMessage(String.Format(m_noRootFoundMessage,fileName),MessagePriority.Debug,true);
				return true;
			}
			if (m_files!=null && m_files.Count>0) {
				bool itemFound=false;
				// Only the first entry whose root-node equals the file's root is used, e.g. a file
				// rooted at 'project' picks the first entry with root-node='project'.
				foreach (FileEntry fe in m_files) {
					if (fe.RootNode==root) {
						if (fe.Prompt.Length>0) {
							ShowStatusMessage(String.Empty,MessagePriority.Normal,true);
							// The prompt is a format string whose {0} receives the file name; any
							// answer other than Yes or OK cancels the import.
							DialogResult result=PromptUser(String.Format(fe.Prompt,fileName));
							if (result!=DialogResult.Yes && result!=DialogResult.OK) {
								return true;
							}
						}
						// A config-file entry resets the editor with this file only when the
						// editor is a DefaultEditorImpl, and returns true either way, so the file
						// is not added to the recent list.
						if (fe.IsConfigFile) {
							DefaultEditorImpl ed=m_editor as DefaultEditorImpl;
							if (ed!=null) {
								ed.Reset(new string[]{fileName});
							}
							return true;
						}
						else {
							ImportDocument(doc,fe.XslTransform,fe.ParameterList,fileName);
						}
						itemFound=true;
						break;
					}
				}
				if (!itemFound) {
					string msg=String.Format(m_noMatchingNodesMessage,root,Path.GetFileName(fileName));
					ShowStatusMessage(msg,MessagePriority.Error,true);
					return true;
				}
			}
			else {
				string requiredRootNode=m_configurationData.GetAttribute(ROOT_NODE_ATTRIBUTE);
				// An empty root-node attribute accepts any root element; otherwise a mismatch is
				// reported and nothing is loaded.
				if (requiredRootNode.Length>0 && root!=requiredRootNode) {
					string msg2=String.Format(m_rootNodeNotMatchingMessage,root,fileName,requiredRootNode);
					ShowStatusMessage(msg2,MessagePriority.Error,true);
					return true;
				}
				ImportDocument(doc,Xslt,(TransformParameterList)null,fileName);
			}
			return false;
		}

		private void ImportDocument(XPathDocument doc,XslTransform xslt,TransformParameterList paramList,string fileName) {
			if(xslt!=null) {
				XsltArgumentList argList=null;
				// Configured parameters are evaluated against the current selection, or else the
				// focused document's root element, or null when there is neither.
				if (paramList!=null && paramList.Count>0) {
					XmlNode selection=null;
					if (m_editor.Selection!=null) {
						selection=m_editor.Selection.XmlNode;
					}
					else if (m_editor.DocumentWithFocus!=null) {
						selection=m_editor.DocumentWithFocus.DocumentElement;
					}					
					argList=paramList.GetArgumentList(selection);
				}
				else {
					argList=new XsltArgumentList();
					// Without configured parameters, the stylesheet gets a 'configurationData'
					// parameter holding this command's own configuration element as a node set.
					argList.AddParam("configurationData",String.Empty,m_configurationData.CreateNavigator().Select("."));
				}
				ShowStatusMessage(m_transformingMessage,MessagePriority.Normal,true);
				XmlReader reader=xslt.Transform(doc,argList,m_editor.Resolver);
				XmlDocument newDoc=new XmlDocument();
				// The transform output is parsed as a new document, so the stylesheet must produce
				// well-formed XML.
				newDoc.Load(reader);
				m_editor.Add(newDoc);
			}
			else {
				XmlDocument d=new XmlDocument();
				d.Load(fileName);
				m_editor.Add(d);
			}
			// The output encoding comes from the source file even when a transform produced the
			// document.
			m_editor.OutputEncoding=Utility.GetXmlFileEncoding(fileName);

			string docName=m_editor.DocumentName;
			if (docName==null || docName.Length==0) {
				docName=m_newDocumentMessage;
			}
			ShowStatusMessage(String.Format(m_loadedMessage,docName),MessagePriority.Normal,true);
			
			invokeChildCommands();
		}

		public Control Invoke(ISelection node) {
			Invoke();
			return null;
		}

		private void invokeChildCommands() {
			// Each command entry whose root-node matches the focused document's root element name
			// runs on that element, in configuration order.
			XmlNode rootNode=m_editor.DocumentWithFocus.SelectSingleNode("/*",m_editor.NamespaceManager);
			if (rootNode==null) {
				return;
			}

			string name=rootNode.Name;
			if (m_commands!=null) {				
				foreach (CommandEntry ce in m_commands) {
					if (ce.RootNode==name) {
						INodeCommand cmd=m_editor.GetNodeCommandByName(ce.Name);
						cmd.Invoke(new XmlNodeSelection(rootNode));
					}
				}
			}
		}

		public bool MenuItemInit(IEditor editor, ref MenuItem item) {
			// The click handler is attached only when configuration exists and has no show-mask
			// attribute; the method returns false in that case and true otherwise.
			if (m_configurationData!=null && m_configurationData.Attributes["show-mask"]==null) {
				item.Click+=new System.EventHandler(HandleClick);
				return false;
			}
			return true;
		}

		public bool CommandLineInvoke(string arg) {
			try {
				// Environment variables in the argument are expanded first, e.g. '%TEMP%\a.xml';
				// any exception becomes a true result instead of being reported.
				return ImportDocument(System.Environment.ExpandEnvironmentVariables(arg));
			}
			catch {
				return true;
			}
		}

		public bool ToolBarButtonInit(IEditor editor,ref ToolBarButton item) {
			return false;
		}

		public XslTransform Xslt {
			get {
				if (!m_xsltLoaded) {
					bool trusted=Utility.GetBoolAttribute(m_configurationData,"trusted",false);
					m_xslt=Utility.LoadTransform(m_editor,m_configurationData,trusted?GetType().Assembly.Evidence:null);
					m_xsltLoaded=true;
				}	
				return m_xslt;
			}
		}
	}
}
