/*
 * Wraps a single native element handle pointer, set in the constructor and exposed read-only; it
 * is stored and returned without checks.
 */
using Bentley.DgnPlatform;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class UpgradeElementEventArgs
    {
        private unsafe EditElementHandle* _elmHandle;

        public unsafe UpgradeElementEventArgs(EditElementHandle* elmHandle)
        {
            _elmHandle = elmHandle;
        }

        public unsafe EditElementHandle * ElementHandle
        {
            get { return _elmHandle; }
        }
    }
}
