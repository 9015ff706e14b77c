using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Forms;

namespace TALLENEX.Applications.Cam.Start
{
    /// <summary>
    /// Starts the CAM window. Arguments: "-license KEY" gives the licence key; "key=value"
    /// arguments form one batch set (e.g. in=/parts/*.nc1 outtype=.cam exitapp=true), run when
    /// the window shows; any other argument is a CAM or DSTV file to open.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string licenseKey = null;
            List<string> batchSet = new List<string>();
            List<string> files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-license")
                {
                    licenseKey = i + 1 < args.Length ? args[++i] : null;
                }
                else if (args[i].Contains("="))
                {
                    batchSet.Add(args[i]);
                }
                else
                {
                    files.Add(args[i]);
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (CamForm form = new CamForm(licenseKey, batchSet.Count > 0 ? new List<List<string>> { batchSet } : null))
            {
                if (files.Count > 0)
                {
                    form.Shown += (sender, e) => form.LoadCamFile(System.IO.Path.GetFullPath(files[0]));
                }
                Application.Run(form);
            }
        }
    }
}
