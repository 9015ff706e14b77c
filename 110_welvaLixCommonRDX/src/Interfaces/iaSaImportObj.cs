/*
 * Contract for an importable object that carries an ID, a description, an import flag, its source
 * file names and a list of validation details with an overall status.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX.Interfaces
{
	[ComVisible(false)]
	public interface iaSaImportObj
	{
		bool Import { get; set; }
		int StringTypeNo { get; }
		string ID { get; set; }
		string Desc { get; set; }
		Common.ValidationResults ValidationStatus { get; set; }
		List<string> FileName { get; set; }
		List<ValidationDetl> ValidationDetls { get; set; }

		void AddValidationDetl(Common.ValidationResults Validation, Common.ValidationActions Action);
		/// <summary>
		/// Params is a params array, so callers may pass any number of message arguments, including
		/// none.
		/// </summary>
		void AddValidationDetl(Common.ValidationResults Validation, Common.ValidationActions Action, int QstnNo, ValidationDetl.ErrorField Field, int MessageNo, params string[] Params);
		void ClearValidation();
		void Append(List<ValidationDetl> Detls);
	}
}
