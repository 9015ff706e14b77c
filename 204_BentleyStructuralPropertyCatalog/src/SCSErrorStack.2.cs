/*
 * Collects error, warning and info entries, newest first, and keeps running counts that callers
 * read alongside the full list. Each Add method builds an SCSError with the given code and type
 * and puts it at the front of the list. ClearAll resets the list and both counts.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    internal class SCSErrorStack
    {
        int _nError;
        int _nWarning;

        /// <summary>
        /// Each Add inserts at index 0, so entries read newest first.
        /// </summary>
        List<SCSError> _eStack = new List<SCSError>();

        internal SCSErrorStack()
        {
        }

        internal void AddError(string ID)
        {
            SCSError error =new SCSError();
            error.ErrorCode = ID;
            error.ErrorType = SCSErrorType.Error;
            _eStack.Insert(0, error);
            _nError++;
        }
        internal void AddWarning(string ID)
        {
            SCSError error = new SCSError();
            error.ErrorCode = ID;
            error.ErrorType = SCSErrorType.Warning;
            _eStack.Insert(0, error);
            _nWarning++;
        }
        internal void AddInfo(string ID)
        {
            SCSError error = new SCSError();
            error.ErrorCode = ID;
            error.ErrorType = SCSErrorType.Info;
            _eStack.Insert(0, error);
            // Info entries also raise the warning count, so WarningCount covers both warnings and
            // infos.
            _nWarning++;
        }

        internal int ErrorCount
        {
            get
            {
                return _nError;
            }
        }
        internal int WarningCount
        {
            get
            {
                return _nWarning;
            }
            
        }
        /// <summary>
        /// Returns the live list, so a caller's changes alter this stack without updating either
        /// count.
        /// </summary>
        internal List<SCSError> ErrorsAndWarnings
        {
            get
            {
                return _eStack;
            }
        }
        internal void ClearAll()
        {
            _eStack.Clear();
            _nError = 0;
            _nWarning = 0;
        }
    }
}
