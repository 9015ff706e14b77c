using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    namespace Provenance
        {
       /// <summary>
       /// This base object represents the information avaible in an event. This base class supports the concept of first
       /// class attributes that are unparameterized, i.e. inserted as an attribute in the Event element, as well as like 
       /// attributes that are interpreted as parameters to the event. The parameterized attributes are defined in successive
       /// attribute elements.
       /// </summary>	
       public class DgnProvenanceEvent : IDisposable
            {
            /// <summary>
            /// Set nowhere in this file, so Id returns null unless other code of the class assigns
            /// it.
            /// </summary>
            private string m_id;
            /// <summary>
            /// Keeps its default value, the enum's zero, unless other code assigns it.
            /// </summary>
            private DgnEventType m_eventCategory;
            /// <summary>
            /// Number of DgnParProvenanceSource elements. Must be zero for non par files.
            /// </summary>
            private int m_sourceCount;
            /// <summary>
            /// Dynamic array for storing sources.
            /// </summary>            
            private System.Collections.Generic.IList<DgnSource> m_sourceList = null;
            /// <summary>
            /// Number of Attribute elements.
            /// </summary>
            private int m_attributeCount;
            /// <summary>
            /// Dynamic array for storing attribute objects.
            /// </summary>
            private System.Collections.Generic.IList<DgnProvenanceAttribute> m_attributeList = null;

		   /// <summary>
		   /// m_id: Unique identifier for this event. For SS1 these will be GUID strings but may be pointers or any other ids that the engine supports.
		   /// </summary>
           public string Id 
                {get {return m_id;}}
                
		   /// <summary>
		   /// m_eventCategory: Category for this event.
		   /// </summary>
           public DgnEventType EventCategory
            	{get {return m_eventCategory;}}
            	
		   /// <summary>
		   /// Returns the number of sources.
		   /// </summary>
           public int SourceCount
            	{get {return m_sourceCount;}}
		   /// <summary>
		   /// Returns the DgnSource list for this event.
		   /// </summary>
           public System.Collections.Generic.IList<DgnSource> SourceList
            	{get {return m_sourceList;}}

		   /// <summary>
		   /// Returns the number of DgnProvenanceAttribute elements.
		   /// </summary>
           public int AttributeCount
			    {get {return m_attributeCount;}}
		   /// <summary>
		   /// Returns the DgnProvenanceAttribute list for this event.
		   /// </summary>
           public System.Collections.Generic.IList<DgnProvenanceAttribute> AttributeList
			    {get {return m_attributeList;}}


		   
           //<summary>
		   //The native version of the Dispose method
		   //</summary>
		   //@param disposing True if user called Dispose(), false if .NET garbage collector called Finalize().
           protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
              {
              }
           //<summary>
           //Disposes of this object's unmanaged resources
           //</summary>
           public void Dispose ()
              {
              // Dispose(bool) is empty here, so this only suppresses finalization; a subclass must
              // override Dispose(bool) to release anything.
              Dispose (true);
              // Keeps the finalizer from running again after an explicit dispose.
              GC.SuppressFinalize (this);
              }
           
            }

        }
    }
