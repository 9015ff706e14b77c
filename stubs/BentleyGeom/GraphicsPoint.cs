// The native geometry core's graphics point: the members the CAD platform's native entry points name (moved
// here from the platform stand-in, so that one assembly holds the type), returning defaults.
namespace Bentley
    {
    public unsafe partial struct GraphicsPoint
        {
        public int CheckCurveAndPointType (int a0, int a1) { return default; }
        public int GetCurveType () { return default; }
        public int GetOrder () { return default; }
        public int GetPointType () { return default; }
        public int IsCurveBreak () { return default; }
        public int IsLoopBreak () { return default; }
        public void SetCurveBreak (byte a0) { }
        public void SetLoopBreak (byte a0) { }
        public int SetOrder (int a0) { return default; }
        public void Zero () { }
        }
    }
