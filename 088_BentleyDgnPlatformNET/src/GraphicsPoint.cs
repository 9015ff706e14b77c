using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Wraps a native graphics point. Only the peer constructor sets the native pointer; every
    /// other constructor leaves it null, and then every member call dereferences null.
    /// </summary>
    public unsafe class GraphicsPoint
    {
        private unsafe Bentley.GraphicsPoint* m_native;

        public unsafe Bentley.GraphicsPoint* GetNativeP()
        {
            return m_native;
        }

        /// <summary> Constructor. </summary>
        /// 

        public GraphicsPoint(double x, double y, double z, double w, double a, int userData, int mask, double b, uint index)
        {
        }

        /// <summary> Constructor. </summary>
        /// 

        public GraphicsPoint(DPoint3d point, double w, double a, int userData, int mask, double b, uint index)
        {
        }

        /// <summary> Constructor. </summary>
        /// 

        public GraphicsPoint(DPoint4d point, double a, int userData, int mask, double b, uint index)
        {
        }


        /// <summary> Default Constructor. </summary>
        public GraphicsPoint()
        {
        }

        /// <summary> Constructor to wrap a native GraphicsPoint peer. </summary>
        /// <param name="peer"> Native GraphicsPoint instance to be wrapped. </param>
        /// <returns> None </returns>

        internal unsafe GraphicsPoint(Bentley.GraphicsPoint* peer)
        {
            m_native = peer;
        }


        /// <summary>
        /// Gets curve type
        /// </summary>
        /// 
        public int CurveType
        {
            get
            {
                return m_native->GetCurveType();
            }
        }


        /// <summary>
        /// Gets point type
        /// </summary>
        /// 
        public int PointType
        {
            get
            {
                return m_native->GetPointType();
            }
        }


        /// <summary>
        /// Sets point order
        /// </summary>
        /// <returns>
        /// True if the point order can be stored
        /// </returns>
        /// 
        public bool SetOrder(int order)
        {
            // The native call returns an int status; any nonzero value counts as success.
            return 0 != m_native->SetOrder(order);
        }

        /// <summary>
        /// Gets point order
        /// </summary>
        /// <returns> Point order. </returns>
        /// 
        public int GetOrder()
        {
            return m_native->GetOrder();
        }


        /// <summary>
        /// Check if a given point is defined for a given curve type
        /// </summary>
        /// <param name="curveType">curve type to check (see enumeration)</param>
        /// <param name="pointType">point type to check (see enumeration)</param>
        /// <returns>True if the point and curve type are defined</returns>
        /// 
        public bool CheckCurveAndPointType(int curveType, int pointType)
        {
            return 0 != m_native->CheckCurveAndPointType(curveType, pointType);
        }


        /// <summary>
        /// Check if a data point represents a curve break
        /// </summary>
        /// 
        public bool IsCurveBreak()
        {
            return 0 != m_native->IsCurveBreak();
        }

        /// <summary>
        /// Check if a data point represents a loop break
        /// </summary>
        /// 
        public bool IsLoopBreak()
        {
            return 0 != m_native->IsLoopBreak();
        }

        /// <summary>
        /// Sets the curve break flag for this point.
        /// </summary>
        /// 
        public void SetCurveBreak(bool value)
        {
            // The flags are sent to the native side as a byte, 1 or 0.
            m_native->SetCurveBreak(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// Sets the loop break flag of this point.
        /// </summary>
        /// 
        public void SetLoopBreak(bool value)
        {
            m_native->SetLoopBreak(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// Zero initializes the point structure.
        /// </summary>
        /// 
        public void Zero()
        {
            m_native->Zero();
        }
    }
}
