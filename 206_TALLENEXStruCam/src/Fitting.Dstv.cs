namespace TALLENEX.StruCam
{
    /// <summary>
    /// What a DSTV signature (SI) carries beyond a cam fitting: its text height and the edge its
    /// position is measured from.
    /// </summary>
    public partial class Fitting
    {
        public double Height { get; set; }
        public DimensionReference? DstvDimensionalReference { get; set; }
    }
}
