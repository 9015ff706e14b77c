/*
 * Collects error, warning and info entries as SCSError records, newest first, and keeps separate
 * error and warning counters. Callers add entries through the Add methods, read the counts and the
 * shared list, and reset everything with ClearAll.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	class SCSErrorStack
	{
		internal SCSErrorStack()
		{

		}
		internal void AddError(string ID)
		{
			SCSError error = new SCSError();
			error.ErrorCode = ID;
			error.ErrorType = SCSErrorType.Error;
			// Inserting at index 0 keeps ErrorsAndWarnings in newest-first order.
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

		internal List<SCSError> ErrorsAndWarnings
		{
			get
			{
				// Returns the live list, so edits made through it bypass the counters.
				return _eStack;
			}

		}
		internal void ClearAll()
		{
			_eStack.Clear();
			_nError = 0;
			_nWarning = 0;
		}


		private int _nError = 0;
		private int _nWarning = 0;
		private List<SCSError> _eStack = new List<SCSError>();
	}

}
