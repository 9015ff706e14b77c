using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.IfcIO;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Imports an IFC model into a new DGN repository through an interactive UI, and can then
    /// display the result.
    /// </summary>
    public class ImportIfcWithUI : IsmEngineTask
    {
        /// <summary>
        /// Path to IFC file to create DGN from.
        /// </summary>
        public string IfcPath { get; set; }
        /// <summary>
        /// Path to new DGN repository.
        /// </summary>
        public string TargetDgnPath { get; set; }

        /// <summary>
        /// Path to the txr file (if any) that specifies RDL and property times for the new DGN.
        /// </summary>
        public string TxrFilePath { get; set; }
        /// <summary>
        /// Returns true if work was successfully completely.
        /// </summary>
        public bool OperationCompleted { get; private set; }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            // Running this task requires the ImportIfcToRepository licence feature.
            return IsmLicensingManager.IsmFeatures.IfcImport;
        }
        /// <summary>
        /// No checks here, because the UI call collects or confirms the paths itself.
        /// </summary>
        protected override void ValidateParameters()
        {
        }
        protected override void ExecuteInternal()
        {
            string dgnPath = null;
            bool displayDgn = false;
            // A false return leaves OperationCompleted false and TargetDgnPath unchanged; the path
            // actually created comes back in dgnPath.
            if (IsmIfcIO.IfcToDgnWithUI(IfcPath, out dgnPath, out displayDgn, TxrFilePath))
            {
                this.TargetDgnPath = dgnPath;
                this.OperationCompleted = true;
                if (displayDgn)
                {
                    ViewerUtilities.DisplayDgn(TargetDgnPath, null, true);
                }
            }
        }
    }
}
