namespace Bentley.Axe {
    #region using directives
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Security;
using System.Security.Policy;
using System.Text;
    #endregion

    /// <summary>
    /// Utility methods used throughout the Editor.
    /// </summary>
	public class Utility {
        #region Large Static Variables

        /// <summary>XML tag - Configuration Data.</summary>
        public const string CONFIGURATION_DATA_PARAM = "configurationData";
        /// <summary>XML tag - Selected Node.</summary>
        public const string SELECTED_NODE_PARAM = "selectedNode";
        private static Form m_exceptionForm;
        private static ExceptionBox m_exceptionBox;
        private static Icon m_formIcon;

        #endregion

        #region/AXeWindow/Configuration/ConditionalEnableDisable (.Net)

        /// <summary>
        /// Tests for a mask by using the default Collection Manager
        /// documentNavigator.Compile( mask ).
        /// </summary>
        /// <param name="xmlNode">The node that is used as the context node for the 
        /// searching the XML. </param>
        /// <param name="expr">An XPath expacted to be used against the Configuration data.</param>
        /// <param name="editor">The Editor instance</param>
        /// <returns>true if the mask evaluates to a non-0 perhaps non-blank value; false 
        /// otherwise</returns>
        /// <remarks>
        /// This is used when enabling or disabling features based upon the mask in
        /// the configuration.  In 'view' configs, this logic is used to test for
        /// the existance of an object for enabling/disabling the 'hot" icon in the
        /// left-hand pane of a tree view or in the right-hand pane of a list view.
        ///
        /// XPath notes used to test to see if a singe quote is allowed in an xml
        /// attribute value:
        /// Within line of xml... tests in line work fine...
        /// boolean(/ChannelSelector/ecObject[@guid=&apos;7390bd9a-588b-4338-b6d4-aefb77515ae8&apos;]) 
        ///
        /// test via javascript...
        /// documentNavigator = xml.createNavigator(document);
        /// expr = xpath.compile("/ChannelSelector/ecObject[@guid='7390bd9a-588b-4338-b6d4-aefb77515ae8']");
        /// o = documentNavigator.evaluate(expr);
        /// </remarks>
        public static bool TestMask( XmlNode xmlNode, XPathExpression expr, IEditor editor ) {
            XmlNamespaceManager nsMgr = null;

            // The undo manager is suspended during evaluation so that any change made while
            // navigating is not recorded as an undo step. Resume in the finally block keeps
            // suspend and resume paired even when evaluation throws.
            if ( editor != null ) {
                if ( editor.UndoManager != null ) {
                    editor.UndoManager.Suspend();
                }

                nsMgr = editor.NamespaceManager;
            }

            try {
                XPathNavigator navigator = xmlNode.CreateNavigator();

                if ( navigator == null ) {
                    return false;
                }

                // A null namespace manager is passed through when there is no editor, so prefixed
                // names in the expression then cannot be resolved.
                expr.SetContext( nsMgr );

                object o = navigator.Evaluate( expr );

                if ( o == null ) {
                    return false;
                }

                switch ( expr.ReturnType ) {
                    case XPathResultType.Boolean:
                        return (bool) o;

                    case XPathResultType.NodeSet:
                        XPathNodeIterator iterator = (XPathNodeIterator) o;
                        if ( iterator != null && iterator.Count > 0 ) {
                            return true;
                        }
                        break;

                    // Any string result counts as true, including the empty string; only the other
                    // result types are tested for their value.
                    case XPathResultType.String:
                        return true;

                    case XPathResultType.Number:
                        double val = (double) o;
                        // Only an exact zero is false; NaN is not equal to 0.0, so a NaN result
                        // returns true.
                        if ( 0.0 != val ) {
                            return true;
                        }
                        break;
                }
            }
            finally {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Resume();
                }
            }

            return false;
        }

