using Bentley.Structural.Ism.ApiImp;
using System.IO;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Engine task for creating an FSR file from a TXR file,
    /// overwriting any previous file content in the FSR, but
    /// leaving TXR data unchanged.
    /// </summary>
    public class TxrToFsr : IsmEngineTask
    {
        /// <summary>
        /// Path to source TXR file.
        /// </summary>
        public string TxrPath { get; set; }

        /// <summary>
        /// Path to target FSR file.
        /// </summary>
        public string FsrPath { get; set; }

        /// <summary>
        /// Validate task parameters.
        /// </summary>
        protected override void ValidateParameters()
        {
            // Validate FsrPath parameter
            IsmExceptionHelper.CheckForNullArgument(FsrPath, "FsrPath");

            // Validate TxrPath parameter
            IsmExceptionHelper.CheckForNullArgument(TxrPath, "TxrPath");
        }

        /// <summary>
        /// Perform task work.
        /// </summary>
        protected override void ExecuteInternal()
        {
            // Existing content at FsrPath is overwritten; the TXR file is only read.
            ExchangeUtilities.TxrToFsr(TxrPath, FsrPath);
        }
    }
}
