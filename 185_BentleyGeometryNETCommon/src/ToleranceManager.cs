/*
 * Holds a distance tolerance and a fraction tolerance, each passed through Restrict against a
 * fixed range when set. It also keeps a fraction interval widened by the fraction tolerance on
 * both sides. A shared Default instance is created on first read and can be replaced.
 */
namespace Bentley.GeometryNET.Common
{
    public class ToleranceManager
    {
        static DSegment1d sDistanceToleranceRange = new DSegment1d (1.0e-15, 0.0001);
        static DSegment1d sFractionToleranceRange = new DSegment1d (1.0e-15, 1.0e-6);

        double mDistanceTolerance;
        double mFractionTolerance;
        DSegment1d mTolerancedFractionInterval;
        static ToleranceManager mDefaultToleranceManager = null;

        public static ToleranceManager Default
        {
            get 
            {
                if (mDefaultToleranceManager == null)
                    mDefaultToleranceManager = new ToleranceManager ();
        
                return mDefaultToleranceManager;
            }

            set
            {
                mDefaultToleranceManager = value;
            }
        }

        public ToleranceManager ()
        {
            // These go through the properties rather than the fields so that the widened fraction
            // interval used by the fraction checks is also built.
            DistanceTolerance = 1.0e-10;
            FractionTolerance = 1.0e-12;
           }

        public double DistanceTolerance
        {
            get { return mDistanceTolerance; }
      
            set { mDistanceTolerance = sDistanceToleranceRange.Restrict (value); }
        }

        public double DistanceToleranceSquared
        {
            get { return mDistanceTolerance * mDistanceTolerance; }
        }   
 
        public double FractionTolerance
        {
            get { return mFractionTolerance; }
    
            set
            {
                mFractionTolerance = sFractionToleranceRange.Restrict (value);
                // With a tolerance of 1e-12 this is [-1e-12, 1 + 1e-12], so fractions within 1e-12
                // beyond 0 or 1 fall inside it.
                mTolerancedFractionInterval =  new DSegment1d(-mFractionTolerance, 1.0 + mFractionTolerance);
            }
        }  

        /// <summary>
        /// With a tolerance of 1e-10, 5e-11 gives 0 and -2e-10 gives -1; values within the
        /// tolerance count as zero.
        /// </summary>
        public int SignOfTolerancedDistance (double a)
        {
            if (a < -mDistanceTolerance)
                return -1;

            if (a > mDistanceTolerance)
                return 1;

            return 0;
        }  

        public bool ValidFraction(double fraction, ParameterExtensionCode code)
            {
            return mTolerancedFractionInterval.ExtensionContains (fraction, code);
            }
        public bool ValidFractionInterval(double fraction0, double fraction1, ParameterExtensionCode code)
            {
            return mTolerancedFractionInterval.ExtensionOverlaps (fraction0, fraction1, code);
            }
        public DSegment1d ExtendedFractionInterval(ParameterExtensionCode code)
            {
            return mTolerancedFractionInterval.Extend (code);
            }

    }
}
