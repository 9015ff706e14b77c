/*
 * Mirrors a camera's viewing angle, focal length and X, Y, Z position as a blittable struct whose
 * properties simply read and write private fields. Explicit layout pins each field to a fixed byte
 * offset, so the whole struct is 40 bytes and its binary shape does not depend on declaration
 * order.
 */
using System.Runtime.InteropServices;


namespace Bentley.DgnPlatformNET
{
    //! <summary> Struct to hold camera information for each View. </summary> 
    [StructLayout(LayoutKind.Explicit, Pack=8)]
    public struct CameraInfo
    {
        /// <summary>
        /// Each double takes 8 bytes, so the offsets 0, 8, 16, 24 and 32 must stay 8 apart; a
        /// smaller step would make two fields overlap and writing one would corrupt the other.
        /// </summary>
        [FieldOffset(0)]
        private double angle;
	    
        [FieldOffset(8)]
        private double focalLength;

        [FieldOffset(16)]
        private double positionX;

        [FieldOffset(24)]
        private double positionY;

        [FieldOffset(32)]
        private double positionZ;

        public double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        public double FocalLength
        {
            get
            {
                return focalLength;
            }
            set
            {
                focalLength = value;
            }
        }

        public double PositionX
        {
            get
            {
                return positionX;
            }
            set
            {
                positionX = value;
            }
        }

        public double PositionY
        {
            get
            {
                return positionY;
            }
            set
            {
                positionY = value;
            }
        }

        public double PositionZ
        {
            get
            {
                return positionZ;
            }
            set
            {
                positionZ = value;
            }
        }
    };
}
