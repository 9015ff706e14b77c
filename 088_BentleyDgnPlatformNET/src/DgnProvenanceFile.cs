using System;

namespace Bentley.DgnPlatformNET
    {
    namespace Provenance
        {

		/// <summary>
		/// This API represents a provenance event with target and all of its attributes.
		/// </summary>
        public partial class DgnProvenanceFile : DgnProvenanceEvent
            {
            /// <summary>
            /// Target file of this event.
            /// </summary>
            private string m_target;
            /// <summary>
            /// Time stamp for when the event occurred.
            /// </summary>
            private System.ValueType m_timestamp;
            /// <summary>
            /// Type of process described by this event
            /// </summary>
            private DgnProcessType m_processType;
            /// <summary>
            /// What app created the event successors, e.g. "MicroStation"
            /// </summary>
            private string m_engine;
            /// <summary>
            /// Version of the software that created this event and its successors.
            /// </summary>
            private string m_engineVersion;
            /// <summary>
            /// A concatenation of Name=Value pairs describing the conditions under which this file version was created.
            /// </summary>
            private string m_configuration;
		
            /// <summary>
            /// Returns the target file.
            /// </summary>
            public string Target
                {get {return m_target;}}
            /// <summary>
            /// Gets the time the event occurred.
            /// </summary>
            public System.ValueType Timestamp
                {get {return m_timestamp;}}
		    /// <summary>
		    /// Returns the type of process that generated this file.
		    /// </summary>
        	public DgnProcessType ProcessType
			    {get {return m_processType;}}
		    /// <summary>
		    /// Returns the name of the engine what created this file.
		    /// </summary>
        	public string Engine
			    {get {return m_engine;}}
		    /// <summary>
		    /// Returns the version of the engine that created the file.  Can be used as a version number.
		    /// </summary>
        	public string EngineVersion
			    {get {return m_engineVersion;}}
		    /// <summary>
		    /// Returns a concatenation of Name=Value pairs describing the configuration used during creation of the file.
		    /// </summary>
        	public string Configuration
			    {get {return m_configuration;}}

            }
        }
    }
