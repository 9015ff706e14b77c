/*
 * Handles batch execution results for file-backed instances, counting successes and logging each
 * file by name. ProcessExecutionResult looks up the FileBackedDescriptor in the instance's
 * extended data. Without a descriptor it returns false and leaves the result to another handler;
 * otherwise it counts a success and passes the result on to the subclass. FileLoadHelper logs
 * retrievals and points the descriptor at the export folder, FileCommitHelper logs commits, and
 * both report the result as handled.
 */
using System.IO;
using System.Globalization;

using Bentley.ECSystem;
using Bentley.ECSystem.Operations;

using Bentley.EC.Persistence;
using Bentley.Collections;

using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
    {
    internal abstract class FileProcessingHelper : IBackedResourceProcessor
        {
        #region Common Data

        protected ExchangeLogger m_logger;
        /// <summary>
        /// Number of successful results seen for file-backed instances; failed results are not
        /// counted.
        /// </summary>
        protected int m_count;

        #endregion

        protected abstract bool DoProcessResult ( FileBackedDescriptor fbd, ExecutionResult<IECInstance> res );

        public FileProcessingHelper ( ExchangeLogger logger )
            {
            m_logger = logger;
            }

        #region IBackedResourceProcessor Members
        public int FileCount
            {
            get { return m_count; }
            }

        public bool ProcessExecutionResult ( ExecutionResult<IECInstance> result )
            {
            FileBackedDescriptor fbd = GetDescriptor ( result.Item );
            // Returning false tells the caller that this processor did not handle the result, and
            // nothing is counted.
            if ( null == fbd )
                return false;

            if ( result.IsSuccess )
                m_count++;

            return DoProcessResult ( fbd, result );
            }

        private static FileBackedDescriptor GetDescriptor ( IECInstance instance )
            {
            FileBackedDescriptor fbd;
            NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.TryGetFrom ( instance.ExtendedData, out fbd );
            return fbd;
            }
        #endregion
        }

    internal class FileLoadHelper : FileProcessingHelper
        {
        #region Private Data

        private string m_exportDir;

        #endregion

        public FileLoadHelper ( ExchangeLogger logger, string exportDir ) : base ( logger )
            {
            m_exportDir = exportDir;
            }

        #region FileProcessing Members

        protected override bool DoProcessResult ( FileBackedDescriptor fbd, ExecutionResult<IECInstance> res )
            {
            if ( res.IsSuccess )
                {
                m_logger.info ( string.Format ( CultureInfo.InvariantCulture, LocalizedStrings.RetrievedDocument0, Path.GetFileName ( fbd.RelativePath ) ) );

                // Rewrites the descriptor in place, after the log line above has used only the
                // file name. With exportDir "out" and RelativePath "docs\a.pdf" the path becomes
                // "out\docs\a.pdf"; a null exportDir leaves it unchanged.
                if ( null != m_exportDir )
                    fbd.RelativePath = Path.Combine ( m_exportDir, fbd.RelativePath );
                }
            else
                m_logger.error ( string.Format ( CultureInfo.InvariantCulture, LocalizedStrings.ErrorRetrievingDocument0Reason1, Path.GetFileName ( fbd.RelativePath ), res.Error.ErrorMessage ) );
            // Claims every result, failed or not, so processors after this one are not asked.
            return true;
            }
        #endregion
        }

    internal class FileCommitHelper : FileProcessingHelper
        {
        public FileCommitHelper ( ExchangeLogger logger ) : base ( logger )
            {
            }

        #region FileProcessing Members

        protected override bool DoProcessResult ( FileBackedDescriptor fbd, ExecutionResult<IECInstance> res )
            {
            if ( res.IsSuccess )
                m_logger.info ( string.Format ( CultureInfo.InvariantCulture, LocalizedStrings.ComittedDocument0, Path.GetFileName ( fbd.RelativePath ) ) );
            else
                m_logger.error ( string.Format ( CultureInfo.InvariantCulture, LocalizedStrings.ErrorComittingDocument0Reason1, Path.GetFileName ( fbd.RelativePath ), res.Error.ErrorMessage ) );
            return true;
            }
        #endregion
        }
    }
