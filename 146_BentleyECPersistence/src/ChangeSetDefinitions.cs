using System;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    #region Flags and Enumeration Types
    /// <summary>
    /// The state of a change tracked instance
    /// </summary>
    public enum ChangeTrackedState
    {
        /// <summary>
        /// The instance was newly created
        /// </summary>
        Created,
        /// <summary>
        /// The instance was modified
        /// </summary>
        Modified,
        /// <summary>
        /// The instance is marked for deletion
        /// </summary>
        Deleted,
        /// <summary>
        /// The instance is neither new, nor modified, nor marked for deletion
        /// </summary>
        Unchanged
    };

    /// <summary>
    ///  ChangeSetElementState
    /// </summary>
    public enum ChangeSetElementState
    {
        /// <summary>
        /// Element exists in persistent storage (database).
        /// </summary>
        Existing = 0,

        /// <summary>
        /// Element does not exist in persistent storage (database).
        /// </summary>
        New = 1,

        /// <summary>
        /// Element has been deleted.
        /// </summary>
        Deleted = 2,

        /// <summary>
        /// Element has been modified.
        /// </summary>
        Modified = 3,
    }

    /// <summary>
    /// ChangeClassification
    /// </summary>
    public enum ChangeClassification
    {
        /// <summary>
        /// Use this ChangeSet if it is suspended or if it is active (i.e. it is the highest non-committed ChangeSet).
        /// </summary>
        Do = 0,
        /// <summary>
        /// Use this ChangeSet if it is active or if it is committed (i.e. it is the highest committed ChangeSet).
        /// </summary>
        Undo = 1,
        /// <summary>
        /// Use this ChangeSet if it is suspended or if was committed (i.e. it is the highest non-committed ChangeSet) and
        /// and we are UNDOs for it.
        /// </summary>
        Redo = 2,
        /// <summary>
        /// Use this ChangeSet if it is active when we undoing.
        /// </summary>
        Dependency = 3,
        /// <summary>
        /// The change left the instances as they were.
        /// </summary>
        NoChange = 4,
        /// <summary>
        /// Only property values of existing instances changed.
        /// </summary>
        Property = 5,
        /// <summary>
        /// A schema definition changed.
        /// </summary>
        Definition = 6,
        /// <summary>
        /// A lockable schema definition changed.
        /// </summary>
        LockableSchemaDefinition = 7,
        /// <summary>
        /// The instances were set as a change set was first applied, not changed by a user.
        /// </summary>
        Set = 8,
    }

    /// <summary>
    /// Defines which elements are included in an enumeration of a change set
    /// </summary>
    [Flags]
    public enum ChangeSetEnumeratorFlags
    {
        /// <summary>
        /// Default flags
        /// </summary>
        None = 0,

        /// <summary>
        /// Exclude New Elements
        /// </summary>
        ExcludeNewElements = 0x1, 

        /// <summary>
        /// Exclude Modified Elements
        /// </summary>
        ExcludeModifiedElements = 0x2, 

        /// <summary>
        /// Exclude Existing Elements
        /// </summary>
        ExcludeExistingElements = 0x4, 

        /// <summary>
        /// Exclude non-deleted Elements
        /// </summary>
        ExcludeNonDeletedElements = ExcludeNewElements | ExcludeModifiedElements | ExcludeExistingElements,

        /// <summary>
        /// Exclude Deleted Elements
        /// </summary>
        ExcludeDeletedElements = 0x8, 
        
   }
    #endregion
    }
