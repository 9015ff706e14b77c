/*
 * Implements the importifc command, which does not select a repository. An optional IFC file path
 * from the command line is checked for existence and handed to an ImportIfcWithUI engine task, and
 * the engine task runs either way. Engine failure is rethrown wrapped with the engine's
 * LastException.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine.Tasks;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class ImportIfcTask : SynchronizerUITaskBase
    {
        private readonly ImportIfcWithUI m_engineTask = new ImportIfcWithUI();

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.ImportIfc; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[] { "importifc" }; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            // With no argument, for example when run through the base Execute with an empty array,
            // IfcPath is not set at all before the engine runs.
            if (startIndex < args.Length)
            {
                //use the new ifc path with ui
                string ifcPath = args[startIndex];
                // If the file is missing, a message box names it and IfcPath is not assigned.
                // Execution still continues to the engine call below.
                if (ValidateIfcPath(ref ifcPath))
                {
                    m_engineTask.IfcPath = ifcPath;
                }
            }

            if (!m_engineTask.Execute(false))
            {
                throw new Exception(Resources.Error_IFCImport, m_engineTask.LastException);
            }
        }

        /// <summary>
        /// The path is only read, even though it is passed by reference. The result is true exactly
        /// when File.Exists finds the file.
        /// </summary>
        protected static bool ValidateIfcPath(ref string ifcPath)
        {
            if (!File.Exists(ifcPath))
            {
                string msg = string.Format(Resources.Message_IfcDoesNotExist, ifcPath);
                MessageBox.Show(msg);
                return false;
            }

            return true;
        }
    }
}
