/*
 * PieceView turns a structural steel piece into a drawable model of its faces, and also provides a
 * static helper that works out the tool-clash zones on a DSTV face. The constructor first adjusts
 * channels, angles and (in DSTV mode) universal beams whose flanges differ in height. It then
 * calls PopulateFromPiece, which builds one ProfileView per face, then the bends and a 3D solid
 * drilled with the holes, then shortened sections, the layout and the copes. Copes are detected
 * side by side from the contours, and a cope comment block is then applied; if the block does not
 * reproduce the existing face geometry, the cached solids and cope are restored. The view scale
 * set by the host is used to size snap tolerance and line patterns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.DSTV;
using static TALLENEX.DSTV.DstvUtility;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.StruCam;

namespace TALLENEX.Applications.Cam
{
	/// <summary>
	///     A class that implements the PieceView component. Describes the structure of the piece being viewed.
	/// </summary>
	public partial class PieceView : IUnitsProvider
	{
		/// <summary>
		/// Builds the bands, measured across the face height, where a tool of the given diameter
		/// would hit an internal plate. Front and rear flange faces use the flange thickness and
		/// every other face uses the web thickness. Top bands start at 0 and bottom bands at
		/// faceHeight minus the zone size, so a 200 high face with a 30 zone gets bands 0–30 and
		/// 170–200. Shapes not handled by the switch give an empty list.
		/// </summary>
		public static List<InternalPlateDimension> GetToolAndInternalPlateClashDimensionsForDSTVFace(Shape dstvShape, Face faceInDstv, double faceHeight, double flangeThickness, double webThickness, double rootRadius, double toolSafetyMargin, double toolDiameter)
		{
			List<InternalPlateDimension> dims = new List<InternalPlateDimension>();
			double thicknessOfMaterialImposingOnFace = (faceInDstv == Face.FrontFlange || faceInDstv == Face.RearFlange) ? flangeThickness : webThickness;
			double safetyZoneSize = GetInternalPlateSafetyZoneSizeForTool(dstvShape, thicknessOfMaterialImposingOnFace, rootRadius, toolSafetyMargin, toolDiameter);
			double startOfSafetyZoneTop = 0.0;
			double startOfSafetyZoneBot = faceHeight - safetyZoneSize;

			switch (dstvShape)
			{
			// Channels get a top and a bottom band on every face, whichever face is asked for.
			case Shape.V: //In a channel, the shape may be in two places, or not at all.
				dims.Add(new InternalPlateDimension(startOfSafetyZoneTop, safetyZoneSize, InternalPlateDimension.LocationOnFace.Top));
				dims.Add(new InternalPlateDimension(startOfSafetyZoneBot, safetyZoneSize, InternalPlateDimension.LocationOnFace.Bot));
				break;

			// For this shape only the front and rear flange faces get bands; any other face
			// returns an empty list.
			case Shape.E:
				if (faceInDstv == Face.FrontFlange || faceInDstv == Face.RearFlange)
				{
					dims.Add(new InternalPlateDimension(startOfSafetyZoneTop, safetyZoneSize, InternalPlateDimension.LocationOnFace.Top));
					dims.Add(new InternalPlateDimension(startOfSafetyZoneBot, safetyZoneSize, InternalPlateDimension.LocationOnFace.Bot));
				}
				break;

			// Only the front flange gets bands here.
			case Shape.T:
				if (faceInDstv == Face.FrontFlange)
				{
					dims.Add(new InternalPlateDimension(startOfSafetyZoneTop, safetyZoneSize, InternalPlateDimension.LocationOnFace.Top));
					dims.Add(new InternalPlateDimension(startOfSafetyZoneBot, safetyZoneSize, InternalPlateDimension.LocationOnFace.Bot));
				}
				break;

			// An angle gets one band: at the top of the bottom flange face, or at the bottom of
			// the front flange face.
			case Shape.L: //If this profile is flipped around its major axis, then the flange may cut through the profile we're looking at, so label on the flange
				switch (faceInDstv)
				{
				case Face.BottomFlange:
					dims.Add(new InternalPlateDimension(0.0, safetyZoneSize, InternalPlateDimension.LocationOnFace.Top));
					break;
				case Face.FrontFlange:
					dims.Add(new InternalPlateDimension(faceHeight - safetyZoneSize, safetyZoneSize, InternalPlateDimension.LocationOnFace.Bot));
					break;
				}
				break;
			case Shape.O: //SHS and RHS
				if (faceInDstv == Face.FrontFlange)
				{
					// The band is centred on the face: it covers the safety distance beyond the
					// wall on each side plus the wall itself. For a safety zone of 25 and wall 5,
					// size = 2·20 + 5 = 45, and on a 100 high face top = 50 − 22.5 = 27.5. The
					// half height is rounded through float before use.
					double size = ((safetyZoneSize - thicknessOfMaterialImposingOnFace) * 2.0) + thicknessOfMaterialImposingOnFace;
					double top = (float)(faceHeight * 0.5) - (size * 0.5);
					dims.Add(new InternalPlateDimension(top, size, InternalPlateDimension.LocationOnFace.Mid));
				}
				else if (faceInDstv == Face.TopFlange)
				{
					dims.Add(new InternalPlateDimension(startOfSafetyZoneTop, safetyZoneSize, InternalPlateDimension.LocationOnFace.Top));
				}
				else if (faceInDstv == Face.BottomFlange)
				{
					dims.Add(new InternalPlateDimension(startOfSafetyZoneBot, safetyZoneSize, InternalPlateDimension.LocationOnFace.Bot));
				}
				break;
			}

			return dims;
		}

		/// <summary>
		/// Gives the distance from the face edge that the tool must stay clear of. Channels measure
		/// from the root radius line. Every other shape adds the plate thickness, the larger of the
		/// root radius and the tool radius, and the margin; for example t=10, r=8, D=20, margin 2
		/// gives 10 + 10 + 2 = 22.
		/// </summary>
		private static double GetInternalPlateSafetyZoneSizeForTool(Shape dstvShape, double internalPlateThickness, double rootRadius, double toolSafetyMargin, double toolDiameter)
		{
			if (dstvShape == Shape.V)
			{
				// For channel webs, the clash considerations states that a margin is measured from the root radiius line, so:
				return rootRadius + toolSafetyMargin;
			}
			else
			{
				// Consider T-sections, where the root radius is large; thus the clash is determined from the setback of the flange thickness, dependeing on if a drill is used on the tip
				double drillAdjustment = Math.Max(rootRadius, toolDiameter * 0.5);

				return internalPlateThickness + drillAdjustment + toolSafetyMargin;
			}
		}

		private List<ProfileView> mProfileViews = new List<ProfileView>();
		private const float DistanceBetweenSections = 50F;
		private double mPieceLength;
		private ShapeType mShapeType;
		private float mRootRadius;
		private float mDesiredDisplayLength;
		private float mViewScale = 1F;
		private PointF mViewOffset = PointF.Empty;
		/// <summary>
		/// Tolerance in screen terms; ScaledSnapTolerance divides it by the view scale to give
		/// model units.
		/// </summary>
		private const double SnapTolerance = 50;
		private List<DrawSection> mDrawSections = new List<DrawSection>();
		private RectangleF mDrawingBounds;
		private float mDrawingScale;
		private Piece mOriginalPiece;
		private bool mDisableShortenedSections;
		private FontFamily mFontFamily = System.Drawing.FontFamily.GenericSansSerif;
		private Font mDrawFont;
		private DrawSection mActiveDrawSection;
		private UnitsOfMeasurement mUnits;
		private int mImperialPrecision = 16;
		private List<Measurement> mMeasurements = new List<Measurement>();
		private List<Scribe> mScribes = new List<Scribe>();
		private List<Split> mSplits = new List<Split>();
		private bool mBaseline = true;
		private DisplayMode mMode;
		private Solid3D mSolid3D;
		private bool mDisplayLimits;
		private bool mDisplaySectionLines;
		private bool mDisplayAllFaces;
		private bool mFirstAngleProjection;
		private float mDistanceFromEdgeCoefficient = 1.25F;
		private SnapsManager mSnapsManager;
		private List<HoleView> mHoles = new List<HoleView>();
		private List<BendView> mBends = new List<BendView>();
		private double mFaceIndicatorOffset;
		private string mStampText = string.Empty;
		private Vector2 mStampPosition;
		private FaceType mStampFace;
		private double mStampTextAngle;
		private bool mViewOnlyMode;
		private RectangleF? mBorderRect;
		private Cope mCope;
		private CopeCommentBlock mCopeCommentBlock;
		private bool mWriteCopeCommentBlock;

		/// <summary>
		/// Stays null unless the static debug primitive collection exists when the constructor
		/// runs.
		/// </summary>
		Dictionary<Face, List<PieceViewDebugRenderPrimitive>> mDebugRenderPrimitives;

		/// <inheritdoc />
		public PieceView(Piece piece, CopeCommentBlock copeCommentBlock, DisplayMode mode, bool viewOnlyMode)
		{
			// Mode, view-only flag and the snaps manager are set before PopulateFromPiece, which
			// runs later in the constructor.
			mMode = mode;
			mViewOnlyMode = viewOnlyMode;
			mSnapsManager = new SnapsManager(this);

			mDisableShortenedSections = false;
			mOriginalPiece = piece;
			mCopeCommentBlock = copeCommentBlock;

			//By definition, comment blocks should be written if one is found
			mWriteCopeCommentBlock = mCopeCommentBlock != null && mCopeCommentBlock.Valid;

			//Exceptions to the rule...
			if (mOriginalPiece.IsAChannel())
			{
				// Channels and angles take these branches before the UB check, so the UB handling
				// below never applies to them.
				PrepareChannel(mOriginalPiece);
			}
			else if (mOriginalPiece.IsAAngle())
			{
				PrepareAngle(mOriginalPiece);
			}
			else if (mOriginalPiece.Section.Shape.ToUpper() == "UB" && mode == DisplayMode.Dstv)
			{
				//For unwelded universal beams, ensure the flanges are drawn the same length by converting to an asymmetric beam
				Profile flange1Face = mOriginalPiece.GetProfile(Face.TopFlange);
				// Both flange profiles must exist; if either one is missing, the section is left
				// as it is.
				Profile flange2Face = mOriginalPiece.GetProfile(Face.BottomFlange);

				if (flange1Face != null && flange2Face != null)
				{
					Vector2 flange1Size = GetProfileBoundsSize(flange1Face);
					Vector2 flange2Size = GetProfileBoundsSize(flange2Face);

					// Only a difference of more than 1.0 in the two flange profile heights starts
					// the conversion.
					if (Math.Abs(flange1Size.Y - flange2Size.Y) > 1.0)
					{
						// Rebuilds the parameter list in place from indices 0, 2, 3 and 4, so it
						// needs at least five existing parameters. Index 2 and index 4 are each
						// written twice, and the two measured flange heights go in second and
						// third. This changes the section of the piece passed in, so the caller
						// also sees shape "ASB".
						List<double> parameters = new List<double>(mOriginalPiece.Section.Parameters);
						mOriginalPiece.Section.Parameters.Clear();
						mOriginalPiece.Section.Parameters.Add(parameters[0]);
						mOriginalPiece.Section.Parameters.Add(flange1Size.Y);
						mOriginalPiece.Section.Parameters.Add(flange2Size.Y);
						mOriginalPiece.Section.Parameters.Add(parameters[2]);
						mOriginalPiece.Section.Parameters.Add(parameters[2]);
						mOriginalPiece.Section.Parameters.Add(parameters[3]);
						mOriginalPiece.Section.Parameters.Add(parameters[4]);
						mOriginalPiece.Section.Parameters.Add(parameters[4]);
						mOriginalPiece.Section.Shape = "ASB";
					}
				}
			}

			// Runs after any section change, so the shape code and parameters it reads already
			// reflect the conversion.
			PopulateFromPiece();

			// Primitives gathered in the static collection are copied into this instance and the
			// collection is then cleared, so a later PieceView does not receive them again.
			if (ms_ConstructDebugRenderPrimitives != null)
			{
				mDebugRenderPrimitives = new Dictionary<Face, List<PieceViewDebugRenderPrimitive>>();
				foreach (var pair in ms_ConstructDebugRenderPrimitives)
				{
					var primList = new List<PieceViewDebugRenderPrimitive>();
					primList.AddRange(pair.Value);
					mDebugRenderPrimitives.Add(pair.Key, primList);
				}

				ms_ConstructDebugRenderPrimitives.Clear();
			}
		}

		public RectangleF DrawingBounds
		{
			get { return mDrawingBounds; }
		}

		internal float DrawingScale
		{
			get { return mDrawingScale; }
		}

		public ShapeType ShapeType
		{
			get { return mShapeType; }
		}

		internal List<ProfileView> ProfileViews
		{
			get
			{
				return mProfileViews;
			}
		}

		public DrawSection ActiveDrawSection
		{
			get { return mActiveDrawSection; }
		}

		public Piece OriginalPiece
		{
			get { return mOriginalPiece; }
		}

		public double PieceLength
		{
			get { return mPieceLength; }
		}

		public double RootRadius
		{
			get { return mRootRadius; }
		}

		public float DesiredDisplayLength
		{
			get { return mDesiredDisplayLength; }
		}

		public bool DisableShortenedSections
		{
			get { return mDisableShortenedSections; }
			set { mDisableShortenedSections = value; }
		}

		internal Matrix ViewTransform
		{
			get
			{
				// A new Matrix is returned on each call. Translate uses GDI+'s default prepend
				// order, so a point is offset first and then scaled: with scale 2 and offset
				// (10,0), the point (15,0) maps to (10,0).
				Matrix viewTransform = new Matrix();
				viewTransform.Scale(mViewScale, mViewScale);
				viewTransform.Translate(-mViewOffset.X, -mViewOffset.Y);

				return viewTransform;
			}
		}

		public float ViewScale
		{
			get { return mViewScale; }
			set { mViewScale = value; }
		}

		public PointF ViewOffset
		{
			get { return mViewOffset; }
			set { mViewOffset = value; }
		}

		internal double ScaledSnapTolerance
		{
			// With ViewScale 2 this gives 25 model units, so the snap radius stays the same size
			// on screen; a scale of 0 gives infinity.
			get { return SnapTolerance / ViewScale; }
		}

		internal float[] DotPattern
		{
			get
			{
				// Every pattern length is divided by ViewScale, so the dashes keep a constant size
				// on screen once ViewTransform scales the drawing.
				float xPattern = 1 / ViewScale;
				float yPattern = 1 / ViewScale;

				float[] dotPattern = new[] { xPattern, yPattern };

				return dotPattern;
			}
		}

		internal float[] DashPattern
		{
			get
			{
				float xPattern = 6 / ViewScale;
				// At scale 2 this gives a 3-unit dash followed by a 1.5-unit gap.
				float yPattern = 3 / ViewScale;

				float[] dashPattern = new[] { xPattern, yPattern };

				return dashPattern;
			}
		}

		internal float[] DashDotPattern
		{
			get
			{
				float xPattern = 10 / ViewScale;
				float yPattern = 4 / ViewScale;
				float xPattern1 = 3 / ViewScale;
				float yPattern1 = 4 / ViewScale;

				float[] dashDotPattern = new[] { xPattern, yPattern, xPattern1, yPattern1 };

				return dashDotPattern;
			}
		}

		internal float[] ChainPattern
		{
			get
			{
				float xPattern = 20 / ViewScale;
				float yPattern = 3 / ViewScale;
				float xPattern1 = 4 / ViewScale;
				float yPattern1 = 3 / ViewScale;

				float[] chainPattern = new[] { xPattern, yPattern, xPattern1, yPattern1 };

				return chainPattern;
			}
		}

		internal FontFamily FontFamily
		{
			get { return mFontFamily; }
			set
			{
				mFontFamily = value;
				// Rebuilds DrawFont whenever the family changes, so the two stay in step.
				UpdateFont();
			}
		}

		internal Font DrawFont
		{
			get { return mDrawFont; }
		}

		public UnitsOfMeasurement Units
		{
			get { return mUnits; }
			set
			{
				mUnits = value;
			}
		}

		public int ImperialPrecision
		{
			get { return mImperialPrecision; }
			set { mImperialPrecision = value; }
		}

		public bool Baseline
		{
			get { return mBaseline; }
			set { mBaseline = value; }
		}

		public DisplayMode Mode
		{
			get { return mMode; }
			set { mMode = value; }
		}

		public UnitsOfMass UnitsOfMass
		{
			// These IUnitsProvider members always return the enum default and ignore Units.
			get { return default(UnitsOfMass); }
		}

		public UnitsOfArea UnitsOfArea
		{
			get { return default(UnitsOfArea); }
		}

		public UnitsOfVolume UnitsOfVolume
		{
			get { return default(UnitsOfVolume); }
		}

		public UnitsOfNthPower UnitsOfNthPower
		{
			get { return default(UnitsOfNthPower); }
		}

		/// <summary>
		/// Hidden from the designer's property grid and never serialized by the designer.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InchDisplayStyle InchesDisplayStyle
		{
			get { return default(InchDisplayStyle); }
		}

		public Cope Cope
		{
			get { return mCope; }
		}

		public bool WriteCopeCommentBlock
		{
			get { return mWriteCopeCommentBlock; }
			set { mWriteCopeCommentBlock = value; }
		}

		public bool DisplayLimits
		{
			get { return mDisplayLimits; }
			set { mDisplayLimits = value; }
		}

		public bool DisplaySectionLines
		{
			get { return mDisplaySectionLines; }
			set { mDisplaySectionLines = value; }
		}

		public bool DisplayAllFaces
		{
			get { return mDisplayAllFaces; }
			set { mDisplayAllFaces = value; }
		}

		public bool FirstAngleProjection
		{
			get { return mFirstAngleProjection; }
			set { mFirstAngleProjection = value; }
		}

		public float DistanceFromEdgeCoefficient
		{
			get { return mDistanceFromEdgeCoefficient; }
			set { mDistanceFromEdgeCoefficient = value; }
		}

		public SnapsManager SnapsManager
		{
			get { return mSnapsManager; }
		}

		internal List<Scribe> Scribes
		{
			get { return mScribes; }
		}

		internal List<Split> Splits
		{
			get { return mSplits; }
		}

		public List<HoleView> Holes
		{
			get { return mHoles; }
		}

		public IEnumerable<BendView> Bends
		{
			// Exposed as an enumerable so callers cannot add bends through this property.
			get { return mBends.AsEnumerable(); }
		}

		public bool HasBends
		{
			get { return mBends.Count > 0; }
		}

		public List<Measurement> Measurements
		{
			get { return mMeasurements; }
		}

		internal double FaceIndicatorOffset
		{
			get { return mFaceIndicatorOffset; }
			set { mFaceIndicatorOffset = value; }
		}

		internal Vector2 StampPosition
		{
			get { return mStampPosition; }
			set { mStampPosition = value; }
		}

		internal string StampText
		{
			get { return mStampText; }
			set { mStampText = value; }
		}

		internal FaceType StampFace
		{
			get { return mStampFace; }
			set { mStampFace = value; }
		}

		internal double StampTextAngle
		{
			get { return mStampTextAngle; }
			set { mStampTextAngle = value; }
		}

		internal bool ViewOnlyMode
		{
			get { return mViewOnlyMode; }
			set { mViewOnlyMode = value; }
		}

		public RectangleF? BorderRect
		{
			get { return mBorderRect; }
			set { mBorderRect = value; }
		}

		internal Solid3D SolidModel
		{
			get { return mSolid3D; }
		}

		internal List<BrepHole> DrillHoleSolids
		{
			// Read through the solid built in PopulateFromPiece.
			get { return mSolid3D.BrepHoles; }
		}

		internal List<BrepPlate> FaceSolids
		{
			get { return mSolid3D.BrepPlates; }
		}

		public void AddDebugRenderPrimitive(Face face, PieceViewDebugRenderPrimitive debugPrim)
		{
		}

		public void Debug_OnToggleButton(CamControl camControl)
		{
		}

		private void PopulateFromPiece()
		{
			// A zero piece length is replaced with 1000 so that views and layout still have a
			// width.
			mPieceLength = mOriginalPiece.Length;

			if (mPieceLength == 0)
			{
				mPieceLength = 1000;
			}

			mShapeType = GetShapeTypeFromCode(mOriginalPiece.Section.Shape);
			mRootRadius = (float)mOriginalPiece.Section.RootRadius;

			// Profile views come first: the solid, the shortened sections and the copes are all
			// built from them, and for non-circular sections the Holes list is filled inside this
			// call.
			ConstructProfileViews();
			ConstructBends();

			mSolid3D = new Solid3D();
			mSolid3D.PieceView = this;
			mSolid3D.CreateSolidFromProfileViews(mOriginalPiece, mProfileViews);
			mSolid3D.DrillTheSolid(Holes);

			// Adds up the heights of all face views; for heights 200, 100, 200 and 100 the sum is
			// 600 and CalculateShortenedSections receives 1200.
			double shape2DMaxRadius = mProfileViews.Sum(x => x.ProfileSize.Y);

			CalculateShortenedSections((float)shape2DMaxRadius * 2);
			CalculateLayout();

			// Copes come last because they detect from, and change, the face solids built above.
			InitializeCopes(isRedetecting: false);
		}

		//creates face profiles from the piece faces for generating caps and contour lines for cutting
		private void ConstructProfileViews()
		{
			// Cleared so that a repeated call does not duplicate views.
			mProfileViews.Clear();

			Section section = mOriginalPiece.Section;

			// Round sections become one WebFront view: a length × diameter rectangle with one
			// processed contour. Parameters[0] is read as the diameter and Parameters[1] as the
			// thickness, so at least two parameters are needed.
			if (mShapeType == ShapeType.CircularHollowSection || mShapeType == ShapeType.CircularSection)
			{
				double length = mPieceLength;
				float diameter = (float)section.Parameters[0];
				float thickness = (float)section.Parameters[1];

				if (length == 0)
				{
					throw new Exception(CamViewerStrings.ErrorPieceLengthZero);
				}
				if (diameter == 0)
				{
					throw new Exception(CamViewerStrings.ErrorPieceDiameterZero);
				}
				if (mShapeType == ShapeType.CircularHollowSection && thickness == 0)
				{
					throw new Exception(CamViewerStrings.ErrorPieceThicknessZero);
				}

				ProfileView view = new ProfileView(this, FaceType.WebFront);

				view.ProfileSize = new Vector2(length, diameter);

				List<List<Vector2>> contours = new List<List<Vector2>>();
				List<List<Bevel2D>> bevels = new List<List<Bevel2D>>();
				List<Profile.ProfileType> parameterTypes = new List<Profile.ProfileType>();
				List<ScribeType> scribetypes = new List<ScribeType>();

				contours.Add(new List<Vector2>
				{
					new Vector2(0, 0),
					new Vector2(0, diameter),
					new Vector2(length, diameter),
					new Vector2(length, 0)
				});

				bevels.Add(new List<Bevel2D>
				{
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D()
				});
				parameterTypes.Add(Profile.ProfileType.SquareProcessed);
				scribetypes.Add(ScribeType.Unknown);

				view.ConstructFaceGeometry(contours, bevels, parameterTypes, scribetypes);

				if (mShapeType == ShapeType.CircularHollowSection)
				{
					// Marks the two wall bands; for diameter 100 and thickness 5 these are 0–5 and
					// 95–100. Solid round sections skip this.
					view.AddInternalPlateMarkers(InternalFaceType.WebFront, 0, InternalFaceType.WebRear, thickness);
					view.AddInternalPlateMarkers(InternalFaceType.WebRear, diameter - thickness, InternalFaceType.WebFront, diameter);
				}

				view.InternalPlatesVisible = false;
				view.CentreLines.Add(diameter / 2F);

				mProfileViews.Add(view);
			}
			else
			{
				// First pass: every face profile is merged into one view per face type. A new view
				// takes the piece length as its width; later profiles for the same face only
				// enlarge the view to the larger of the two sizes.
				foreach (Profile profile in mOriginalPiece.Profiles)
				{
					FaceType faceType = ConvertFaceType(profile.Face);

					// For flat sections, profiles on WebFront are moved to WebRear, and the
					// section's Width is overwritten with its web thickness.
					if (mShapeType == ShapeType.FlatSection && profile.Face == Face.WebFront)
					{
						faceType = FaceType.WebRear;
						section.Width = section.WebThickness;
					}

					Vector2 profileSize = GetDefaultProfileSize(profile);

					ProfileView view = GetProfileView(faceType);

					if (view != null)
					{
						Vector2 viewProfileSize = view.ProfileSize;
						viewProfileSize.X = Math.Max(profileSize.X, viewProfileSize.X);
						viewProfileSize.Y = Math.Max(profileSize.Y, viewProfileSize.Y);

						view.ProfileSize = viewProfileSize;
					}
					else
					{
						profileSize.X = mPieceLength;

						view = new ProfileView(this, faceType);
						view.ProfileSize = profileSize;

						mProfileViews.Add(view);
					}

					// The checks use profileSize, which for a newly created view already holds the
					// piece length.
					if (profileSize.X == 0)
					{
						throw new Exception(CamViewerStrings.ErrorPieceLengthZero);
					}
					if (profileSize.Y == 0)
					{
						// Faces other than the four listed add nothing after the error text.
						string facetypestr = "";

						if (faceType == FaceType.WebFront)
						{
							facetypestr = CamViewerStrings.WebFrontCaption;
						}
						else if (faceType == FaceType.WebRear)
						{
							facetypestr = CamViewerStrings.WebRearCaption;
						}
						else if (faceType == FaceType.TopFlange)
						{
							facetypestr = CamViewerStrings.TopFlangeCaption;
						}
						else if (faceType == FaceType.BotFlange)
						{
							facetypestr = CamViewerStrings.BottomFlangeCaption;
						}

						throw new Exception(CamViewerStrings.ErrorFaceHeightZero + facetypestr);
					}

					view.AddProfile(profile);
				}

				//instantiate the corrected profiles
				FaceType[] facePriority = new[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear };

				foreach (FaceType faceType in facePriority)
				{
					List<List<Vector2>> coordData = new List<List<Vector2>>();
					List<List<Bevel2D>> bevelData = new List<List<Bevel2D>>();
					List<Profile.ProfileType> parameterTypes = new List<Profile.ProfileType>();
					List<ScribeType> scribeTypes = new List<ScribeType>();

					ProfileView view = GetProfileView(faceType);
					FaceType sharedEdgeFace = FaceType.Unknown;
					ProfileView sharedView = null;
					bool isSharedFace = IsSharedFace(faceType);

					//If we are a face thats shared between the profiles, get the shared profile
					if (isSharedFace)
					{
						sharedEdgeFace = FaceTypeFunctions.GetSharedFaceType(faceType);
						sharedView = GetProfileView(sharedEdgeFace);
					}

					int numSmallViewFaces = view == null ? 0 : view.Profiles.Count;
					int numLargeViewFaces = sharedView == null ? 0 : sharedView.Profiles.Count;
					bool useSharedFaceForThisView = numLargeViewFaces > numSmallViewFaces;

					if (view != null && !useSharedFaceForThisView)
					{
						//Use the existing view
						GatherStruCamProfileData(faceType, view.Profiles, view.ProfileSize.Y, out coordData, out bevelData, out parameterTypes, out scribeTypes);
					}
					else
					{
						if (isSharedFace && sharedView != null)
						{
							//The undefined face is an internal face on an asymmetric section
							if (useSharedFaceForThisView && mProfileViews.Contains(view))
							{
								//A profile we defined is the incorrect size
								mProfileViews.Remove(view);
							}

							view = new ProfileView(this, faceType);
							view.ProfileSize = GetProfileSizeForUndefinedFace(faceType);

							GatherStruCamProfileData(faceType, sharedView.Profiles, sharedView.ProfileSize.Y, out coordData, out bevelData, out parameterTypes, out scribeTypes);

							// Profiles borrowed from the opposite side have their bevels flipped
							// by the plate thickness: web thickness for web faces, flange
							// thickness otherwise.
							foreach (List<Bevel2D> bevelList in bevelData)
							{
								double hm;
								switch (faceType)
								{
								case FaceType.WebFront:
								case FaceType.WebRear:
									hm = mOriginalPiece.Section.WebThickness;
									break;
								default:
									hm = mOriginalPiece.Section.FlangeThickness;
									break;
								}
								double halfThickness = hm;

								for (int i = 0; i < bevelList.Count; i++)
								{
									bevelList[i].FlipSides(halfThickness);
								}
							}

							mProfileViews.Add(view);
						}

						// Reached when neither this face nor a shared face has a view; the view is
						// created empty, sized for an undefined face.
						if (view == null)
						{
							//The undefined face is an internal face on a symmetric section
							view = new ProfileView(this, faceType);
							view.ProfileSize = GetProfileSizeForUndefinedFace(faceType);
							GatherStruCamProfileData(faceType, view.Profiles, view.ProfileSize.Y, out coordData, out bevelData, out parameterTypes, out scribeTypes);

							mProfileViews.Add(view);
						}
					}

					// For faces selected by FlipOrigin, the origin marker moves to the top edge of
					// the view.
					if (FlipOrigin(faceType))
					{
						view.OriginMarker = new PointF(0, (float)view.ProfileSize.Y);
					}

					// The face geometry is built before the internal lines are added to the view.
					view.ConstructFaceGeometry(coordData, bevelData, parameterTypes, scribeTypes);
					view.ConstructProfileInternalLines(mOriginalPiece.Section, mShapeType, mRootRadius);
				}

				// Scribes, splits and holes are placed only after every face view exists.
				ConstructScribes();
				ConstructSplits();
				ConstructHoles();

				//Corrects the winding order of every profile after construction
				foreach (ProfileView rebarRanchViewProfile in mProfileViews)
				{
					//Iterate over each face (<-> struCam.Profile) and check winding order
					foreach (Profile fixingOrder in rebarRanchViewProfile.Profiles)
					{
						//if it is counter-clockwise, swap it to clockwise.
						if (fixingOrder.ContourDirection == Profile.WindingOrder.CounterClockwise)
						{
							fixingOrder.SetRotation(Profile.WindingOrder.Clockwise);
						}
					}
				}
			}

			// Runs for both round and non-round sections.
			SetDummyProfiles();

			mProfileViews.Max(x => x.ProfileSize.X);
		}

		private void InitializeCopes(bool isRedetecting)
		{
			// Each call replaces the previous cope with a new, editable one.
			mCope = new Cope(this, editable: true);

			string dstvSectionCode;
			ConvertToDSTVShapeCode(mOriginalPiece.Section.Shape, out dstvSectionCode);

			//Bend mitres are 2D cope features and shouldn't have the Union applied to them,
			//so RO and RU are ignored since those bevels won't be affected by bending.
			if (!(dstvSectionCode == "RO" || dstvSectionCode == "RU") && !isRedetecting)
			{
				// Header mitres become copes only on the first initialization, and never for RO or
				// RU sections.
				ConvertHeaderMitresToCopes();
			}

			if (isRedetecting || mCope.GetSideParameters(CopeSide.Left).NumCopeParameters == 0)
			{
				AutoDetectCopeFromContours(CopeSide.Left);
			}
			if (isRedetecting || mCope.GetSideParameters(CopeSide.Right).NumCopeParameters == 0)
			{
				AutoDetectCopeFromContours(CopeSide.Right);
			}
			if (isRedetecting || mCope.GetSideParameters(CopeSide.Top).NumCopeParameters == 0)
			{
				AutoDetectCopeFromContours(CopeSide.Top);
			}
			if (isRedetecting || mCope.GetSideParameters(CopeSide.Bot).NumCopeParameters == 0)
			{
				AutoDetectCopeFromContours(CopeSide.Bot);
			}

			// Refreshed before the comment block is tried, because the match compares the block's
			// result with these detected solids.
			RefreshCopes(null);

			if (!isRedetecting)
			{
				// The comment block is tried only on the first initialization, never when
				// redetecting.
				AttemptToMatchCopeCommentBlock();
			}
		}

		/// <summary>
		/// Applies the cope comment block and keeps it only if it reproduces the geometry already
		/// on every face. Returns false when the block is missing or invalid, the cope is not
		/// editable, or any face differs; in the mismatch case the cached solids and cope are put
		/// back.
		/// </summary>
		private bool AttemptToMatchCopeCommentBlock()
		{
			//Try to apply the comment block. We want to check geometry matches the edges generated
			//If this fails then we revert to the previous copes

			bool matchResult = false;
			if (mCopeCommentBlock != null && mCopeCommentBlock.Valid && mCope.Editable)
			{
				//Cache solids
				var cache = new Dictionary<FaceType, Solid2D>();
				foreach (ProfileView view in mProfileViews)
				{
					// Solids are cloned, because applying the block changes each view's
					// SolidGeometry in place.
					cache[view.FaceType] = view.SolidGeometry == null ? null : view.SolidGeometry.Clone();
				}

				//Cache an exact copy in case the comment block fails to apply
				var oldCope = mCope.Clone();
				{
					//compare the pattern stamped with the original shape, if its different then we
					//have the wrong location so we default to the pre-stamped piece
					ApplyCommentBlockCopes();
				}

				// These are the live solids after the block was applied, not copies.
				var resultProfileSolids = new Dictionary<FaceType, Solid2D>();
				foreach (ProfileView view in mProfileViews)
				{
					resultProfileSolids[view.FaceType] = view.SolidGeometry == null ? null : view.SolidGeometry;
				}

				matchResult = true;

				// Edges may differ by up to 0.020 in either direction and still count as matching.
				double clippingTolerance = 0.020; //20 Microns

				foreach (FaceType faceType in cache.Keys)
				{
					// A face fails when both solids exist but their edges differ, or when only one
					// of the two exists; the loop stops at the first failure.
					bool wasChanged_doesntNeedResolve = cache[faceType] == null;
					bool is_doesntNeedResolve = resultProfileSolids[faceType] == null;

					if (!wasChanged_doesntNeedResolve && !is_doesntNeedResolve)
					{
						//Compare the solid edges
						bool edgecheckmatchResult = cache[faceType].EdgesMatchInAnyOrder_IgnoreZeroLengthEdges(resultProfileSolids[faceType], clippingTolerance);
						if (!edgecheckmatchResult)
						{
							matchResult = false;
							break;
						}
					}
					else
					{
						//equality in the count of the profiles
						if (wasChanged_doesntNeedResolve != is_doesntNeedResolve)
						{
							matchResult = false;
							break;
						}
					}
				}

				if (!matchResult)
				{
					//revert to the old solutions
					foreach (ProfileView view in mProfileViews)
					{
						view.SolidGeometry = cache[view.FaceType];
					}

					mCope = oldCope;
				}

				// Refreshed whether the block was kept or reverted.
				RefreshCopes(null);
			}

			return matchResult;
		}

		/// <summary>
		/// Works in three ordered passes over the parsed lines. First every pattern is applied with
		/// its defaults, then each named variable is set to 0, and then each is set to its parsed
		/// value. A line with a Left pattern and a variable of 40 therefore goes default, 0, 40.
		/// </summary>
		private void ApplyCommentBlockCopes()
		{
			//Comment block parameters
			if (mCopeCommentBlock != null & mCopeCommentBlock.Valid)
			{
				//Apply our own copes first, so the variables are in a reference frame
				foreach (CopeCommentLine commentLine in mCopeCommentBlock.ParsedCommentLines)
				{
					mCope.ApplyPatternWithDefaults(commentLine.CopePatternID, commentLine.CopeSide);
				}

				//Set our initial parameters to zero, as variable values are relative to the default shape
				foreach (CopeCommentLine commentLine in mCopeCommentBlock.ParsedCommentLines)
				{
					foreach (Tuple<string, double> variableCopePair in commentLine.CopeVariables)
					{
						// Variables not found in that pattern's parameters are skipped in both
						// passes.
						CopeParameters param = mCope.GetParametersImplementingPattern(commentLine.CopeSide,
							commentLine.CopePatternID);
						string variableKey = variableCopePair.Item1;
						if (param.Variables.ContainsKey(variableKey))
						{
							CopeVariable viewVariable = param.Variables[variableKey];
							// Each change is wrapped in PrepareToEdit, ApplyVariablesToPiece and
							// ResolveEdits so it is carried into the piece before the next
							// variable is set.
							mCope.PrepareToEdit();
							viewVariable.SetValue(0);
							param.ApplyVariablesToPiece();
							mCope.ResolveEdits(false);
						}
					}
				}

				//Sequentially apply the variable values
				foreach (CopeCommentLine commentLine in mCopeCommentBlock.ParsedCommentLines)
				{
					foreach (Tuple<string, double> variableCopePair in commentLine.CopeVariables)
					{
						CopeParameters param = mCope.GetParametersImplementingPattern(commentLine.CopeSide,
							commentLine.CopePatternID);
						string variableKey = variableCopePair.Item1;
						if (param.Variables.ContainsKey(variableKey))
						{
							double doubleVariableValue = variableCopePair.Item2;
							CopeVariable viewVariable = param.Variables[variableKey];
							mCope.PrepareToEdit();
							viewVariable.SetValue(doubleVariableValue);
							param.ApplyVariablesToPiece();
							mCope.ResolveEdits(false);
						}
					}
				}
			}

			// Runs even when no block is applied, so the views always show the current cope.
			RefreshCopes(null);
		}
	}
}
