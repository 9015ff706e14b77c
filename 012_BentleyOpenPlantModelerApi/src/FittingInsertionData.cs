/*
 * Pairs an automatic fitting rule with an EC instance so both can be passed together as one value.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
    {
    internal class FittingInsertionData
        {
        private AutoFittingRule _rule;
        private IECInstance _instance;

        /// <summary>
        /// Neither argument is checked, and nulls are stored as given.
        /// </summary>
        public FittingInsertionData(AutoFittingRule rule, IECInstance instance)
            {
            _rule = rule;
            _instance = instance;
            }

        public AutoFittingRule Rule
            {
            get { return _rule; }
            }

        public IECInstance Instance 
            { 
            get { return _instance;} 
            }
        }
    }
