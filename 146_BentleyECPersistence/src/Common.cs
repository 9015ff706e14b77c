using System;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// Specifies the possible load modifiers for query and instance loading
    /// </summary>
    [Flags]
    public enum LoadModifiers
    {
        /// <summary>
        /// No extra data loaded
        /// </summary>
        None = 0,

        /// <summary>
        /// Include ECQueries for query backed instances
        /// </summary>
        IncludeECQueryBackedDescriptor = 1,

        /// <summary>
        /// Include physical file reference for file backed instances
        /// </summary>
        IncludeFileBackedDescriptor = 2,

        /// <summary>
        /// Include physical folder references for folder backed instances
        /// </summary>
        IncludeFolderBackedDescriptor = 4,

        /// <summary>
        /// Include lock information
        /// </summary>
        IncludeLockDescriptor = 8,

        /// <summary>
        /// Include change info without modifying instance
        /// </summary>
        IncludeChangeTrackedDescriptor = 16,

        /// <summary>
        /// Include the ECInstance id and classid in qualified format
        /// </summary>
        IncludeECBusinessKey = 32,

        /// <summary>
        /// Include location monikers
        /// </summary>
        IncludeLocationMoniker = 64,

        /// <summary>
        /// Include a permanent moniker string
        /// </summary>
        IncludePermanentMoniker = 128,

        ///<summary>
        /// Suppress loading of optional properties
        ///</summary>
        SuppressOptionalECProperties = 256,

        /// <summary>
        /// Load geometry from Bentley CAD files
        /// </summary>
        LoadGeometryFromDGN = 512,

        ///<summary>
        /// Include Stream Backed ECInstances
        ///</summary>
        IncludeStreamDescriptor = 1024
    }

    /// <summary>
    /// Specifies the possible commit modifiers for instance write operations
    /// </summary>
    [Flags]
    public enum WriteModifiers
    {
        /// <summary>
        /// No extra data written beyond that implied by ECOperations
        /// </summary>
        None = 0,

        /// <summary>
        /// Include ECQueries for query backed instances changed
        /// </summary>
        IncludeBackingECQueries = 1,

        /// <summary>
        /// Include file references for changed, file backed instances
        /// </summary>
        IncludeBackingFiles = 2,

        /// <summary>
        /// Include folder references for changed, folder backed instances
        /// </summary>
        IncludeBackingFolders = 4,

        /// <summary>
        /// Include updates for changed geometries
        /// </summary>
        IncludeBackingGeometries = 8,
        /// <summary>
        /// Asks the provider to roll back what it has written of the commit when one write fails
        /// </summary>
        RollbackOnFailure = 16,
    }


    /// <summary>
    /// Specifies the lock state of the scoped item
    /// </summary>
    public enum LockState
    {
        /// <summary>
        /// The scoped item is not locked
        /// </summary>
        NoLock = 0,

        /// <summary>
        /// The scoped item is locked for sharing
        /// </summary>
        SharedLock,

        /// <summary>
        /// The scoped item is locked for exclusive rights
        /// </summary>
        ExclusiveLock,
    }

    /// <summary>
    /// Event codes broadcast for instance change events
    /// </summary>
    public enum InstanceChangedEventCode
    {
        /// <summary>
        /// Instance change preview event code
        /// </summary>
        InstanceChangePreview = 0,
        /// <summary>
        /// Instance changed event code
        /// </summary>
        InstanceChanged = 1,
        /// <summary>
        /// Instance changing event code
        /// </summary>
        InstanceChanging = 2
    };

    /// <summary>
    /// Indicates whether all instances are selectable or 
    /// selectable properties are spelled out in a list
    /// </summary>
    public enum SelectableState
    {
        /// <summary>
        /// All properties are selectable
        /// </summary>
        AllSelectable = 0,
        /// <summary>
        /// None are selectable
        /// </summary>
        NoneSelectable,
        /// <summary>
        /// Selectable state determined by the individual properties
        /// </summary>
        PerProperty
    }

    /// <summary>
    /// Indicates whether all properties are updatable or 
    /// updatable properties are spelled out in a list
    /// </summary>
    public enum UpdatableState
    {
        /// <summary>
        /// All properties are updatable
        /// </summary>
        Updatable = 0,
        /// <summary>
        /// None are updatable
        /// </summary>
        ReadOnly,
        /// <summary>
        /// Updatable state determined by the individual properties
        /// </summary>
        PerProperty
    }
}
