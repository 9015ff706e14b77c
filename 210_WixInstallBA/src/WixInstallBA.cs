using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    /// <summary>
    /// The bootstrapper application that the engine creates (named by the assembly's BootstrapperApplication
    /// attribute): it makes the model, the view model and, when the engine shows a UI, the view; it detects, and
    /// pumps the dispatcher until the setup ends. The model, view model and view are reached through it by the
    /// other classes and the page libraries.
    /// </summary>
    public class WixInstallBA : BootstrapperApplication
    {
        private static bool s_beforePlanComplete;

        // The view is held untyped so that this class loads where WPF's window is not at hand (a silent run).
        private static object s_setupView;

        public static SetupModel SetupModel { get; private set; }

        public static SetupViewModel SetupViewModel { get; private set; }

        public static SetupView SetupView
        {
            get { return (SetupView)s_setupView; }
        }

        public static Dispatcher WixInstallBADispatcher { get; private set; }

        protected override void Run()
        {
            WixInstallBADispatcher = Dispatcher.CurrentDispatcher;
            SetupModel = new SetupModel(this);
            SetupViewModel = new SetupViewModel();
            Engine.Detect();
            if (SetupModel.Display == Display.Full || SetupModel.Display == Display.Passive)
                ShowView();
            Dispatcher.Run();
            Engine.Quit(SetupModel.Result);
        }

        private static void ShowView()
        {
            var view = new SetupView { DataContext = SetupViewModel };
            s_setupView = view;
            view.Show();
        }

        /// <summary>
        /// Plans the model's planned action. The first plan runs the model's before-plan step (download sources
        /// are resolved on its thread) and plans when it completes; later plans plan at once.
        /// </summary>
        public static void Plan()
        {
            if (s_beforePlanComplete)
            {
                SetupModel.Engine.Plan(SetupModel.PlannedAction);
                return;
            }
            SetupModel.BeforePlanCompleteCallBack = (sender, result) => WixInstallBADispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                s_beforePlanComplete = true;
                SetupModel.Engine.Plan(SetupModel.PlannedAction);
            }));
            SetupModel.BeforePlan(Result.Ok);
        }

        /// <summary>Plans with no user input (detection chose the action).</summary>
        public static void SilentPlan()
        {
            Plan();
        }

        /// <summary>Applies the plan, owned by the view's window when there is one.</summary>
        public static void Apply()
        {
            SetupModel.Engine.Apply(s_setupView == null ? IntPtr.Zero : ViewHandle());
        }

        private static IntPtr ViewHandle()
        {
            return new WindowInteropHelper(SetupView).Handle;
        }

        /// <summary>A new GUID in registry form ("{XXXXXXXX-...}", upper case), as layout images are identified.</summary>
        public static string NewWellFormedGUID()
        {
            return Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        /// <summary>True when the path's root or folder can be examined (no file-system error).</summary>
        public static bool CheckIfPathIsValid(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(path) && Directory.Exists(Path.GetPathRoot(Path.GetFullPath(path)));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the path is a full path on a local drive (not a network path) made of valid characters;
        /// otherwise false with the reason.
        /// </summary>
        public static bool CheckIfLocalFullPathIsValid(string path, ref string reason)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                reason = "The path is empty.";
                return false;
            }
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                reason = "The path contains characters that are not allowed.";
                return false;
            }
            if (path.StartsWith(@"\\") || path.StartsWith("//"))
            {
                reason = "A network path is not allowed; use a local drive.";
                return false;
            }
            if (!Path.IsPathRooted(path) || !CheckIfPathIsValid(path))
            {
                reason = "The path must be a full path on a local drive.";
                return false;
            }
            return true;
        }

        /// <summary>A size in bytes in the largest unit that keeps it at or above one (for example "1.5 MB").</summary>
        public static string SizeSuffix(long size)
        {
            string[] suffixes = { "bytes", "KB", "MB", "GB", "TB" };
            double value = size;
            int unit = 0;
            while (value >= 1024 && unit < suffixes.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? string.Format("{0} {1}", size, suffixes[0]) : string.Format("{0:0.#} {1}", value, suffixes[unit]);
        }

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern uint MsiGetProductInfo(string product, string property, StringBuilder valueBuffer, ref uint valueLength);
    }
}
