using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
#if PERSISTENCE_175_REPEATS // 146 PersistencePolicyAssertion.cs holds these, fuller
    /// <summary>
    /// Policy Assertion for SpatialQueries
    /// </summary>
    [DataContract]
    public class SpatialQueriesPolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// Serialized data members. The public constructor replaces both lists with the caller's,
        /// so they may be null if the caller passes null.
        /// </summary>
        [DataMember]
        private List<string> m_geometries = new List<string>();
        [DataMember]
        private List<SpatialOperator> m_operators = new List<SpatialOperator>();

        /// <summary>
        /// Constructor used in deserialization
        /// </summary>
        /// <param name="supported">A flag indicating whether the assertion is supported</param>
        internal SpatialQueriesPolicyAssertion(bool supported)
            : base(supported)
            {
            }

        /// <summary>
        /// Constructor that identifies what forms of spatial queries are supported.
        /// </summary>
        /// <param name="operators">A list of spatial operators that are supported in specifying spatial queries</param>
        /// <param name="geometries">A list of supported geometries, expressed in XML format, that are supported in specifying spatial queries.</param>
        public SpatialQueriesPolicyAssertion(bool supported, List<SpatialOperator> operators, List<string> geometries)
            : this(supported)
            {
            // The caller's lists are stored as they are, not copied, so later changes the caller
            // makes show through the properties.
            m_operators = operators;
            m_geometries = geometries;
            }

        /// <summary>
        /// Returns the collection of spatial geometries.
        /// </summary>
        public List<string> SupportedSpatialGeometries
            {
            // Returns the stored list itself, so a caller that changes it also changes this
            // assertion.
            get { return m_geometries; }
            }

        /// <summary>
        /// Returns the collection of spatial operators
        /// </summary>
        public List<SpatialOperator> SupportedSpatialOperators
            {
            get { return m_operators; }
            }
        }

    /// <summary>
    /// Policy Assertion for FileBackedResources
    /// </summary>
    [DataContract]
    public class FileBackedPolicyAssertion : ResourcePolicyAssertion
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="supported">A flag indicating whether the assertion is supported</param>
        public FileBackedPolicyAssertion(bool supported)
            : base(supported)
            {
            }

        /// <summary>
        /// Returns whether or not this resource supports multiple resources per instance.
        /// </summary>
        public bool MultipleResourcesPerInstance
            {
            // Always false: a file-backed resource never offers more than one resource per
            // instance.
            get { return false; }
            }
        }

    /// <summary>
    /// Policy Assertion for FolderBackedResources
    /// </summary>
    [DataContract]
    public class FolderBackedPolicyAssertion : ResourcePolicyAssertion
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="supported">A flag indicating whether the assertion is supported</param>
        public FolderBackedPolicyAssertion(bool supported)
            : base(supported)
            {
            }

        /// <summary>
        /// Returns whether or not this resource supports multiple resources per instance.
        /// </summary>
        public bool MultipleResourcesPerInstance
            {
            // Always false: a folder-backed resource never offers more than one resource per
            // instance.
            get { return false; }
            }
        }

    /// <summary>
    /// Policy Assertion for QueryBackedResources
    /// </summary>
    [DataContract]
    public class QueryBackedPolicyAssertion : ResourcePolicyAssertion
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="supported">A flag indicating whether the assertion is supported</param>
        public QueryBackedPolicyAssertion(bool supported)
            : base(supported)
            {
            }
        }

    /// <summary>
    /// Policy Assertion for Monikers
    /// </summary>
    [DataContract]
    public class MonikerPolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// Both flags start false. Only the two-flag constructor or the setters change them.
        /// </summary>
        [DataMember]
        private bool m_canIncludePermanentMoniker;
        [DataMember]
        private bool m_canIncludeLocationMoniker;
        /// <summary>
        /// Constructor.
        /// </summary>
        public MonikerPolicyAssertion()
            : base(true)
            {
            }

        /// <summary>
        /// Constructor used in deserialization.
        /// </summary>
        /// <param name="supported">A flag indicating whether monikers are supported</param>
        public MonikerPolicyAssertion(bool supported)
            : base(supported)
            {
            }

        /// <summary>
        /// Constructor that takes a flag that specifies whether the repository supports permanent monikers and/or location monikers.
        /// </summary>
        /// <param name="canIncludePermanentMoniker">A flag indicating whether the repository supports permanent monikers</param>
        /// <param name="canIncludeLocationMoniker">A flag indicating whether the repository supports location monikers</param>
        public MonikerPolicyAssertion(bool canIncludePermanentMoniker, bool canIncludeLocationMoniker)
            : base(true)
            {
            // An assertion built with this constructor always reports Supported, so at least one
            // moniker kind must be loadable. Passing false for both throws.
            if (!canIncludePermanentMoniker && !canIncludeLocationMoniker)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("It is invalid to create an instance of MonikerPolicyAssertion that supports monikers but can not load at least one of the specific types of monikers (Permanent or Location)"));
                    }
            // The base constructor has already set Supported to true, so neither setter can throw
            // here.
            CanIncludeLocationMoniker = canIncludeLocationMoniker;
            CanIncludePermanentMoniker = canIncludePermanentMoniker;
            }

        /// <summary>
        /// Returns true if the repository contains class customization that allow
        /// you to include PermanentMonikers when querying instances. 
        /// </summary>
        /// <remarks>
        /// If this property return true, then it is valid to include instances of the 
        /// class returned by RepositoryMonikerECHelper.Instance.PermanentMonikerECClass
        /// (and classes derived from that class) in an ECQuery.  If is is valid, it can
        /// be either be included as a search criterion if the ECQuery SelectClass, or
        /// can be included in the GetList in an IncludeForClass instance.
        /// </remarks>
        public bool CanIncludePermanentMoniker
            {
            get { return m_canIncludePermanentMoniker; }
            set
                {
                // While Supported is false, only false may be assigned. True throws a
                // ProgrammerException.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set MonikerPolicyAssertion.SupportsPermanentMonikers to true when Supported is false"));
                        }
                    }
                m_canIncludePermanentMoniker = value;
                }
            }

        /// <summary>
        /// Returns true if the repository contains class customization that allow
        /// you to include LocationMonikers when querying instances. 
        /// </summary>
        /// <remarks>
        /// If this property return true, then it is valid to include instances of the 
        /// class returned by RepositoryMonikerECHelper.Instance.LocationMonikerECClass
        /// (and classes derived from that class) in an ECQuery.  If is is valid, it can
        /// be either be included as a search criterion if the ECQuery SelectClass, or
        /// can be included in the GetList in an IncludeForClass instance.
        /// </remarks>
        public bool CanIncludeLocationMoniker
            {
            get { return m_canIncludeLocationMoniker; }
            set
                {
                // While Supported is false, only false may be assigned. True throws a
                // ProgrammerException.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set MonikerPolicyAssertion.SupportsLocationMonikers to true when Supported is false"));
                        }
                    }
                m_canIncludeLocationMoniker = value;
                }
            }
        }

    /// <summary>
    /// Policy Assertion for instance change events
    /// </summary>
    [DataContract]
    public class InstanceChangeEventsPolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// All capability flags start false. Each setter guards them against Supported being false.
        /// </summary>
        [DataMember]
        private bool m_supportsUndoRedoEvents;
        [DataMember]
        private bool m_supportsResourceChangeEvents;
        [DataMember]
        private bool m_supportsDependencyEvents;
        [DataMember]
        private bool m_supportsInstancesInEvents;
        [DataMember]
        private bool m_performsRelationshipModificationAsDeleteFollowedByAdd;
        [DataMember]
        private bool m_supportsInstanceChangePreviewEvents;
        [DataMember]
        private bool m_supportsInstanceChangingEvents;
        [DataMember]
        private bool m_generatesPropertyValueDifferences;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="supported">A flag indicating whether instance events are supported</param>
        public InstanceChangeEventsPolicyAssertion(bool supported) : base(supported)
            {
            }

        /// <summary>
        /// Returns true if changes to the ECInstances in the repository using 
        /// undo or redo will generate ECInstanceChanged events.
        /// </summary>
        public bool SupportsUndoRedoEvents
            {
            get { return m_supportsUndoRedoEvents; }
            set
                {
                // While Supported is false, assigning true throws. Assigning false is allowed.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsUndoRedoEvents to true when Supported is false"));
                        }
                    }
                m_supportsUndoRedoEvents = value;
                }
            }

        /// <summary>
        /// Returns true if the instance changes in the repository will generate
        /// ResourceChanged events when appropriate.
        /// </summary>
        public bool SupportsResourceChangeEvents
            {
            get { return m_supportsResourceChangeEvents; }
            set
                {
                // While Supported is false, assigning true throws. Assigning false is allowed.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsResourceEvents to true when Supported is false"));
                        }
                    }
                m_supportsResourceChangeEvents = value;
                }
            }

        /// <summary>
        /// Returns true if the instance changes in the repository will generate
        /// ResourceDependenceSetChanged events when appropriate.
        /// </summary>
        public bool SupportsDependencyEvents
            {
            get { return m_supportsDependencyEvents; }
            set
                {
                // While Supported is false, assigning true throws. Assigning false is allowed.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsDependencyEvents to true when Supported is false"));
                        }
                    }
                m_supportsDependencyEvents = value;
                }
            }

        /// <summary>
        /// Returns true if the instance changes in the repository will include the
        /// actual IECInstances when firing the ECInstancesChanged event.
        /// </summary>
        public bool SupportsInstancesInEvents
            {
            get { return m_supportsInstancesInEvents; }
            set
                {
                // While Supported is false, assigning true throws. Assigning false is allowed.
                if (!Supported)
                    {
                    if (value)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstancesInEvents to true when Supported is false"));
                        }
                    }
                m_supportsInstancesInEvents = value;
                }
            }

        /// <summary>
        /// Returns true if relationship modification events are always broken down into a delete 
        /// followed by an add event when delivered to repository listeners.
        /// </summary>
        public bool PerformsRelationshipModificationAsDeleteFollowedByAdd
            {
            get { return m_performsRelationshipModificationAsDeleteFollowedByAdd; }
            set
                {
                // Unlike the four setters above, this one throws for any value, false included,
                // while Supported is false.
                if (!Supported)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.PerformsRelationshipModificationAsDeleteFollowedByAdd to any value when Supported is false"));
                    }
                m_performsRelationshipModificationAsDeleteFollowedByAdd = value;
                }
            }

        /// <summary>
        /// Returns true if the repository supports InstanceChangePreview events.
        /// </summary>
        public bool SupportsInstanceChangePreviewEvents
            {
            get { return m_supportsInstanceChangePreviewEvents; }
            set
                {
                // Throws for any value, false included, while Supported is false.
                if (!Supported)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstanceChangePreviewEvents to true when Supported is false"));
                    }
                m_supportsInstanceChangePreviewEvents = value;
                }
            }

        /// <summary>
        /// Returns true if the repository supports InstanceChanging events.
        /// </summary>
        public bool SupportsInstanceChangingEvents
            {
            get { return m_supportsInstanceChangingEvents; }
            set
                {
                // Throws for any value, false included, while Supported is false.
                if (!Supported)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstanceChanging to true when Supported is false"));
                    }
                m_supportsInstanceChangingEvents = value;
                }
            }

        /// <summary>
        /// Returns true if the repository supports event arguments indicating exactly what changed on an 
        /// update of an instance (which XML properties changed, what the old and new values of the properties are, ...).
        /// </summary>
        public bool GeneratesPropertyValueDifferences
            {
            get { return m_generatesPropertyValueDifferences; }
            set
                {
                // Throws for any value, false included, while Supported is false.
                if (!Supported)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.GeneratesPropertyValueDifferences to true when Supported is false"));
                    }
                m_generatesPropertyValueDifferences = value;
                }
            }
        }

#endif
    /// <summary>
    /// Gives access to the "LocalizedStrings" resources embedded in this assembly.
    /// </summary>
    internal class Resources
        {
        public static System.Resources.ResourceManager LocalizedStrings
            {
            get { return s_localizedStrings; }
            }
        /// <summary>
        /// Created once per AppDomain when the class is first used. Strings are looked up only when
        /// requested.
        /// </summary>
        private static System.Resources.ResourceManager s_localizedStrings = new System.Resources.ResourceManager("LocalizedStrings", System.Reflection.Assembly.GetExecutingAssembly());
        }
    }
