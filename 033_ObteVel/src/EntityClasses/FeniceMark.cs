namespace ObteVel.EntityClasses
{
    /// <summary>
    /// The mark text signed on a piece and where along it.
    /// </summary>
    public class FeniceMark
    {
        public double X { get; set; }
        public string Mark { get; set; }
    }
}
