using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;

namespace Bentley.Axe
{
    /// <summary>
    /// Default implementation of IEditor
    /// </summary>
    public class DefaultEditorImpl : IEditor
    {
        #region Private Data
        private const string SELECT_EXTENSIONS_XPATH = "Extension[@assembly and @class]";
        private const string SELECT_ANCESTORS_XPATH = "ancestor-or-self::*";
        private const string SETTINGS_FILE_NAME = "settings.xml";
        private const string SOURCE_FILE_ATTRIBUTE = "source-file";
        private const string WINDOW_SETTINGS_ELEMENT = "Window";
        private const string ALWAYS_TRUE_MASK = "true()";

        private int m_lastCLError  = -1;
        private Form m_form;
        private TabControl m_tabControl;
        private ContextMenu m_navigatorContextMenu;
        private ContextMenu m_viewContextMenu;
        private StatusBar m_statusBar;
        private MainMenu m_navigatorMainMenu;
        private MainMenu m_viewMainMenu;
        private TabControl m_navTabControl;
        private ImageList m_imageList;
        private Splitter m_splitter;
        private Rectangle m_normalBounds;
        private string[] m_args;
        private IUndoManager m_undoManager;
        private ConfigFile m_configuration;
        private XmlDocument m_settings;
        private Hashtable m_extensions;
        private ArrayList m_navigators;
        private ArrayList m_allIExtensionObjects;
        private Regex m_parserForTokenizedAndLocalizedSubstrings;
        private SortedList m_nodeRenderingMasks;
        private Hashtable m_nodeRenderingMaskCache;
        private Hashtable m_nodeRenderers;
        private SortedList m_nodeChangingMasks;
        private Hashtable m_nodeChangers;
        private ArrayList m_nodeViewingMasks;
        private Hashtable m_nodeViewers;
        private Hashtable m_nodeEnableMasks;
        private Hashtable m_nodeShowMasks;
        private Hashtable m_nodeCommands;
        private ArrayList m_viewItems;
        private Hashtable m_commandLineCommands;
        private ArrayList m_clArgs;
        private bool m_commandLineOnly;
        private ArrayList m_startupCommands;
        private ArrayList m_documents;
        private Hashtable m_imageCache;
        private ISelection m_selectedItem;
        private XmlNamespaceManager m_namespaceManager;
        private INodeCommand m_exitCommand;
        private string m_docName;
        private ToolBar m_toolBar;
        private DefaultNavigationHistory m_history;
        private bool m_navFocused = true;
        private ArrayList m_readOnlyNodes;
        private Encoding m_encoding = Encoding.Unicode;
        private ConfigFileLocalizationUtility m_configLocalizer;
        private Encoding m_defaultEncoding;
        private BeforeSelectHandler m_BeforeSelect;
        private AfterSelectHandler m_AfterSelect;
        private BeforeAddHandler m_BeforeAdd;
        private AfterAddHandler m_AfterAdd;
        private BeforeRemoveHandler m_BeforeRemove;
        private AfterRemoveHandler m_AfterRemove;
        private SelectionRenderedHandler m_SelectionRendered;
        private ExtensionsHaveLoadedEventHandler m_ExtensionsHaveLoaded;
        private LoadExternalStringEventHandler m_LoadExternalString;
        private bool m_handlingEvent;
        #endregion // Private Data

        #region IEditor Implementation

        /// <summary>
        /// Construct a DefaultEditorImpl object.
        /// </summary>
        public DefaultEditorImpl()
        {
            m_history = new DefaultNavigationHistory(this);
            m_configLocalizer = new ConfigFileLocalizationUtility(
                this,
                ParserForTokenizedAndLocalizedSubstrings
            );
            m_configLocalizer.EventDelegate =
                new ConfigFileLocalizationUtility.LoadExternalStringDelegate(
                TriggerLoadExternalStringEvent
            );
        }

