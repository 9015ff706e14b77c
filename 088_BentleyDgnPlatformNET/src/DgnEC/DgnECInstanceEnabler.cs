using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// DgnECInstanceEnabler provides the ability to construct DgnECInstances, create storages within supporting hosts, and find already stored DgnECInstances.
    /// </summary>
    /// <remarks>
    /// A file can hold 0 or 1 DgnECInstanceEnabler for any ECClass.  Equality holds between references to a DgnECInstanceEnabler having the same File and the same ECClass.
    /// </remarks>
    /// <see cref="DgnECInstance" />
    public unsafe partial class DgnECInstanceEnabler : ECObjects.IECNamed
        {
        unsafe DgnPlatform.DgnECInstanceEnabler* m_nativeEnabler;
        IECClass m_ecClass;
        StandaloneECDInstance m_sharedWipInstance;

        /// <summary>
        /// The native pointer is stored without taking ownership, and this class never frees it.
        /// One shared WIP instance is created per enabler and linked back to it.
        /// </summary>
        internal unsafe DgnECInstanceEnabler (DgnPlatform.DgnECInstanceEnabler* native, IECClass ecClass)
            {
            m_nativeEnabler = native;
            m_ecClass = ecClass;
            m_sharedWipInstance = new StandaloneECDInstance (ecClass);
            m_sharedWipInstance.Enabler = this;
            }

        /// <summary>
        /// If the given instance is already memory-based it is returned as the same object.
        /// Otherwise its values are copied into a new StandaloneECDInstance of this enabler's
        /// class, so changes made later to the result do not reach the caller's instance.
        /// </summary>
        internal IMemoryBasedECDInstance GetWipECDInstance(IECInstance wipInstance)
            {
            IMemoryBasedECDInstance ecdInstanceForwip = wipInstance as IMemoryBasedECDInstance;
            if (null == ecdInstanceForwip)
                {
                ecdInstanceForwip = new StandaloneECDInstance(m_ecClass);
                DgnECManager.CopyInstanceData(ecdInstanceForwip, wipInstance);
                }
            return ecdInstanceForwip;
            }

        internal unsafe DgnPlatform.DgnECInstanceEnabler* NativeEnabler { get { return m_nativeEnabler; } }

        /// <summary>
        /// Constructs a DgnECInstance on the specified element within the same file.
        /// </summary>
        /// <param name="element">Element to store instance on.</param>
        /// <param name="wipInstance">Wip ECInstance to store on the element.  The contents of the wipInstance are incorporated into the newly created DgnECInstance.</param>
        /// <param name="instanceOwnsElement">If true, relationship constraints are used to establish the instance as the owner of the element.
        ///                                   If false, the instance is stored on the element with no ownership constraint.</param>
        /// <returns>Newly constructed DgnECInstance.</returns>
        /// <see cref="DgnECInstance" />
        public IDgnECInstance CreateInstanceOnElement (Element element, IECInstance wipInstance, [MarshalAs(UnmanagedType.U1)] bool instanceOwnsElement)
            {
            // Forwards to the overload with a fourth argument of false.
            return CreateInstanceOnElement(element, wipInstance, instanceOwnsElement, false);
            }

        /// <summary>
        /// Gets a shared IECInstance that can be used for modification and then passed to a CreateInstance method.
        ///</summary>
        public StandaloneECDInstance SharedWipInstance
            {
            get
                {
                // Every read clears the values on the same single object. A reference kept from an
                // earlier read loses its values when the property is read again, and concurrent
                // users share one instance.
                m_sharedWipInstance.ClearValues();
                return m_sharedWipInstance;
                }
            }

        /// <summary>
        /// Gets the ECClass of the CreateInstance methods.
        ///</summary>
        public IECClass ECClass
            {
            get
                {
                return m_ecClass;
                }
            }

        /// <summary>
        /// Indicates whether or not the DgnECInstanceEnabler supports creating DgnECInstances on elements.
        /// </summary>
        /// <returns>True if the DgnECInstanceEnabler supports creating DgnECInstances on elements.</returns>
        public bool SupportsCreateInstanceOnElement { [return: MarshalAs(UnmanagedType.U1)]get { return NativeMethods.SupportsCreateInstanceOnElement(m_nativeEnabler); } }

        /// <summary>
        /// Indicates whether or not the DgnECInstanceEnabler supports creating DgnECInstances as elements in places other than elements -- like on models or nodes.
        /// </summary>
        /// <returns>True if the DgnECInstanceEnabler supports creating DgnECInstances out on the "top-most" form of an element.</returns>
        /// <see cref="DgnECInstanceEnabler::SupportsCreateInstanceOnElement" />
        public bool SupportsCreateInstanceAsElement { [return: MarshalAs(UnmanagedType.U1)]get { return NativeMethods.SupportsCreateInstanceAsElement(m_nativeEnabler); } }

        /// <summary>
        /// Indicates whether or not the DgnECInstanceEnabler supports creating DgnECInstances on models.
        /// </summary>
        /// <returns>True if the DgnECInstanceEnabler supports creating DgnECInstances on models.</returns>
        public bool SupportsCreateInstanceOnModel { [return: MarshalAs(UnmanagedType.U1)]get { return NativeMethods.SupportsCreateInstanceOnModel(m_nativeEnabler); } }

        /// <summary>
        /// Indicates whether or not the DgnECInstanceEnabler supports creating DgnECInstances on files.
        /// </summary>
        /// <returns>True if the DgnECInstanceEnabler supports creating DgnECInstances on files.</returns>
        public bool SupportsCreateInstanceOnFile { [return: MarshalAs(UnmanagedType.U1)]get { return NativeMethods.SupportsCreateInstanceOnFile(m_nativeEnabler); } }

        /// <summary>
        /// Gets or sets the (dispatch) name of the enabler. Not valid for readonly objects.
        /// </summary>
        public virtual string Name
            {
            get { return m_ecClass.Name; }
            // Setting is silently ignored. The name always comes from the ECClass.
            set { }
            }

        /// <summary>
        /// Gets or sets the display label of the enabler object. Not valid for readonly objects.
        /// </summary>
        public virtual string DisplayLabel
            {
            get { return m_ecClass.DisplayLabel; }
            // Setting is silently ignored. The label always comes from the ECClass.
            set { }
            }

        /// <summary>
        /// Returns true if the name has a display label
        /// </summary>
        public virtual bool IsDisplayLabelDefined
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { Bentley.ECObjects.IECNamedDisplayLabelDefined named = m_ecClass as Bentley.ECObjects.IECNamedDisplayLabelDefined; return null != named && named.IsDisplayLabelDefined; }
            }

        }

    /// <summary>
    /// Auto-disposed holder of native memory for a WIP instance.
    /// </summary>
    internal unsafe partial class WipInstanceHolder : IDisposable
        {
        List<GCHandle> m_instanceBufferHandles;
        unsafe Bentley.ECN.StandaloneECInstance* m_nativeWip;
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Native memory is freed only on explicit Dispose. With no finalizer shown, a holder
            // that is never disposed keeps its native WIP.
            if (disposing)
                {
                FreeNativeWip();
                }
            }

        ///<summary>
        /// Gets the native object managed by this object.
        ///</summary>
        public unsafe Bentley.ECN.StandaloneECInstance* Instance { get { return m_nativeWip; } }
        ///<summary>
        ///Disposes of native wip instance.
        ///</summary>
        public void Dispose()

            {
            Dispose(true);
            // The work was already done by Dispose(true), so finalization is suppressed to stop
            // the cleanup running a second time.
            GC.SuppressFinalize(this);
            }
        }


    /// <summary>
    /// Defines a specifier used for counting ECInstances
    /// </summary>
    public class InstanceCountClassSpecifier
        {
        private string m_className;
        private string m_schemaName;

        ///<summary>
        ///Initializes a new instance of the InstanceCountClassSpecifier class with schema and class names.
        ///</summary>
        public InstanceCountClassSpecifier(string schemaName, string className)
            {
            m_className = className;
            m_schemaName = schemaName;
            }

        ///<summary>
        /// Gets the class name managed by this object.
        ///</summary>
        public string ClassName { get { return m_className; } }

        ///<summary>
        /// Gets the schema name managed by this object.
        ///</summary>
        public string SchemaName { get { return m_schemaName; } }
        }

    /// <summary>
    /// Defines options needed when importing a schema.
    /// </summary>
    public partial class ImportSchemaOptions
        {
        private bool m_isExternal;
        private bool m_importReferencedSchemas;
        private ushort m_providerId;

        ///<summary>
        ///Initializes a new instance of the ImportSchemaOptions class with provider Id, external info and import referenced schema.
        ///</summary>
        public ImportSchemaOptions(ushort providerId, [MarshalAs(UnmanagedType.U1)] bool isExternal, [MarshalAs(UnmanagedType.U1)] bool importReferencedSchemas)
            {
            m_isExternal = isExternal;
            m_importReferencedSchemas = importReferencedSchemas;
            m_providerId = providerId;
            }

        ///<summary>
        ///Gets whether the importing schema is external managed by this object.
        ///</summary>
        public bool IsExternal { [return: MarshalAs(UnmanagedType.U1)]get { return m_isExternal; } }

        ///<summary>
        ///Gets whether the has referenced schemas managed by this object.
        ///</summary>
        public bool ImportReferencedSchemas { [return: MarshalAs(UnmanagedType.U1)]get { return m_importReferencedSchemas; } }

        ///<summary>
        ///Gets provider Id managed by this object.
        ///</summary>
        public ushort ProviderId { get { return m_providerId; } }
        }

    /// <summary>
    /// Defines options needed when updating the schema.
    /// </summary>
    public partial class UpdateSchemaOptions
        {
        private bool m_isExternal;
        private bool m_updateInstances;
        private ushort m_providerId;

        ///<summary>
        ///Initializes a new instance of the UpdateSchemaOptions class with provider Id, external info and update instance.
        ///</summary>
        public UpdateSchemaOptions(ushort providerId, [MarshalAs(UnmanagedType.U1)] bool isExternal, [MarshalAs(UnmanagedType.U1)] bool updateInstances)
            {
            m_isExternal = isExternal;
            m_updateInstances = updateInstances;
            m_providerId = providerId;
            }

        ///<summary>
        ///Gets whether the updating schema is external managed by this object.
        ///</summary>
        public bool IsExternal { [return: MarshalAs(UnmanagedType.U1)]get { return m_isExternal; } }

        ///<summary>
        ///Gets whether the instances need to be updated is managed by this object.
        ///</summary>
        public bool UpdateInstances { [return: MarshalAs(UnmanagedType.U1)]get { return m_updateInstances; } }

        ///<summary>
        ///Gets provider Id managed by this object.
        ///</summary>
        public ushort ProviderId { get { return m_providerId; } }
        }

    /// <summary>
    /// Defines the options for an instance search's scope.
    /// </summary>
    /// <see cref="FindInstancesScope" />
    /// <see cref="DgnECSearchQuery" />
    public struct FindInstancesScopeOption
        {
        private bool m_exposesHidden;
        /// <summary>
        /// Records whether ExposesHidden was ever set explicitly, so an explicit false can be told
        /// apart from the default false. It has no public getter.
        /// </summary>
        private bool m_overridesExposesHidden;
        private DgnECHostType m_hostType;
        private bool m_includeAttachments;
        private bool m_inludePublicChildModels;
        private ReachableModelRefOptions m_reachableModelRefOptions;
        private bool m_hasPathBasedId;
        private bool m_hasQualifiedPepBasedId;
        private bool m_exposesHistorical;

        ///<summary>
        ///Initialization of struct FindInstancesScopeOption.
        ///</summary>
        private void Init()
            {
            m_hostType = DgnECHostType.Element;
            m_includeAttachments = false;
            m_inludePublicChildModels = false;
            m_reachableModelRefOptions = null;
            m_hasPathBasedId = false;
            m_hasQualifiedPepBasedId = false;
            m_exposesHidden = false;
            m_overridesExposesHidden = false;
            m_exposesHistorical = false;
            }

        /// <summary>
        /// Constructs a FindInstancesScopeOption with an attachment inclusion specification.
        /// </summary>
        /// <param name="hostType">The type of DgnECHosts to collect.</param>
        /// <param name="includeAttachments">Whether or not to search the attachment tree of the hosts. Only supported for DgnECHostType::Model.</param>
        /// <see cref="DgnECHostType" />
        public FindInstancesScopeOption(DgnECHostType hostType, [MarshalAs(UnmanagedType.U1)] bool includeAttachments)
            : this()
            {
            // Init runs after this() so that the defaults are applied before the given arguments
            // overwrite them.
            Init();
            m_hostType = hostType;
            m_includeAttachments = includeAttachments;
            }

        /// <summary>
        /// Constructs a FindInstancesScopeOption with a DgnECHostType.
        /// </summary>
        /// <param name="hostType">The type of DgnECHosts to collect.</param>
        /// <see cref="DgnECHostType" />
        public FindInstancesScopeOption(DgnECHostType hostType)
            : this()
            {
            Init();
            m_hostType = hostType;
            }

        /// <summary>
        /// Gets or sets the host type of the option.
        /// </summary>
        public DgnECHostType HostType
            {
            get
                {
                return m_hostType; ;
                }
            set
                {
                m_hostType = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to include attachments in the search.
        /// </summary>
        public bool SearchAttachments
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_includeAttachments;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_includeAttachments = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to include public child models in the search.
        /// </summary>
        public bool SearchPublicChildren
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_inludePublicChildModels;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_inludePublicChildModels = value;
                }
            }

        /// <summary>
        /// Gets or sets the reachable model options of the FindInstancesScopeOption. Only supported for DgnECHostType::Model.
        /// </summary>
        public ReachableModelRefOptions ReachableModelOptions
            {
            get
                {
                return m_reachableModelRefOptions;
                }
            set
                {
                m_reachableModelRefOptions = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to include pathBasedId in the search.
        /// </summary>
        public bool HasPathBasedId
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_hasPathBasedId;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_hasPathBasedId = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to include the qualified PEP-based id in the search.
        /// </summary>
        public bool HasQualifiedPepBasedId
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_hasQualifiedPepBasedId;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_hasQualifiedPepBasedId = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to include hidden elements in the search.
        /// </summary>
        public bool ExposesHidden
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_exposesHidden;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                // Setting this to either value also marks it as overridden. The mark is never
                // cleared except by Init.
                m_exposesHidden = value;
                // Once set, the mark stays true even when the value written matches the default.
                m_overridesExposesHidden = true;
                }
            }

        /// <summary>
        /// Gets or sets whether to include historical instances in the search.
        /// </summary>
        public bool ExposesHistorical
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_exposesHistorical;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_exposesHistorical = value;
                }
            }
        }

    /// <summary>
    /// Defines the abstract class FindInstancesScope.
    /// </summary>
    public abstract class FindInstancesScope
        {
        private FindInstancesScopeOption m_option;
        /// <summary>
        /// Implementations receive a native scope pointer and return one.
        /// </summary>
        internal unsafe abstract NativeFindScope* CreateNativeScope(NativeFindScope* nativeScope);
        /// <summary>
        /// Gets file scope.
        /// </summary>
        public abstract DgnFile File { get; }

        /// <summary>
        /// Constructs a FindInstancesScope with a FindInstancesScopeOption
        /// </summary>
        /// <see cref="FindInstancesScopeOption" />
        protected FindInstancesScope(FindInstancesScopeOption option)
            {
            m_option = option;
            }

        /// <summary>
        /// Gets option scope.
        /// </summary>
        public FindInstancesScopeOption Options
            {
            get
                {
                return m_option;
                }
            }

        /// <summary>
        /// Creates path scope with path, option and host file.
        /// </summary>
        public static FindInstancesScope CreateScope(string path, FindInstancesScopeOption option, DgnFile hostFile, [MarshalAs(UnmanagedType.U1)] bool recursive)
            {
            // Only the path is checked here. hostFile is passed on even when it is null.
            if (null != path)
                return new PathBasedFindInstancesScope(path, option, hostFile, recursive);
            else
                return null;
            }

        /// <summary>
        /// Global function for searching the subset of source against a query.
        /// </summary>
        /// <param name="viewport">The viewport used to select to find instances scope.</param>
        /// <param name="option">Defines the options for an instance search's scope.</param>
        /// <returns>Viewport find instances scope.</returns>
        public static FindInstancesScope CreateScope(Viewport viewport, FindInstancesScopeOption option)
            {
            if (null != viewport)
                return new ViewportFindInstancesScope(viewport, option);
            else
                return null;
            }

        /// <summary>
        /// Global function for searching the subset of source against a query.
        /// </summary>
        /// <param name="element">The file-based element for search instances option.</param>
        /// <param name="option">Defines the options for an instance search's scope.</param>
        /// <returns>ECInstance relationship search options.</returns>
        public static FindInstancesScope CreateScope(Element element, FindInstancesScopeOption option)
            {
            if (null != element)
                return new ElementFindInstancesScope(element, option);
            else
                return null;
            }

        /// <summary>
        /// Global function for searching the subset of source against a query.
        /// </summary>
        /// <param name="modelRef">The model where instances referenced.</param>
        /// <param name="option">Defines the options for an instance search's scope.</param>
        /// <returns>Model find ECInstances scope options.</returns>
        public static FindInstancesScope CreateScope(DgnModelRef modelRef, FindInstancesScopeOption option)
            {
            if (null != modelRef)
                return new ModelFindInstancesScope(modelRef, option);
            else
                return null;
            }

        /// <summary>
        /// Global function for searching the subset of source against a query, including all elements in the source model.
        /// </summary>
        /// <param name="dgnfile">The file containing a model that must be loaded.</param>
        /// <param name="option">Defines the options for an instance search's scope.</param>
        /// <returns>File find ECInstances scope options.</returns>
        public static FindInstancesScope CreateScope(DgnFile dgnfile, FindInstancesScopeOption option)
            {
            if (null != dgnfile)
                return new FileFindInstancesScope(dgnfile, option);
            else
                return null;
            }

        /// <summary>
        /// Constructs model specified file find ECInstances scope options.
        /// </summary>
        /// <param name="modelRef">The model where instances referenced.</param>
        /// <param name="dgnfile">The file containing a model that must be loaded.</param>
        /// <param name="option">Defines the options for an instance search's scope.</param>
        /// <returns>File find ECInstances scope options.</returns>
        public static FindInstancesScope CreateModelSpecificFileScope(DgnModelRef modelRef, DgnFile dgnfile, FindInstancesScopeOption option)
            {
            // Both the file and the model are required, and null is returned if either one is
            // missing.
            if (null != dgnfile && null != modelRef)
                return new ModelSpecificFileFindInstancesScope(dgnfile, modelRef, option);
            else
                return null;
            }

        /// <summary>
        /// Constructs reachable attachments scope, including all elements reachable from the root model.
        /// </summary>
        /// <param name="rootModel">Model that must be loaded.</param>
        /// <param name="options">ECInstance find instance required options.</param> 
        /// <returns>Reachable attachments scope.</returns>
        public static FindInstancesScope CreateReachableAttachmentsScope(DgnModelRef rootModel, ReachableModelRefOptions options)
            {
            if (null != rootModel && null != options)
                return new ReachableAttachmentsScope(rootModel, options);
            else
                return null;
            }
        }

    /// <summary>
    /// Defines ECSchema event arguments.
    /// </summary>
    public class DgnECSchemaEventArgs : EventArgs
        {
        private string m_beforeName;
        private string m_afterName;
        private DgnFile m_file;
        private StyleEventType m_type;
        private bool m_undoRedoForThisFile;

        /// <summary>
        /// Gets or sets the current name of the schema before this event.
        /// </summary>
        public string BeforeSchemaName
            {
            get
                {
                return m_beforeName;
                }
            set
                {
                m_beforeName = value;
                }
            }

        /// <summary>
        /// Gets or sets the name of the schema after this event.
        /// </summary>
        public string AfterSchemaName
            {
            get
                {
                return m_afterName;
                }
            set
                {
                m_afterName = value;
                }
            }

        /// <summary>
        /// Gets or sets the file where this event occurred.
        /// </summary>
        public DgnFile File
            {
            get
                {
                return m_file;
                }
            set
                {
                m_file = value;
                }
            }

        /// <summary>
        /// Gets or sets the type of event that this is.
        /// </summary>
        public StyleEventType Type
            {
            get
                {
                return m_type;
                }
            set
                {
                m_type = value;
                }
            }

        /// <summary>
        /// Gets or sets whether or not the event was an Undo or Redo event.
        /// </summary>
        public bool IsUndoRedo
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_undoRedoForThisFile;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_undoRedoForThisFile = value;
                }
            }

        /// <summary>
        /// Initializes a new instance of the DgnECSchemaEventArgs class with file before name, after name, file, event type and tells if it is undo redo.
        /// </summary>
        public DgnECSchemaEventArgs(string beforeName, string afterName, DgnFile file, StyleEventType type, [MarshalAs(UnmanagedType.U1)] bool isUndoRedo)
            {
            // The constructor goes through the public setters, so it stores exactly what a handler
            // could set afterwards.
            BeforeSchemaName = beforeName;
            AfterSchemaName = afterName;
            File = file;
            Type = type;
            IsUndoRedo = isUndoRedo;
            }
        }

    /// <summary>
    /// Defines Update ECSchema EventArgs.
    /// </summary>
    public class DgnECUpdateSchemaEventArgs : EventArgs
        {
        private string m_beforeName;
        private string m_afterName;
        private DgnFile m_file;

        /// <summary>
        /// Gets or sets the current name of the schema before this event.
        /// </summary>
        public string BeforeSchemaName
            {
            get
                {
                return m_beforeName;
                }
            set
                {
                m_beforeName = value;
                }
            }

        /// <summary>
        /// Gets or sets the name of the schema after this event.
        /// </summary>
        public string AfterSchemaName
            {
            get
                {
                return m_afterName;
                }
            set
                {
                m_afterName = value;
                }
            }

        /// <summary>
        /// Gets or sets the file where this event occurred.
        /// </summary>
        public DgnFile File
            {
            get
                {
                return m_file;
                }
            set
                {
                m_file = value;
                }
            }

        /// <summary>
        /// Initializes a new instance of the DgnECUpdateSchemaEventArgs class with before name, after name and file.
        /// </summary>
        public DgnECUpdateSchemaEventArgs(string beforeName, string afterName, DgnFile file)
            {
            BeforeSchemaName = beforeName;
            AfterSchemaName = afterName;
            File = file;
            }
        }
    }
