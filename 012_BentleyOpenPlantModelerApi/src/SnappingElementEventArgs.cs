/*
 * Pairs a native element handle pointer with the snap point, both read-only after construction;
 * the pointer is returned as given.
 */
using Bentley.DgnPlatform;
using Bentley.GeometryNET;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class SnappingElementEventArgs
    {
        private unsafe EditElementHandle* _elmHandle;
        private DPoint3d _snapPoint;

        public unsafe SnappingElementEventArgs(EditElementHandle* elmHandle, DPoint3d snapPoint)
        {
            _elmHandle = elmHandle;
            _snapPoint = snapPoint;
        }

        public DPoint3d SnapPoint { get { return _snapPoint; } }
        public unsafe EditElementHandle * ElementHandle { get { return _elmHandle; } }
    }
}
