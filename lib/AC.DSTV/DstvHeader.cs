namespace AC.DSTV
{
    /// <summary>
    /// The ST block of a DSTV file: identification, material, profile dimensions and end cuts.
    /// </summary>
    public class DstvHeader
    {
        public string OrderIdentification { get; set; }
        public string DrawingIdentification { get; set; }
        public string PhaseIdentification { get; set; }
        public string PieceIdentification { get; set; }
        public string SteelQuality { get; set; }
        public int Quantity { get; set; }
        public string ProfileName { get; set; }
        public string ProfileCode { get; set; }
        public DstvUtility.Shape Shape { get; set; }
        public double Length { get; set; }
        public double ProfileHeight { get; set; }
        public double FlangeWidth { get; set; }
        public double FlangeThickness { get; set; }
        public double WebThickness { get; set; }
        public double RootRadius { get; set; }
        public double WeightPerMetre { get; set; }
        public double PaintingSurfacePerMetre { get; set; }
        public double WebStartMitre { get; set; }
        public double WebEndMitre { get; set; }
        public double FlangeStartMitre { get; set; }
        public double FlangeEndMitre { get; set; }

        /// <summary>
        /// The width of a box section is its flange width.
        /// </summary>
        public double ProfileWidth
        {
            get { return FlangeWidth; }
        }
    }
}
