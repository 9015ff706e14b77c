namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Sin curve 
    /// </summary>
    public class CMSConstructionSinCurve : CMSConstructionGeom
    {
        /// <summary>
        /// Start X
        /// </summary>
        private double _startX;

        /// <summary>
        /// End X
        /// </summary>
        private double _endX;

        /// <summary>
        /// Amplitude
        /// </summary>
        private double _amplitude;
        
        /// <summary>
        /// Wavelength
        /// </summary>
        private double _waveLength;

        /// <summary>
        /// Offset Y
        /// </summary>
        private double _offsetY;

        /// <summary>
        /// Divisions
        /// </summary>
        private int _divisions;

        /// <summary>
        /// Start X
        /// </summary>
        public double StartX
        {
            get { return _startX; }
        }

        /// <summary>
        /// End X
        /// </summary>
        public double EndX
        {
            get { return _endX; }
        }

        /// <summary>
        /// Amplitude
        /// </summary>
        public double Amplitude
        {
            get { return _amplitude; }
        }

        /// <summary>
        /// Wave length
        /// </summary>
        public double WaveLength
        {
            get { return _waveLength; }
        }

        /// <summary>
        /// Offset Y
        /// </summary>
        public double OffsetY
        {
            get { return _offsetY; }
        }

        /// <summary>
        /// Divisions
        /// </summary>
        public int Divisions
        {
            get { return _divisions; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="StartX"></param>
        /// <param name="EndX"></param>
        /// <param name="Amplitude"></param>
        /// <param name="WaveLength"></param>
        /// <param name="nDivisions"></param>
        public CMSConstructionSinCurve(string sID, double StartX, double EndX, double Amplitude, double WaveLength, double offsetY, int nDivisions)
            : base(sID, CMSConstructionGeomType.cmsContructionSinCurve)
        {
            _startX = StartX;
            _endX = EndX;
            _amplitude = Amplitude;
            _waveLength = WaveLength;
            _offsetY = offsetY;
            _divisions = nDivisions;
        }
    }
}
