using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A standard flat bar size. Flats sort by width, then thickness, both ascending.
    /// </summary>
    public class Flat : IComparable<Flat>
    {
        public Flat(double width, double thickness)
        {
            Width = width;
            Thickness = thickness;
        }

        public double Width { get; private set; }

        public double Thickness { get; private set; }

        public int CompareTo(Flat other)
        {
            int byWidth = Width.CompareTo(other.Width);
            return byWidth != 0 ? byWidth : Thickness.CompareTo(other.Thickness);
        }
    }
}
