/*
 * Groups licensed, trial and evaluation securables into three separate lists.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.PolicyEntities
{
    public class Securables
    {
        public List<LicensedSecurable> LicensedSecurables { get; set; }

        public List<TrialSecurable> TrialSecurables { get; set; }

        public List<EvaluationSecurable> EvaluationSecurables { get; set; }
    }
}
