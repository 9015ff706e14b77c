using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> A collection of DgnDocumentMonikers </summary>
    /// <remarks>
    ///     Because this class is intended to be exposed as a public managed API and the Feature Table is adding 
    ///     support for managed collections as native properties it is more efficient to define them as native 
    ///     collection classes.  Right now, the Feature Table doesn't support Managed Collections, but if it did
    ///     in the future, it would be more efficient to replace these classes with Collection&lt;DgnFolderMoniker&gt; 
    ///     and add the Decorator and TypeConverter attributes to the Property used to expose it.
    /// </remarks>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DgnDocumentMonikerList : System.Collections.Generic.List<DgnDocumentMoniker>
        {
        /// <summary>
        /// Gives a plain empty list. Removing an item, or disposing the list, does not dispose the
        /// monikers it holds.
        /// </summary>
        public DgnDocumentMonikerList() : base () {}  
        }
        
    /// <summary> A collection of DgnBaseMonikers </summary>
    /// <remarks>
    ///     Because this class is intended to be exposed as a public managed API and the Feature Table is adding 
    ///     support for managed collections as native properties it is more efficient to define them as native 
    ///     collection classes.  Right now, the Feature Table doesn't support Managed Collections, but if it did
    ///     in the future, it would be more efficient to replace these classes with Collection&lt;DgnFolderMoniker&gt; 
    ///     and add the Decorator and TypeConverter attributes to the Property used to expose it.
    /// </remarks>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DgnBaseMonikerList : System.Collections.Generic.List<DgnBaseMoniker>
        {
        /// <summary>
        /// Holds document and folder monikers together through their shared base type.
        /// </summary>
        public DgnBaseMonikerList() : base () {}  
        }
        
    /// <summary> A collection of DgnFolderMonikers </summary>
    /// <remarks>
    ///     Because this class is intended to be exposed as a public managed API and the Feature Table is adding 
    ///     support for managed collections as native properties it is more efficient to define them as native 
    ///     collection classes.  Right now, the Feature Table doesn't support Managed Collections, but if it did
    ///     in the future, it would be more efficient to replace these classes with Collection&lt;DgnFolderMoniker&gt; 
    ///     and add the Decorator and TypeConverter attributes to the Property used to expose it.
    /// </remarks>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DgnFolderMonikerList : System.Collections.Generic.List<DgnFolderMoniker>
        {
        /// <summary>
        /// Gives a plain empty list; the monikers it holds are not disposed with it.
        /// </summary>
        public DgnFolderMonikerList() : base () {}  
        }
    }
