/*
 * Names a condition and groups the fitting rules under it in a list that starts empty.
 */
using System.Collections.Generic;

namespace Bentley.OpenPlant.Modeler.Api
    {
    class AutoFittingCondition
        {
        private string _name;

        List<AutoFittingRule> _rules;

        public AutoFittingCondition(string name)
            {
            _name = name;
            _rules = new List<AutoFittingRule>();
            }

        public string Name
            {
            get { return _name; }
            }

        /// <summary>
        /// Returns the live list itself, so callers add rules by changing it directly.
        /// </summary>
        public List<AutoFittingRule> Rules
            {
            get { return _rules; }
            }
        }
    }
