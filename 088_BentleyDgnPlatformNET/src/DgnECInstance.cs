// What 010 (Bentley.ModelingFramework.MicrostationTools) calls on DgnECInstance: a length in millimetres
// as units of resolution (UORs). The native core stand-in's design files (stubs/DgnPlatform, Bentley.DgnPlatform.Store)
// carry no units-of-resolution scale, so a model there holds one UOR per millimetre.
namespace Bentley.DgnPlatformNET
    {
    public partial class DgnECInstance
        {
        private const double UorsPerMillimetre = 1.0;

        /// <summary>The length in millimetres as units of resolution.</summary>
        public static double GetUORFromMM (double valueInMM)
            {
            return valueInMM * UorsPerMillimetre;
            }
        }
    }
