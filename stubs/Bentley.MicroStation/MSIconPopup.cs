// Stands in for the host's icon popup button (Bentley.MicroStation.WinForms.Controls.MSIconPopup) as the interference
// manager add-in (154) derives its level-filter popup from it: the toolkit's icon popup at the host's icon size.
using System.Drawing;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MicroStation.WinForms.Controls
    {
    public class MSIconPopup : IconPopup
        {
        public MSIconPopup () : base (new Size (16, 16)) { }
        }
    }

namespace Bentley.MicroStation.WinForms
    {
    /// <summary>What the interference manager add-in (154) asks of the host's form adapter: the name of its icon,
    /// centring on the owner, and restoring a minimized window.</summary>
    public partial class Adapter
        {
        /// <summary>The name of the host icon the form shows.</summary>
        public string IconName { get; set; }

        /// <summary>Puts the form at the centre of its owner (or of the screen when it has none).</summary>
        public void LocateAtCenterOfParentWindow ()
            {
            System.Drawing.Rectangle area = null != Owner ? Owner.Bounds : System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            Location = new System.Drawing.Point (area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
            }

        /// <summary>Shows a minimized form at its normal size again.</summary>
        public void Restore ()
            {
            if (System.Windows.Forms.FormWindowState.Minimized == WindowState)
                WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>The host's MDL system calls the interference manager add-in (154) makes from managed code.</summary>
    public static unsafe class MdlSystem
        {
        /// <summary>The active model ref, IntPtr.Zero when no file is open.</summary>
        public static System.IntPtr GetActiveModelRef () { return (System.IntPtr)Bentley.Ustn.UstnNativeModule.mdlModelRef_getActive (); }

        /// <summary>Lets the user abort a long pass with the keyboard (the stand-in host runs passes to their end).</summary>
        public static int mdlSystem_extendedAbortEnable (int enable) { return 0; }
        }
    }
