namespace ObteVel
{
    /// <summary>
    /// The mitre angles (degrees) at the start and end of a piece.
    /// </summary>
    public class Mitres
    {
        public Mitres(double start, double end)
        {
            Start = start;
            End = end;
        }

        public double Start { get; private set; }
        public double End { get; private set; }
    }
}
