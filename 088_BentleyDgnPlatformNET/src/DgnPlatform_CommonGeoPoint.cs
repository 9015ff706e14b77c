namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Wraps a native point it does not own. The peer must outlive this wrapper.
    /// </summary>
    public unsafe class GeoPoint
    {
        private unsafe Bentley.GeoPoint* m_native;

        //! <summary> Constructor to wrap a native GeoPoint peer. </summary>
        //! <param name="peer"> Native GeoPoint instance to be wrapped. </param>
        //! <returns> None </returns>

        internal unsafe GeoPoint(Bentley.GeoPoint* peer)
        {
            this.m_native = peer;
        }

        public void Init(double longitudeValue, double latitudeValue, double elevationValue)
		{
			// All three values are passed to the native Init unchanged, with no range check on
			// longitude or latitude here.
			this.m_native->Init (longitudeValue, latitudeValue, elevationValue);
		}
    }

    public unsafe class GeoPoint2d
    {
        private unsafe Bentley.GeoPoint2d* m_native;

        //! <summary> Constructor to wrap a native GeoPoint2d peer. </summary>
        //! <param name="peer"> Native GeoPoint2d instance to be wrapped. </param>
        //! <returns> None </returns>

        internal unsafe GeoPoint2d(Bentley.GeoPoint2d* peer)
        {
            this.m_native = peer;
        }

        /// <summary>
        /// The two-dimensional form sets only longitude and latitude, with no elevation.
        /// </summary>
        public void Init(double longitudeValue, double latitudeValue)
		{
			this.m_native->Init (longitudeValue, latitudeValue);
		}
    }
}