        /// <summary>
        /// Forwards requests for external strings to subscribers. The m_handlingEvent flag stops a
        /// handler that triggers another editor event from re-entering, and it also mutes this
        /// event while another editor event is being raised.
        /// </summary>
        private void TriggerLoadExternalStringEvent(
            LoadExternalStringEventArgs eventArgs)
        {
            if (!m_handlingEvent && m_LoadExternalString != null)
            {
                m_handlingEvent = true;
                try
                {
                    m_LoadExternalString(this, eventArgs);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// Property for accessing the TabControl that the editor uses
        /// to display views.
        /// </summary>
        public TabControl ViewerTabControl
        {
            get
            {
                return m_tabControl;
            }
            set
            {
                if (m_tabControl != null)
                {
                    m_tabControl.Enter -=
                        new EventHandler(HandleViewEnter);
                }
                m_tabControl = value;
                if (value != null)
                {
                    m_tabControl.Enter +=
                        new EventHandler(HandleViewEnter);
                }
            }
        }

        /// <summary>
        /// Property for accessing the TabControl that the editor uses
        /// to display navigation trees.
        /// </summary>
        public TabControl NavigatorTabControl
        {
            get
            {
                return m_navTabControl;
            }
            set
            {
                if (m_navTabControl != null)
                {
                    m_navTabControl.Enter -=
                        new EventHandler(HandleNavigatorEnter);
                    m_navTabControl.SelectedIndexChanged -=
                        new EventHandler(HandleNavigatorSelectedIndexChanged);
                }
                m_navTabControl = value;
                if (value != null)
                {
                    m_navTabControl.Enter +=
                        new EventHandler(HandleNavigatorEnter);
                    m_navTabControl.SelectedIndexChanged +=
                        new EventHandler(HandleNavigatorSelectedIndexChanged);
                }
            }
        }

        /// <summary>
        /// Property for accessing the Splitter that the editor
        /// positions to split the form between the navigator and
        /// the viewer UI.
        /// </summary>
        public Splitter Splitter
        {
            get
            {
                return m_splitter;
            }
            set
            {
                m_splitter = value;
            }
        }

        /// <summary>
        /// Reset the initialized editor with the specified option arguments.
        /// </summary>
        /// <param name="args">The initialization options in the form of
        /// command line arguments that an Axe command line compiler might
        /// receive.</param>
        public virtual void Reset(string[] args)
        {
            // The focused document is removed and the window settings are saved before anything is
            // torn down. PutSettings reads the splitter and form, which must still exist at that
            // point.
            if (DocumentWithFocus != null)
            {
                Remove(DocumentWithFocus);
            }

            PutSettings();

            // Layout stays suspended across the full teardown and rebuild, so the form is not
            // redrawn for each menu or tab change.
            m_form.SuspendLayout();

            m_navigatorMainMenu.MenuItems.Clear();
            m_viewMainMenu.MenuItems.Clear();
            m_navigatorContextMenu.MenuItems.Clear();
            m_viewContextMenu.MenuItems.Clear();
            m_navTabControl.TabPages.Clear();
            m_navTabControl.ContextMenu = null;
            m_tabControl.TabPages.Clear();
            if (m_toolBar != null)
            {
                m_toolBar.Buttons.Clear();
            }

            // Subscribers from the previous configuration are dropped so that extensions loaded by
            // Initialize do not receive events alongside the extensions being replaced.
            m_AfterAdd = null;
            m_AfterRemove = null;
            m_AfterSelect = null;
            m_BeforeAdd = null;
            m_BeforeRemove = null;
            m_BeforeSelect = null;
            m_SelectionRendered = null;

            Initialize(args);

            m_form.ResumeLayout();
        }

        /// <summary>
        /// Initialize the editor with the options specified in the editor
        /// Arguments property.
        /// </summary>
        public virtual void Initialize()
        {
            Initialize(Arguments);
        }

        /// <summary>
        /// Initialize the editor with the specified options in the form of
        /// command line arguments for an Axe command line compiler.  Notice
        /// that the editor maintains these options in the Arguments property.
        /// </summary>
        /// <param name="args">The initialization options in the form of
        /// command line arguments an Axe command line compiler might
        /// receive.</param>
        public virtual void Initialize(string[] args)
        {

            m_args = args;

            m_imageCache = new Hashtable();
            m_form.Menu = m_navigatorMainMenu;

            try 
            {
                m_documents = new ArrayList ();

                if( args != null)
                {
                    // No arguments -- pop the Open file dialog.
                    if( args.Length == 0 ) 
                    {
                        OpenFileDialog ofd = new OpenFileDialog ();
                        ofd.DefaultExt = "xml";
                        ofd.AddExtension = true;
                        ofd.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
                        ofd.FilterIndex = 1;
                        ofd.Title = "Open Axe Configuration file";

                        if( ofd.ShowDialog( (IWin32Window)m_form )==DialogResult.OK) 
                        {
                            args = new string[]{ ofd.FileName };
                        } 
                    }

                    // Scan arguments for command line commands
                    m_clArgs = new ArrayList();
                    ArrayList nonCLArgs = new ArrayList();
                    foreach( string arg in args )
                    {
                        // Arguments starting with '-' are command-line commands such as
                        // "-out=file.xml". All other arguments are configuration file specs handed
                        // to LoadUnifiedConfigurationFile.
                        if( arg[0]=='-' ) 
                        {
                            m_clArgs.Add( arg );
                        }
                        else
                        {
                            nonCLArgs.Add(arg);
                        }
                    }
                    if (m_clArgs.Count > 0)
                    {
                        args = (string[])nonCLArgs.ToArray (typeof (string));
                    }

                    SetInitStatus (InitStatusMessage.LoadingConfiguration, -1);
                    m_configuration = LoadUnifiedConfigurationFile( args );
                }

                // bail out if no valid configuration was loaded on the
                // command line.
                if (m_configuration == null)
                {
                    throw new Exception (
                        "No valid configuration file was specified on the " +
                        "command line."
                    );
                }

                {
                    XmlElement appConfig = m_configuration.DocumentElement;
                    if( appConfig.Attributes[ "title" ]!=null ) 
                    {
                        m_form.Text = appConfig.Attributes[ "title" ].Value;
                    }

                    if( appConfig.Attributes[ "icon" ]!=null ) 
                    {
                        // The icon path is resolved against the directory of the root
                        // configuration file. For example, "app.ico" in C:\cfg\app.xml resolves to
                        // C:\cfg\app.ico.
                        Uri baseURI = new Uri( appConfig.BaseURI );
                        string iconDir = Path.GetDirectoryName( baseURI.LocalPath );
                        string iconFn = appConfig.GetAttribute( "icon" );
                        string iconFullFn = iconDir + Path.DirectorySeparatorChar + iconFn;
                        m_form.Icon = new Icon( iconFullFn );
                    }

                    m_namespaceManager = new XmlNamespaceManager (m_configuration.NameTable);
                    foreach (XmlNode attr in
                        appConfig.SelectNodes( "namespace::*" ) )
                    {
                        // Namespace declarations on the root element become prefixes for the XPath
                        // masks and for the extension selection. Prefixes starting with "xml" are
                        // reserved and are skipped.
                        if( !attr.LocalName.StartsWith( "xml" ) )
                        {
                            this.NamespaceManager.AddNamespace(
                                attr.LocalName,
                                attr.Value
                            );
                        }
                    }

                    if (m_imageList == null)
                    {
                        m_imageList = new ImageList();
                        m_imageList.ColorDepth = ColorDepth.Depth32Bit;
                    }

                    // Settings must be loaded before extensions, because extensions can read the
                    // Settings document in Init.
                    LoadSettingsFile ();
                    LoadAndInitExtensions ();

                    // Raising the flag mutes every editor event while startup and command-line
                    // commands run. Selection and add notifications from those commands therefore
                    // reach no subscriber; OnAfterAdd is raised explicitly below once the flag is
                    // lowered.
                    m_handlingEvent = true;
                        ExecuteStartupCommands ();
                        ExecuteCommandLineCommands ();
                    m_handlingEvent = false;

                    // The navigator tab selected by default never raises SelectedIndexChanged, so
                    // it is activated by hand here.
                    if (!CommandLineOnly &&
                        m_navTabControl != null &&
                        m_navTabControl.SelectedTab != null)
                    {
                        ((INavigator)m_navTabControl.SelectedTab.Tag).Activated();
                    }

                    // Subscribers missed the add while events were muted, so the document loaded
                    // during startup is announced now. With no document, the null selection
                    // refreshes menus and views for the empty state.
                    if (!CommandLineOnly && this.DocumentWithFocus != null)
                    {
                        OnAfterAdd (this.DocumentWithFocus);
                    }
                    else
                    {
                        this.Selection = null;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine (e.Message);
                this.ReportException (
                    new Exception (
                        "Fatal error occurred while initializing application.", e
                    )
                );
                m_form.Close ();
            }
        }

        /// <summary>
        /// A list of IExtension objects that have been loaded.
        /// </summary>
        public IList Extensions
        {
            get
            {
                return m_allIExtensionObjects;
            }
        }

        /// <summary>
        /// Gets the Regex object for the parsing of localized substrings.
        /// </summary>
        /// <value>
        /// A regular expression pattern for parsing localized substrings.
        /// (default is "\$\(([^)]+)\)")
        /// </value>
        public virtual Regex ParserForTokenizedAndLocalizedSubstrings
        {
            get 
            {
                if (m_parserForTokenizedAndLocalizedSubstrings == null)
                {
                    m_parserForTokenizedAndLocalizedSubstrings = 
                        new Regex (@"\$\(([^)]+)\)");
                }
                return m_parserForTokenizedAndLocalizedSubstrings;
            }
        }

        private ArrayList GetFiles(
            string directory, 
            string filespec, 
            char[] separators)
        {
            ArrayList files = null;
            int index = filespec.IndexOfAny (separators);
            if (index == -1)
            {
                string[] fullPaths 
                    = Directory.GetFiles (directory, filespec);
                files = new ArrayList();
                files.AddRange(fullPaths);
            }
            else if (index > 0)
            {
                string head = filespec.Substring (0, index);
                string tail = filespec.Substring (index + 1);

                if (head == "..")
                {
                    return this.GetFiles (
                        directory + separators[0] + "..", 
                        tail, 
                        separators
                    );
                }
                else
                {
                    string[] subDirs 
                        = Directory.GetDirectories (directory, head);

                    ArrayList fileList;
                    foreach (string subDir in subDirs)
                    {
                        fileList = GetFiles (subDir, tail, separators);
                        // The first non-null list is reused as the accumulator; the later lists
                        // are appended to it.
                        if (files == null)
                        {
                            files = fileList;
                        }
                        else if (fileList != null)
                        {
                            files.AddRange (fileList);
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Load one or more configuration files 
        /// </summary>
        public ConfigFile LoadUnifiedConfigurationFile(string[] args)
        {
            ConfigFile retDoc = null;
            foreach( string arg in args )
            {
                try 
                {
                    ArrayList filenames = null;
                    char[] seperators = new char[]{
                                              Path.AltDirectorySeparatorChar,
                                              Path.DirectorySeparatorChar
                                          };
                    string filespec
                        = arg;
                    filespec = Environment.ExpandEnvironmentVariables(filespec);
                    string rootDirectory = ".";

                    // A rooted spec is split so that only the relative part goes through wildcard
                    // matching. "c:\cfg\*.axe-config" gives root "c:\" and spec
                    // "cfg\*.axe-config".
                    if (Path.IsPathRooted(filespec))
                    {
                        // e.g.: "c:" on local computer
                        rootDirectory = Path.GetPathRoot(filespec);

                        // e.g.: "\dgnspace\axe\configuration\*.axe-config"
                        filespec = filespec.Substring(rootDirectory.Length);
                    }

                    filenames = GetFiles(
                                    rootDirectory, 
                                    filespec, 
                                    seperators
                                );

                    if (filenames == null)
                    {
                        filenames = new ArrayList();
                    }
                    // When no file matched the pattern, the raw argument is still tried, so
                    // GetFile can resolve it from the configuration directory or from an embedded
                    // resource.
                    if (filenames.Count == 0)
                    {
                        filenames.Add(arg);
                    }

                    foreach (string filename in filenames)
                    {
                        object file = this.GetFile (filename, null);
                        if (file == null) 
                        {
                            continue;
                        }

                        XmlTextReader strm = null;
                        string fn = null;

                        if (file is string)
                        {
                            fn = (string)file;
                        }
                        else if (file is Stream)
                        {
                            // A stream from a manifest resource carries no location, so a file URI
                            // is built from the name. This gives the loaded document a BaseURI
                            // that MergeConfigurationFile can turn into a source path.
                            string uri 
                                = "file:///" + 
                                  filename.Replace(
                                      Path.DirectorySeparatorChar,
                                      Path.AltDirectorySeparatorChar
                                  );

                            strm = new XmlTextReader (uri, (Stream)file);
                        }


                        if( fn != null || strm != null ) 
                        {
                            ConfigFile doc = new ConfigFile ();
                            doc.PreserveWhitespace = true;

                            if (fn != null)
                            {
                                doc.Load(fn);
                            }
                            else
                            {
                                doc.Load(strm);
                            }

                            XmlDocument curDoc;

                            // The configuration file defines the
                            // configuration.
                            if (retDoc == null) 
                            {
                                retDoc = doc;
                                curDoc = (XmlDocument)doc.Clone ();
                                retDoc.DocumentElement.InnerXml = string.Empty;
                            } 
                            else 
                            {
                                curDoc = doc as XmlDocument;
                            }

                            // Files whose root is not Application contribute nothing. This applies
                            // to the first file as well, after it has already become the unified
                            // document's root.
                            if (curDoc.DocumentElement == null ||
                                curDoc.DocumentElement.LocalName != "Application")
                            {
                                continue;
                            }

                            MergeConfigurationFile( retDoc, curDoc, fn );
                        }
                    }
                } 
                catch( Exception gripe ) 
                {
                    this.ReportException (
                        new Exception (
                            "Command line argument " + arg + 
                            "caused exception during configuration file load.", 
                            gripe
                        )
                    );
                }
            }

            return retDoc;
        }

        /// <summary>
        /// Merge more element nodes into the configuration XML document.
        /// </summary>
        /// <param name="returnDoc">The configuration XML document object
        /// which is to be updated with nodes from the second document
        /// object.</param>
        /// <param name="doc">The second XML document object from which
        /// element nodes will be added or replaced.</param>
        /// <param name="filename">The source filename for the second doc.
        /// object.</param>
        /// 
        protected virtual void MergeConfigurationFile (
            XmlDocument returnDoc,
            XmlDocument doc,
            string filename
        )
        {
            // Merge the rest of the XML
            XmlElement myRoot = returnDoc.DocumentElement;

            // Fully qualify path of source file ...
            string sourceFile = null;
            if (filename != null)
            {
                sourceFile = Path.GetFullPath (filename);
            }
            else 
            {
                sourceFile = Path.GetFullPath (
                    doc.DocumentElement.BaseURI.Replace("file:///","").
                                   Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)
                );
            }

            // This manager holds no prefixes, so select expressions in merge directives are
            // evaluated with no namespace bindings.
            XmlNamespaceManager nsMgr = new XmlNamespaceManager( doc.NameTable );

            // Walk through all the elements in the application
            // definition file.
            foreach ( XmlNode node in doc.DocumentElement.ChildNodes ) 
            {
                XmlElement element = node as XmlElement;

                // If it is not an element then keep it.
                if (element == null) 
                {
                    // Add non-element nodes.
                    myRoot.AppendChild(returnDoc.ImportNode(node, true));
                    continue;
                }

                switch (element.LocalName)
                {
                // ChangeAttribute sets the text of every attribute matched by the select
                // expression. Matched non-attribute nodes are ignored, and an empty select skips
                // the directive.
                case "ChangeAttribute":
                {
                    // Change attribute support. Changes an attribute using
                    // xpath select attribute.
                    string strSel = element.GetAttribute( "select" );
                    if( strSel == null || strSel==string.Empty )  continue;
                    foreach( XmlNode changeNode in returnDoc.SelectNodes( strSel, nsMgr ) ) 
                    {
                        XmlAttribute attr = changeNode as XmlAttribute;
                        if( attr!=null ) 
                        {
                            attr.Value = element.InnerText;
                        }
                    }
                    continue;
                }
                // ReplaceElement inserts its children right after the node selected, in their
                // original order (each insert follows the previous one), and then removes the
                // selected node. When nothing matches, or the match has no element parent, the
                // children are appended to the root and nothing is removed.
                case "ReplaceElement":
                {
                    // Use xpath to replace an element.
                    string strSel = element.GetAttribute( "select" );

                    // Get the node to be replaced.
                    XmlNode rnode = null;
                    if( strSel!=null ) 
                    {
                        rnode = returnDoc.SelectSingleNode( strSel, nsMgr );
                    }

                    // Get my XML node we are going to attach everything to.
                    XmlNode prevNode = null;
                    XmlElement replacementParentElement = myRoot;
                    if (rnode != null)
                    {
                        XmlNode parent = rnode.ParentNode;
                        if (parent is XmlElement)
                        {
                            replacementParentElement
                                = parent as XmlElement;
                            prevNode = rnode;
                        }
                    }

                    foreach( XmlNode child in element.ChildNodes ) 
                    {
                        XmlElement newElement = child as XmlElement;
                        // Tags each replacement element with its file. The tag is set on the
                        // source node before import, so the imported copy carries it.
                        if( sourceFile!=null && newElement !=null ) 
                        {
                            newElement.SetAttribute( SOURCE_FILE_ATTRIBUTE, sourceFile );
                        }

                        // Import and add the new node after the node we are replacing.
                        // We use the "prev" reference so that the nodes stay in the right order.
                        XmlNode newNode = returnDoc.ImportNode( child , true );
                        if (prevNode != null) 
                        {
                            replacementParentElement.InsertAfter( newNode , prevNode );
                        } 
                        else 
                        {
                            replacementParentElement.AppendChild( newNode );
                        }
                        prevNode = newNode;
                    }

                    // Delete the child we are replacing.
                    if( rnode==null ) continue;
                    rnode.ParentNode.RemoveChild( rnode );

                    continue;
                }
                default:
                    break;
                }

                // Just add it -- override existing elements.
                if (sourceFile != null)
                {
                    element.SetAttribute( SOURCE_FILE_ATTRIBUTE, sourceFile );
                }
                myRoot.AppendChild (returnDoc.ImportNode( node , true));
            }

            // Now add or change attributes from second document to first.
            foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
            {
                myRoot.SetAttribute(attr.LocalName, attr.NamespaceURI, attr.Value);
            }
        }

        /// <summary>
        /// Overridable function to get state from a registry location.
        /// Default implementation is empty.
        /// </summary>
        protected virtual RegistryKey GetRegistryKey()
        {
            return null;
        }

        /// <summary>
        /// Save any state that should be remembered. Default
        /// implementation saves the window size.
        /// </summary>
        public virtual void PutSettings()
        {
            XmlElement doc = m_settings.DocumentElement;
            XmlElement e;

            // An existing Window element is detached and rebuilt so it is re-appended as the last
            // child. RemoveAll also clears its old attributes.
            e = (XmlElement)doc.SelectSingleNode( "child::" + WINDOW_SETTINGS_ELEMENT );
            if( e!=null ) 
            {
                doc.RemoveChild( e );
            }
            else
            {
                e = m_settings.CreateElement( WINDOW_SETTINGS_ELEMENT );
            }
            e.RemoveAll();

            // These are the bounds the form had when last in the Normal state. The position and
            // size of a maximized window are not saved, so restoring a maximized window gives a
            // sensible normal size.
            e.SetAttribute("X",
                XmlConvert.ToString( m_normalBounds.Left ) );

            e.SetAttribute("Y",
                XmlConvert.ToString( m_normalBounds.Top ) );
                
            e.SetAttribute("Width",
                XmlConvert.ToString( m_normalBounds.Width ) );

            e.SetAttribute("Height",
                XmlConvert.ToString( m_normalBounds.Height ) );

            e.SetAttribute("Slider",
                XmlConvert.ToString( m_splitter.SplitPosition ) );

            e.SetAttribute("WindowState",
                m_form.WindowState.ToString() );

            doc.AppendChild( e );

            // Settings live under the application data folder, in a subfolder named after the
            // configuration title. The folder is created on first save.
            string settingsFile = GetSettingsFile();
            string settingsDirectory = Path.GetDirectoryName(settingsFile);
            if (!Directory.Exists(settingsDirectory))
            {
                Directory.CreateDirectory(settingsDirectory);
            }
            XmlTextWriter writer = new XmlTextWriter(
                settingsFile, OutputEncoding);
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 4;
            m_settings.Save( writer );
            writer.Close ();

            // The registry copy is written after the XML file; with the default null key it is
            // skipped.
            PutSettings( GetRegistryKey() );
        }

        /// <summary>
        /// Overridable function to save state to a registry location.
        /// Default implementation saves window size.
        /// </summary>
        /// 
        protected virtual void PutSettings( RegistryKey stateKey )
        {
            if( stateKey==null ) return;

            stateKey.SetValue( "X", m_normalBounds.Left );
            stateKey.SetValue( "Y", m_normalBounds.Top );
            stateKey.SetValue( "Width", m_normalBounds.Width );
            stateKey.SetValue( "Height", m_normalBounds.Height );
            stateKey.SetValue( "Slider", m_splitter.SplitPosition );
        }
        

        /// <summary>
        /// Load settings file
        /// </summary>
        public virtual void GetSettings ()
        {
            try
            {
                // The registry values are applied first; the XML Window element, if present, then
                // overrides them.
                GetSettings( GetRegistryKey() );

                XmlElement doc = m_settings.DocumentElement;
                XmlElement window = (XmlElement)doc.SelectSingleNode(  
                    "child::" + WINDOW_SETTINGS_ELEMENT );

                if (window != null)
                {
                    int x = XmlConvert.ToInt32( window.GetAttribute( "X" ) );
                    int y = XmlConvert.ToInt32( window.GetAttribute( "Y" ) );
                    int width = XmlConvert.ToInt32( window.GetAttribute( "Width" ) );
                    int height = XmlConvert.ToInt32( window.GetAttribute( "Height" ) );
                    int slider = XmlConvert.ToInt32( window.GetAttribute( "Slider" ) );
                    FormWindowState state = FormWindowState.Normal;
                    try
                    {
                        FormWindowState trialState = (FormWindowState)
                            Enum.Parse(
                                typeof( FormWindowState ), 
                                window.GetAttribute( "WindowState" ), 
                                false
                            );
                        // A Minimized state is never restored, so the application does not start
                        // as an invisible window; such a state falls back to Normal.
                        if( trialState!=FormWindowState.Minimized )
                        {
                            state = trialState;
                        }
                    }
                    catch { }
                    RestoreWindowSettings( x, y, width, height, slider, state );
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overridable function to get state from a registry location.
        /// Default implementation gets window size.
        /// </summary>
        /// 
        protected virtual void GetSettings( RegistryKey stateKey )
        {
            if( stateKey == null ) return;

            try 
            {
                object x = stateKey.GetValue( "X" );
                object y = stateKey.GetValue( "Y" );
                object width = stateKey.GetValue( "Width" );
                object height = stateKey.GetValue( "Height" );
                object slider = stateKey.GetValue( "Slider" );

                // Registry values must be stored as DWORDs to unbox as int. Any missing value
                // throws inside the try, and nothing is restored.
                RestoreWindowSettings(
                    (int)x,
                    (int)y,
                    (int)width,
                    (int)height,
                    (int)slider,
                    FormWindowState.Normal
                );
            } 
            catch {}
        }

        /// <summary>
        /// Restore window settings from stored values.
        /// </summary>
        protected virtual void RestoreWindowSettings(
            int x,
            int y,
            int width,
            int height,
            int slider,
            FormWindowState state
        )
        {
            // Take into account the current screen size.
            Point point = new Point( x, y );

            // Screen.FromPoint always returns the nearest screen, so the Contains check is what
            // prevents placing the window off-screen after a monitor change.
            Screen screen = Screen.FromPoint( point );
            if (screen != null)
            {
                if (screen.Bounds.Contains (point))
                {
                    this.Form.Left = x;
                    this.Form.Top = y;
                }
            }

            // But let user resize the window any way he wants.
            Size size = this.Form.Size;
            // Zero or negative saved sizes keep the form's current size.
            if( width>0 ) size.Width = width;
            if( height>0 ) size.Height = height;
            this.Form.Size = size;

            // And let user set the splitter to any position.
            m_splitter.SplitPosition = slider;

            this.Form.WindowState = state;
        }

        /// <summary>
        /// Get the settings file name and path as a string.
        /// </summary>
        protected virtual string GetSettingsFile()
        {
            // Depends on the merged configuration: the title attribute names the folder, so two
            // configurations with the same title share one settings file.
            return 
                Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) +
                Path.DirectorySeparatorChar + 
                "Bentley" + 
                Path.DirectorySeparatorChar + 
                m_configuration.DocumentElement.GetAttribute("title") +
                Path.DirectorySeparatorChar + 
                SETTINGS_FILE_NAME;
        }

        /// <summary>
        /// Load settings file from Application Data.
        /// </summary>
        protected virtual void LoadSettingsFile() 
        {
            m_settings = new XmlDocument();

            // Load XML settings from Application Data into settings XmlDocument.
            string settingsFile = GetSettingsFile();
            // A missing file yields an empty Settings root, so later lookups find no Window
            // element rather than failing.
            if( File.Exists( settingsFile ) ) 
            {
                m_settings.Load( settingsFile );
            }
            else
            {
                m_settings.LoadXml( "<Settings />" );
            }
        }

        private void RegisterNodeRenderer(
            INodeRenderer renderer,
            XmlElement    element
        )
        {
            double priority = 0;
            string renderMask = null;

            if (element.Attributes["priority"] != null)
            {
                // The priority is negated because the SortedList orders keys ascending; priorities
                // 10 and 2 become keys -10 and -2, so the priority-10 masks are tried first. A
                // missing priority gives key 0, placed after every positive priority.
                priority = -(double.Parse(element.Attributes["priority"].Value));
            }

            if (element.Attributes["render-mask"] != null)
            {
                renderMask = element.Attributes["render-mask"].Value;
            }
            if (renderMask == null)
            {
                return;
            }

            // A mask already registered by an earlier renderer is rebound to this renderer. The
            // mask is still added again to its priority list, so ApplyRenderers may see the same
            // mask string more than once.
            if (m_nodeRenderers.ContainsKey(renderMask))
            {
                m_nodeRenderers.Remove(renderMask);
            }

            ArrayList maskList = null;
            if (m_nodeRenderingMasks.ContainsKey(priority))
            {
                maskList = m_nodeRenderingMasks[priority] as ArrayList;
            }
            else
            {
                maskList = new ArrayList();
                m_nodeRenderingMasks.Add(priority , maskList);
            }
            maskList.Add(renderMask);

            m_nodeRenderers.Add(renderMask , renderer );
        }

        private void RegisterNodeChanger(
            INodeChanger changer,
            XmlElement    element
        )
        {
            double priority = 0;
            string changingMask = null;

            if (element.Attributes["priority"] != null)
            {
                // Negated for the same reason as the renderer priority: the higher configured
                // priority must sort first in the ascending SortedList.
                priority = -(double.Parse(element.Attributes["priority"].Value));
            }

            if (element.Attributes["change-mask"] != null)
            {
                changingMask = element.Attributes["change-mask"].Value;
            }
            if (changingMask == null)
            {
                return;
            }

            // A change mask registered earlier is rebound to this changer, so the last changer
            // loaded for a given mask wins.
            if (m_nodeChangers.ContainsKey(changingMask))
            {
                m_nodeChangers.Remove(changingMask);
            }

            ArrayList maskList = null;
            if (m_nodeChangingMasks.ContainsKey(priority))
            {
                maskList = m_nodeChangingMasks[priority] as ArrayList;
            }
            else
            {
                maskList = new ArrayList();
                m_nodeChangingMasks.Add(priority , maskList);
            }
            maskList.Add(changingMask);

            m_nodeChangers.Add(changingMask , changer );
        }

        private void RegisterNodeViewer( 
            INodeViewer viewer,
            XmlElement element
        )
        {
            // A viewer without a view-mask matches every node. Masks are kept in
            // first-registration order, and viewers sharing a mask are grouped under it.
            string viewMask = ALWAYS_TRUE_MASK;
            if( element.Attributes["view-mask"]!=null )
            {
                viewMask = element.Attributes["view-mask"].Value;
            }

            if( !m_nodeViewingMasks.Contains( viewMask ) )
            {
                m_nodeViewingMasks.Add( viewMask );
            }
            Utility.AddToValueList( viewMask, viewer, m_nodeViewers );
        }

        private void RegisterNavigator(
            INavigator navigator,
            XmlElement element
        )
        {
            Control navigatorControl = navigator.NavigatorControl;

            // It is ok to return an INavigator without a control.
            if( navigatorControl == null ) return;

            // Force cache of extensions to be refreshed
            m_navigators = null;

            navigatorControl.ContextMenu = this.NavigatorContextMenu;

            int imageIndex = Utility.LoadImageByAttribute( this, element,
                "image", true );
            string caption = GetExpandedString( element.GetAttribute( "navigator-name" ) );
            string tooltip = GetExpandedString( element.GetAttribute("tooltip") );
            TabPage tab  = new TabPage ( caption );
            tab.ImageIndex = imageIndex;

            if (tooltip.Length > 0)
            {
                tab.ToolTipText = tooltip;
            }

            // Add control to navigator
            tab.Controls.Add( navigatorControl );
            tab.Tag = navigator;

            // navigatorControl is docked..
            navigatorControl.Dock = System.Windows.Forms.DockStyle.Fill;

            m_navTabControl.TabPages.Add( tab );
        }


        /// <summary>
        /// Registration order matters for IsNodeReadOnly, which asks the checkers in this order.
        /// </summary>
        private void RegisterReadOnlyNode(
            IReadOnlyNode readOnlyNode,
            XmlNode configData
        )
        {
            m_readOnlyNodes.Add( readOnlyNode );
        }
        
        /// <summary>
        /// Is the given XmlNode Read-only?
        /// </summary>
        public bool IsNodeReadOnly( XmlNode node )
        {
            // When any checker is registered, the result comes from the checkers: the first one
            // that answers true wins, otherwise the last one's answer is returned. node.IsReadOnly
            // decides only when the list is empty.
            bool isReadOnly = node.IsReadOnly;

            if( m_readOnlyNodes != null )
            {
                foreach( IReadOnlyNode readOnlyNode in
                    m_readOnlyNodes )
                {
                    isReadOnly = readOnlyNode.IsReadOnly( node );
                    if( isReadOnly ) break;
                }
            }

            return isReadOnly;
        }

        /// <summary>
        /// This function is used to construct MenuItem objects that
        /// will be added to the menus of the editor. Derived classes
        /// can override this function to construct more complex types
        /// of menu items. The base implementation simply news a MenuItem.
        /// </summary>
        /// <param name="text">Text to show in the menu item.</param>
        /// <param name="parent">Menu or MenuItem to which this item
        /// will be added.</param>
        /// <returns>MenuItem object to add to List of MenuItems
        /// associated with Menu or MenuItem which owns it.</returns>
        public virtual MenuItem CreateMenuItem( string text, Menu parent )
        {
            return Utility.NewPlainMenuItem( text, parent );
        }

        public virtual MenuItem AddMenuImage( MenuItem item, string image )
        {
            return item;
        }

        private void RegisterNodeCommand( 
            INodeCommand command,
            XmlElement element
        )
        {
            // Show and enable masks default to "true()", so a command without masks is always
            // visible and enabled.
            string showMask = ALWAYS_TRUE_MASK;
            string enableMask = ALWAYS_TRUE_MASK;
            Shortcut shortcutKey = Shortcut.None;

            if (element.Attributes["show-mask"] != null)
            {
                showMask = element.Attributes["show-mask"].Value;
            }

            if (element.Attributes["enable-mask"] != null)
            {
                enableMask = element.Attributes["enable-mask"].Value;
            }

            if (element.Attributes["shortcut"] != null)
            {
                string shortcutKeyString = element.Attributes[ "shortcut" ].Value;
                try
                {
                    shortcutKey = (Shortcut) Enum.Parse(
                        Shortcut.None.GetType(),
                        shortcutKeyString,
                        true
                    );
                }
                catch (Exception)
                {
                    // Shortcut string not parsed
                }
            }

            string menu = GetExpandedString( element.GetAttribute( "menu" ) );
            string popup = GetExpandedString( element.GetAttribute( "popup" ) );

            string viewMenu = menu;
            string viewPopup = popup;

            if( element.Attributes[ "navigator-menu" ] !=null ) 
                menu = GetExpandedString( element.GetAttribute( "navigator-menu" ) );
            if( element.Attributes[ "view-menu" ] !=null ) 
                viewMenu = GetExpandedString( element.GetAttribute( "view-menu" ) );
            if( element.Attributes[ "navigator-popup" ] !=null ) 
                popup = GetExpandedString( element.GetAttribute( "navigator-popup" ) );
            if( element.Attributes[ "view-popup" ] !=null ) 
                viewPopup = GetExpandedString(element.GetAttribute( "view-popup" ));

            if( menu!=null && string.Empty!=menu ) 
            {
                MenuItem menuItem = Utility.AddMenuItem(
                    new System.EventHandler( this.HandleMenuCommand ),
                    menu,
                    this.NavigatorMainMenu,
                    new Utility.NewMenuItem( this.CreateMenuItem )
                );
                menuItem = this.AddMenuImage(
                    menuItem,
                    element.GetAttribute( "image" )
                );
                // Shortcuts go only on the two main menus; context menu items get none, so one key
                // does not map to two items.
                menuItem.Shortcut = shortcutKey;
                // An IMenuItemInitializer can replace the item or return false. When it returns
                // false, the item stays in the menu but is bound to no command or mask.
                if (!(command is IMenuItemInitializer) ||
                    ((IMenuItemInitializer)command).MenuItemInit(this, ref menuItem))
                {
                    m_nodeCommands.Add( menuItem, command );
                    Utility.AddToValueList( showMask, menuItem, m_nodeShowMasks );
                    Utility.AddToValueList( enableMask, menuItem, m_nodeEnableMasks );
                }
            }
            if( popup!=null && string.Empty!=popup ) 
            {
                MenuItem menuItem = Utility.AddMenuItem(
                    new System.EventHandler( this.HandleMenuCommand ),
                    popup,
                    this.NavigatorContextMenu,
                    new Utility.NewMenuItem( this.CreateMenuItem )
                );
                menuItem = this.AddMenuImage(
                    menuItem,
                    element.GetAttribute( "image" )
                );
                if (!(command is IMenuItemInitializer) ||
                    ((IMenuItemInitializer)command).MenuItemInit(this, ref menuItem))
                {
                    Utility.AddToValueList( showMask, menuItem, m_nodeShowMasks );
                    Utility.AddToValueList( enableMask, menuItem, m_nodeEnableMasks );
                    m_nodeCommands.Add( menuItem, command );
                }
            }
            if( viewMenu!=null && string.Empty!=viewMenu ) 
            {
                MenuItem menuItem = Utility.AddMenuItem(
                    new System.EventHandler( this.HandleViewMenuCommand ),
                    viewMenu,
                    this.ViewMainMenu,
                    new Utility.NewMenuItem( this.CreateMenuItem )
                );
                menuItem = this.AddMenuImage(
                    menuItem,
                    element.GetAttribute( "image" )
                );
                menuItem.Shortcut = shortcutKey;
                if (!(command is IMenuItemInitializer) ||
                    ((IMenuItemInitializer)command).MenuItemInit(this, ref menuItem))
                {
                    Utility.AddToValueList( showMask, menuItem, m_nodeShowMasks );
                    Utility.AddToValueList( enableMask, menuItem, m_nodeEnableMasks );
                    m_nodeCommands.Add( menuItem, command );
                    // View items are listed so that mask tests for them use the viewer's selection
                    // rather than the navigator node.
                    m_viewItems.Add( menuItem );
                }
            }
            if( viewPopup!=null && string.Empty!=viewPopup ) 
            {
                MenuItem menuItem = Utility.AddMenuItem(
                    new System.EventHandler( this.HandleViewMenuCommand ),
                    viewPopup,
                    this.ViewContextMenu,
                    new Utility.NewMenuItem( this.CreateMenuItem )
                );
                menuItem = this.AddMenuImage(
                    menuItem,
                    element.GetAttribute( "image" )
                );
                if (!(command is IMenuItemInitializer) ||
                    ((IMenuItemInitializer)command).MenuItemInit (this, ref menuItem))
                {
                    Utility.AddToValueList( showMask, menuItem, m_nodeShowMasks );
                    Utility.AddToValueList( enableMask, menuItem, m_nodeEnableMasks );
                    m_nodeCommands.Add( menuItem, command );
                    m_viewItems.Add( menuItem );
                }
            }

            // Add to toolbar if we have one, an image index, and the application defines one
            if( m_toolBar!=null ) 
            {
                bool isTranslucent = Utility.GetBoolAttribute( element, "toolbar-trans", true );
                int imageIndex = Utility.LoadImageByAttribute( this, element,
                    "toolbar-image", isTranslucent );
                // A toolbar button is made only when a toolbar exists and the toolbar-image
                // attribute loads an image.
                if( imageIndex >=0 ) 
                {
                    ToolBarButton tbb = new ToolBarButton();

                    tbb.Text = GetExpandedString( element.GetAttribute( "toolbar-text" ) );
                    tbb.ImageIndex = imageIndex;

                    string toolTip = GetExpandedString (element.GetAttribute( "toolbar-tip" ));
                    if (toolTip.Length > 0)
                    {
                        tbb.ToolTipText = toolTip;
                        m_toolBar.ShowToolTips = true;
                    }

                    tbb.Tag = command;
                    // Declining initialization keeps the button on the toolbar but leaves it out
                    // of mask updates, so its visibility and enabled state are never refreshed.
                    if (!(command is IToolBarButtonInitializer) ||
                        ((IToolBarButtonInitializer)command).ToolBarButtonInit(this, ref tbb))
                    {
                        Utility.AddToValueList( showMask, tbb, m_nodeShowMasks );
                        Utility.AddToValueList( enableMask, tbb, m_nodeEnableMasks );
                    }

                    m_toolBar.Buttons.Add( tbb );
                }
            }

            // Remember the command bound to Alt+F4 as the exit command.
            if( Shortcut.AltF4 == shortcutKey )
            {
                m_exitCommand = command;
            }
        }

        private void RegisterCommandLineCommand(
            ICommandLineCommand command, 
            XmlElement element
        )
        {
            // A later command with the same token replaces the earlier one.
            string strTok = element.GetAttribute( "token" );
            if( strTok.Length>0 ) 
            {
                m_commandLineCommands[ strTok ] = command;
            }
        }

        /// <summary>
        /// Parse a command line argument into tokens  "-command=argument"
        /// </summary>
        /// <param name="token">Returned command.</param>
        /// <param name="arg">Returned argument.</param>
        /// <param name="cl">The command line string.</param>
        public static void GetTokenAndArg( ref string token, ref string arg, string cl )
        {
            // Splits at the first '=' or ':' and drops the leading dash. For example,
            // "-out=file.xml" gives token "out" and arg "file.xml"; "-in:c:\x" gives token "in"
            // and arg "c:\x"; "-v" gives token "v" and an empty arg.
            char[] dels = new char[]{ '=', ':' };

            token = string.Empty;
            arg = string.Empty;
            int delim = cl.IndexOfAny( dels );
            if( delim==-1 ) 
            {
                token = cl.Substring( 1 );
                return;
            }
            token = cl.Substring( 1, delim - 1 );
            arg = cl.Substring( delim + 1 );
        }

        protected enum EditorMessage
        {
            Executing,
            Error_executing,
            Skipped_unknown,
            Executing_startup,
            Error_startup,
        }

        protected virtual string GetMessage( EditorMessage message )
        {
            string messageText = string.Empty;
            switch( message )
            {
            case EditorMessage.Executing:
                messageText = "Executing: {0}";
                break;
            case EditorMessage.Error_executing:
                messageText = "An error occurred when executing: {0}";
                break;
            case EditorMessage.Skipped_unknown:
                messageText = "Skipped unknown option: {0}";
                break;
            case EditorMessage.Executing_startup:
                messageText = "Executing startup commands";
                break;
            case EditorMessage.Error_startup:
                messageText = "An error occurred when executing one of the startup commands.";
                break;
            default:
                messageText = message.ToString();
                break;
            }
            return messageText;
        }

        /// <summary>
        /// Runs each recognized command in order and stops at the first failure, recording its
        /// index in m_lastCLError. Unknown tokens are handed to HandleUnknownCommandLineToken and
        /// still advance the index. CommandLineInvoke returns true on failure.
        /// </summary>
        private void ExecuteCommandLineCommands()
        {
            int clIndex = 0;

            // echo commands and exit first error when command line
            string msgExecuting = string.Empty;
            string msgError = string.Empty;

            // Progress and error echoes go to the console only in command-line mode; otherwise the
            // messages stay empty and nothing is printed.
            if (CommandLineOnly)
            {
                msgExecuting = GetMessage( EditorMessage.Executing );
                msgError = GetMessage( EditorMessage.Error_executing );
            }

            
            foreach( string cl in m_clArgs )
            {
                string token = null;
                string arg = null;

                GetTokenAndArg( ref token, ref arg, cl );
                
                ICommandLineCommand command;
                
                command = (ICommandLineCommand) m_commandLineCommands[ token ];

                if (command != null)
                {
                    if( CommandLineOnly )
                    {
                        Console.WriteLine( msgExecuting, cl );
                    }
                    bool failed = false;
                    try
                    {
                        failed = command.CommandLineInvoke( arg );
                    } 
                    catch
                    {
                        failed = true;
                    }

                    if( !failed )
                    {
                        clIndex++;
                        continue;
                    }

                    if( CommandLineOnly )
                    {
                        Console.WriteLine( msgError, cl );
                    }
                    m_lastCLError = clIndex;
                    break;
                }

                HandleUnknownCommandLineToken( cl, token, arg );

                clIndex++;
            }
        }

        /// <summary>
        /// This is called when a command line token is not recognized.
        /// </summary>
        protected virtual void HandleUnknownCommandLineToken(
            string cl,
            string token,
            string arg
        )
        {
            if( CommandLineOnly )
            {
                Console.WriteLine( GetMessage( EditorMessage.Skipped_unknown ), cl );
            }
        }

        /// <summary>
        /// Read-only property that provides the index into AxeArgs of the command
        /// last attempted from the command line.
        /// </summary>
        public int LastCommandLineCommandError
        {
            get
            {
                return m_lastCLError;
            }
        }

        private void RegisterStartupCommand(
            IStartupCommand command,
            XmlElement element
        )
        {
            m_startupCommands.Add( command );
        }

        private void ExecuteStartupCommands()
        {
            if (m_startupCommands.Count == 0)
            {
                return;
            }

            string msgError = string.Empty;

            if (CommandLineOnly)
            {
                Console.WriteLine( 
                    GetMessage( EditorMessage.Executing_startup )
                );
                msgError = GetMessage( EditorMessage.Error_startup );
            }

            foreach(IStartupCommand command in m_startupCommands)
            {
                bool failed = false;

                // Check command line command actuals, if this startup command
                // was also a command line command.
                if (command is ICommandLineCommand)
                {
                    // A startup command that was also given on the command line runs once, with
                    // the command-line argument, in place of StartupInvoke. Its argument is
                    // removed from m_clArgs so ExecuteCommandLineCommands does not run it again.
                    // Only the first matching argument is consumed.
                    ICommandLineCommand clCommand 
                        = (ICommandLineCommand)command;
                    bool cmdLineFound = false;

                    foreach (string cl in m_clArgs)
                    {
                        string token = null;
                        string arg = null;

                        GetTokenAndArg( ref token, ref arg, cl );

                        ICommandLineCommand foundCmd 
                            = (ICommandLineCommand) m_commandLineCommands[ token ];

                        if (foundCmd == command)
                        {
                            try
                            {
                                failed = clCommand.CommandLineInvoke( arg );
                            }
                            catch
                            {
                                failed = true;
                            }
                            cmdLineFound = true;
                            // Removing during the foreach is allowed only because the loop breaks
                            // right after.
                            m_clArgs.Remove (cl);
                            break;
                        }
                    }

                    if (cmdLineFound)
                    {
                        if (failed && CommandLineOnly)
                        {
                            Console.WriteLine( msgError );
                        }
                        continue;
                    }
                }

                try
                {
                    failed = command.StartupInvoke();
                }
                catch
                {
                    failed = true;
                }

                // A failure never stops the remaining startup commands; it is only echoed in
                // command-line mode.
                if (failed && CommandLineOnly)
                {
                    Console.WriteLine( msgError );
                }
            }
        }

        /// <summary>
        /// Load an extension based on settings in an XML element.
        /// The XmlElement must have the following properties:
        ///    className:    System.Type fully qualified class name
        ///    assemblyName: file containing assembly that contains the class
        /// </summary>
        public static IExtension LoadEditorExtension(
            IEditor     editor,
            XmlElement  element,
            ref Exception     gripe
        )
        {
            // The element must carry both assembly and class attributes; the XPath that selects
            // extension elements guarantees this.
            string assemblyName	= element.Attributes[ "assembly" ].Value;
            string assemblyPath = "";

            if( element.Attributes[ "path" ]!=null ) 
            {
                assemblyPath	= Environment.ExpandEnvironmentVariables( element.Attributes[ "path" ].Value );
            }
            string className    = element.Attributes[ "class" ].Value;
            object extObj		= null;
            Exception gripe1    = null;
            Exception gripe2    = null;

            // Attempt 1) this works if we have a path
            try 
            {
                string dllFile = string.Empty;
                if( assemblyPath.Length > 0 )
                {
                    // With an explicit path, a missing DLL is an error recorded as gripe1. The
                    // second attempt below still tries loading by assembly name.
                    dllFile = Path.Combine( assemblyPath, assemblyName + ".dll" );
                    if (!File.Exists (dllFile))
                    {
                        throw new FileNotFoundException(
                            "Assembly file not found.", 
                            dllFile
                        );
                    }
                }
                else
                {
                    // Without a path, the DLL is looked for next to the configuration file that
                    // declared the extension. A missing file there is not an error.
                    string dir = Path.GetDirectoryName( 
                        editor.GetConfigurationFilePath( element )
                    );
                    dllFile = Path.Combine(dir, assemblyName + ".dll");
                }
                if (File.Exists (dllFile))
                {
                    Assembly asm = Assembly.LoadFrom (dllFile);
                    extObj = asm.CreateInstance (className);
                }
            } 
            catch (Exception e) 
            {
                gripe1 = e;
            }

            // Attempt 2) Ok, that one doesn't work. (Might not be in application directory)
            if( extObj==null ) 
            {
                try 
                {
                    // The fallback resolves the assembly by name through normal probing, for
                    // example from the application directory or the GAC.
                    extObj = AppDomain.CurrentDomain.CreateInstanceAndUnwrap( assemblyName, className );
                } 
                catch( Exception e) 
                {
                    gripe2 = e;
                    extObj = null;
                }
            }

            // The first attempt's error is preferred when reporting, even if the fallback also
            // failed.
            if (gripe1 != null)
            {
                gripe = gripe1;
            }
            else if (gripe2 != null)
            {
                gripe = gripe2;
            }

            // An object that loads but does not implement IExtension comes back as null, the same
            // as a load failure.
            return extObj as IExtension;
        }

        protected enum InitStatusMessage
        {
            Null,
            LoadingConfiguration,
            LoadingExtensions,
        }

        protected virtual void SetInitStatus(
            InitStatusMessage message,
            double progress
        )
        {
        }

        /// <summary>
        /// Load extensions and instantiate them.
        /// </summary>
        /// 
        protected virtual void LoadAndInitExtensions()
        {
            //-----------------------------------------------------
            // LOAD EXTENSION CLASSES DYNAMICALLY FROM ASSEMBLIES
            //-----------------------------------------------------

            m_extensions = new Hashtable();
            m_nodeRenderers = new Hashtable();
            m_nodeRenderingMasks = new SortedList();
            m_nodeRenderingMaskCache = new Hashtable();
            m_nodeChangers = new Hashtable();
            m_nodeChangingMasks = new SortedList();
            m_nodeViewers = new Hashtable();
            m_nodeViewingMasks = new ArrayList();
            m_nodeCommands = new Hashtable();
            m_allIExtensionObjects = new ArrayList();
            m_viewItems = new ArrayList();
            m_nodeEnableMasks = new Hashtable();
            m_nodeShowMasks = new Hashtable();
            m_commandLineCommands = new Hashtable();
            m_startupCommands = new ArrayList();
            m_readOnlyNodes = new ArrayList();

            SetInitStatus( InitStatusMessage.LoadingExtensions, 0 );

            // for each Extension element in configuration load extensions
            XmlNodeList nodes = Configuration.DocumentElement.SelectNodes(
                SELECT_EXTENSIONS_XPATH,
                this.NamespaceManager
            );
            int i = 0;
            int n = nodes.Count;

            foreach ( XmlNode node in nodes )
            {
                // Progress runs from 0 up to (n-1)/n per element; the final 1 is reported after
                // the loop. With no extensions the loop never runs, so the division by zero is not
                // reached.
                SetInitStatus( InitStatusMessage.Null, (double) i / n );
                ++i;

                if (node is XmlElement)
                {
                    XmlElement element = node as XmlElement;
                    // In command-line mode, only extensions reachable from the command line
                    // (token) or by name (command-name) are loaded.
                    if( CommandLineOnly && element.GetAttribute( "token" ).Length==0 &&
                       element.GetAttribute( "command-name" ).Length==0 )
                    {
                        continue;
                    }

                    Exception gripe = null;
                    IExtension extension = 
                        LoadEditorExtension( this, element, ref gripe );
                    if (extension != null)
                    {
                        this.LoadAndInitExtension(extension, element);
                    }
                    else
                    {
                        if (gripe != null)
                        {
                            ReportException (gripe);
                        }

                        // An extension that cannot be created aborts the whole load; Initialize
                        // treats this as fatal.
                        throw new Exception (
                            "Unable to instantiate extension " + 
                            element.GetAttribute("class") +
                            " from " +
                            element.GetAttribute("Application")

                        );
                    }
                }
            }

            OnExtensionsHaveLoaded();

            SetInitStatus (InitStatusMessage.Null, 1);

            // A toolbar with no buttons from any extension is hidden.
            if (m_toolBar != null)
            {
                m_toolBar.Visible = (m_toolBar.Buttons.Count > 0);
            }
        }

        /// <summary>
        /// Handle Enter from Navigator.
        /// </summary>
        private void HandleNavigatorEnter( 
            object sender, 
            EventArgs e 
        )
        {
            // Focus decides which main menu the form shows and which mask result the toolbar
            // buttons follow.
            m_form.Menu = this.NavigatorMainMenu;
            m_navFocused = true;
            RefreshMenusAndToolbar( m_selectedItem, false, true );
        }

        /// <summary>
        /// Handle Enter from Viewer.
        /// </summary>
        private void HandleViewEnter( 
            object sender, 
            EventArgs e 
        )
        {
            m_form.Menu = this.ViewMainMenu;
            m_navFocused = false;
            RefreshMenusAndToolbar( m_selectedItem, false, true );
        }

        /// <summary>
        /// Is the given selection able to be viewed.
        /// </summary>
        internal bool IsViewable (
            ISelection selection,
            bool ignoreAutoHide
        )
        {
            XmlNode node = (selection != null) ? selection.XmlNode : null;
            if (node == null)
            {
                return false;
            }

            bool isAutoHide;
            XmlElement element;
            foreach( string viewMask in m_nodeViewingMasks )
            {
                if( Utility.TestMask( node, viewMask, this ) )
                {
                    ArrayList viewers = 
                        (ArrayList)m_nodeViewers[viewMask];
                    foreach( INodeViewer viewer in viewers )
                    {
                        if (viewer != null)
                        {
                            // Without ignoreAutoHide, any viewer whose mask matches makes the node
                            // viewable. With it, only viewers not marked auto-hide count.
                            if (!ignoreAutoHide)
                            {
                                return true;
                            }

                            element 
                                = (XmlElement)m_extensions[ viewer ];
                            isAutoHide 
                                = Utility.GetBoolAttribute(
                                      element, 
                                      "auto-hide", 
                                      false
                                  );
                            if (!isAutoHide)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        
        private ViewerTabList GetViewerTabs( ISelection selection )
        {
            XmlNode node = (selection != null) ? selection.XmlNode : null;

            ViewerTabList viewerTabs = new ViewerTabList();
            if( node == null) return viewerTabs;

            foreach( string viewMask in m_nodeViewingMasks )
            {
                if( Utility.TestMask( node, viewMask, this ) ) {
                    ArrayList viewers = (ArrayList)m_nodeViewers[ viewMask ];
                    foreach( INodeViewer viewer in viewers )
                    {
                        if (viewer != null)
                        {
                            Control viewerControl = viewer.View( selection );
                            if( viewerControl != null )
                            {
                                // The editor's handler is added each time a view is created, so a
                                // viewer that returns the same control repeatedly accumulates
                                // Enter subscriptions.
                                viewerControl.Enter +=
                                    new EventHandler(this.HandleViewEnter);
                                viewerControl.ContextMenu = m_viewContextMenu;

                                XmlElement element =
                                    (XmlElement) m_extensions[ viewer ];

                                viewerTabs.AddNew(
                                    viewMask,
                                    viewerControl,
                                    element,
                                    node,
                                    this
                                );
                            }
                        }
                    }
                }
             }
            viewerTabs.Sort();
            viewerTabs.RemoveAutoHideTabs();
            return viewerTabs;
        }

        private void RefreshViews( ISelection selection )
        {
            ViewerTabList viewerTabs = GetViewerTabs( selection );

            m_tabControl.SuspendLayout();

            try
            {
                // The title of the active view is kept so the same kind of view stays selected
                // when the selection moves to another node.
                string activeViewText = string.Empty;
                if (m_tabControl.Visible && m_tabControl.SelectedTab != null)
                {
                    activeViewText = m_tabControl.SelectedTab.Text;
                }

                m_tabControl.TabPages.Clear();
                if( viewerTabs.Count > 0 ) 
                {
                    TabPage viewTab;
                    foreach( ViewerTab viewerTab in viewerTabs )
                    {
                        viewTab = new TabPage();
                        viewerTab.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                        viewTab.Controls.Add( viewerTab.Control );
                        viewTab.Text = viewerTab.Name;
                        m_tabControl.Controls.Add( viewTab );
                    }

                    bool viewSelected = false;
                    if (activeViewText.Length > 0)
                    {
                        foreach (TabPage page in m_tabControl.TabPages)
                        {
                            if (page.Text == activeViewText)
                            {
                                m_tabControl.SelectedTab = page;
                                viewSelected = true;
                                break;
                            }
                        }
                    }
                    // Falls back to the first tab when the previous view title is not offered for
                    // the new node.
                    if (!viewSelected)
                    {
                        m_tabControl.SelectedIndex = 0;
                    }
                }
            }
            finally
            {
                m_tabControl.ResumeLayout( true );
            }
        }

        /// <summary>
        /// Hides a parent menu when every other sibling is a separator or hidden, recursing up so
        /// that empty ancestors collapse too. If a sibling is visible, the ancestors of the item
        /// are made visible instead.
        /// </summary>
        private void PossiblyHideParentMenu( MenuItem item )
        {
            MenuItem parentItem = item.Parent as MenuItem;
            if( parentItem==null || !parentItem.IsParent ) return;

            bool visible = false;
            foreach( MenuItem siblingItem in parentItem.MenuItems )
            {
                if( siblingItem.Text != "-" &&
                    siblingItem != item && siblingItem.Visible ) 
                {
                    visible = true;
                    break;
                }
            }

            if( parentItem.Visible != visible ) 
            {
                if( !visible ) 
                {
                    // The grandparent is evaluated before the parent is hidden, while the parent
                    // still counts as visible to its own siblings.
                    PossiblyHideParentMenu( parentItem );
                    parentItem.Visible = visible;
                }
                else
                {
                    ShowParentMenu( item );
                }
            }
        }

        private void ShowParentMenu( MenuItem item )
        {
            MenuItem parentItem = item.Parent as MenuItem;
            if( parentItem != null ) 
            {
                ShowParentMenu( parentItem );
                parentItem.Visible = true;
            }
        }

        private bool IsViewItem( object item )
        {
            return m_viewItems.Contains( item );
        }

        protected virtual bool TestMask( 
            bool isViewItem, 
            ISelection node, 
            string mask )
        {
            bool menuItemOK = false;
            // With no selection, masks are tested against a detached dummy element, so masks that
            // do not depend on the node (such as "true()") still work.
            if( node == null ) 
            {
                // Use an empty XML document for masks that test
                // conditions independently of selection.
                return (Configuration != null)
                    ? Utility.TestMask(
                        Configuration.CreateElement( "junk" ), mask, this
                    )
                    : false;
            }
            else
            {
                if( isViewItem )
                {
                    // A view item with no sub-selection in the viewer falls back to the navigator
                    // node.
                    if (( node.ViewSelection == null ) || 
                        ( node.ViewSelection.Count == 0 ))
                    {
                        return (node.XmlNode != null)
                            ? Utility.TestMask( node.XmlNode, mask, this )
                            : false;
                    }    

                    // A view item passes when at least one node selected in the viewer matches the
                    // mask.
                    foreach( ISelection subSelection in node.ViewSelection )
                    {
                        menuItemOK = 
                            (subSelection.XmlNode != null) &&
                            Utility.TestMask( subSelection.XmlNode, mask, this);
                   
                        if( menuItemOK ) 
                            break;
                    }
                }
                else
                {
                    menuItemOK =
                        (node.XmlNode != null) &&
                        Utility.TestMask( node.XmlNode, mask, this);
                }
            }
            return menuItemOK;
        }

        /// <summary>
        /// viewItemsOnly limits the refresh to view items and toolbar buttons, which is used when
        /// only the viewer's selection changed. toolbarOnly skips menu items, which is used when
        /// focus moves between panes.
        /// </summary>
        private void RefreshMenusAndToolbar( 
            ISelection node,
            bool viewItemsOnly,
            bool toolbarOnly
        )
        {
            // ShowMasks
            foreach( DictionaryEntry entry in m_nodeShowMasks )
            {
                ArrayList menuItems = (ArrayList)entry.Value;
                string mask = (string)entry.Key;
                bool menuItemOK = TestMask( false, node, mask );
                bool viewItemOK = TestMask( true, node, mask );

                foreach( object mi in menuItems )
                {
                    bool viewItem = IsViewItem( mi ) || 
                                    mi is System.Windows.Forms.ToolBarButton;
                    if( viewItemsOnly && !viewItem ) continue;

                    if( !toolbarOnly && mi is MenuItem ) 
                    {
                        bool show = viewItem ? viewItemOK : menuItemOK;
                        MenuItem menuItem = (MenuItem) mi;
                        if( show ) 
                        {
                            ShowParentMenu( menuItem );
                        }
                        else
                        {
                            PossiblyHideParentMenu( menuItem );
                        }

                        if( menuItem.Visible != show ) 
                        {
                            menuItem.Visible = show;
                        }
                    }
                    else if( mi is ToolBarButton) 
                    {
                        // Toolbar buttons have no fixed pane: they follow the navigator result
                        // while the navigator has focus, and the viewer result otherwise.
                        bool show = ( m_navFocused ) ? menuItemOK : viewItemOK;
                        ((ToolBarButton)mi).Visible = show;
                    }
                }
            }

            // EnableMasks
            foreach (DictionaryEntry entry in m_nodeEnableMasks)
            {
                ArrayList menuItems = (ArrayList)entry.Value;
                string mask = (string) entry.Key;
                bool menuItemOK = TestMask( false, node, mask );
                bool viewItemOK = TestMask( true, node, mask ); 

                foreach( object mi in menuItems )
                {
                    bool viewItem = 
                        IsViewItem( mi ) || mi is ToolBarButton;

                    if( viewItemsOnly && !viewItem ) continue;

                    try 
                    {
                        if( !toolbarOnly && mi is MenuItem ) 
                        {
                            bool enable = viewItem ? viewItemOK : menuItemOK;
                            ((MenuItem)mi).Enabled = enable;
                        }
                        else if( mi is System.Windows.Forms.ToolBarButton ) 
                        {
                            bool enable = ( m_navFocused ) ? menuItemOK : viewItemOK;
                            ((System.Windows.Forms.ToolBarButton)mi).Enabled = enable;
                        }
                    } 
                    catch {}
                }
            }

            // The toolbar is hidden whenever every button is hidden by its show mask.
            if( m_toolBar != null )
            {
                bool visible = false;
                foreach (ToolBarButton button in m_toolBar.Buttons)
                {
                    if (button.Visible)
                    {
                        visible = true;
                        break;
                    }
                }
                if( m_toolBar.Visible != visible )
                {
                    m_toolBar.Visible = visible;
                }
            }
        }

        private void ShowControlInForm(
            INodeCommand command,
            Control control,
            string itemText
        )
        {
            if( command == null || control == null ) return;

            SubForm form = new SubForm();
            XmlElement element = m_extensions[ command ] as XmlElement;
            if( element != null )
            {
                form.Text = element.GetAttribute( "command-name" );
            }

            // If no command name was supplied, try 
            // the button text or the menu item text.
            // --------------------------------------
            if( form.Text==null || form.Text.Length==0 ) 
            {
                if( itemText!=null && itemText.Length>0 ) 
                {
                    // take off Windows hot key
                    form.Text = itemText.Replace( "...", "&" ).Trim('&');
                }
            }

            // The field "command" has a control which belongs on the form.
            control.Dock = System.Windows.Forms.DockStyle.Fill;

            // Control provides its own margins....
            Form owner = this.Form;
            // The form is sized to the control's current size before the control is docked into
            // it; the control supplies its own margins.
            form.ClientSize = control.Size;
            form.Controls.Add( control );
            form.Icon = owner.Icon;
            form.Owner = owner;
            form.Show();
        }

        private void InvokeNodeCommand(
            INodeCommand command,
            string itemText,
            string undoText
        )
        {
            bool groupSuspended = false;
            try 
            {
                if( command!=null ) 
                {
                    // Every change a command makes is grouped into one undo step labelled with
                    // undoText. The group is closed in finally, even when the command throws.
                    if( UndoManager != null ) 
                    {
                        UndoManager.StartGroup( undoText );
                        groupSuspended = true;
                    }
                    Control control = command.Invoke( Selection );

                    this.ShowControlInForm( command, control, itemText );
                }
            } 
            catch( Exception gripe ) 
            {
                this.ReportException( new Exception( "Error occurred executing node command.", gripe ) );
            } 
            finally 
            {
                if( groupSuspended ) 
                {
                    UndoManager.EndGroup();
                }
            }
        }

        private string GetSelectionUndoText( string baseText )
        {
            string undoText = baseText;
            if( Selection != null )
            {
                undoText += " " + Selection.Text;
            }
            return undoText;
        }

        private string GetViewSelectionUndoText( string baseText )
        {
            string undoText = baseText;
            if( Selection != null && Selection.ViewSelection != null )
            {
                ISelection viewItem = null;
                if( 1 < Selection.ViewSelection.Count )
                {
                    // Several view items are summarized as a count. For example, "Delete" with
                    // three items gives "Delete [3] ".
                    undoText += " [" + Selection.ViewSelection.Count + "] ";
                }
                else if( 1 == Selection.ViewSelection.Count )
                {
                    viewItem = Selection.ViewSelection[0] as ISelection;
                    undoText += " " + ((viewItem != null) ? 
                        viewItem.Text : 
                        "<null>");
                }
            }
            return undoText;
        }

        private void HandleMenuCommand( 
            object sender, 
            EventArgs args 
        )
        {
            // A call from another thread is marshalled to the UI thread, and the command runs
            // only there.
            if( m_form.InvokeRequired ) 
            {
                m_form.Invoke( new EventHandler( HandleMenuCommand ), new object[2]{ sender, args } );
                return;
            }

            MenuItem mi = sender as MenuItem;
            INodeCommand command = (INodeCommand) m_nodeCommands[ mi ];

            InvokeNodeCommand( command, mi.Text, GetSelectionUndoText( mi.Text ) );
        }
        
        /// <summary>
        /// Get a node command by its command name.
        /// </summary>
        public INodeCommand GetNodeCommandByName( string commandName )
        {
            foreach( IExtension extension in m_extensions.Keys )
            {
                INodeCommand command = extension as INodeCommand;
                if( command != null )
                {
                    XmlElement element = m_extensions[ command ] as XmlElement;
                    if( element != null )
                    {
                        if( element.GetAttribute( "command-name" ) == commandName )
                        {
                            return command;
                        }
                    }
                }
            }
            return null;
        }

        private void HandleViewMenuCommand( 
            object sender, 
            EventArgs args 
        )
        {
            if( m_form.InvokeRequired ) 
            {
                m_form.Invoke( new EventHandler( 
                    HandleViewMenuCommand ), new object[2]{ sender, args } );
                return;
            }

            MenuItem mi = sender as MenuItem;
            INodeCommand command = (INodeCommand) m_nodeCommands[ mi ];

            this.InvokeNodeCommand( command, mi.Text, 
                                    GetViewSelectionUndoText( mi.Text ) );
        }

        /// <summary>
        /// Try to exit the Editor gracefully.  This may invoke special Node commands.
        /// </summary>
        /// <returns>True if the command succeeded in closing the Editor and handling the event.
        /// If this method returns true, the Editor will not handle the exit event.</returns>
        public bool Exit()
        {
            try
            {
                PutSettings();
            }
            catch( Exception gripe )
            {
                this.ReportException( new Exception( "Error occurred when attempting to save settings.", gripe ) );
            }

            // An exit command (the one bound to Alt+F4) takes over closing. Returning true tells
            // the caller the editor should not close the document itself.
            if (m_exitCommand != null)
            {
                m_exitCommand.Invoke(this.Selection);
                return true;
            }

            return false;
        }

        private void HandleFormClosing (
            object sender,
            System.ComponentModel.CancelEventArgs e
        )
        {
            // The handler unsubscribes while it runs, because the exit command or Remove may close
            // the form and would otherwise re-enter this handler. It re-subscribes in finally.
            m_form.Closing -= new CancelEventHandler ( HandleFormClosing );
            try 
            {
                if( !this.Exit() && this.DocumentWithFocus != null)
                {
                    Remove (this.DocumentWithFocus);
                }
                // Closing is cancelled while a document is still loaded, for example when a
                // BeforeRemove subscriber cancelled the removal.
                e.Cancel = this.DocumentWithFocus != null;                
                if( !e.Cancel ) 
                {
                    // attempt to close settings file
                    PutSettings();
                }
            } 
            finally 
            {
                m_form.Closing += new CancelEventHandler ( HandleFormClosing );
            }
        }

        private void HandleFormLoad (
            object sender,
            EventArgs e
        )
        {
            GetSettings();
        }

        private void HandleFormResize (
            object sender,
            EventArgs e
        )
        {
            // Only the Normal state updates the bounds, so minimizing or maximizing does not
            // overwrite the size and position that PutSettings saves.
            if( m_form.WindowState != FormWindowState.Normal) 
            {
                return;
            }

            m_normalBounds.Width = m_form.Width;
            m_normalBounds.Height = m_form.Height;
        }

        private void HandleFormMove (
            object sender,
            EventArgs e
        )
        {
            if( m_form.WindowState != FormWindowState.Normal) 
            {
                return;
            }

            m_normalBounds.X = m_form.Left;
            m_normalBounds.Y = m_form.Top;
        }

        /// <summary>
        /// Event yielded before a changed selection is propagated from
        /// the navigator to the viewer UI.
        /// </summary>
        public event BeforeSelectHandler BeforeSelect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_BeforeSelect += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_BeforeSelect -= value;
            }
        }

        /// <summary>
        /// Event yielded after a new selection has been established
        /// and the changed selection is propagated from the navigator
        /// to the viewer UI.
        /// </summary>
        public event AfterSelectHandler AfterSelect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_AfterSelect += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_AfterSelect -= value;
            }
        }

        /// <summary>
        /// Event yielded before a new XML document is added to this
        /// editor.
        /// </summary>
        public event BeforeAddHandler BeforeAdd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_BeforeAdd += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_BeforeAdd -= value;
            }
        }

        /// <summary>
        /// Event yielded after a new XML document is added to this
        /// editor.
        /// </summary>
        public event AfterAddHandler AfterAdd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_AfterAdd += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_AfterAdd -= value;
            }
        }

        /// <summary>
        /// Event yielded before an XML document is removed from this
        /// editor.
        /// </summary>
        public event BeforeRemoveHandler BeforeRemove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_BeforeRemove += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_BeforeRemove -= value;
            }
        }

        /// <summary>
        /// Event yielded after an XML document is removed from this
        /// editor.
        /// </summary>
        public event AfterRemoveHandler AfterRemove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_AfterRemove += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_AfterRemove -= value;
            }
        }

        /// <summary>
        /// Event yielded when a selection has been rendered by a
        /// node renderer extension.
        /// </summary>
        public event SelectionRenderedHandler SelectionRendered
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_SelectionRendered += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_SelectionRendered -= value;
            }
        }

        /// <summary>
        /// Event yielded after all extensions have been initialized.
        /// </summary>
        public event ExtensionsHaveLoadedEventHandler ExtensionsHaveLoaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_ExtensionsHaveLoaded += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_ExtensionsHaveLoaded -= value;
            }
        }

