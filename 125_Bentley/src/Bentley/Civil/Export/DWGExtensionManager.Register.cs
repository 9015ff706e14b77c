// The registrations of the export extensions that the extension manager's callers make (the decompiler gave them
// letters; which DWG class each extension serves is not in the files), and the release of its native table.
namespace Bentley.Civil.Export
    {
    internal unsafe partial class DWGExtensionManager
        {
        /// <summary>The extensions registered so far, one bit each: registering one twice keeps one entry, as the table's map does.</summary>
        ulong m_registered;

        void Register (int extension) { m_registered |= 1UL << extension; }

        internal void apm () { Register (0); }
        internal void apn () { Register (1); }
        internal void apo () { Register (2); }
        internal void app () { Register (3); }
        internal void apq () { Register (4); }
        internal void apr () { Register (5); }
        internal void aps () { Register (6); }
        internal void apt () { Register (7); }
        internal void apu () { Register (8); }
        internal void apv () { Register (9); }
        internal void apw () { Register (10); }
        internal void apx () { Register (11); }
        internal void apy () { Register (12); }
        internal void apz () { Register (13); }
        internal void aqa () { Register (14); }
        internal void aqb () { Register (15); }
        internal void aqc () { Register (16); }
        internal void aqd () { Register (17); }
        internal void aqe () { Register (18); }
        internal void aqf () { Register (19); }
        internal void aqg () { Register (20); }
        internal void aqh () { Register (21); }
        internal void aqi () { Register (22); }
        internal void aqj () { Register (23); }
        internal void aqk () { Register (24); }
        internal void aql () { Register (25); }
        internal void aqm () { Register (26); }
        internal void aqn () { Register (27); }
        internal void aqo () { Register (28); }
        internal void aqp () { Register (29); }
        internal void aqq () { Register (30); }
        internal void aqr () { Register (31); }
        internal void aqs () { Register (32); }
        internal void aqt () { Register (33); }

        void Cleanup ()
            {
            if (null != m_extensions)
                AllModuleFunctions.DestroyAndFree (m_extensions, 1u);
            m_extensions = null;
            m_registered = 0UL;
            }
        }
    }
