namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Represents the result of a call to <see cref="AuxiliaryCoordinateSystem.PointFromString()"/>. It is worth noting that this class is different from the native one, NORLANIAPointFromStringResult. There is no m_displayedString available for managed code; 
    /// that is implemented as a simple function in terms of the other properties.
    /// </summary>
    public class PointFromStringResult
    {
        /// <summary>
        /// The object is immutable: all fields are set once in the constructor and exposed only
        /// through getters.
        /// </summary>
        private StatusInt m_status;
        private Bentley.GeometryNET.DPoint3d m_point;
        private string m_errorMessage;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="status">An indication of success or failure</param>
        /// <param name="point">A reference to the resulting Point</param>
        /// <param name="errorMessage">An error message</param>
        public PointFromStringResult(StatusInt status, Bentley.GeometryNET.DPoint3d point, string errorMessage)
        {
            m_status = status;
            m_point = point;
            // The error message is stored as given and may be null.
            m_errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets an indication of success or failure
        /// </summary>
        public StatusInt Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Gets the resulting Point
        /// </summary>
        public Bentley.GeometryNET.DPoint3d Point
        {
            get { return m_point; }
        }

        /// <summary>
        /// Gets an error message if something has gone wrong
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }
    }

    /// <summary>
    /// Represents the result of a call to <see cref="AuxiliaryCoordinateSystem.StringFromPoint()"/>.
    /// </summary>
    public class StringFromPointResult
    {
        /// <summary>
        /// Immutable result, set once in the constructor.
        /// </summary>
        private StatusInt m_status;
        private string m_auxString;
        private string m_errorMessage;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="status">An indication of success or failure</param>
        /// <param name="result">A string representing the source Point</param>
        /// <param name="errorMessage">An error message</param>
        public StringFromPointResult(StatusInt status, string result, string errorMessage)
        {
            m_status = status;
            // The result string is stored as given; on failure it may be null or empty, depending
            // on the caller.
            m_auxString = result;
            m_errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets an indication of success or failure
        /// </summary>
        public StatusInt Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Gets a string representing the source Point
        /// </summary>
        public string ResultString
        {
            get { return m_auxString; }
        }

        /// <summary>
        /// Gets an error message if something has gone wrong
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }
    }
}