        /// <summary>
        /// Event yielded when an externalized string is required.
        /// </summary>
        public event LoadExternalStringEventHandler LoadExternalString
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_LoadExternalString += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_LoadExternalString -= value;
            }
        }

        /// <summary>
        /// This function yields the BeforeSelect event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="newSelection">The ISelection to be established
        /// as the new selection.</param>
        /// <param name="cancel">If set to true the nullify selection
        /// operation.</param>
        protected virtual void OnBeforeSelect (
            ref ISelection newSelection,
            ref bool cancel
        )
        {
            // Every On* raiser shares m_handlingEvent: while one editor event is being handled,
            // any other editor event raised by its subscribers is muted rather than nested.
            if (m_BeforeSelect != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_BeforeSelect (this, ref newSelection, ref cancel);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the AfterSelect event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="newSelection">The new current selection.</param>
        protected virtual void OnAfterSelect (ISelection newSelection)
        {
            if (m_AfterSelect != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_AfterSelect (this, newSelection);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the BeforeAdd event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="document">The new document to add to the editor.</param>
        /// <param name="cancel">Set to true to cancel the add operation.</param>
        protected virtual void OnBeforeAdd (
            ref XmlDocument document,
            ref bool cancel
        )
        {
            if (m_BeforeAdd != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_BeforeAdd (this, ref document, ref cancel);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }
        
        /// <summary>
        /// This function yields the AfterAdd event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="document">The document that was just added to the
        /// editor.</param>
        protected virtual void OnAfterAdd (XmlDocument document)
        {
            if (m_AfterAdd != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_AfterAdd (this, document);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the BeforeRemove event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="document">The document to be removed from the editor.</param>
        /// <param name="cancel">Set to true to cancel the remove operation.</param>
        protected virtual void OnBeforeRemove (
            ref XmlDocument document,
            ref bool cancel
        )
        {
            if (m_BeforeRemove != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_BeforeRemove (this, ref document, ref cancel);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the AfterRemove event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        /// <param name="document">The document that has just been removed from
        /// the editor.</param>
        protected virtual void OnAfterRemove (XmlDocument document)
        {
            if (m_AfterRemove != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_AfterRemove (this, document);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the SelectionRendered event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        protected virtual void OnSelectionRendered ()
        {
            if (m_SelectionRendered != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_SelectionRendered (this);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// This function yields the ExtensionsHaveLoaded event.  It is intended
        /// to be used by classes that extend by wrapping.
        /// </summary>
        protected virtual void OnExtensionsHaveLoaded ()
        {
            if (m_ExtensionsHaveLoaded != null && !m_handlingEvent)
            {
                m_handlingEvent = true;
                try
                {
                    m_ExtensionsHaveLoaded (this);
                }
                finally
                {
                    m_handlingEvent = false;
                }
            }
        }

        /// <summary>
        /// Property that provides an XmlNamespaceManager object for resolving
        /// XPath expressions that are merely namespace prefixed.  For example,
        /// the editor uses this property when selecting Extension elements from
        /// the XML Configuration document.
        /// </summary>
        public XmlNamespaceManager NamespaceManager
        {
            get
            {
                return m_namespaceManager;
            }
        }

        /// <summary>
        /// This function is called from navigators when populating
        /// the entries in their display tree.  It is also called from
        /// navigators when viewers change data in their viewers and the
        /// navigator has requested notification of changes using the
        /// AddNavigationNotification function of the editor.
        /// </summary>
        /// <param name="node">This is an XmlNodeSelection with a
        /// property "XmlNode" that accesses the XmlNode to be rendered.
        /// If you acquire the XmlNodeSelection in a select node event, you
        /// will have to refresh the XmlNode property with its newly selected
        /// instance, as this.Selection.XmlNode.</param>
        /// <returns>True if the node was rendered successfully. False
        /// if no node renderer recognized the node as renderable.</returns>
        public bool ApplyRenderers( ISelection node )
        {
            XmlNode xmlNode = node.XmlNode;
            if (xmlNode == null)
            {
                return false;
            }

            // Masks are tried from highest priority down, and the first mask that matches decides
            // the result. A matching mask with no renderer returns false without trying lower
            // priorities. Masks that fail to compile or evaluate are skipped.
            foreach (DictionaryEntry entry in m_nodeRenderingMasks)
            {
                ArrayList maskList = entry.Value as ArrayList;
                foreach (string mask in maskList)
                {
                    try
                    {
                        XPathExpression maskExpression = 
                            (XPathExpression)m_nodeRenderingMaskCache[ mask ];
                        if (maskExpression == null)
                        {
                            maskExpression = xmlNode.CreateNavigator().Compile(mask);
                            if (maskExpression == null)
                            {
                                continue ;
                            }
                            // Compiled masks are cached by their text. The cache is cleared
                            // whenever a document is added or removed.
                            m_nodeRenderingMaskCache[mask] = maskExpression;
                        }
                        if (!Utility.TestMask(xmlNode, maskExpression, this))
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    INodeRenderer renderer = 
                        (INodeRenderer)m_nodeRenderers[ mask ];
                    if (renderer != null)
                    {
                        bool rendered = renderer.Update( node );
                        // SelectionRendered fires only when the rendered node is the current
                        // selection, so views can refresh its text.
                        if (this.Selection != null &&
                            xmlNode == this.Selection.XmlNode)
                        {
                            OnSelectionRendered ();
                        }
                        return rendered;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This function is not used in the editor to implement rendering
        /// nodes.  Instead, we just find the node renderer with ApplyRenderers.
        /// However, it is conceivable that an application wishing to customize
        /// rendering might find this function useful.
        /// </summary>
        /// <param name="node">This is an XmlNodeSelection with a
        /// property "XmlNode" that accesses the XmlNode to be rendered.
        /// If you acquire the XmlNodeSelection in a select node event, you
        /// will have to refresh the property with its newly selected
        /// instance, as this.Selection.XmlNode.</param>
        /// <returns>It will return the first INodeRenderer that matches
        /// the XmlNode that the XmlNodeSelection points to.</returns>
        public INodeRenderer GetNodeRenderer( ISelection node )
        {
            XmlNode xmlNode = node.XmlNode;
            if (xmlNode == null)
            {
                return null;
            }

            foreach (DictionaryEntry entry in m_nodeRenderingMasks)
            {
                ArrayList maskList = entry.Value as ArrayList;
                foreach (string mask in maskList)
                {
                    try
                    {
                        XPathExpression maskExpression 
                            = (XPathExpression)m_nodeRenderingMaskCache[ mask ];
                        if (maskExpression == null)
                        {
                            maskExpression = 
                                xmlNode.CreateNavigator().Compile(mask);
                            if (maskExpression == null)
                            {
                                continue ;
                            }
                            m_nodeRenderingMaskCache[mask] = maskExpression;
                        }
                        if (!Utility.TestMask(xmlNode, maskExpression, this))
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    INodeRenderer renderer =
                        (INodeRenderer)m_nodeRenderers[ mask ];
                    return renderer;
                }
            }

            return null;
        }

        /// <summary>
        /// This function is called from viewers when a node has been
        /// edited. If there are any node changer extensions registered in
        /// configuration, one of them will find a way to apply the change.
        /// </summary>
        /// <param name="node">This is an XmlNodeSelection with a
        /// property "XmlNode" that accesses the XmlNode to be changed.
        /// If you acquire the XmlNodeSelection in a select node event, you
        /// will have to refresh the property with its newly selected
        /// instance, as this.Selection.XmlNode.</param>
        /// <returns>True if the changer applies the change. False
        /// if no node changer recognized the node as changeable.</returns>
        public bool ApplyChangers( ISelection node )
        {
            XmlNode xmlNode = node.XmlNode;
            if (xmlNode == null)
            {
                return false;
            }

            // Same priority rule as rendering: the first matching mask decides the result, and the
            // changer's result is returned. Change masks are compiled on every call.
            foreach (DictionaryEntry entry in m_nodeChangingMasks)
            {
                ArrayList maskList = entry.Value as ArrayList;
                foreach (string mask in maskList)
                {
                    try
                    {
                        if (!Utility.TestMask(xmlNode, mask, this))
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    INodeChanger changer = 
                        (INodeChanger)m_nodeChangers[ mask ];
                    if (changer != null)
                    {
                        return changer.Change( node );
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// IEditor property providing access to the Settings XML document.
        /// </summary>
        public XmlDocument Settings
        {
            get
            {
                return m_settings;
            }
        }

        /// <summary>
        /// IEditor property providing the Configuration XML file.
        /// </summary>
        public System.Xml.XmlDocument Configuration
        {
            get
            {
                return m_configuration;
            }
        }

        /// <summary>
        /// Default implementation returns the first document in the
        /// list of documents loaded.
        /// </summary>
        public XmlDocument DocumentWithFocus
        {
            get
            {
                // Only one document is kept at a time (Add removes the previous one), so the first
                // entry is the focused document.
                if (m_documents.Count == 0)
                {
                    return null;
                }
                return m_documents[0] as XmlDocument;
            }
        }

        public virtual string DocumentName
        {
            get
            {
                // An explicit name set by Add or by the setter takes precedence over the
                // document's file location. Non-file URIs give an empty name.
                if (m_docName != null && m_docName.Length > 0)
                {
                    return m_docName;
                }

                XmlDocument doc = this.DocumentWithFocus;

                if (doc != null &&
                    doc.DocumentElement != null &&
                    doc.DocumentElement.BaseURI != null &&
                    doc.DocumentElement.BaseURI.Length > 0)
                {
                    Uri uriSource = new Uri (
                        doc.DocumentElement.BaseURI
                    );
                    if (uriSource.IsFile)
                    {
                        return uriSource.LocalPath;
                    }
                }

                return string.Empty;
            }
            set
            {
                m_docName = value;
            }
        }

        /// <summary>
        /// Form owned by the editor.
        /// </summary>
        public Form Form
        {
            get
            {
                return m_form;
            }
            set
            {
                if (m_form != null)
                {
                    m_form.Closing -= 
                        new CancelEventHandler(HandleFormClosing);
                    m_form.Load -=
                        new EventHandler(HandleFormLoad);
                    m_form.Resize -= 
                        new EventHandler(HandleFormResize);
                    m_form.Move -= 
                        new EventHandler(HandleFormMove);
                }
                m_form = value;
                // The saved bounds start from the new form's bounds, so settings are correct
                // before any move or resize.
                m_normalBounds = value.Bounds;
                if (m_form != null)
                {
                    m_form.Closing += 
                        new CancelEventHandler(HandleFormClosing);
                    m_form.Load +=
                        new EventHandler(HandleFormLoad);
                    m_form.Resize +=
                        new EventHandler(HandleFormResize);
                    m_form.Move += 
                        new EventHandler(HandleFormMove);
                }
            }
        }

        /// <summary>
        /// StatusBar displayed at the bottom of the editor.
        /// </summary>
        public StatusBar StatusBar
        {
            get
            {
                return m_statusBar;
            }
            set
            {
                m_statusBar = value;
            }
        }

        /// <summary>
        /// Function to add an image to the image lists model by the
        /// editor.  The client will be given back an integer to store for
        /// the index of the added image.
        /// </summary>
        public int AddImage (Image image)
        {
            m_imageList.Images.Add (image);
            // Images are only appended, so the index returned stays valid until the list is
            // replaced.
            return m_imageList.Images.Count - 1;
        }

        /// <summary>
        /// ContextMenu to be shown for Navigator nodes.  This menu
        /// contains all the right click menu items for nodes in the
        /// the navigation tree.
        /// </summary>
        public ContextMenu NavigatorContextMenu
        {
            get
            {
                return m_navigatorContextMenu;
            }
            set
            {
                m_navigatorContextMenu = value;
            }
        }

        /// <summary>
        /// ContextMenu to be shown for Viewer controls.  This
        /// menu contains all the right click menu items for viewers
        /// in the editor.
        /// </summary>
        public ContextMenu ViewContextMenu
        {
            get
            {
                return m_viewContextMenu;
            }
            set
            {
                m_viewContextMenu = value;
            }
        }

        /// <summary>
        /// Main menu for the editor, with all navigation menu items.
        /// </summary>
        public MainMenu NavigatorMainMenu
        {
            get
            {
                return m_navigatorMainMenu;
            }
            set
            {
                m_navigatorMainMenu = value;
            }
        }

        /// <summary>
        /// Main menu for the editor, with all viewer menu items.
        /// </summary>
        public MainMenu ViewMainMenu
        {
            get
            {
                return m_viewMainMenu;
            }
            set
            {
                m_viewMainMenu = value;
            }
        }

        /// <summary>
        /// ImageList to be shown by the Navigator TabControl.
        /// </summary>
        public ImageList NavigatorImageList
        {
            get
            {
                return m_imageList;
            }
            set
            {
                m_imageList = value;
            }
        }

        /// <summary>
        /// Get the most-recently selected ISelection item.  Set
        /// this to an ISelection to have it propagate through the
        /// editor.  If you set it to null, the editor will attempt to
        /// select the root XmlElement of the document.
        /// </summary>
        public ISelection Selection
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                SetSelection (value, NavigationHistoryEntry.NullEntry);
            }
        }

        /// <summary>
        /// Internal method of the framework to set a selection updating
        /// navigation history.
        /// </summary>
        public void SetSelection (
            ISelection selection,
            NavigationHistoryEntry historyEntry)
        {
            // Undo recording is suspended so that selection side effects and view rebuilding are
            // not recorded as edits.
            if (UndoManager != null)
            {
                UndoManager.Suspend();
            }

            // Turn off the form while changing selection
            m_form.SuspendLayout();
            try
            {
                ISelection newSelection = selection;
                {
                    #region OnBeforeSelect Event
                    bool cancel = false;
                    // A BeforeSelect subscriber may replace the selection or cancel the change; a
                    // cancel leaves the current selection, menus and views unchanged.
                    this.OnBeforeSelect (ref newSelection, ref cancel);
                    if (cancel)
                    {
                        return;
                    }
                    #endregion
                }

                m_selectedItem = newSelection;
                // History is recorded only for selections made through a navigator with a real
                // node; the Selection setter passes NullEntry and adds nothing.
                if (historyEntry.Navigator != null && 
                    historyEntry.XmlNode != null)
                {
                    m_history.AddEntry (historyEntry);
                }

                RefreshMenusAndToolbar( newSelection, false, false );
                RefreshViews( newSelection );

                {
                    this.OnAfterSelect (newSelection);
                }
            }
            finally
            {
                m_form.ResumeLayout();
                if (UndoManager != null)
                {
                    UndoManager.Resume();
                }
            }
        }

        /// <summary>
        /// Add a document to be viewed and edited.  This will remove
        /// any other document that is loaded.  It is here to maintain
        /// compatiblity with users that are not interested in projects.
        /// </summary>
        /// <param name="xmlDocument">The XmlDocument to add.</param>
        public void Add (XmlDocument xmlDocument)
        {
            Add (xmlDocument, null);
        }

        /// <summary>
        /// Add a document either as a free XmlDocument or as part of a
        /// project.
        /// </summary>
        /// <param name="xmlDocument">The XmlDocument to add to the
        /// editor.</param>
        /// <param name="fileName">File name for the document being added.</param>
        public void Add (XmlDocument xmlDocument, String fileName) 
        {
            // Null documents, documents without a root element, and documents already loaded are
            // ignored.
            if (xmlDocument == null || xmlDocument.DocumentElement == null ||
                m_documents.Contains (xmlDocument))
            {
                return;
            }

            if (UndoManager != null)
            {
                UndoManager.Suspend();
            }

            try
            {
                // Adding replaces the current document. If a BeforeRemove subscriber kept the old
                // document, the add is abandoned.
                if( this.DocumentWithFocus !=null ) 
                {
                    XmlDocument oldDoc = this.DocumentWithFocus;
                    this.Remove( oldDoc );
                    if (m_documents.Contains (oldDoc))
                    {
                        return;
                    }
                }

                {
                    #region OnBeforeAdd Event
                    bool cancel = false;
                    // A BeforeAdd subscriber may substitute another document, or cancel by setting
                    // cancel or returning null.
                    this.OnBeforeAdd (ref xmlDocument, ref cancel);
                    if (cancel || (xmlDocument == null))
                    {
                        return;
                    }
                    #endregion
                }

                m_documents.Add (xmlDocument);

                m_docName = fileName;

                if (UndoManager != null)
                {
                    UndoManager.Add (xmlDocument);
                }

                // History entries refer to nodes of the previous document, so they are discarded.
                m_history.Clear();

                // Take out the node renderings later when needed.
                m_nodeRenderingMaskCache.Clear();

                {
                    #region OnAfterAdd Event
                    this.OnAfterAdd (xmlDocument);
                    #endregion
                }

                // The encoding in effect at the first add becomes the default that Remove
                // restores.
                if (m_defaultEncoding == null)
                {
                    m_defaultEncoding = m_encoding;
                }
            }
            finally
            {
                if (UndoManager != null)
                {
                    UndoManager.Resume();
                }
            }
        }

        /// <summary>
        /// Remove the document that has the focus.
        /// </summary>
        /// <param name="xmlDocument">The document to remove from the
        /// editor.</param>
        public void Remove (XmlDocument xmlDocument)
        {
            if (UndoManager != null)
            {
                UndoManager.Suspend();
            }

            try
            {
                #region OnBeforeRemove Event
                bool cancel = false;
                this.OnBeforeRemove (ref xmlDocument, ref cancel);
                if (cancel || (xmlDocument == null))
                {
                    return;
                }
                #endregion

                // A selection inside the removed document is cleared before the document goes, so
                // views and menus release its nodes.
                if (Selection != null && Selection.XmlNode != null &&
                    Selection.XmlNode.OwnerDocument == xmlDocument)
                {
                    Selection = null;
                }

                if (UndoManager != null)
                {
                    UndoManager.Remove(xmlDocument);
                }

                m_documents.Remove( xmlDocument );
                m_history.Clear();
                m_nodeRenderingMaskCache.Clear(); // Take out the node renderings later when needed.

                {
                    #region OnAfterRemove Event
                    this.OnAfterRemove (xmlDocument);
                    #endregion
                }

                // Resets any encoding set for the removed document back to the default captured at
                // the first add.
                m_encoding = m_defaultEncoding;
            }
            finally
            {
                if (UndoManager != null)
                {
                    UndoManager.Resume();
                }

                // With no document left, focus moves to the navigators so the view pane is not
                // left focused and empty.
                if (m_documents.Count == 0)
                {
                    m_navTabControl.Focus ();
                }
            }
        }

        /// <summary>
        /// Property for accessing the object that the editor
        /// uses to manage undo storage.
        /// </summary>
        public IUndoManager UndoManager
        {
            get
            {
                return m_undoManager;
            }
            set
            {
                m_undoManager = value;
            }
        }

        /// <summary>
        /// Extract the original path associated with one of the configuration
        /// file's elements.  This is necessary to locate sibling resources.
        /// </summary>
        public string GetConfigurationFilePath( XmlElement configurationElement )
        {
            string sourceFile 
                = configurationElement.GetAttribute(
                      SOURCE_FILE_ATTRIBUTE
                  );
            // GetAttribute returns an empty string, not null, when the attribute is absent, so an
            // element that never went through a merge yields an empty path.
            if (sourceFile == null)
            {
                return string.Empty;
            }
            return sourceFile;
        }

        /// <summary>
        /// Get a file from a path or assembly by name. The application can
        /// add file names to the file names loaded as part of the assembly
        /// manifest.
        /// </summary>
        /// <param name="fName">the name of the file</param>
        public virtual object GetFile(string fName)
        {
            return GetFile(fName, Configuration.DocumentElement);
        }

        /// <summary>
        /// Get a file from a path or assembly by name. The application can
        /// add file names to the file names loaded as part of the assembly
        /// manifest.
        /// </summary>
        /// <param name="fName">the name of the file</param>
        /// <param name="configElement">XML element from configuration containing
        /// attributes for "source-file" which can be used to resolve file
        /// paths to sibling resources.</param>
        public virtual object GetFile(
            string fName, 
            XmlElement configElement 
        )
        {
            // get file namespace for assembly manifest
            Assembly appAssembly = Assembly.GetEntryAssembly();
            Type [] types = appAssembly.GetTypes ();
            string filenamespace = "";
            if( types.Length > 0 ) 
            {
                // The resource prefix is the namespace of the entry assembly's first type plus a
                // dot. For example, type "Foo.Bar.Main" gives the prefix "Foo.Bar.".
                int namespaceSeparator = types[0].FullName.LastIndexOf('.');
                if( namespaceSeparator > 0 )
                {
                    filenamespace = types[0].FullName.Substring( 0, 
                        namespaceSeparator + 1);
                }
            }
            return GetFile(fName, configElement, filenamespace);
        }

        /// <summary>
        /// Get a file from a path or assembly by name. The application can
        /// add file names to the file names loaded as part of the assembly
        /// manifest.  This static function can be called from any object
        /// which already has a reference to an IEditor.
        /// </summary>
        public static object GetEditorFile(
            IEditor editor,
            string fName,
            XmlElement configElement,
            string namespacePrefix
        )
        {
            // 1) Try to read from an absolute filename first
            // --------------------------------------------
            
            string dicted = 
                System.Environment.ExpandEnvironmentVariables(fName);

            if (System.IO.File.Exists(dicted))
            {
                return dicted; // filename can be used.
            }

            // 2) Look for a file in the execution directory of the editor
            // ----------------------------------------------------------
            // either no path was specified, or there was no resource

            string relative = Path.GetFileName( dicted );

            if( File.Exists( relative ) )
            {
                return relative;
            }

            // 3) Look in directory relative to configuration file directory.
            // --------------------------------------------------------------

            relative = Path.GetFullPath( Path.GetFileName( dicted ) );

            if( configElement != null )
            {
                string source = editor.GetConfigurationFilePath( configElement );
                if( source != null && source.Length>0 )
                {
                    relative = Path.GetDirectoryName(source) +
                               Path.DirectorySeparatorChar +
                               Path.GetFileName(dicted);

                    if (File.Exists(relative))
                        return relative;
                }
            }

            // 4) Also, look in the manifest of the entry assembly.
            // ---------------------------------------------
            
            Assembly appAssembly = Assembly.GetEntryAssembly();

            Stream manifestResource 
                = appAssembly.GetManifestResourceStream(
                      ((namespacePrefix != null) ? 
                          namespacePrefix : 
                          String.Empty) + fName
                      );
            if (manifestResource != null) 
            {
                // Does not need to be InputStream, can be
                // any type
                return manifestResource;
            }

            // 5) Try anywhere in the runtime editor assembly.
            // ----------------------------------------------
            
            if (editor.GetType().Assembly != appAssembly)
            {
                appAssembly = editor.GetType().Assembly;
                manifestResource 
                    = appAssembly.GetManifestResourceStream(
                          ((namespacePrefix != null) ? 
                              namespacePrefix : 
                              String.Empty) + fName
                      );
                if (manifestResource != null) 
                {
                    // Does not need to be InputStream, can be
                    // any type
                    return manifestResource;
                }
            }

            return null;
        }

        /// <summary>
        /// Get a file from a path or assembly by name. The application can
        /// add file names to the file names loaded as part of the assembly
        /// manifest.
        /// </summary>
        public virtual object GetFile(
            string fName, 
            XmlElement configElement,
            string namespacePrefix       
        )
        {
            return Bentley.Axe.DefaultEditorImpl.GetEditorFile(
                this,
                fName,
                configElement,
                namespacePrefix
            );
        }

        /// <summary>
        /// IEditor implementation function to report an exception either
        /// by console output or by message box.
        /// </summary>
        public virtual void ReportException (Exception e)
        {
            if (CommandLineOnly)
            {
                Console.WriteLine( "Exception: " + e.Message );
                Console.WriteLine( e.StackTrace );
            }
            else
            {
                Utility.ReportException( e );
            }
        }

        /// <summary>
        /// Property to access and change the "command toolbar" of the editor.
        /// This is the toolbar for the invoking node commands registered by the
        /// extensions.  Changing this property unsubscribes the editor from
        /// Click events for old tool bars and establishes new event mappings
        /// to menu items for the new tool bar.
        /// </summary>
        public ToolBar ToolBar
        {
            get
            {
                return m_toolBar;
            }
            set
            {
                if( m_toolBar != null )
                {
                    m_toolBar.ButtonClick -= 
                        new ToolBarButtonClickEventHandler( 
                            HandleToolBarButtonClick );
                }
                m_toolBar = value;
                if( m_toolBar != null )
                {
                    m_toolBar.ButtonClick += 
                        new ToolBarButtonClickEventHandler( 
                            HandleToolBarButtonClick );
                }
            }
        }

        /// <summary>
        /// Property returning an INavigationHistory object so that generic
        /// editor qualifier extensions can interface with the navigation
        /// history of the editor.
        /// </summary>
        public INavigationHistory NavigationHistory
        {
            get
            {
                return m_history;
            }
        }

        /// <summary>
        /// IEditor Interface returns the INavigator with the current navigation; if
        /// all else fails, returns the first navigator in the Navigator TabControl;
        /// if there are none, returns null.  You can set this property to a specific
        /// INavigator item already registered with the editor, which will change
        /// the currently selected Navigator tab.
        /// </summary>
        public INavigator NavigatorWithFocus
        {
            get
            {
                // With no tab selected, the first navigator is reported. Setting a navigator that
                // is not registered is ignored.
                if (m_navTabControl.TabPages.Count == 0)
                {
                    return null;
                }

                TabPage page = m_navTabControl.SelectedTab;
                if (page == null)
                {
                    page = m_navTabControl.TabPages[0];
                }

                return page.Tag as INavigator;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (TabPage page in m_navTabControl.TabPages)
                {
                    if (page.Tag == value)
                    {
                        m_navTabControl.SelectedTab = page;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// All of the INavigator extensions registered in the editor.
        /// </summary>
        public IList Navigators
        {
            get
            {
                if (m_navigators == null)
                {
                    m_navigators = new ArrayList ();
                    foreach (IExtension extension in m_extensions.Keys)
                    {
                        if (extension is INavigator)
                        {
                            m_navigators.Add(extension);
                        }
                    }
                }
                return m_navigators;
            }
        }

        /// <summary>
        /// This function allows for late-loading of additional extensions
        /// after the editor has been initialized.
        /// </summary>
        public virtual void LoadAndInitExtension (
            IExtension extension,
            XmlElement configData
        )
        {
            // The editor needs a communication channel and a pointer to the configuration.
            extension.Init (this, configData);
            m_extensions.Add( extension, configData );

            if (extension is INodeRenderer)
            {
                RegisterNodeRenderer((INodeRenderer)extension, configData);
            }

            if (extension is INodeChanger)
            {
                RegisterNodeChanger((INodeChanger)extension, configData);
            }

            if (extension is INodeViewer)
            {
                RegisterNodeViewer( (INodeViewer)extension, configData );
            }

            if (extension is INodeCommand)
            {
                RegisterNodeCommand( (INodeCommand)extension, configData );
            }

            if (extension is ICommandLineCommand)
            {
                RegisterCommandLineCommand(
                    (ICommandLineCommand)extension,
                    configData
                );
            }

            if (extension is IStartupCommand)
            {
                RegisterStartupCommand(
                    (IStartupCommand)extension,
                    configData
                );
            }

            if (extension is INavigator)
            {
                RegisterNavigator( (INavigator)extension, configData );
            }

            if (extension is IReadOnlyNode)
            {
                RegisterReadOnlyNode( (IReadOnlyNode)extension, configData );
            }

            // Extensions are listed in load order.
            m_allIExtensionObjects.Add( extension );
        }

        /// <summary>
        /// Remove an INavigator extension from the editor.
        /// </summary>
        /// <param name="extension">The extension to remove.</param>
        public void UnloadExtension( 
            IExtension extension
        )
        {
            // Only navigators are removed from the UI; other registered roles stay bound.
            if (m_extensions[extension] == null)
            {
                return;
            }

            m_extensions.Remove(extension);

            if (extension is INavigator)
            {
                if (m_navigators != null)
                {
                    m_navigators.Remove (extension);
                }
                // find the relevant tab of the navigation control
                foreach (TabPage tabPage in m_navTabControl.TabPages)
                {
                    if (tabPage.Tag == extension)
                    {
                        // The previously selected index is restored when it is still in range and
                        // the removal moved the selection away from it.
                        int iSelectedIndex 
                            = m_navTabControl.SelectedIndex;

                        m_navTabControl.TabPages.Remove(tabPage);

                        if (iSelectedIndex < 0 ||
                            iSelectedIndex >= m_navTabControl.TabPages.Count ||
                            iSelectedIndex == m_navTabControl.SelectedIndex)
                        {
                            break;
                        }

                        m_navTabControl.SelectedIndex = iSelectedIndex;

                        break;
                    }
                }
            }
            // other types of extensions are not yet managed.
        }

        /// <summary>
        /// Get the full path to an XmlNodeSelection instance.
        /// </summary>
        /// <param name="selection">The node selection to find.</param>
        /// <returns>A string representation of the passed XmlNodeSelection
        /// that includes the node renderings.</returns>
        public string GetFullRenderedPath (
            ISelection selection
        )
        {
            System.Text.StringBuilder fullPath 
                = new System.Text.StringBuilder();
            XmlNodeSelection currentSelection 
                = new XmlNodeSelection( selection.XmlNode );
            // Builds the path from the node up to the root, prepending each rendered text. An
            // attribute steps to its owner element, and the document node ends the walk. For
            // example, attribute id on b under a gives "a/b/id", in the renderers' text.
            while (currentSelection.XmlNode != null)
            {

                ApplyRenderers (currentSelection);
                fullPath.Insert (0, currentSelection.Text);
                if (currentSelection.XmlNode.NodeType == XmlNodeType.Attribute)
                {
                    currentSelection.XmlNode =
                        ((XmlAttribute)currentSelection.XmlNode).OwnerElement;
                }
                else
                {
                    currentSelection.XmlNode = currentSelection.XmlNode.ParentNode;
                }
                if (currentSelection.XmlNode != null &&
                    currentSelection.XmlNode.NodeType == XmlNodeType.Document)
                {
                    currentSelection.XmlNode = null;
                }
                if (currentSelection.XmlNode != null)
                {
                    fullPath.Insert (0, "/");
                }
            }

            return fullPath.ToString();
        }

        /// <summary>
        /// Encoding used when editor needs to persist data to disk.
        /// Derived classes can over-ride this property do determine their
        /// own default persist encoding.  By default, the editor does not
        /// know how to derive a configured encoding from sources such as XML
        /// schema files or the original document.
        /// </summary>
        public virtual Encoding OutputEncoding
        {
            get
            {
                return m_encoding;
            }
            set
            {
                m_encoding = value;
            }
        }

        /// <summary>
        /// Expanders such as schema/DTD expanders and finders use this
        /// resolver to load their configuration.
        /// </summary>
        public virtual System.Xml.XmlResolver Resolver
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Generic expanders use this function to expand their strings.
        /// The default implementation in the editor does nothing.
        /// </summary>
        public virtual void ExpandStrings (XmlNode node)
        {
            // Default implementation does nothing
        }

        /// <summary>
        /// String array passed in from main() or by user to
        /// initialize editor.  Access this property to reset
        /// the arguments the editor will consider during
        /// re-initialization, and then call Initialize().
        /// </summary>
        public virtual string[] Arguments
        {
            get
            {
                return m_args;
            }
            set
            {
                m_args = value;
            }
        }

        /// <summary>
        /// This is a helper function used by derived classes, and extension
        /// objects to fill in tokenized strings with values that are either found
        /// in the configuration file or the application settings.
        /// </summary>
        /// <param name="input">The string input that needs tokenized strings filled in.</param>
        /// <returns>The string with filled tokens.</returns>
        public string GetExpandedString(string input)
        {
            return m_configLocalizer.GetExpandedString( input );
        }

        /// <summary>
        /// Interface filter to override to provide localized and/or external
        /// data for a string.
        /// </summary>
        /// <param name="input">The string value to be localized or returned from
        /// the original configuration file.</param>
        /// <returns>The localized or native value of the string.</returns>
        public virtual string GetExternalString(string input)
        {
            return m_configLocalizer.GetExternalString( input );
        }

        /// <summary>
        /// Interface filter to override to provide any other image based on its name or index.
        /// </summary>
        public virtual System.Drawing.Image GetImage( string name )
        {
            return null;
        }

        /// <summary>
        /// Property controlling whether the editor should not attempt to create
        /// a GUI.  Set this property to true to initialize the editor in a 
        /// command-line mode.  This will make the editor parse only those XML
        /// files specified on the command line, and initialize any extensions
        /// that may affect the command line output.  Command line extensions can
        /// help qualify the output, as can environment variables.
        /// </summary>
        public bool CommandLineOnly
        {
            get
            {
                return m_commandLineOnly;
            }
            set
            {
                m_commandLineOnly = value;
            }
        }

        private void HandleNavigatorSelectedIndexChanged (
            object sender,
            EventArgs e
        )
        {
            TabControl tabControl = (TabControl)sender;
            TabPage tab = tabControl.SelectedTab;
            if (tab != null && tab.Tag is INavigator)
            {
                ((INavigator)tab.Tag).Activated();
            }
        }

        private void HandleToolBarButtonClick (
            object sender, 
            ToolBarButtonClickEventArgs e
        )
        {
            INodeCommand command = e.Button.Tag as INodeCommand;
            string undoText;
            if( Selection != null && 
                Selection.ViewSelection != null &&
                Selection.ViewSelection.Count > 0 )
            {
                undoText = GetViewSelectionUndoText( e.Button.Text );
            }
            else
            {
                undoText = GetSelectionUndoText( e.Button.Text );
            }
            InvokeNodeCommand( command, e.Button.Text, undoText );
        }

        /// <summary>
        /// This function is called by INavigators if the current viewer changes.
        /// This will signal the menu to update and the toolbar buttons to update.
        /// </summary>
        public virtual void ViewSelectionChanged()
        {
            RefreshMenusAndToolbar( m_selectedItem, true, false );
        }

        public virtual void ShowModalErrorMessage( string message )
        {
            string caption = string.Empty;
            if( Form != null )
            {
                caption = Form.Text;
            }
            MessageBox.Show( Form, message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning );
        }
        #endregion // IEditor implementation

        /// <summary>
        /// Internal workings of editor.
        /// </summary>
        private class SubForm : System.Windows.Forms.Form
        {
            private bool m_firstLoad = true;

            public SubForm()
            {
                this.ShowInTaskbar = false;
                this.MinimizeBox = false;
                this.MaximizeBox = false; 
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);

                if (m_firstLoad && this.Owner != null)
                {
                    // Lazily center the dialog
                    Form owner = this.Owner;
                    // Centers on the owner on first load only. For example, with an owner at left
                    // 100 and width 800 and a dialog 200 wide: 400 - 100 + 100 = 400. Later loads
                    // keep wherever the user moved the dialog.
                    int left = (owner.Width / 2) - (this.Width / 2) + owner.Left;
                    int top = (owner.Height / 2) - (this.Height / 2) + owner.Top;
                    this.SetBounds(left, top, 0, 0, BoundsSpecified.Location);
                    m_firstLoad = false;
                }
            }
        }
    }
}
