namespace TALLENEX.Dstv
{
    /// <summary>
    /// The four sides a piece is viewed from.
    /// </summary>
    public enum ViewFace
    {
        Top,
        Bottom,
        Front,
        Rear
    }

    /// <summary>
    /// Turns between the view letters T (top), F (front), B (bottom) and R (rear). Going round
    /// the section the sides follow one another as T, F, B, R and back to T.
    /// </summary>
    public static class View
    {
        private const string RING = "TFBR";

        /// <summary>
        /// The neighbouring side one quarter turn away: turning right steps back round the ring
        /// (F gives T), turning left steps on (F gives B). Four turns the same way give the side
        /// started from. A letter not in the ring is returned unchanged.
        /// </summary>
        public static string NextViewFace(string viewFace, bool rotateRight)
        {
            int index = IndexOf(viewFace);
            if (index < 0)
            {
                return viewFace;
            }

            int next = rotateRight ? index + RING.Length - 1 : index + 1;
            return RING[next % RING.Length].ToString();
        }

        /// <summary>
        /// The side half a turn away: T and B swap, F and R swap.
        /// </summary>
        public static string OppositeVerticalFace(string viewFace)
        {
            int index = IndexOf(viewFace);
            if (index < 0)
            {
                return viewFace;
            }

            return RING[(index + 2) % RING.Length].ToString();
        }

        private static int IndexOf(string viewFace)
        {
            if (string.IsNullOrEmpty(viewFace) || viewFace.Length != 1)
            {
                return -1;
            }

            return RING.IndexOf(viewFace[0]);
        }
    }
}
