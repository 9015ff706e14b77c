/*
 * Geometry entity that describes a sine curve by its start and end x, amplitude, wavelength,
 * vertical offset and number of divisions. All values are fixed by the constructor and exposed
 * only through getters, so a different curve needs a new instance.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSSinCurve : CMSGeomEntity
    {
        private double _startX;
        private double _endX;
        private double _amplitude;
        private double _waveLength;
        private double _offsetY;
        private int _divisions;
    
        public double StartX {
            get
            {
                return _startX;
            }
        }

        public double EndX 
        {
            get
            {
                return _endX;
            }
        }

        public double Amplitude 
        {
            get
            {
                return _amplitude;
            }
        }

        public double WaveLength 
        {
            get
            {
                return _waveLength;
            }
        }

        public double OffsetY 
        {
            get
            {
                return _offsetY;
            }
        }

        public int Divisions
        {
            get
            {
                return _divisions;
            }
        }
    
        /// <summary>
        /// The values are stored exactly as given. Nothing checks that EndX exceeds StartX, or that
        /// WaveLength or nDivisions is positive.
        /// </summary>
        public CMSSinCurve(string sID, 
                           double StartX,
                           double EndX,
                           double Amplitude,
                           double WaveLength,
                           double offsetY,
                           int nDivisions)
            :
            base(sID, CMSGeomEntityType.cmsSinCurve)
        {
            _startX = StartX;
            _endX = EndX;
            _amplitude = Amplitude;
            _waveLength = WaveLength;
            // The lowercase offsetY parameter fills _offsetY, which the OffsetY getter returns.
            _offsetY = offsetY;
            _divisions = nDivisions;
        }
    }
}
