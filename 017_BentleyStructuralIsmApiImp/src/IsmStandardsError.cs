/*
 * Carries one standards-check finding: the object it concerns, a short error name and a free-text
 * detail. The values are fixed at construction and exposed only through explicit implementations
 * of the Api_3_0, Api_4_0 and Api_5_0 error interfaces, all of which return the same private
 * members. Summary joins the three pieces into one readable line.
 */
using System.Linq;
using System.Text;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmStandardsError : Api_3_0.IIsmStandardsError, Api_4_0.IIsmStandardsError, Api_5_0.IIsmStandardsError
    {
        private IsmObject m_errorObject;
        private string m_errorName;
        private string m_errorDetails;

        private IsmObject ErrorObject
        {
            get { return m_errorObject; }
        }

        private string ErrorName
        {
            get { return m_errorName; }
        }

        private string ErrorDetails
        {
            get { return m_errorDetails; }
        }

        /// <summary>
        /// Built on each read rather than cached. With ErrorName "BadSection", ShortId 12 and
        /// details "no profile", the result is "BadSection: (ShortId=12) no profile". ErrorObject
        /// is dereferenced, so a null error object makes this throw.
        /// </summary>
        private string Summary
        {
            get
            {
                StringBuilder result = new StringBuilder();
                result.Append(this.ErrorName);
                result.Append(": ");
                result.Append("(ShortId=");
                result.Append(this.ErrorObject.ShortId);
                result.Append(") ");
                result.Append(this.ErrorDetails);
                return result.ToString();
            }
        }

        /// <summary>
        /// No arguments are validated; null name or details are appended as empty text by
        /// StringBuilder, but a null errorObject only fails later, in Summary.
        /// </summary>
        public IsmStandardsError(IsmObject errorObject, string errorName, string details)
        {
            m_errorObject = errorObject;
            m_errorName = errorName;
            m_errorDetails = details;
        }

        #region Api_3_0.IIsmStandardsError Implementation
        /// <summary>
        /// The private members are reachable only through these interface views, so callers must
        /// hold the object as one of the three interface types.
        /// </summary>
        Api_3_0.IIsmObject Api_3_0.IIsmStandardsError.ErrorObject
        {
            get { return ErrorObject; }
        }
        string Api_3_0.IIsmStandardsError.ErrorName
        {
            get { return ErrorName; }
        }
        string Api_3_0.IIsmStandardsError.ErrorDetails
        {
            get { return ErrorDetails; }
        }
        string Api_3_0.IIsmStandardsError.Summary
        {
            get { return Summary; }
        }
        #endregion

        #region Api_4_0.IIsmStandardsError Implementation
        Api_4_0.IIsmObject Api_4_0.IIsmStandardsError.ErrorObject
        {
            get { return ErrorObject; }
        }
        string Api_4_0.IIsmStandardsError.ErrorName
        {
            get { return ErrorName; }
        }
        string Api_4_0.IIsmStandardsError.ErrorDetails
        {
            get { return ErrorDetails; }
        }
        string Api_4_0.IIsmStandardsError.Summary
        {
            get { return Summary; }
        }
        #endregion

        #region Api_5_0.IIsmStandardsError Implementation
        Api_5_0.IIsmObject Api_5_0.IIsmStandardsError.ErrorObject
        {
            get { return ErrorObject; }
        }
        string Api_5_0.IIsmStandardsError.ErrorName
        {
            get { return ErrorName; }
        }
        string Api_5_0.IIsmStandardsError.ErrorDetails
        {
            get { return ErrorDetails; }
        }
        string Api_5_0.IIsmStandardsError.Summary
        {
            get { return Summary; }
        }
        #endregion
    }
}
