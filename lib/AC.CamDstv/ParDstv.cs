namespace AC.CamDstv
{
    /// <summary>
    /// Settings of a cam to DSTV conversion: the DSTV notch version and the corner angles (in
    /// degrees) between which a corner is written as a notch.
    /// </summary>
    public class ParDstv
    {
        public enum NotchVersion
        {
            None,
            V315
        }

        public NotchVersion DstvNotchVersion { get; set; }
        public double MinimumAngleForNotches { get; set; }
        public double MaximumAngleForNotches { get; set; }
    }
}
