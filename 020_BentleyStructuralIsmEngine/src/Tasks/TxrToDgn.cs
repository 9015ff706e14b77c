using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Engine task for creating a DGN repository from a TXR file,
    /// erasing any previous DGN data, but leaving TXR data unchanged.
    /// </summary>
    public class TxrToDgn : IsmEngineTask
    {
        /// <summary>
        /// Path to source TXR file.
        /// </summary>
        public string TxrPath { get; set; }

        /// <summary>
        /// Path to target DGN file.
        /// </summary>
        public string DgnPath { get; set; }

        /// <summary>
        /// History log message to apply.
        /// </summary>
        public string HistoryLogMessage { get; set; }

        /// <summary>
        /// Validate task parameters.
        /// </summary>
        protected override void ValidateParameters()
        {
            // Validate TxrPath parameter
            IsmExceptionHelper.CheckForNullArgument(TxrPath, "TxrPath");

            // Validate DgnPath parameter
            IsmExceptionHelper.CheckForNullArgument(DgnPath, "DgnPath");
        }

        /// <summary>
        /// Perform task work.
        /// </summary>
        protected override void ExecuteInternal()
        {
            // Existing DGN content at DgnPath is erased; the TXR file is only read.
            ExchangeUtilities.TxrToDgn(TxrPath, DgnPath, this.HistoryLogMessage, false);
        }
    }
}