        /// <summary>
        /// Tests for a mask by using the default Collection Manager
        /// documentNavigator.Compile( mask ).
        /// </summary>
        /// <param name="xmlNode">The node that is used as the context node for the 
        /// searching the XML. </param>
        /// <param name="mask">An XPath string.</param>
        /// <param name="editor">The Editor instance</param>
        /// <returns>true if the mask evaluates to a non-0 perhaps non-blank value; false 
        /// otherwise</returns>
        /// <remarks>
        /// This is used when enabling or disabling features based upon the mask in
        /// the configuration.  In 'view' configs, this logic is used to test for
        /// the existance of an object for enabling/disabling the 'hot" icon in the
        /// left-hand pane of a tree view or in the right-hand pane of a list view.
        /// </remarks>
        public static bool TestMask( XmlNode xmlNode, string mask, IEditor editor ) {
            try {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Suspend();
                }

                XPathNavigator navigator = xmlNode.CreateNavigator();

                if ( navigator == null ) {
                    return false;
                }

                // Environment variables are expanded before compiling, so a %NAME% token in the
                // mask is replaced first.
                XPathExpression expr = navigator.Compile( Environment.ExpandEnvironmentVariables( mask ) );

                // The inner overload suspends the undo manager again, so suspend calls nest; every
                // suspend here is matched by one resume.
                return TestMask( xmlNode, expr, editor );
            }
            finally {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Resume();
                }
            }
        }

        /// <summary>
        /// Get a positive string value from a complex XPath objec or return null if no value
        /// is found.
        /// </summary>
        /// <param name="xmlNode">The context node to start searching.</param>
        /// <param name="xPath">An XPath which could evalutate as an XPathNavigator,
        /// XpathNodeIterator, or object.</param>
        /// <param name="editor">The Editor instance</param>
        /// <returns>A string value found by searching using xPath.</returns>
        /// <remarks>In XPath parlance '.' means "self.", and since the xmlNode
        /// is put into the context for the Evaluate call, most XPaths will start with a '.'.
        /// </remarks>
        public static string StringFromXPath( XmlNode xmlNode, string xPath, IEditor editor ) {
            try {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Suspend();
                }

                XPathNavigator navigator = xmlNode.CreateNavigator();
                if ( navigator == null ) {
                    return null;
                }

                XPathExpression expr = navigator.Compile( Environment.ExpandEnvironmentVariables( xPath ) );

                return StringFromXPath( xmlNode, expr, editor );
            }
            finally {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Resume();
                }
            }
        }

        /// <summary>Get a positive string value from a complex XPath object or return null if no value
        /// is found.</summary>
        /// <param name="xmlNode">The context node to start searching.</param>
        /// <param name="expr">An XPath Expression which could evalutate as an XpathNavigator,
        /// XpathNodeIterator, or object.</param>
        /// <param name="editor">The Editor instance</param>
        /// <returns>A string value found by searching using xPath.</returns>
        /// <remarks>In XPath parlance '.' means "self.", and since the xmlNode
        /// is put into the context for the Evaluate call, most XPath will start with a '.'.
        /// </remarks>
        public static string StringFromXPath( XmlNode xmlNode, XPathExpression expr, IEditor editor ) {
            XmlNamespaceManager nsMgr = null;

            if ( editor != null ) {
                if ( editor.UndoManager != null ) {
                    editor.UndoManager.Suspend();
                }

                nsMgr = editor.NamespaceManager;
            }

            try {
                XPathNavigator navigator = xmlNode.CreateNavigator();
                if ( navigator != null ) {
                    expr.SetContext( nsMgr );

                    object o = navigator.Evaluate( expr );

                    if ( o != null ) {
                        if ( o is XPathNavigator ) {
                            return ((XPathNavigator) o).Value;
                        } else if ( o is XPathNodeIterator ) {
                            XPathNodeIterator iterator = (XPathNodeIterator) o;
                            if ( iterator != null ) {
                                // Only the first node's value is returned. If the set is empty
                                // MoveNext returns false and null is returned.
                                if ( iterator.MoveNext() ) {
                                    return iterator.Current.Value;
                                }
                            }
                        } else {
                            // Boolean and number results are turned into text with ToString, so
                            // true gives "True" and not the XPath form "true".
                            return o.ToString();
                        }
                    }
                }
            }
            finally {
                if ( editor != null && editor.UndoManager != null ) {
                    editor.UndoManager.Resume();
                }
            }

            return null;
        }

        #endregion

        #region Exception Handling

        /// <summary>
        /// Set the icon to display in the title bar of dialogs
        /// </summary>
        /// <param name="icon">The new icon.</param>
        public static void SetFormIcon( Icon icon ) {
            m_formIcon = icon;
        }

        /// <summary>
        /// Create a window to display an exception's key properties:  Source, Message and Stack Trace.
        /// </summary>
        /// <param name="exception">The Exception</param>
        /// <remarks>This method is used througout Bentley.Axe by Catch Blocks surrounding
        /// methods which throw expected exceptions.</remarks>
        public static void ReportException( Exception exception ) {
            ReportException( exception, false );
        }

        /// <summary>
        /// Create a window to display an exception's key properties:  Source, Message and Stack Trace.
        /// </summary>
        /// <param name="exception">The Exception</param>
        /// <param name="modal">True if displayed modal</param>
        /// <remarks>This method is used througout Bentley.Axe by Catch Blocks surrounding
        /// methods which throw expected exceptions.</remarks>
        public static void ReportException( Exception exception, bool modal ) {
            // One exception window is shared by all callers. It is built lazily and reused until
            // the user closes it.
            if ( m_exceptionForm == null ) {
                ExceptionBox exceptionBox = new ExceptionBox();
                exceptionBox.CreateContextMenu();
                Form form = new Form();
                form.Size = exceptionBox.Size;
                // Closing the window clears both static fields, so the next report builds a fresh
                // form instead of touching a disposed one.
                form.Closed += new EventHandler( HandleClose );
                exceptionBox.Dock = DockStyle.Fill;
                form.Controls.Add( exceptionBox );

                if ( m_formIcon != null ) {
                    form.Icon = m_formIcon;
                }
                form.Text = "Exception";

                m_exceptionBox = exceptionBox;
                m_exceptionForm = form;
            }

            // Each report is added to the existing box, so several exceptions gather in the same
            // window.
            m_exceptionBox.AddException( exception );

            if ( modal ) {
                // ShowDialog throws on a form that is already visible, so a non-modal window that
                // is open is hidden first.
                if ( m_exceptionForm.Visible ) {
                    m_exceptionForm.Visible = false;
                }
                m_exceptionForm.ShowDialog();
            }
            else {
                m_exceptionForm.Show();
                m_exceptionForm.BringToFront();
            }
        }

        private static void HandleClose( object source, EventArgs e ) {
            m_exceptionBox = null;
            m_exceptionForm = null;
        }

        #endregion

        #region Menu Utilities

        /// <summary>
        /// Create a new MenuItem named the specified text.
        /// </summary>
        /// <param name="text">The menu item's display text.</param>
        /// <param name="parent">A parent menu.
        /// It is a stub method - the parent is not used.</param>
        /// <returns>The newly created MenuItem.</returns>
        public static MenuItem NewPlainMenuItem( String text, Menu parent ) {
            return new MenuItem( text );
        }

        /// <summary>
        /// This routines adds the given menu and pops up path to the top-level
        /// menu specified and returns the lowest-level menu item that is
        /// created.
        /// </summary>
        /// <param name="handler">The event handler for a leaf-level menu item.</param>
        /// <param name="menuString">The path for the menu item to be added.</param>
        /// <param name="topMenu">The top-level menu to which to add this new menu item.</param>
        /// <returns>The lowest-level menu item that is created.</returns>
        public static MenuItem AddMenuItem( EventHandler handler, string menuString, Menu topMenu ) {
            return AddMenuItem( handler, menuString, topMenu, new NewMenuItem( NewPlainMenuItem ) );
        }

        /// <summary>Delegate method used in Bentley.Axe.Utility.AddMenuItem.</summary>
        public delegate MenuItem NewMenuItem( string text, Menu parent );

        /// <summary>
        /// Adds a <see cref="MenuItem"/> to "this" Menu. Given a Method and a string, this method will
        /// create a menu item if it doesn't already exist on the given Menu object.
        /// This method will look through all of the menus and sub menus of "this" menu and return the
        /// specified MenuItem.
        /// </summary>
		/// <param name="handler">The Click handler for the menu item to be added.</param>
        /// <param name="menuString">The path for the menu item to be added.</param>
        /// <param name="topMenu">The top-level menu to which to add this new menu item.</param>
        /// <param name="newMenu">A custom method to create standard menu items</param>
        public static MenuItem AddMenuItem( EventHandler handler, string menuString, Menu topMenu, NewMenuItem newMenu ) {
            // check for '...', which is part of many dialog boxes and not
            // be thought of as a menu item's path.
            int idx = menuString.IndexOf( '.' );
            // A menu text such as "Open..." holds dots that are not path separators. When the
            // first '.' is the start of an ellipsis, the string is treated as a leaf, so
            // "File.Open..." still splits at "File" but "Open..." does not split again.
            int idx2 = menuString.IndexOf( "..." );
            if ( idx2 >= 0 && idx == idx2 )
                idx = -1;

            if ( idx < 0 ) {
                // No more path info in the menu string, this must be a leaf
                // item.
                MenuItem theitem = null;

                foreach ( MenuItem menu in topMenu.MenuItems ) {
                    if ( menu.Text == menuString ) {
                        theitem = menu;
                        break;
                    }
                }

                // A leaf with the same text that already has sub-items is reused, not duplicated.
                // A plain leaf with the same text is never reused: a new item is added each call
                // and gets the handler.
                if ( theitem == null || theitem.MenuItems.Count == 0 ) {
                    // If we didn't find it, or it does not have subitems, go
                    // ahead and create it.
                    theitem = newMenu( menuString, topMenu );
                    theitem.Click += handler;
                    topMenu.MenuItems.Add( theitem );
                }

                return theitem;
            }
            else {
                string menuName = menuString.Substring( 0, idx );

                // Recursively iterate through the MenuItems, adding each MenuItem
                // as a child object each time. We then return the lowest level
                // child.

                // a hierarchy of menu items e.g. XSL.Run XSL which will look
                // for a XSL menu item and if it doesn't exist, create it and
                // add the Run XSL item to it and return that.
                MenuItem theitem = null;
                foreach ( MenuItem menu in topMenu.MenuItems ) {
                    if ( menu.Text == menuName ) {
                        theitem = menu;
                        break;
                    }
                }

                // Intermediate levels are created without a Click handler; only the final leaf
                // receives the handler.
                if ( theitem == null ) {
                    // If we didn't find it, go ahead and create it.
                    theitem = newMenu( menuName, topMenu );
                    topMenu.MenuItems.Add( theitem );
                }

                // repeatedly add the menu items until you run out of subpaths.
                return Utility.AddMenuItem( handler, menuString.Substring( idx + 1 ), theitem, newMenu );
            }
        }

        #endregion

        #region System.Xml.XmlNode

        /// <summary>
        /// This method creates an ArrayList and adds it to a Hashtable associated with
        /// the given key if the key does not exist; otherwise, it will retrieve the
        /// existing ArrayList. It then adds the given value to the ArrayList.
        /// </summary>
        /// <param name="key">The key we will associate the list with.</param>
        /// <param name="value">The object to be added to the list.</param>
        /// <param name="table">The Hashtable associated with the key (and which will
        /// contain the ArrayList).</param>
        /// <remarks>This method is a convenience method for adding to a list. This
        /// is a very useful method for the <see cref="Bentley.Axe.XPath.Management.Scope"/>
        /// class.
        /// </remarks>
        public static void AddToValueList( object key, object value, Hashtable table ) {
            ArrayList list = null;
            // The value in the table for the key must be an ArrayList, or the cast throws.
            if ( table.ContainsKey( key ) ) {
                list = (ArrayList) table[key];
            }
            else {
                list = new ArrayList();
                table.Add( key, list );
            }

            list.Add( value );
        }

        /// <summary>
        /// Calculate the 0-based index position of the given node within its parent' collection.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <remarks>This method is very useful for a variety of tasks,
        /// including ordering nodes from a transform.
        /// It works for both element nodes and attribute nodes.
        /// </remarks>
        public static int IndexInParent( XmlNode xmlNode ) {
            if ( xmlNode == null ) {
                return 0;
            }

            // For an attribute the index is taken from its owner's attribute collection; for other
            // nodes it is the index among the parent's children, text and comments included.
            if ( xmlNode is XmlAttribute ) {
                XmlElement owner = ((XmlAttribute) xmlNode).OwnerElement;
                if ( owner == null ) {
                    return 0;
                }
                for ( int i = 0; i < owner.Attributes.Count; i++ ) {
                    if ( xmlNode == owner.Attributes[i] ) {
                        return i;
                    }
                }
            }
            else {
                XmlNode parentNode = xmlNode.ParentNode;
                if ( parentNode == null ) {
                    return 0;
                }

                for ( int i = 0; i < parentNode.ChildNodes.Count; i++ ) {
                    if ( xmlNode == parentNode.ChildNodes[i] ) {
                        return i;
                    }
                }
            }

            // Zero is returned both for the first position and when the node is null, has no
            // parent or is not found, so these cases look the same to the caller.
            return 0;
        }

        /// <summary>
        /// Transform an XmlNode
        /// </summary>
        /// <param name="xmlNode">XmlNode that will be transformed.</param>
        /// <param name="configurationData">An XmlNode representing the configuration data used to produce the
        /// XsLTransform.
        /// </param>
        /// <param name="transform">A composite Xml Data Reduction (XSLT) file.</param>
        /// <param name="resolver">Used when imported or included assets are needed while working
        /// with an XSLTransform.</param>
        /// <returns>An XmlDocument whose Document Element is the result of the Xml transformation.</returns>
        public static XmlDocument TransformNode( XmlNode xmlNode, XmlNode configurationData, XslTransform transform,
            XmlResolver resolver ) {
            XsltArgumentList xArgs = new XsltArgumentList();
            // Both parameters are passed as node sets holding one node, so a stylesheet can walk
            // them with XPath instead of seeing a string.
            xArgs.AddParam( CONFIGURATION_DATA_PARAM, String.Empty, configurationData.CreateNavigator().Select( "." ) );
            xArgs.AddParam( SELECTED_NODE_PARAM, String.Empty, xmlNode.CreateNavigator().Select( "." ) );

            // The transform always runs over the whole owning document; the selected node reaches
            // the stylesheet only as a parameter.
            XmlReader reader = transform.Transform( xmlNode.OwnerDocument, xArgs, resolver );

            XmlDocument doc = new XmlDocument();
            doc.Load( reader );

            return doc;
        }

        /// <summary>Executes SelectSingleNode with the namespaces
        /// given by the editor</summary>
        /// <param name="node">XmlNode to search for the path on</param>
        /// <param name="path">Path to search for in the XmlNode</param>
        /// <param name="editor">Editor object that knows all the XML namespaces</param>
        /// <returns>NULL if the path is not found, otherwise the requested node.</returns>
        /// <remarks>This is a helper method to SelectSingleNode.</remarks>
        public static XmlNode SelectSingleNode( XmlNode node, string path, IEditor editor ) {
            XmlNamespaceManager nsMgr = (editor != null) ? editor.NamespaceManager : null;
            IUndoManager undoManager = (editor != null) ? editor.UndoManager : null;
            XmlNode retNode = null;

            try {
                if ( undoManager != null ) {
                    undoManager.Suspend();
                }
                retNode = node.SelectSingleNode( path, nsMgr );
            }
            finally {
                if ( undoManager != null ) {
                    undoManager.Resume();
                }
            }

            return retNode;
        }

        /// <summary>Executes SelectSingleNode with the namespaces given by the editor</summary>
        /// <param name="node">XmlNode to search for the path on</param>
        /// <param name="expr">An XPath Expression used to search for an XmlNode</param>
        /// <param name="editor">Editor object that knows all the XML namespaces</param>
        /// <returns>NULL if the XPath Expression does not return a node; otherwise, the requested node.</returns>
        /// <remarks>This is a helper method to SelectSingleNode.</remarks>
        public static XmlNode SelectSingleNode( XmlNode node, XPathExpression expr, IEditor editor ) {
            XmlNamespaceManager nsMgr = null;
            if ( editor != null ) {
                nsMgr = editor.NamespaceManager;
            }
            IUndoManager undoManager = (editor != null) ? editor.UndoManager : null;
            XmlNode retNode = null;
            try {
                if ( undoManager != null ) {
                    undoManager.Suspend();
                }

                XPathNavigator navigator = node.CreateNavigator();

                expr.SetContext( nsMgr );
                // Only the first node of the result is used. A node that comes from a navigator
                // not backed by an XmlNode yields null.
                XPathNodeIterator iterator = navigator.Select( expr );
                if ( iterator != null && iterator.MoveNext() ) {
                    IHasXmlNode hasXmlNode = iterator.Current as IHasXmlNode;
                    if ( hasXmlNode != null ) {
                        retNode = hasXmlNode.GetNode();
                    }
                }
            }
            finally {
                if ( undoManager != null ) {
                    undoManager.Resume();
                }
            }

            return retNode;
        }

        /// <summary>
        /// Create an element or attribute if it does not exist
        /// </summary>
        /// <param name="xpath">The XPath to the element or attribute</param>
        /// <param name="startNode">Node to use when creating nested paths</param>
        /// <param name="editor">Editor instance</param>
        /// <returns></returns>
        /// <remarks>
        /// Caution: This method was written/tested based on paths of the 
        /// following forms only: XdmsV8/DeliverableProductModels,
        /// XdmsV8/DeliverableProductModels/*,
        /// attribute::id, and
        /// XdmsV8/DeliverableProductModels/attribute::gp(1-n)Path
        /// </remarks>
        public static XmlNode CreateElementOrAttribute( string xpath, XmlNode startNode, IEditor editor ) {
            string path = xpath.Replace( "attribute::", "@" );

            XmlNode parent = startNode;
            XmlNamespaceManager nsMgr = (editor != null) ? editor.NamespaceManager : null;

            // A path with one leading slash is absolute, so the search starts from the owning
            // document and the slash is stripped. A "//" path is left as it is and the search
            // starts from startNode.
            if ( path.Length > 1 && path[0] == '/' && path[1] != '/' ) {
                startNode = startNode.OwnerDocument;

                // OwnerDocument is null when startNode is itself a document, so an absolute path
                // on a document node returns null.
                if ( startNode == null ) {
                    return null;
                }

                path = path.Substring( 1 );
            }

            // Fixup the path and return existing node if possible
            XmlNode node = SelectSingleNode( startNode, path, editor );

            if ( node != null ) {
                return node;
            }

            // Only relative multi-step paths such as "a/b/@c" need their intermediate elements
            // built; the final step is then created under the parent that is found again by the
            // path minus its last step.
            if ( path[0] != '/' && path.IndexOf( '/' ) > 0 ) {
                IUndoManager undoManager = (editor != null) ? editor.UndoManager : null;

                try {
                    if ( undoManager != null ) {
                        undoManager.Suspend();
                    }

                    CreateNestedPath( path, startNode, nsMgr );
                    // The parent lookup must run after CreateNestedPath, because the intermediate
                    // elements do not exist until it has run.
                    int idx = path.LastIndexOf( '/' );

                    parent = startNode.SelectSingleNode( path.Substring( 0, idx ), nsMgr );

                    // If the parent is still not found, path keeps its full form and parent stays
                    // startNode; the element branch below then skips it because it still holds a
                    // '/'.
                    if ( parent != null ) {
                        path = path.Substring( idx + 1 );
                    }
                }
                finally {
                    if ( undoManager != null ) {
                        undoManager.Resume();
                    }
                }
            }

            // Only the last bracketed predicate is stripped, so "Item[1]" becomes the name "Item";
            // a name with more than one predicate keeps the earlier ones.
            path = RemoveOccurrence( path, '[', ']', true );

            if ( path.StartsWith( "@" ) ) {
                // We have an attribute to add to the parent node
                XmlAttribute attrib = parent.OwnerDocument.CreateAttribute( path.Substring( 1 ) );
                node = parent.Attributes.Append( attrib );
            }
            else if ( path.IndexOf( '/' ) == -1 ) {
                //We have an element
                XmlElement elem = parent.OwnerDocument.CreateElement( path );
                node = parent.AppendChild( elem );
            }

            return node;
        }

        /// <summary>
        /// Recursive routine to create nested paths
        /// </summary>
        /// <param name="xpath">Must only use the child:: axis, not attribute::</param>
        /// <param name="startNode">The XmlNode to start with</param>
        /// <param name="nsMgr">XmlNamespaceManager</param>
        public static void CreateNestedPath( string xpath, XmlNode startNode, XmlNamespaceManager nsMgr ) {
            int idx = xpath.IndexOf( '/' );

            // The last step, which has no following '/', is never created here;
            // CreateElementOrAttribute creates it. For "a/b/c" only "a" and "b" are made.
            if ( idx > 0 ) {
                string name = xpath.Substring( 0, idx );
                XmlNode node = startNode.SelectSingleNode( "child::" + name, nsMgr );

                if ( node == null ) {
                    // The predicate is kept in the lookup but removed from the new element's name,
                    // so "Item[2]" that does not match appends a plain "Item".
                    node = startNode.AppendChild( startNode.OwnerDocument.CreateElement(
                        RemoveOccurrence( name, '[', ']', true ) ) );
                }

                if ( node != null ) {
                    CreateNestedPath( xpath.Substring( idx + 1 ), node, nsMgr );
                }
            }
        }

        /// <summary>
        /// A utility routine used to remove a portion of the string at the last
        /// occurance of an opening bracket character and an ending bracket
        /// character.  Note that the  routine also removes any trailing
        /// characters.
        /// <code>CommandUtil.RemoveOccurrence( "stuff[removed stuff]", '[', ']' );</code>
        /// returns "stuff";
        /// </summary>
        /// <param name="inputString">The string to be evaluated</param>
        /// <param name="start">The start character of the area to be deleted</param>
        /// <param name="end">The end character of the area to be deleted</param>
        /// <param name="last">Should the indexof get the 'last' occurence of 'start'</param>
        /// <returns>An updated string</returns>
        public static string RemoveOccurrence( string inputString, char start, char end, bool last ) {
            int start_idx;

            if ( last ) {
                start_idx = inputString.LastIndexOf( start );
            }
            else {
                start_idx = inputString.IndexOf( start );
            }

            // When either delimiter is missing the input comes back unchanged.
            if ( start_idx < 0 ) {
                return inputString;
            }

            // The closing character is searched for only after the chosen opening one. For "a[1]b"
            // the result is "ab", because only the bracketed span is removed.
            int end_idx = inputString.IndexOf( end, start_idx + 1 );

            if ( end_idx < 0 ) {
                return inputString;
            }

            return inputString.Remove( start_idx, end_idx - start_idx + 1 );
        }

        /// <summary>
        /// This method Deletes the passed in node if the node is an element node
        /// and there are no attributes nor children or if the node is an
        /// attribute node or if the node is text node
        /// </summary>
        /// <remarks>Deleting Element nodes with text values is allowed.</remarks>
        public static bool DeleteNodeIfPossible( XmlNode node ) {
            return DeleteNodeIfPossible( node, true );
        }

        /// <summary>
        /// This method Deletes the passed in node if the node is an
        /// element node and there are no attributes nor children or if the
        /// node is an attribute node or if the node is text node
        /// </summary>
        /// <param name="node">The Node to delete.</param>
        /// <param name="delElemWithOnlyText">Flag indicating if we can delete 
        /// an element with a text node of string length zero</param>
        public static bool DeleteNodeIfPossible( XmlNode node, bool delElemWithOnlyText ) {
            bool deleted = false;

            // Attributes and text nodes are always removed. A text node is removed from its
            // parent on its own, leaving the parent's other children in place.
            if ( node is XmlAttribute ) {
                XmlAttribute attr = (XmlAttribute) node;
                attr.OwnerElement.RemoveAttribute( attr.LocalName, attr.NamespaceURI );
                deleted = true;
            }
            else if ( node is XmlText ) {
                node.ParentNode.RemoveChild( node );
                deleted = true;
            }
            else if ( node is XmlElement ) {
                bool deleteAllowed = (node.Attributes.Count == 0);
                bool hasOnlyText = node.ChildNodes.Count == 1 && node.ChildNodes[0] is XmlText;
                // When delElemWithOnlyText is true, an element with no attributes may be deleted
                // if its only child is text, whatever that text holds. Otherwise the text must be
                // empty, and an element with attributes can be deleted only through the second
                // branch when it has no children.
                if ( deleteAllowed != false && delElemWithOnlyText != false ) {
                    deleteAllowed = node.ChildNodes.Count == 0 || hasOnlyText;
                }
                else {
                    // This branch is also used when the element has attributes, so such an element
                    // with no children or only empty text is still removed.
                    deleteAllowed = node.ChildNodes.Count == 0 || (hasOnlyText && node.InnerText.Length == 0);
                }
                if ( deleteAllowed ) {
                    XmlNode parent = node.ParentNode;
                    // A root element with no parent is left in place and false is returned.
                    if ( parent != null ) {
                        parent.RemoveChild( node );
                        deleted = true;
                    }
                }
            }

            return deleted;
        }

        #endregion

        /// <summary>
        /// Load the XSL Transform for the given configData xml element.
        /// </summary>
        /// <param name="editor">current editor instance</param>
        /// <param name="configData">configuration data from the xml instance</param>
        /// <returns>An XslTrasform</returns>
        /// <remarks>
        /// The configuration attributes for the Transform are:<br/>
        /// configData/@xslt or<br/>
        /// configData/xslt/Root-Element-&gt;xsl:stylesheet
        /// </remarks>
        /// <example>
        /// <code>
        /// &lt;Configuration&gt;
        ///    &lt;Items DisplayName="Indexed"
        ///      ImageIndex="0"
        ///      SelectedImageIndex="0"
        ///      xslt="/view-configs/myconfig.xsl"&gt;
        ///    &lt;!--This element is not valid since it mixes configuration data
        ///        and the xsl itself--&gt;
        ///    &lt;xslt&gt;
        ///       &lt;xsl:stylesheet version="1.0" ...&gt;
        ///       &lt;/xsl:stylesheet&gt;
        ///    &lt;/xslt&gt;
        /// </code>
        /// </example>
        public static XslTransform LoadTransform( IEditor editor, XmlElement configData ) {
            return LoadTransform( editor, configData, null );
        }

        /// <summary>
        /// Load an Xsl Transform based on the configData XmlElement.
        /// </summary>
        /// <param name="editor">The Editor instance</param>
        /// <param name="configData">The XmlElement containing Configuration Data.</param>
        /// <param name="evidence"><see cref="Evidence"/> associate with an XsLTransform.</param>
        /// <returns>A created XslTransform.</returns>
        public static XslTransform LoadTransform( IEditor editor, XmlElement configData, Evidence evidence ) {
            XslTransform xslTransform = null;
            // The expand-strings flag goes to both the document and the resolver, so imported or
            // included stylesheets are expanded the same way.
            bool expand = Utility.GetBoolAttribute( configData, "expand-strings", false );

            // If xslt attribute exists and is not empty, try and load it
            EditorXPathDocument xpathDoc = null;
            string xsltAttr = configData.GetAttribute( "xslt" );

            // A non-empty xslt attribute takes precedence; the inline xslt child is read only when
            // the attribute is absent or empty.
            if ( xsltAttr != null && xsltAttr.Length > 0 ) {
                // GetFile may return a path or an open stream; a path to a file that does not
                // exist, or any other return type, leaves no transform and the result is null.
                object o = editor.GetFile( xsltAttr, configData );
                if ( o is string ) {
                    string fullPath = (string) o;
                    if ( File.Exists( fullPath ) ) {
                        xpathDoc = new EditorXPathDocument( editor, fullPath );
                    }
                }
                else if ( o is Stream ) {
                    xpathDoc = new EditorXPathDocument( editor, (Stream) o );
                }
            }
            else {
                XmlNode xsltNode = configData.SelectSingleNode( "child::xslt", editor.NamespaceManager );
                if ( xsltNode != null && xsltNode.HasChildNodes ) {
                    XmlElement xsltElem = null;
                    // Only the first element child of the xslt node is taken as the stylesheet;
                    // comments and whitespace before it are skipped.
                    foreach ( XmlNode node in xsltNode.ChildNodes ) {
                        if ( node is XmlElement ) {
                            xsltElem = (XmlElement) node;
                            break;
                        }
                    }
                    if ( xsltElem != null ) {
                        xpathDoc = new EditorXPathDocument( editor, new XmlNodeReader( xsltElem ) );
                    }
                }
            }

            if ( xpathDoc != null ) {
                xpathDoc.ExpandStrings = expand;

                EditorResolver resolver = editor.Resolver as EditorResolver;
                bool oldValue = false;
                if ( resolver != null ) {
                    oldValue = resolver.ExpandStrings;
                    resolver.ExpandStrings = expand;
                }

                // Load the stylesheet
                xslTransform = new XslTransform();
                // If Load throws, the resolver's previous ExpandStrings value is not put back,
                // because the restore is not in a finally block.
                xslTransform.Load( xpathDoc, editor.Resolver, evidence );

                if ( resolver != null ) {
                    resolver.ExpandStrings = oldValue;
                }
            }

            return xslTransform;
        }

        #region Image Loading

        /// <summary>
        /// Get a Bitmap for a given image name.
        /// </summary>
        /// <param name="editor">The Editor instance</param>
        /// <param name="configData">Config data to load the images from.  This may be null
        /// and the configuration file is used instead.  Logic evaluates both the
        /// Additional Resources collection Resources[@location="editorcfg"]/Image
        /// for images in the view config file.
        /// </param>
        /// <param name="imageName">The name of the image to retrieve.  Default paths are
        /// checked if the given imageName is not located directly or via the document
        /// resolver.
        /// </param>
        /// <returns>A Bitmap if it exists, and has been found.</returns>
        public static Bitmap GetBitmap( IEditor editor, XmlElement configData, string imageName ) {
            if ( editor == null || imageName == null || imageName.Length == 0 ) {
                return null;
            }

            Bitmap bmp = null;
            try {
                object o = editor.GetImage( imageName );

                // Images are looked up in the editor's own store first. The configuration file is
                // the fallback, and its document element is used when no config data is given.
                if ( o == null ) {
                    // Fallback to View configuration for images
                    o = editor.GetFile( imageName,
						(configData == null) ? editor.Configuration.DocumentElement : configData );
                }

                if ( o is string ) {
                    // Image.FromFile keeps the file locked while the image lives; copying it into
                    // a new Bitmap gives an image that does not depend on the source.
                    bmp = new Bitmap( Image.FromFile( (string) o ) );
                }
                else if ( o is Stream ) {
                    bmp = new Bitmap( Image.FromStream( (Stream) o ) );
                }
                else if ( o is Bitmap ) {
                    bmp = (Bitmap) o;
                }
                else if ( o is Image ) {
                    bmp = new Bitmap( (Image) o );
                }
            }
            catch { }
            return bmp;
        }

        /// <summary>
        /// Load the image named by the given XmlElement's attribute into the editor's
        /// NavigatorImageList.
        /// </summary>
        /// <param name="editor">The Editor associated with the NavigatorImageList.</param>
        /// <param name="configData">Config data to load the images from.  This may be null
        /// and the configuration file is used instead.  Logic evaluates both the
        /// "Additional Resources collection Resources[@location='editorcfg']/Image"
        /// for images in the view config file.</param>
        /// <param name="attr">The attribute to look for in the configData</param>
        /// <param name="calcTransparency">True - if the bitmap transparency should
        /// be calculated by using the color from pixel (0, 0).<p>
        /// False - if the bitmap transparency handling should not be calculated
        /// for the current image.  Custom drawing and bitmaps with transparency
        /// that changes by pixel (ico format, powerpoint animations) should use
        /// a value of false.</p>
        /// </param>
        /// <returns>The image index in the editor's image list of the loaded image or
        /// -1 if an error occured.</returns>
        public static int LoadImageByAttribute( IEditor editor, XmlElement configData, string attr, bool calcTransparency ) {
            if ( editor == null || editor.NavigatorImageList == null ) {
                return -1;
            }

            string imageName = configData.GetAttribute( attr );
            if ( imageName.Length == 0 ) {
                return -1;
            }

            return Utility.LoadImage( editor, configData, imageName, editor.NavigatorImageList, calcTransparency );
        }

        /// <summary>
        /// Load the named image into the editor's NavigatorImageList.
        /// </summary>
        /// <param name="editor">The Editor instance associated with the NavigatorImageList.</param>
        /// <param name="configData">Config data to load the images from.  This may be null
        /// and the configuration file is used instead.  Logic evaluates both the
        /// Additional Resources collection Resources[@location="editorcfg"]/Image
        /// for images in the view config file.</param>
        /// <param name="imageName">The name of the image to load into the imagelist.</param>
        /// <param name="imageList">The ImageList into which the named image should be loaded.</param>
        /// <param name="calcTransparency">True - if the Bentley.Axe.Utility.GetBitmap() should
        /// use the color from pixel (0, 0) for the bitmap transparency.
        ///
        /// False - if the Bentley.Axe.Utility.GetBitmap() handling should not calculate the
        /// transparency for the image.  Custom drawing and bitmaps with transparency
        /// that changes by pixel (ico format, powerpoint animations) should use
        /// a value of false.</param>
        /// <returns>The image index in the editor's imagelist for the loaded image or
        /// -1 if an error occurred.</returns>
        public static int LoadImage( IEditor editor, XmlElement configData, string imageName, ImageList imageList, bool calcTransparency ) {
            if ( editor == null || imageList == null || imageName == null || imageName.Length == 0 ) {
                return -1;
            }

            int imageIndex = -1;
            try {
                Bitmap navImage = GetBitmap( editor, configData, imageName );

                if ( navImage != null ) {
                    // Use a Color and ImageList.TransparentColor logic for bmp/png images extension.
                    if ( calcTransparency && Path.GetExtension( imageName ).ToLower() != ".ico" ) {
                        imageList.Images.Add( navImage, navImage.GetPixel( 0, 0 ) );
                    }
                    else {
                        imageList.Images.Add( navImage );
                    }
                    // The new image is assumed to be the last entry, so its index is Count - 1.
                    imageIndex = imageList.Images.Count - 1;
                }
            }
            catch { }

            return imageIndex;
        }
        #endregion

        #region Argument Parsing

        /// <summary>
        /// Parses an argument and adds the items to a hashtable.
        /// </summary>
        /// <param name="existingArgs">Existing list of arguments.  May be null to create a new list.</param>
        /// <param name="arg">String argument to parse and split on '=' and ';'.</param>
        /// <returns>Parsed argument.</returns>
        public static IDictionary ParseArgument( IDictionary existingArgs, string arg ) {
            IDictionary tagList = existingArgs;
            if ( tagList == null ) {
                tagList = new System.Collections.Hashtable();
            }

            // Pairs are separated by ';' and split at the first '='. "a=1;b=x=y;c" gives a→"1",
            // b→"x=y", c→"". A later duplicate key overwrites an earlier one, and an empty segment
            // adds an empty key.
            string[] args = arg.Split( ';' );
            int eq;

            foreach ( string tagValue in args ) {
                eq = tagValue.IndexOf( '=' );
                if ( eq >= 0 ) {
                    // The indexer is used instead of Add, so a repeated key in the argument or in
                    // existingArgs replaces the value instead of throwing.
                    tagList[tagValue.Substring( 0, eq )] = tagValue.Substring( eq + 1 );
                }
                else {
                    tagList[tagValue] = String.Empty;
                }
            }

            return tagList;
        }
        #endregion

        #region /Application/Configuration/CreateXmlElement

        /// <summary>
        /// Creates an XmlElement of the given name, and creates element's for each
        /// of the HashTable entries creating XmlElement children of the newly
        /// created element.
        /// </summary>
        /// <param name="doc">The root XmlDocument.</param>
        /// <param name="name">The name of the element to create.</param>
        /// <param name="args">The arguments to create, Key is the element name,
        /// Value is the element text value.</param>
        /// <returns>The created element.</returns>
        /// <example>
        /// The following example is extracted from Bentley.Axe.Application.
        /// <code>
        /// Utility.CreateXmlElement(m_xmlConfigData, "Root",
        ///     Utility.ParseArgument(null, m_modelToOpen));
        /// </code>
        /// This example will create an element named
        /// Root:  <br/>
        /// and if one or more arguments were parsed, it will add additional
        /// element nodes like this: <br/>
        /// &lt;Name&gt;Parsed&lt/Name&gt;&lt;br/&gt;
        /// &lt;/Root&gt
        /// </example>
        public static XmlElement CreateXmlElement( XmlDocument doc, string name, IDictionary args ) {
            XmlElement elem = doc.CreateElement( name );

            // Keys must be strings and valid element names, and each value must be a string; the
            // casts throw otherwise. Hashtable order is not defined, so the child order can vary.
            foreach ( string arg in args.Keys ) {
                XmlNode node = elem.OwnerDocument.CreateElement( arg );
                node.InnerText = (string) args[arg];
                elem.AppendChild( node );
            }

            return elem;
        }

        /// <summary>
        /// Create an XmlElement of the given name, and create element's for each
        /// of the IList entries using tags name and ordered by index of the tags
        /// name value and create XmlElement children of the newly
        /// created element using the values specified by the IList.
        /// </summary>
        /// <param name="doc">The root XmlDocument.</param>
        /// <param name="name">The name of the element to create.</param>
        /// <param name="tags">The names of the elements to create.</param>
        /// <param name="values">The values to store with the named elements create.</param>
        /// <returns>The created element.</returns>
        public static XmlElement CreateXmlElement( XmlDocument doc, string name, IList tags, IList values ) {
            XmlElement elem = doc.CreateElement( name );

            // Extra entries in the longer list are ignored. With 3 tags and 2 values only 2
            // children are made.
            for ( int argCount = 0; argCount < Math.Min( tags.Count, values.Count ); argCount++ ) {
                XmlNode node = elem.OwnerDocument.CreateElement( (string) tags[argCount] );
                node.InnerText = (string) values[argCount];
                elem.AppendChild( node );
            }

            return elem;
        }
        #endregion

        #region System.Windows.Forms.Control properties

        /// <summary>
        /// Give an XmlElement and an attribute name, the function searches for
        /// the attribute, and if nonempty, returns it, otherwise,
        /// defaultVal is returned.
        /// </summary>
        /// <param name="configData">The configuration xml data instance to search.</param>
        /// <param name="attr">The attribute to look for.</param>
        /// <param name="defaultVal">The default value to use if the attr is not
        /// found or is uninitialized.</param>
        /// <returns></returns>
        public static string GetAttribute( XmlElement configData, string attr, string defaultVal ) {
            string attribVal = configData.GetAttribute( attr );
            if ( attribVal.Length > 0 ) {
                return attribVal;
            }
            else {
                return defaultVal;
            }
        }

        /// <summary>
        /// Sets the Text property of the given control to the value
        /// of the specified configuration xml for the given attribute.
        /// </summary>
        /// <param name="control">The control to change</param>
        /// <param name="configData">The configuration xml data instance</param>
        /// <param name="attr">The attribute in the configuration xml to evaluated.</param>
        public static void SetText( Control control, XmlElement configData, string attr ) {
            if ( control == null ) {
                return;
            }
            string attrVal = configData.GetAttribute( attr );
            if ( attrVal.Length > 0 ) {
                control.Text = attrVal;
            }
        }

        /// <summary>
        /// Sets the Text property of the given control to the value
        /// of the specified configuration xml for the given attribute.
        /// </summary>
        /// <param name="colHeader">The control to change</param>
        /// <param name="configData">The configuration xml data instance</param>
        /// <param name="attr">The attribute in the configuration xml to evaluated.</param>
        public static void SetText( ColumnHeader colHeader, XmlElement configData, string attr ) {
            if ( colHeader == null ) {
                return;
            }
            string attrVal = configData.GetAttribute( attr );
            if ( attrVal.Length > 0 ) {
                colHeader.Text = attrVal;
            }
        }

        /// <summary>
        /// Sets the Text property of the given control to the value
        /// of the specified configuration xml for the given attribute.
        /// </summary>
        /// <param name="item">The control to change</param>
        /// <param name="configData">The configuration xml data instance</param>
        /// <param name="attr">The attribute in the configuration xml to evaluated.</param>
        public static void SetText( MenuItem item, XmlElement configData, string attr ) {
            if ( item == null ) {
                return;
            }
            string attrVal = configData.GetAttribute( attr );
            if ( attrVal.Length > 0 ) {
                item.Text = attrVal;
            }
        }
        #endregion

        #region /Application/Configuration Bool/Int values

        /// <summary>
        /// Attempts to retrieve a boolean value out of the configuration xml.
        /// </summary>
        /// <param name="configData">The configuration xml element
        /// to search for attr.</param>
        /// <param name="attr">The attribute name to evalute within configData.</param>
        /// <param name="defaultVal">The default value to use if the attr is not
        /// found or is uninitialized.</param>
        /// <returns></returns>
        public static bool GetBoolAttribute( XmlElement configData, string attr, bool defaultVal ) {
            bool retVal = defaultVal;

            try {
                string attribVal = configData.GetAttribute( attr );
                if ( attribVal.Length > 0 ) {
                    retVal = XmlConvert.ToBoolean( attribVal );
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Attempts to retrieve a Int32 value out of the configuration xml.
        /// </summary>
        /// <param name="configData">The configuration xml element
        /// to search for attr.</param>
        /// <param name="attr">The attribute name to evalute within configData.</param>
        /// <param name="defaultVal">The default value to use if the attr is not
        /// found or is uninitialized.</param>
        /// <returns>The value of the attribute 'atr' from the configData.
        /// It returns the default value'defaultVal if an exception occurs or the
        /// attribute does not exist.</returns>
        public static int GetIntAttribute( XmlElement configData, string attr, int defaultVal ) {
            int retVal = defaultVal;

            try {
                string attribVal = configData.GetAttribute( attr );
                if ( attribVal.Length > 0 ) {
                    retVal = XmlConvert.ToInt32( attribVal );
                }
            }
            catch { }

            return retVal;
        }
        #endregion

        #region Status message utilities

        /// <summary>
        /// Shows a message to the user based on what object is passed in
        /// the first parameter.
        /// </summary>
        /// <param name="displayObject">Which object should be tried to use for display;
        /// Bentley.Axe.IMessageCenter, Bentley.Axe.IEditor, System.Windows.Forms.StatusBar</param>
        /// <param name="message">The message to display.</param>
        /// <remarks>If the displayObject is not one of the above values then
        /// a message box is shown.
        /// The priority is set to normal and the text is set to the message</remarks>
        public static void ShowStatusMessage( object displayObject, string message ) {
            ShowStatusMessage( displayObject, message, MessagePriority.Normal );
        }

        /// <summary>
        /// Calls Bentley.Axe.Uility.ShowStatusMessage( object, String, MessagePriority, Boolean )
        /// with doEvents set to false.
        /// </summary>
        /// <param name="displayObject">Which object should be tried to use for display;
        /// Bentley.Axe.IMessageCenter, Bentley.Axe.IEditor, System.Windows.Forms.StatusBar</param>
        /// <param name="message">The message to display.</param>
        /// <param name="priority">The messages priority</param>
        /// <remarks>If the displayObject is not one of the above values then
        /// a message box is shown.</remarks>
        public static void ShowStatusMessage( object displayObject, string message, MessagePriority priority ) {
            ShowStatusMessage( displayObject, message, priority, false );
        }

        /// <summary>
        /// Shows a message to the user based on what object is passed in
        /// the first parameter.
        /// </summary>
        /// <param name="displayObject">Which object should be tried to use for display;
        /// Bentley.Axe.IMessageCenter, Bentley.Axe.IEditor, System.Windows.Forms.StatusBar</param>
        /// <param name="message">The message to display.</param>
        /// <param name="priority">The messages priority</param>
        /// <param name="doEvents">Whether to call Application.DoEvents after the OnMessageShow</param>
        /// <remarks>If the displayObject is not one of the above values then
        /// a message box is shown.</remarks>
        public static void ShowStatusMessage( object displayObject, string message, MessagePriority priority, bool doEvents ) {
            if ( displayObject is IMessageCenter ) {
                ((IMessageCenter) displayObject).ShowMessage( message, priority );
            }
            else if ( displayObject is IEditor ) {
                IEditor editor = (IEditor) displayObject;

                // In command-line mode messages go to the console with a priority prefix except at
                // Normal, and an empty message prints nothing. DoEvents is turned off because
                // there is no message loop to pump.
                if ( editor.CommandLineOnly ) {
                    if ( message.Length > 0 ) {
                        string msgPrefix = String.Empty;
                        if ( priority != MessagePriority.Normal ) {
                            msgPrefix = priority.ToString() + ": ";
                        }
                        System.Console.WriteLine( msgPrefix + message );
                    }
                    doEvents = false;
                }
                else if ( editor.StatusBar != null ) {
                    ShowStatusBarMessage( editor.StatusBar, message );
                }
                else {
                    Utility.ShowMessageBox( editor.Form, message, priority );
                }
            }
            else if ( displayObject is StatusBar ) {
                ShowStatusBarMessage( (StatusBar) displayObject, message );
            }
            else if ( doEvents == false ) {
                // We have no where to put this message, so fall back to Message box
                Utility.ShowMessageBox( null, message, priority );
            }

            if ( doEvents ) {
                Application.DoEvents();
            }
        }

        private static void ShowMessageBox( Form parent, string message, MessagePriority priority ) {
            string priorityLabel = priority.ToString();
            if ( priority == MessagePriority.Normal ) {
                priorityLabel = "Message";
            }

            MessageBox.Show( parent, message, priorityLabel, MessageBoxButtons.OK,
                MessageBoxIconFromMessagePriority( priority ) );
        }

        /// <summary>
        /// Convert a Bentley.Axe.MessagePriority into a corresponding
        /// MessageBoxIcon.
        /// </summary>
        /// <param name="priority">The message priority to convert</param>
        /// <returns></returns>
        public static MessageBoxIcon MessageBoxIconFromMessagePriority( MessagePriority priority ) {
            // Normal and Debug both map to no icon, as does any value not listed.
            switch ( priority ) {
                case MessagePriority.Normal:
                    return MessageBoxIcon.None;
                case MessagePriority.Information:
                    return MessageBoxIcon.Information;
                case MessagePriority.Warning:
                    return MessageBoxIcon.Warning;
                case MessagePriority.Error:
                    return MessageBoxIcon.Error;
                case MessagePriority.Debug:
                    return MessageBoxIcon.None;
            }
            return MessageBoxIcon.None;
        }

        /// <summary>
        /// Update a message on a StatusBar
        /// </summary>
        /// <param name="statusBar">The StatusBar that should be updated.</param>
        /// <param name="message">The message to display.</param>
        public static void ShowStatusBarMessage( StatusBar statusBar, string message ) {
            // The first panel is used when the bar shows panels; otherwise the bar's own Text is
            // set.
            if ( statusBar.ShowPanels && statusBar.Panels.Count > 0 ) {
                statusBar.Panels[0].Text = message;
            }
            else {
                statusBar.Text = message;
            }
        }
        #endregion

        #region XmlNode Utilities

        /// <summary>
        /// Given an XmlNode, Get the Full Path for the node.
        /// </summary>
        /// <param name="node">The XmlNode to find the full path for.</param>
        /// <returns>The XPath like string defining the location of "node".</returns>
        /// <remarks>The string is in XPath like form.  This is not
        /// a full blown XPath, but <i>could</i> be used as a string XPath.
        /// Notably it leaves out a few things like using the child axi.
        /// </remarks>
        public static string GetFullPath( XmlNode node ) {
            return GetFullPath( node, null );
        }

        /// <summary>
        /// Given an XmlNode and an ICollection of Unique Attributes, Get the Full Path for the node.
        /// </summary>
        /// <param name="node">The XmlNode to find the full path for.</param>
        /// <param name="uniqueAttrs">An XPath predicate is created for each of the unique
        /// attributes found in the path.  A good example is the guid
        /// (&lt;foo guid="{1F44CEBB-0007-11D3-8FD9-00105A98ECEA}"&gt;)
        /// attribute </param>
        /// <returns>The XPath like string defining the location of "node".</returns>
        /// <remarks>The string is in XPath like form.  This is not
        /// a full blown XPath, but <i>could</i> be used as a string XPath.
        /// Notably it leaves out a few things like using the child axi.
        /// </remarks>
        public static string GetFullPath( XmlNode node, ICollection uniqueAttrs ) {
            StringBuilder xPath = new StringBuilder();
            XmlNode currNode = node;

            while ( currNode != null ) {
                switch ( currNode.NodeType ) {
                    case XmlNodeType.Attribute:
                        // LocalName is used because Name may include a prefix. An attribute such
                        // as id on Item gives "/Item/attribute::id".
                        xPath.Insert( 0, currNode.LocalName ); //currNode.Name can include 'prefix:'
                        xPath.Insert( 0, "/attribute::" );
                        currNode = ((XmlAttribute) currNode).OwnerElement;
                        break;

                    case XmlNodeType.Text:
                        //We convert the path notation for the text node into an xpath
                        xPath.Insert( 0, "/text()" );
                        currNode = currNode.ParentNode;
                        break;

                    // Building the path stops at the document node, so the result always starts
                    // with "/" followed by the root element.
                    case XmlNodeType.Document:
                        currNode = null;
                        break;

                    default:
                        if ( uniqueAttrs != null && uniqueAttrs.Count > 0 &&
                            currNode.NodeType == XmlNodeType.Element ) {
                            bool isFirst = true;
                            // may be multiple guids different for the same element name...
                            foreach ( string aKey in uniqueAttrs ) {
                                string guid = ((XmlElement) currNode).GetAttribute( aKey );
                                if ( guid.Length > 0 ) {
                                    if ( isFirst == false ) {
                                        xPath.Insert( 0, " and " );
                                    }
                                    isFirst = false;
                                    xPath.Insert( 0, "]" );
                                    xPath.Insert( 0, "\"" );
                                    xPath.Insert( 0, guid );
                                    xPath.Insert( 0, "\"" );
                                    xPath.Insert( 0, "=" );
                                    xPath.Insert( 0, aKey );
                                    xPath.Insert( 0, "@" );
                                    xPath.Insert( 0, "[" );
                                }
                            }
                        }
                        // Element names use Name, which keeps any prefix, unlike the attribute
                        // step above.
                        xPath.Insert( 0, currNode.Name );
                        xPath.Insert( 0, "/" );
                        currNode = currNode.ParentNode;
                        break;
                }
            }

            return xPath.ToString();
        }

        /// <summary>
        /// Adds or removes a Popup handler on the parent menu of the given menu item.
        /// </summary>
        /// <param name="item">The MenuItem whose parent menu is used.</param>
        /// <param name="handler">The Popup handler.</param>
        /// <param name="remove">True to remove the handler; false to add it.</param>
        /// <returns>true if the parent is a ContextMenu or a MenuItem and the handler
        /// was added or removed; false otherwise.</returns>
        public static bool AddRemoveParentMenuPopupHandler( MenuItem item, EventHandler handler, bool remove ) {
            bool handled = false;
            if ( item.Parent != null ) {
                Menu parent = item.Parent;
                if ( parent is ContextMenu ) {
                    if ( remove ) {
                        ((ContextMenu) parent).Popup -= handler;
                    }
                    else {
                        ((ContextMenu) parent).Popup += handler;
                    }
                    handled = true;
                }
                else if ( parent is MenuItem ) {
                    if ( remove ) {
                        ((MenuItem) parent).Popup -= handler;
                    }
                    else {
                        ((MenuItem) parent).Popup += handler;
                    }
                    handled = true;
                }
            }
            return handled;
        }

        /// <summary>
        /// This routine is used to get the first text child for unitilities such as
        /// SetXmlText and GetXmlNodeText.  Since one of the uses of this class (custom XmlNode
        /// management) is to folow strict rules of naming;
        /// (like an element &lt;Name&gt;Bentley.Axe Selection&lt;/Name&gt;), we export the
        /// text value
        /// and begin the search for the first text node child to be the default text node.
        /// </summary>
        /// <param name="node">The XmlNode</param>
        /// <returns>The an XmlText node or null.  NULL is returned if "node" or any value
        /// from node.FirstChild.NextSibling contains null.
        /// </returns>
        /// <see cref="SetXmlNodeText">For a description of how this routine is used
        /// in setting the Xml Node Text.</see>
        public static XmlText GetFirstTextChild( XmlNode node ) {
            if ( node == null ) {
                return null;
            }

            XmlNode firstTextChild = node.FirstChild;
            // Only plain Text nodes count; CDATA, whitespace and significant-whitespace children
            // are skipped.
            while ( firstTextChild != null && firstTextChild.NodeType != XmlNodeType.Text ) {
                firstTextChild = firstTextChild.NextSibling;
            }

            if ( firstTextChild != null ) {
                return firstTextChild as XmlText;
            }
            return null;
        }

        /// <summary>
        /// Describes "How to get text from appropriate nodes." <br/>
        /// In leu of a more comprehensive thesaurus; if you are trying to get the text value for
        /// <list type="table">
        /// <listheader>
        /// <term>NodeType</term>
        /// <description>Result of Method</description>
        /// </listheader>
        /// <item><term>Attribute</term><description>XmlNode.Value</description></item>
        /// <item><term>CDATA</term><description>XmlNode.Value</description></item>
        /// <item><term>Element</term><description>Bentley.Axe.Utility.GetFirstTextChild() MUST
        /// return a non null XmlText node.</description></item>
        /// <item><term>Text</term><description>XmlNode.Value</description></item>
        /// <item><term>default</term><description>String.Empty; "We don't know how to get text from this
        /// XmlNode - try another node type."</description></item>
        /// </list>
        /// </summary>
        /// <param name="node">Any XmlNode</param>
        /// <returns>"the text" for "node" or String.Empty if no text is found.</returns>
        public static string GetXmlNodeText( XmlNode node ) {
            switch ( node.NodeType ) {
                case XmlNodeType.Attribute:
                case XmlNodeType.CDATA:
                case XmlNodeType.Text:
                    return node.Value;

                case XmlNodeType.Element:
                    XmlText firstChild = GetFirstTextChild( node );
                    if ( firstChild != null ) {
                        return firstChild.Value;
                    }
                    break;
            }

            return String.Empty;
        }

        /// <summary>
        /// Describes "How to set text in appropriate nodes." <br/>
        /// In leu of a more comprehensive thesaurus; if you are trying to set the text value for
        /// <list type="table">
        /// <listheader>
        /// <term>NodeType</term>
        /// <description>Result of Method</description>
        /// </listheader>
        /// <item><term>Attribute</term><description>XmlNode.Value</description></item>
        /// <item><term>CDATA</term><description>XmlNode.Value</description></item>
        /// <item><term>Element</term><description>The first text child's value; a text child is
        /// created if none exists.</description></item>
        /// <item><term>Text</term><description>XmlNode.Value</description></item>
        /// <item><term>default</term><description>Nothing; "We don't know how to set text for this
        /// XmlNode - try another node type."</description></item>
        /// </list>
        /// </summary>
        /// <param name="node">Any XmlNode</param>
        /// <param name="textValue">The string to set for the node.</param>
        public static void SetXmlNodeText( XmlNode node, string textValue ) {
            switch ( node.NodeType ) {
                case XmlNodeType.Attribute:
                case XmlNodeType.CDATA:
                case XmlNodeType.Text:
                    node.Value = textValue;
                    return;

                case XmlNodeType.Element:
                    XmlText firstChild = GetFirstTextChild( node );
                    // An element without a text child gets a new text node appended after its
                    // existing children instead of before them.
                    if ( firstChild == null ) {
                        firstChild = node.OwnerDocument.CreateTextNode( textValue );
                        node.AppendChild( firstChild );
                    }
                    else {
                        firstChild.Value = textValue;
                    }
                    return;
            }
        }
        #endregion

        /// <summary>
        /// Replace the view's name if the attribute 'view-name' exists or the configData
        /// attribute 'view-name-generated' indicates that the name should be generated.
        /// If the view's name is being calculate, an Xpath expression is evaluated using the
        /// 'view-name' attribute and StringFromXPath.
        /// </summary>
        /// <param name="editor">The Editor instance.</param>
        /// <param name="configData"><see cref="XmlElement"/> containing configuration data.</param>
        /// <param name="selectedNode">The selected node to run the StringFromXPath expression.
        /// </param>
        /// <remarks>General process: Check each view's configdata first to see if the view
        /// writer wants the view name to be generated from the associated document,
        /// then from the main configuration file for the document.  (See the remarks
        /// in the TreeViewNavigator, ListViewNavigator, or RtfNavigator)
        ///
        /// The name and path to the view will be expanded using the EditorResolver to
        /// allow for variable expansion.</remarks>
        public static string GetViewName( IEditor editor, XmlElement configData, XmlNode selectedNode ) {
            string viewName = String.Empty;
            bool isNameGenerated = Utility.GetBoolAttribute( configData, "view-name-generated", false );

            // local over-rides
            if ( selectedNode != null && isNameGenerated != false ) {
                viewName = Utility.StringFromXPath( selectedNode, configData.GetAttribute( "view-name" ), null );
            }
            else if ( configData.Attributes["view-name"] != null ) {
                viewName = configData.GetAttribute( "view-name" );
            }

            // The expanded string is returned in every case, including the empty name when neither
            // branch applies.
            return editor.GetExpandedString( viewName );
        }

        #region Expanding Xml Data

        /// <summary>
        /// Create a directory if one does not exist based on the file name.
        /// </summary>
        /// <param name="fileName">The fileName to check</param>
        /// <returns>false if the directory exists or was successfully created;
        /// true if an error occurred
        /// </returns>
        public static bool CreateDirectory( String fileName ) {
            bool result = false;
            try {
                // this is not checking for '/' for creating directories based on urls...
                string directory = Path.GetDirectoryName( fileName );
                if ( Directory.Exists( directory ) == false ) {
                    Directory.CreateDirectory( directory );
                }
            }
            catch {
                // The return value is inverted: true means the directory could not be created. A
                // file name with no directory part ends up here.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Exercise the expander on all Xml element text and all attribute values.
        /// </summary>
        /// <param name="editor">The current editor instance.</param>
        /// <param name="node">The XmlNode to examine and expand</param>
        /// <param name="contains">The text to use as a Contains XPath constraint
        /// for deciding if a text node or attribute should be examined.</param>
        public static void ExpandStrings( IEditor editor, XmlNode node, string contains ) {
            string xPath;
            string containsXPath = String.Empty;
            if ( contains != null && contains.Length > 0 ) {
                // The contains text is put inside single quotes without escaping, so a value
                // holding an apostrophe makes an invalid XPath.
                containsXPath = "[contains(.,'" + contains + "')]";
            }

            // expand element text (some Elements have multiple XmlText
            // children and elements don't allow you to set the text
            // Like: doc.LastChild.InnerText = newValue;
            xPath = "descendant-or-self::text()" + containsXPath;
            foreach ( XmlNode current in node.SelectNodes( xPath ) ) {
                string currText = current.InnerText;
                string testText = editor.GetExpandedString( currText );

                // A node is written only when expansion changed its text, so unchanged nodes raise
                // no change events.
                if ( currText != testText ) {
                    current.InnerText = testText;
                }
            }

            // Walk all the attributes...
            xPath = "descendant-or-self::*/@*" + containsXPath;
            foreach ( XmlNode current in node.SelectNodes( xPath ) ) {
                string currText = current.InnerText;
                string testText = editor.GetExpandedString( currText );

                if ( currText != testText ) {
                    current.InnerText = testText;
                }
            }
        }
        #endregion

        #region Getting File Names/XPathNodeIterator from the XML Doc.

        /// <summary>
        /// Figure out the Node type of the root node of the XML file.
        /// </summary>
        /// <param name="fileName">The XML file to evaluate.</param>
        /// <returns>The Root XmlNode</returns>
        public static string GetRootNode( string fileName ) {
            XPathDocument document = new XPathDocument( fileName );
            return GetRootNode( document );
        }

        /// <summary>
        /// Figure out the Node type of the root node of the XML file.
        /// </summary>
        /// <param name="doc">The XML document instance to evaluate.</param>
        /// <returns>The root XmlNode</returns>
        public static string GetRootNode( XPathDocument doc ) {
            XPathNodeIterator iterator = doc.CreateNavigator().Select( "/*" );

            string root = String.Empty;
            // The local name of the first element child of the root is returned, without any
            // prefix; a document with no element gives the empty string.
            if ( iterator.MoveNext() ) { // go to the first item
                root = iterator.Current.LocalName;
            }

            return root;
        }
        #endregion

        #region Evaluating File Encoding

        /// <summary>
        /// Get the XML encoding based on the XmlDocument parameter <var>uti_encoding</var>
        /// </summary>
        /// <param name="fileName">The XML file to evaluate.</param>
        /// <returns>The FileEncoding of the specified is found in the xml document,
        /// otherwise the default file encoding is returned.
        /// </returns>
        public static Encoding GetXmlFileEncoding( string fileName ) {
            // Encoding.Default is returned when the file cannot be opened or read, or when the
            // reader reports no encoding.
            Encoding result = Encoding.Default;

            try {
                XmlTextReader reader = new XmlTextReader( fileName );
                // The encoding is only known once the reader has consumed the XML declaration, so
                // one Read is needed before Encoding is inspected.
                reader.Read();
                if ( reader.Encoding != null ) {
                    result = reader.Encoding;
                }
                // The reader is closed only on success; if Read throws, the catch below swallows
                // the error and the reader is left to be collected.
                reader.Close();
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Reads the file as a stream and tries to compare the Encoding Byte Order Masks
        /// (preamble) with the current known preambles from the UnicodeEncoding,
        /// BigEndianUnicode, and the UTF8Encoding. It does not support uTF7.
        /// </summary>
        /// <param name="fileName">Absolute Path of the file.</param>
        /// <returns>FileEncoding</returns>
        /// <seealso cref="Encoding.GetPreamble()">For more information on what a
        /// preamble or byte order mark is.</seealso>
        public static Encoding GetFileEncoding( string fileName ) {
            Encoding fileEncoding = Encoding.Default;
            FileInfo info = new FileInfo( fileName );

            FileStream stream = null;
            try {
                stream = info.OpenRead();

                // Encodings are tried in this order and the first whose byte order mark matches
                // the start of the file wins; a file with no recognised mark keeps
                // Encoding.Default.
                foreach ( Encoding currEncoding in new Encoding[3] { Encoding.BigEndianUnicode, Encoding.Unicode, Encoding.UTF8 } ) {
                    // Each candidate mark is compared from the first byte of the file, so the
                    // stream is rewound before every attempt.
                    stream.Position = 0;
                    byte[] bom = currEncoding.GetPreamble();
                    // A candidate with an empty preamble can never match, so the check starts
                    // false for it instead of true.
                    bool isEqual = bom.Length > 0;
                    foreach ( byte currByte in bom ) {
                        // A file shorter than the mark makes ReadByte return -1, which never
                        // equals a byte, so a short file falls through to the next candidate.
                        isEqual = (currByte == stream.ReadByte()); // this checks each stream element..
                        if ( isEqual == false ) {
                            break;
                        }
                    }
                    if ( isEqual ) {
                        fileEncoding = currEncoding;
                        break;
                    }
                }
            }
            catch ( IOException ) {
            }
            finally {
                if ( stream != null ) {
                    stream.Close(); // in case we throw an unknown exception...
                }
            }

            return fileEncoding;
        }
        #endregion
    }
}
