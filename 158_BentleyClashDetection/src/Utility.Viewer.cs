namespace Bentley.ClashDetection
    {
    public sealed partial class Utility
        {
        /// <summary>Shows an error in the host's message center and an alert box.</summary>
        public static void ShowErrorMessage (string summaryFormatString, string detailsFormatString)
            {
            ShowErrorMessage (summaryFormatString, detailsFormatString, true);
            }

        /// <summary>Runs a key-in through the host and waits for it.</summary>
        public static void SendSynchronizedKeyin (string keyin)
            {
            Bentley.MicroStation.Session.Instance.Keyin (keyin);
            }

        /// <summary>Records a key-in that the viewer ran itself in the host's key-in journal (the stand-in host keeps none).</summary>
        public static void JournalKeyin (string keyin) { }
        }
    }
