namespace Bentley.Structural.Ism.SynchronizerSupport
{
    using System;
    using Bentley.Structural.Ism.ApiImp;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Text;

    /// <summary>
    /// Utility class 
    /// </summary>
    public static class SynchronizerUiUtils
    {
        /// <summary>
        /// Gets the structural synchronizer icon
        /// <returns>Synchronizer icon</returns>
        /// </summary>
        public static Icon GetIsmIcon()
        {
            return Resources.StructuralSynchronizer_CONNECT;
        }

        /// <summary>
        /// Gets the product name (ISM)
        /// <returns>Product name (ISM)</returns>
        /// </summary>
        public static string GetProductName()
        {
            return Resources.IsmProductName;
        }

        /// <summary>
        /// Gets the file extension (".ism.dgn")
        /// <returns>File extension (".ism.dgn")</returns>
        /// </summary>
        public static string GetFileExtension()
        {
            // This is a double extension, so comparing it with Path.GetExtension, which returns
            // only ".dgn", will not match.
            return ".ism.dgn";
        }

        /// <summary>
        /// Gets the path of default ISM files directory
        /// <returns>Path of default ISM files directory</returns>
        /// </summary>
        public static string GetDefaultIsmFilesDirectory()
        {
            var commonDocumentsDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            // The trailing backslash makes the result a directory path ending in a separator. For
            // example, with the Public Documents folder at C:\Users\Public\Documents, this gives
            // C:\Users\Public\Documents\ISM\.
            return System.IO.Path.Combine(commonDocumentsDir, @"ISM\");
        }


        /// <summary>
        /// Gets the short product name (ISM)
        /// <returns>Short product name (ISM)</returns>
        /// </summary>
        public static string GetProductNameShort()
        {
            return Resources.IsmProductNameShort;
        }

        /// <summary>
        /// Shows a message box, displaying the text of an exception's message.
        /// </summary>
        /// <param name="e">Exception to be displayed in message box</param>
        public static void ShowExceptionMessageBox(Exception e)
        {
            // This overload always logs. Use the doLog overload to show the message without
            // logging.
            ShowExceptionMessageBox(e, Resources.Error_MessageBoxTitle, true);
        }


        /// <summary>
        /// Shows a message box, displaying the text of an exception's message.
        /// </summary>
        /// <param name="e">Exception to be displayed in message box</param>
        /// <param name="doLog">Dump exception to log</param>
        public static void ShowExceptionMessageBox(Exception e, bool doLog)
        {
            ShowExceptionMessageBox(e, Resources.Error_MessageBoxTitle, doLog);
        }


        /// <summary>
        /// Shows a message box, displaying the text of an exception's message.
        /// </summary>
        /// <param name="e">Exception to be displayed in message box</param>
        /// <param name="title">Title of message box</param>
        /// <param name="doLog">Dump exception to log</param>
        public static void ShowExceptionMessageBox(Exception e, string title, bool doLog)
        {
            if (doLog)
            {
                // With logging on, the title goes to the log as a header line, then the full
                // exception follows.
                IsmLogger.error(title + " (details below)");
                IsmLogger.error(e, (string)null);
            }

            var sb = new StringBuilder();

            sb.AppendLine(e.Message);
            // Only the first inner exception is added. Deeper inner exceptions appear only in the
            // log, and only when doLog is true.
            if (e.InnerException != null)
            {
                // Error_Reason is a format string, and the inner message fills its {0}
                // placeholder.
                sb.AppendFormat(Resources.Error_Reason, e.InnerException.Message);
            }

            MessageBox.Show(sb.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
