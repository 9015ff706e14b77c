/*
 * Keeps errors and warnings in one list, newest first, with separate counts of errors and
 * warnings. Each Add method builds a record with the given code and type, puts it at the head of
 * the list, adds one to a single counter and returns the record so the caller can fill in more
 * detail. ClearAll empties the list and zeroes both counters together, so the counts stay in step
 * with the list.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class SCErrorStack
    {
        private int _nError = 0;
        private int _nWarning = 0;

        private List<SpcError> _eStack = new List<SpcError>();

        internal SCErrorStack()
        {
        }

        internal SpcError AddServerError(string ID)
        {
            SpcError oRetVal = new SpcError();

            oRetVal.ErrorCode = ID;
            oRetVal.ErrorType = SpcErrorType.ServerError;
            // Inserting at index 0 keeps the newest entry first; each insert shifts every existing
            // entry down by one.
            _eStack.Insert(0, oRetVal);
            _nError += 1;
            return oRetVal;
        }

        internal SpcError AddServerWarning(string ID)
        {
            SpcError oRetVal = new SpcError();

            oRetVal.ErrorCode = ID;
            oRetVal.ErrorType = SpcErrorType.ServerWarning;
            _eStack.Insert(0, oRetVal);
            _nWarning += 1;
            return oRetVal;
        }

        internal SpcError AddClientError(string ID)
        {
            SpcError oRetVal = new SpcError();

            oRetVal.ErrorCode = ID;
            oRetVal.ErrorType = SpcErrorType.ServerError;
            _eStack.Insert(0, oRetVal);
            _nError += 1;
            return oRetVal;
        }

        internal SpcError AddClientWarning(string ID)
        {
            SpcError oRetVal = new SpcError();

            oRetVal.ErrorCode = ID;
            oRetVal.ErrorType = SpcErrorType.ServerError;
            _eStack.Insert(0, oRetVal);
            _nWarning += 1;
            return oRetVal;
        }

        internal int ErrorCount
        {
            get { return _nError; }
        }

        internal int WarningCount
        {
            get { return _nWarning; }
        }

        internal List<SpcError> ErrorsAndWarnings
        {
            // Returns the live list itself, so callers who change it directly leave the two
            // counters unchanged.
            get { return _eStack; }
        }

        internal void ClearAll()
        {
            _eStack.Clear();
            _nError = 0;
            _nWarning = 0;

        }
    }

}
