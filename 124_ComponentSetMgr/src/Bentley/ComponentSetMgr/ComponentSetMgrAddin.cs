using Bentley.MicroStation;
using Bentley.ECSystem.Session;

namespace Bentley.ComponentSetMgr
    {
    [AddIn (MdlTaskID = "COMPONENTSETMGR", KeyinTree = "componentsetmgr.keyins", Password = "ADDIN-PASSWORD-PLACEHOLDER")]
    class ComponentSetMgrAddin : Bentley.MicroStation.AddIn
        {
        //
        // The following members (s_argc and s_argv) make the command line arguments
        // passed to Main available to the native main function.
        # region [ main arguments ]
        public static int s_argc;
        /// <summary>
        /// Raw native pointers: they stay valid only as long as the host keeps the argument strings
        /// alive.
        /// </summary>
        public static unsafe sbyte** s_argv;
        # endregion

        protected static Bentley.ECSystem.Session.ECSession s_ecSession;
        //----------------------------
        // constructor 
        //----------------------------
        private ComponentSetMgrAddin (System.IntPtr mdlDesc) : base (mdlDesc)
            {
            }
        //----------------------------
        // function OnUnloaded
        //----------------------------
        protected override sealed void OnUnloaded (UnloadedEventArgs eventArgs)
            {
            base.OnUnloaded (eventArgs);
            }
        //----------------------------
        // function Run
        //----------------------------
        public override sealed unsafe int Run (string[] commandLine)
            {
            // The following call uses the arguments from Main (see the static
            // variables above) instead of using the array of arguments passed
            // to this method.

            Module1.oldMain (s_argc, s_argv);
            // Always reports success, whatever oldMain did.
            return 0;
            }
        //----------------------------
        // function Main
        //----------------------------
        public static unsafe int Main (int argc, sbyte** argv)
            {
            s_argc = argc;
            s_argv = argv;
            // The session is created before Load so it already exists when the add-in loads and
            // Run is called; the static field keeps it referenced.
            s_ecSession = SessionManager.CreateSession();
			int i;
			// Managed copies of the arguments for Load, while s_argc and s_argv keep the native
			// originals for oldMain.
			string[] args = new string[argc];

            for (i = 0; i < argc; i++)
			    {
			    System.IntPtr p = (System.IntPtr) argv[i];
			    // Each argument is read as a null-terminated ANSI string.
			    args[i] = System.Runtime.InteropServices.Marshal.PtrToStringAnsi (p);
			    }
			System.IntPtr mdlDesc = (System.IntPtr) Module1.mdlSystem_getCurrMdlDesc();
			return Load (args, mdlDesc);
			}

		/// <summary>
		/// The unparsed key-in text is ignored; the native routine opens the dialog without
		/// arguments.
		/// </summary>
		public static void OpenDialog (string unparsed)
			{
			Module1.componentSetMgr_openDialog();
			}
		}
	}
