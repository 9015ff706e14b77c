namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// Defines the <see cref="SLPoint" />.
    /// </summary>
    [Serializable]
    public class SLPoint
    {
        #region Fields

        /// <summary>
        /// Defines the mPoint.
        /// </summary>
        private Pair mPoint;

        /// <summary>
        /// Defines the mPiece.
        /// </summary>
        private Piece mPiece;

        /// <summary>
        /// Defines the mFace.
        /// </summary>
        private Face mFace;

        /// <summary>
        /// Defines the mFullPower.
        /// </summary>
        private bool mFullPower;

        /// <summary>
        /// Defines the mRadius.
        /// </summary>
        private double mRadius;

        /// <summary>
        /// Defines the mDimRef.
        /// </summary>
        private DimensionReference mDimRef;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SLPoint"/> class.
        /// </summary>
        /// <param name="face">The face<see cref="Face"/>.</param>
        /// <param name="currentPiece">The currentPiece<see cref="Piece"/>.</param>
        public SLPoint(Face face, Piece currentPiece)
        {
            // Face and Piece are kept as the references passed in, with no check for null.
            mFace = face;
            mPiece = currentPiece;
            // Point starts as a fresh Pair so callers can set its coordinates at once. Radius,
            // FullPower and DimRef stay 0, false and null until set.
            mPoint = new Pair();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Point.
        /// </summary>
        public Pair Point { get { return mPoint; } set { mPoint = value; } }

        /// <summary>
        /// Gets or sets the Piece.
        /// </summary>
        public Piece Piece { get { return mPiece; } set { mPiece = value; } }

        /// <summary>
        /// Gets or sets the Face.
        /// </summary>
        public Face Face { get { return mFace; } set { mFace = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether FullPower.
        /// </summary>
        public bool FullPower { get { return mFullPower; } set { mFullPower = value; } }

        /// <summary>
        /// Gets or sets the Radius.
        /// </summary>
        public double Radius { get { return mRadius; } set { mRadius = value; } }

        /// <summary>
        /// Gets or sets the DimRef.
        /// </summary>
        public DimensionReference DimRef { get { return mDimRef; } set { mDimRef = value; } }

        #endregion
    }
}
