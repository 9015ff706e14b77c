/*
 * Serializable holder of public fields describing an arc: its Circle, chord length, angle, vertex
 * type and Iextent.
 */
using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Summary description for ArcData.
    /// </summary>
    [Serializable]
    public class ArcData
    {
        public Circle Circ;
        public double ChordLength;
        public double Angle;
        public VertexType ArcVertex;
        public int Iextent;
        public ArcData()
        {
        }
    }
}
