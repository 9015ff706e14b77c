/*
 * Reports whether a trimmed value is wrapped as "_[...]_" and whether two global Module1 values
 * are nonzero.
 */
using System;
using Bentley.RCM.Objects;
using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
    /// <summary>
    /// Creates Class for RCM Utility
    /// </summary>
    #region Common Class
    public class Common : ICommon
    {
        private static Common s_oCommon;

        #region ICommon Members
        public static ICommon GetInstance()
        {
            return s_oCommon;
        }

        public virtual bool IsNeedTranslation(string pi_mcVal)
        {
            // Trimming first means surrounding blanks don't matter, and a null argument throws
            // here. Example: " _[TAG]_ " becomes "_[TAG]_", length 7, and the first "]_" is at 5 =
            // 7 - 2, so the result is true. In "_[a]_b]_" the first "]_" is at 3, not 6, so the
            // result is false.
            string mcVal = pi_mcVal.Trim();
            // [tagname]_
            // _[TCM_ID]_
            if (mcVal.IndexOf("_[") == 0 && mcVal.IndexOf("]_") == mcVal.Length - 2)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region IExternalInteractionProcessor Members

        public virtual bool IsPWActive()
        {
            // Any nonzero value counts as true, not only 1.
            return global::Module1.GetGlobalFlag() != 0 ? true : false;
        }

        public virtual bool IsPWProject()
        {
            return global::Module1.GetGlobalCounter() != 0 ? true : false;
        }


        #endregion
    }
    #endregion
}
