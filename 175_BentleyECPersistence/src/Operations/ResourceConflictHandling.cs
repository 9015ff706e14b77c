using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// This enumeration is about how previously checked-out resources should be treated.
    /// </summary>
    public enum ResourceConflictHandling
        {
        /// <summary>
        /// Do not overwrite changes made locally by this user - generate exception
        /// </summary>
        GenerateError       = 0,

        /// <summary>
        /// Overwrite changes made locally by this user
        /// </summary>
        OverwriteLocalChanges    = 1,

        /// <summary>
        /// Checkin resources for updated instance , ignore changes made
        /// </summary>
        KeepLocalChanges    = 2
        }
    }
