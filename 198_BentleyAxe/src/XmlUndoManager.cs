using System;
using System.Xml;

namespace Bentley.Axe
{
    /// <summary>
    /// This class adds undo/redo functionality to XML document editing. It handles undo/redo
    /// information for a set of XML documents. Documents added with Add are
    /// monitored for changes.
    ///</summary>
    public class XmlUndoManager : AbstractUndoManager
    {
        #region Methods

        /// <summary>
        /// Creates a new undo manager.
        /// </summary>
        public XmlUndoManager()
            : base()
        {
        }

        /// <summary>
        /// Adds the specified XML document to the set of managed documents.
        /// </summary>
        /// <param name="document">Document to manage.</param>
        public override void Add(XmlDocument document)
        {
            base.Add(document);

            // This check runs after base.Add, so when it throws, the base class has already taken
            // the document but no change events are hooked.
            if (Undoing || Redoing)
                throw new Exception("Attempt to add document while undo or redo in progress.");

            // Insertions, changes and removals share one handler; NodeChanging and NodeRemoving
            // fire before the edit, while the node still holds its old state.
            document.NodeInserted += new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
            document.NodeChanging += new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
            document.NodeRemoving += new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
        }

        private void HandleXmlNodeChanging(object sender, XmlNodeChangedEventArgs eventArgs)
        {
            XmlNodeChanging(sender, eventArgs, true);
        }

        /// <summary>
        /// Removes the specified XML document from the set of managed documents.
        /// </summary>
        /// <param name="document">Document to remove.</param>
        public override void Remove(XmlDocument document)
        {
            // Delegates built from the same method on the same instance compare equal, so these
            // new instances unhook the ones added in Add.
            base.Remove(document);

            document.NodeInserted -= new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
            document.NodeChanging -= new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
            document.NodeRemoving -= new XmlNodeChangedEventHandler(HandleXmlNodeChanging);
        }
        #endregion
    }
}
