using System;
using System.IO;
using Bentley.Structural.Ism.Api_5_0;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// An operation that's called to execute a user-interface command.
    /// </summary>
    public delegate void Operation();

    /// <summary>
    /// Utilities
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// This is a counter rather than a flag so that nested RunOperation calls keep
        /// RunningInTryBlock true until the outermost operation finishes.
        /// </summary>
        private static int s_runningWithinTryBlockCount = 0;

        /// <summary>
        /// Indicates whether an operation is running or not.
        /// </summary>
        public static bool RunningInTryBlock
        {
            get { return s_runningWithinTryBlockCount > 0; }
        }

        /// <summary>
        /// Invokes a user interface command (the wrapper method RunOperation 
        /// resulted to be useful since there are commands that are handled 
        /// through a UI event)
        /// </summary>
        /// <param name="operation">Operation/command to invoke</param>
        /// <param name="form">The form object invoking the method</param>
        /// <returns></returns>
        public static bool RunOperation(Operation operation, Form form)
        {
            //Implements a try-catch block to handle exceptions and show
            //error messages if needed.
            bool applicationWasUsingWaitCursor = Application.UseWaitCursor;
            // The cursors are captured before the operation runs, so whatever wait cursor the
            // operation sets is undone by the finally block, even after an exception.
            Cursor previousCursor = form.Cursor;

            try
            {
                // The increment is inside the try so that the finally decrement always balances
                // it.
                s_runningWithinTryBlockCount++;

                operation.Invoke();
                // A true result means only that no exception escaped; the operation itself may
                // have done nothing.
                return true; // returned if there was no exception raised
            }
            catch (ErrorMessageException e)
            {
                // ErrorMessageException carries a message meant for the user, so it is shown
                // as-is, while any other exception gets the generic wrapper in HandleException.
                string message = e.Message;
                string messageBoxTitle = "Error";
                MessageBox.Show(message, messageBoxTitle);
                return false;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
            finally
            {
                // This runs on success and on both failure paths, keeping the counter from
                // drifting upward after an exception.
                s_runningWithinTryBlockCount--;

                Application.UseWaitCursor = applicationWasUsingWaitCursor;
                form.Cursor = previousCursor;
            }
        }

        /// <summary>
        /// Finds the $Active ISM object of the application.
        /// </summary>
        public static IIsmObject ActiveIsmObject()
        {
            // Without an active controller there is nothing selected
            Controller activeController = MainWindow.ActiveController;
            if (activeController == null)
            {
                return null;
            }
            return activeController.CurrentlySelectedObject();
        }

        // Method to return list of active IsmObjects
        public static List<IIsmObject> ActiveIsmObjects()
        {
            // Without an active controller there is nothing selected
            Controller activeController = MainWindow.ActiveController;
            if (activeController == null)
            {
                return null;
            }
            return activeController.CurrentlySelectedObjects();
        }

        /// <summary>
        /// Handles exceptions raised and displays them in an MessageBox.
        /// </summary>
        /// <param name="exception"></param>
        private static void HandleException(Exception exception)
        {
            // Hiding details annoys advanced users, but keeps less advanced users happier.
            string message = "An error occurred (\"" + exception.Message + "\")";
            MessageBox.Show(message);
        }

        /// <summary>
        /// Generates a new random file path in the temporary folder.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        /// <returns>Path to the newly generated file</returns>
        public static string GenerateRandomTempPath(string prefix, string suffix)
        {
            // A null prefix falls back to "ISM-"; an empty string is kept as passed, so callers
            // can request no prefix at all.
            if (null == prefix)
                prefix = "ISM-";

            if (null == suffix)
                suffix = "";

            string randomPath;
            // Path.GetRandomFileName only returns a name and creates nothing, so another process
            // could take the same path between this check and the caller's use of it.
            do
            {
                // Reference: http://msdn.microsoft.com/en-us/library/ms163413(v=vs.80).aspx
                randomPath = Path.GetTempPath() + prefix + Path.GetRandomFileName() + suffix;  // This doesn't actually create a file
            }
            while (Directory.Exists(randomPath) || File.Exists(randomPath));

            return randomPath;
        }

        /// <summary>
        /// Generates a new random file path in the temporary folder.
        /// </summary>
        /// <returns>Path to the newly generated file</returns>
        public static string GenerateRandomTempPath()
        {
            return GenerateRandomTempPath(null, null);
        }

        /// <summary>
        /// Deletes the specified directory if it exists.
        /// </summary>
        /// <param name="directoryPath"></param>
        public static void RemoveDirectoryIfExists(string directoryPath)
        {
            // The delete is recursive, so all contents go too; the existence check makes a missing
            // folder a no-op instead of an exception.
            if ((null != directoryPath) && Directory.Exists(directoryPath))
                Directory.Delete(directoryPath, true);
        }

        /// <summary>
        /// Deletes the specified file if it exists.
        /// </summary>
        /// <param name="filePath"></param>
        public static void RemoveFileIfExists(string filePath)
        {
            if ((null != filePath) && File.Exists(filePath))
                File.Delete(filePath);
        }

        // converts a string representation of the IsmObjectType into the IsmObjectType
        public static IsmObjectType TypeNameToType(string ismTypeName)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException for unknown names; it
            // also accepts numeric strings, even for values that are not defined members.
            IsmObjectType ismObject = (IsmObjectType)Enum.Parse(typeof(IsmObjectType), ismTypeName);
            return ismObject;
        }

        // Converts an IsmObjectType to its string representation
        public static string TypeToTypeName(IsmObjectType ismType)
        {
            return ismType.ToString();
        }
    }
}
