using Bentley.Structural.Ism.ApiImp;
using System.IO;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Engine task to convert an FSR file to a TXR file,
    /// overwriting the TXR file if it exists, but leaving
    /// everythgin else in the FSR unchanged.
    /// </summary>
    public class FsrToTxr : IsmEngineTask
    {
        /// <summary>
        /// Path to source FSR file.
        /// </summary>
        public string FsrPath
        {
            get;
            set;
        }

        /// <summary>
        /// Path to target TXR file.
        /// </summary>
        public string TxrPath
        {
            get;
            set;
        }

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
            // Both paths were checked for null in ValidateParameters; any existing TXR at TxrPath
            // is overwritten and the FSR is left unchanged.
            ExchangeUtilities.FsrToTxr(FsrPath, TxrPath);
        }
    }
}
