namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="SLPolyLine" />.
    /// </summary>
    [Serializable]
    public class SLPolyLine
    {
        #region Fields

        /// <summary>
        /// Defines the mPiece.
        /// </summary>
        private Piece mPiece;

        /// <summary>
        /// Defines the mFace.
        /// </summary>
        private Face mFace;

        /// <summary>
        /// Defines the mSLPoints.
        /// </summary>
        private List<SLPoint> mSLPoints;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SLPolyLine"/> class.
        /// </summary>
        /// <param name="currentPiece">The currentPiece<see cref="Piece"/>.</param>
        public SLPolyLine(Piece currentPiece)
        {
            // The piece is kept as passed in. Face stays null until assigned, unlike SLPoint,
            // which takes its face in the constructor.
            mPiece = currentPiece;
            // Starts with no points. SLPoints returns this same list, so points added through it
            // belong to this polyline.
            mSLPoints = new List<SLPoint>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SLPoints.
        /// </summary>
        public List<SLPoint> SLPoints { get { return mSLPoints; } set { mSLPoints = value; } }

        /// <summary>
        /// Gets or sets the Face.
        /// </summary>
        public Face Face { get { return mFace; } set { mFace = value; } }

        /// <summary>
        /// Gets or sets the Piece.
        /// </summary>
        public Piece Piece { get { return mPiece; } set { mPiece = value; } }

        #endregion
    }
}
