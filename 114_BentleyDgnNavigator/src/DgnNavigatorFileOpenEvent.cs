using System;
using Bentley.ECSystem.Extensibility;

namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// Asks the navigator control to open a design file (an overlay file of the shown one), with or without its progress
    /// meter.
    /// </summary>
    public class DgnNavigatorFileOpenEvent : ECEvent
        {
        public static int EVENTCODE = 1;
        public static String APPLICATION = "Bentley.DgnNavigatorPanel.FileOpenEvent";

        public DgnNavigatorFileOpenEvent (string fileName, bool showProgress)
            {
            FileName = fileName;
            ShowProgress = showProgress;
            }

        public string FileName { get; private set; }

        public bool ShowProgress { get; private set; }

        public override String Application
            {
            get { return APPLICATION; }
            }

        public override Int32 EventCode
            {
            get { return EVENTCODE; }
            }
        }
    }
