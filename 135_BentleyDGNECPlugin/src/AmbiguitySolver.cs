/*
 * Runs a MicroStation key-in that fixes ambiguous EC instances in the active model. The add-in's
 * static key-in handler turns its argument into a silent flag and calls AmbiguitySolver.
 * AmbiguitySolver refuses read-only files or an open Items Browser, and asks for confirmation
 * unless silent. It then disables repository events, collects the ambiguous instances, converts
 * them and re-enables events. InstanceDesriptor records each collected instance's id and class in
 * one dictionary, which is passed to both the conversion and the re-enabling of events, and the
 * finally block closes any connection that was opened.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

using UI = Bentley.UI;
using MicroStation = Bentley.MicroStation;

namespace Bentley.DGNECPlugin
{
    public class AmbiguitySolver
    {
        /// <summary>
        /// Key-in argument that suppresses the confirmation and result dialogs; it is compared
        /// exactly, case included.
        /// </summary>
        public static readonly string SILENT_MODE = "SilentMode";

        /// <summary>
        /// The guard checks run before any dialog or repository work, so a refused run touches
        /// nothing; MarshalAs passes the flag as a one-byte value when called from native code.
        /// </summary>
        public static void SolveAmbiguousItems([MarshalAs(UnmanagedType.U1)] bool silentMode)
        {
            if (Utils.ActiveModelIsReadOnly)
            {
                MessageBox.Show("Can not fix read-only file.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (KeyinCommands.IsFormVisible)
            {
                MessageBox.Show("Please close Items Browser first. It may crash application during this operation.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (!silentMode)
            {
                string message = "Are you really want to run ambiguity solver?\nPlease make sure that you have backup before you click Yes!";
                if (DialogResult.No == MessageBox.Show(message, "Question...", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    return;
            }

            RepositoryConnection connection = null;
            // Records whether events are off, so the error path re-enables them only when needed
            // and only once.
            bool eventsDisabled = false;
            // Created before the try so the catch can pass whatever was collected so far to
            // EnableRepositoryEvents.
            IDictionary<string, InstanceDesriptor> instanceDescriptors = new Dictionary<string, InstanceDesriptor>();
            try
            {
                WaitForm.ShowForm("Solving ambiguous items...", "This may take a while, depending on file size.");

                IList<string> readonlyInstances = new List<string>();

                Module1.DisableRepositoryEvents();
                eventsDisabled = true;
                connection = Module1.GetRepositoryConnection();
                Module1.CollectAmbiguousInstances(connection, instanceDescriptors, readonlyInstances);
                Module1.ConvertInstances(connection, instanceDescriptors);
                // Cleared before re-enabling, so that if EnableRepositoryEvents itself throws, the
                // catch does not call it a second time.
                eventsDisabled = false;
                Module1.EnableRepositoryEvents(connection, instanceDescriptors);

                WaitForm.CloseForm();
                if (!silentMode)
                {
                    // The read-only warning takes precedence: with 3 read-only items and 10
                    // collected ones, only the message that 3 were not solved appears.
                    if (readonlyInstances.Count > 0)
                    {
                        int readonlyCount = readonlyInstances.Count;
                        MessageBox.Show("Can not update read-only items! " + readonlyCount.ToString() + " ambiguous items were not solved.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (instanceDescriptors.Count > 0)
                    {
                        int count = instanceDescriptors.Count;
                        MessageBox.Show(count.ToString() + " ambiguous items were solved.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("There were no ambiguous items found.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported with a dialog even in silent mode.
                WaitForm.CloseForm();
                if (eventsDisabled)
                    Module1.EnableRepositoryEvents(connection, instanceDescriptors);
                MessageBox.Show("Error occurred while solving ambiguous items. Details:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is still null when the failure came before
                // GetRepositoryConnection returned, and then nothing is closed.
                if (null != connection)
                    RepositoryConnectionServiceFactory.GetService().Close(connection, (IExtendedParameters)null);
            }
        }
    }

    /// <summary>
    /// Keeps only the id and class of an instance, not the instance itself.
    /// </summary>
    internal class InstanceDesriptor
    {
        private string m_instanceId;
        private IECClass m_ecClass;

        public InstanceDesriptor(IECInstance instance)
        {
            m_instanceId = instance.InstanceId;
            m_ecClass = instance.ClassDefinition;
        }

        public string InstanceId { get { return m_instanceId; } }

        public IECClass ECClass { get { return m_ecClass; } }
    }

    [MicroStation.AddIn (MdlTaskID="AmbiguitySolverAddin", KeyinTree="AmbiguitySolver.commands.xml", Password="YOUR_ADDIN_PASSWORD")]
    public sealed class AmbiguitySolverAddin : MicroStation.AddIn
    {
        public AmbiguitySolverAddin(IntPtr mdlDesc)
            : base(mdlDesc)
        {
        }

        public override int Run(string[] commandLine)
        {
            // Returns 0 without doing any work; solving runs only through SolveAmbiguousItems
            // below.
            return 0;
        }

        /// <summary>
        /// Any argument other than exactly "SilentMode", including null, runs with dialogs.
        /// </summary>
        public static void SolveAmbiguousItems(string unparsed)
        {
            AmbiguitySolver.SolveAmbiguousItems(AmbiguitySolver.SILENT_MODE == unparsed);
        }
    }
}
