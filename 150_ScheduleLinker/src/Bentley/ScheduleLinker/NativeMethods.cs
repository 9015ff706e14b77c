// The native entry points the managed classes call by the name NativeMethods (not shipped): they are the add-in's
// Module1 functions and the host's, reached through the host stand-in.
using Bentley.Ustn;

namespace Bentley.ScheduleLinker
{
    internal static unsafe class NativeMethods
    {
        /// <summary>The licence check: 1 when the schedule linker is licensed.</summary>
        public static int schedule_isValidLicense(bool showMessage) { return Module1.schedule_isValidLicense(showMessage); }

        public static string getRulesFileFromConfig(string cfgVar, string defaultName) { return Module1.getRulesFileFromConfig(cfgVar, defaultName); }

        public static DgnModelRef* GetActiveModelRef() { return Module1.mdlModelRef_getActive(); }

        public static DgnModelRef* mdlModelRef_getRootParent(DgnModelRef* modelRef) { return Module1.mdlModelRef_getRootParent(modelRef); }
    }
}
