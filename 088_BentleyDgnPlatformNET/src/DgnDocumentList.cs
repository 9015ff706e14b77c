using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> A collection of DgnDocuments </summary>
    /// <remarks>
    ///     Because this class is intended to be exposed as a public managed API and the Feature Table is adding 
    ///     support for managed collections as native properties it is more efficient to define them as native 
    ///     collection classes.  Right now, the Feature Table doesn't support Managed Collections, but if it did
    ///     in the future, it would be more efficient to replace these classes with Collection&lt;DgnFolderMoniker&gt; 
    ///     and add the Decorator and TypeConverter attributes to the Property used to expose it.
    /// </remarks>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DgnDocumentList : System.Collections.Generic.List<DgnDocument>
        {
        /// <summary>
        /// Gives a plain empty list; the documents it holds are not disposed with it.
        /// </summary>
        public DgnDocumentList() : base () {}  
        }
    }
