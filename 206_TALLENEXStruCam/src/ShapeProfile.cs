namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="ShapeProfile" />.
    /// </summary>
    [Serializable]
    public class ShapeProfile
    {
        #region Fields

        /// <summary>
        /// Defines the mThickness.
        /// </summary>
        private double mThickness;

        /// <summary>
        /// Defines the mDirection.
        /// </summary>
        private int mDirection;

        /// <summary>
        /// Defines the mHolesReversed.
        /// </summary>
        private bool mHolesReversed;

        /// <summary>
        /// Defines the mVertices.
        /// </summary>
        private List<ShapeProfileVertex> mVertices;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeProfile"/> class.
        /// </summary>
        public ShapeProfile()
        {
            // The list is created here so a new profile reports NumberOfVertices as 0 and accepts
            // vertices through Vertices.Add with no set-up. Vertices returns this same list, so
            // changes made through it change the profile itself. Thickness, Direction and
            // HolesReversed stay 0, 0 and false until assigned.
            mVertices = new List<ShapeProfileVertex>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the NumberOfVertices.
        /// </summary>
        public int NumberOfVertices { get { return mVertices.Count; } }

        /// <summary>
        /// Gets or sets the Thickness.
        /// </summary>
        public double Thickness { get { return mThickness; } set { mThickness = value; } }

        /// <summary>
        /// Gets or sets the Direction.
        /// </summary>
        public int Direction { get { return mDirection; } set { mDirection = value; } }

        /// <summary>
        /// Gets or sets the Vertices.
        /// </summary>
        public IList<ShapeProfileVertex> Vertices { get { return mVertices; } set { mVertices = value == null ? null : (value as List<ShapeProfileVertex> ?? new List<ShapeProfileVertex>(value)); } }

        /// <summary>
        /// Gets or sets the HolesReversed.
        /// </summary>
        public bool HolesReversed { get { return mHolesReversed; } set { mHolesReversed = value; } }

        #endregion
    }

    /// <summary>
    /// Defines the <see cref="ShapeProfileVertex" />.
    /// </summary>
    [Serializable]
    public class ShapeProfileVertex
    {
        #region Fields

        /// <summary>
        /// Defines the mContourFaceCode.
        /// </summary>
        private string mContourFaceCode;

        /// <summary>
        /// Defines the mHoleFaceCode.
        /// </summary>
        private string mHoleFaceCode;

        /// <summary>
        /// Defines the mRadius.
        /// </summary>
        private double mRadius;

        /// <summary>
        /// Defines the mX.
        /// </summary>
        private double mX;

        /// <summary>
        /// Defines the mY.
        /// </summary>
        private double mY;

        /// <summary>
        /// Defines the mContourYOriginX.
        /// </summary>
        private double mContourYOriginX;

        /// <summary>
        /// Defines the mContourYOriginY.
        /// </summary>
        private double mContourYOriginY;

        /// <summary>
        /// Defines the mContourYDirectionX.
        /// </summary>
        private double mContourYDirectionX;

        /// <summary>
        /// Defines the mHoleYOriginY.
        /// </summary>
        private double mHoleYOriginY;

        /// <summary>
        /// Defines the mContourYDirectionY.
        /// </summary>
        private double mContourYDirectionY;

        /// <summary>
        /// Defines the mHoleYDirection.
        /// </summary>
        private int mHoleYDirection;

        /// <summary>
        /// Defines the mHoleYOriginX.
        /// </summary>
        private double mHoleYOriginX;

        /// <summary>
        /// Defines the mCentreOrigin.
        /// </summary>
        private int mCentreOrigin;

        /// <summary>
        /// Defines the mPlateThickness.
        /// </summary>
        private double mPlateThickness;

        /// <summary>
        /// Defines the mMinYBoundary.
        /// </summary>
        private double mMinYBoundary;

        /// <summary>
        /// Defines the mMaxYBoundary.
        /// </summary>
        private double mMaxYBoundary;

        /// <summary>
        /// Defines the mSideBoundary.
        /// </summary>
        private double mSideBoundary;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ContourFaceCode.
        /// </summary>
        public string ContourFaceCode { get { return mContourFaceCode; } set { mContourFaceCode = value; } }

        /// <summary>
        /// Gets or sets the HoleFaceCode.
        /// </summary>
        public string HoleFaceCode { get { return mHoleFaceCode; } set { mHoleFaceCode = value; } }

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        public double X { get { return mX; } set { mX = value; } }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        public double Y { get { return mY; } set { mY = value; } }

        /// <summary>
        /// Gets or sets the Radius.
        /// </summary>
        public double Radius { get { return mRadius; } set { mRadius = value; } }

        /// <summary>
        /// Gets or sets the ContourYOriginX.
        /// </summary>
        public double ContourYOriginX { get { return mContourYOriginX; } set { mContourYOriginX = value; } }

        /// <summary>
        /// Gets or sets the ContourYOriginY.
        /// </summary>
        public double ContourYOriginY { get { return mContourYOriginY; } set { mContourYOriginY = value; } }

        /// <summary>
        /// Gets or sets the ContourYDirectionX.
        /// </summary>
        public double ContourYDirectionX { get { return mContourYDirectionX; } set { mContourYDirectionX = value; } }

        /// <summary>
        /// Gets or sets the ContourYDirectionY.
        /// </summary>
        public double ContourYDirectionY { get { return mContourYDirectionY; } set { mContourYDirectionY = value; } }

        /// <summary>
        /// Gets or sets the HoleYOriginX.
        /// </summary>
        public double HoleYOriginX { get { return mHoleYOriginX; } set { mHoleYOriginX = value; } }

        /// <summary>
        /// Gets or sets the HoleYOriginY.
        /// </summary>
        public double HoleYOriginY { get { return mHoleYOriginY; } set { mHoleYOriginY = value; } }

        /// <summary>
        /// Gets or sets the HoleYDirection.
        /// </summary>
        public int HoleYDirection { get { return mHoleYDirection; } set { mHoleYDirection = value; } }

        /// <summary>
        /// Gets or sets the CentreOrigin.
        /// </summary>
        public int CentreOrigin { get { return mCentreOrigin; } set { mCentreOrigin = value; } }

        /// <summary>
        /// Gets or sets the PlateThickness.
        /// </summary>
        public double PlateThickness { get { return mPlateThickness; } set { mPlateThickness = value; } }

        /// <summary>
        /// Gets or sets the MinYBoundary.
        /// </summary>
        public double MinYBoundary { get { return mMinYBoundary; } set { mMinYBoundary = value; } }

        /// <summary>
        /// Gets or sets the MaxYBoundary.
        /// </summary>
        public double MaxYBoundary { get { return mMaxYBoundary; } set { mMaxYBoundary = value; } }

        /// <summary>
        /// Gets or sets the SideBoundary.
        /// </summary>
        public double SideBoundary { get { return mSideBoundary; } set { mSideBoundary = value; } }

        #endregion
    }
}
