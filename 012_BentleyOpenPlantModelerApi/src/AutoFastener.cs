/*
 * Holds two instance ids and reports whether a given id is one of them.
 */
namespace Bentley.OpenPlant.Modeler.Api
    {
    class AutoFastener 
        {
        private string _instanceId1;
        private string _instanceId2;

        public AutoFastener(string instanceId1, string instanceId2)
            {
            _instanceId1 = instanceId1;
            _instanceId2 = instanceId2;
            }

        /// <summary>
        /// Uses case-sensitive ordinal string equality, and a null argument matches when either
        /// stored id is null.
        /// </summary>
        public bool Fastens (string instanceId)
            {
            return ((_instanceId1 == instanceId) || (_instanceId2 == instanceId));
            }
        }
    }
