/*
 * Wraps an EC instance for placement event handlers; the reference cannot be replaced after
 * construction.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public class PlacementEventArgs
        {
        private IECInstance _instance;

        public PlacementEventArgs (IECInstance  instance)
            {
            _instance = instance;
            }

        public IECInstance Instance
            {
            get { return _instance; }
            }
        }
    }
