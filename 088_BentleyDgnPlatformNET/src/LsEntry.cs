/*
 * Gives a read-only view of one native line-style entry. Each property passes m_native to a
 * DisplayStyleHandlerManager query and returns the result; LocationType is cast from the native
 * value. The constructor stores the object it receives as m_container, so that object stays
 * reachable while the entry wrapper does. LsMap.GetLineStyleEntry hands the map itself to the
 * conversion that produces entries.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    // Disable warning for unused private field m_conatiner, which is used to tie the lifetime of the native object 
    // to its container like wrapper
    #pragma warning disable 0169

    public class LsEntry
        {
        private unsafe Bentley.DgnPlatform.LsEntry* m_native;
        // get native object
        public unsafe Bentley.DgnPlatform.LsEntry* GetNativeP ()
            {
            return m_native;
            }
        private Object m_container = null;
        internal unsafe LsEntry (Bentley.DgnPlatform.LsEntry* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            }

        public unsafe System.Boolean IsPhysical
            {
            get
                {
                // The LsDefinition queries receive this entry's pointer cast to LsDefinition*; the
                // cast changes only the static type, not the address.
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsDefinitionIsPhysical ((Bentley.DgnPlatform.LsDefinition*)m_native);
                return __retVal;
                }
            }
        
        public unsafe System.Int32 StyleNumber
            {
            get
                {
                // Read from the native entry on each access; the number is not kept in the
                // wrapper.
                System.Int32 __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsDefinitionGetOverallStyleNumber (m_native);
                return __retVal;
                }
            }
        
        public unsafe System.Boolean IsSnappable
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsDefinitionIsSnappable ((Bentley.DgnPlatform.LsDefinition*)m_native);
                return __retVal;
                }
            }
        
        public unsafe LsLocationType LocationType
            {
            get
                {
                // Cast by underlying value, so a native type number with no LsLocationType name
                // still comes back, as an unnamed value.
                LsLocationType __retVal = (LsLocationType) Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_LsDefinitionGetType ((Bentley.DgnPlatform.LsDefinition*)m_native);
                return __retVal;
                }
            }

        }
    }
