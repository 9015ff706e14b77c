using System.Drawing.Design;
using System.Security.Permissions;
using System.IO;


namespace Bentley.EC.Controls
    {
    /// <summary>Enumeration of SelectionTypes</summary>
    public enum SelectionTypes
        {
        /// <summary>None</summary>
        None,
        /// <summary>ExistingFile</summary>
        ExistingFile,
        /// <summary>New File</summary>
        NewFile,
        /// <summary>Directory</summary>
        Directory,
        }
    }
