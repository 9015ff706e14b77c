using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// This class contains the data point that is used to define a single point in the profile object.
    /// </summary>
	[Serializable()]
	public class ProfilePoint
	{
		///<summary>
		/// This enumeration is for the type of edge type this vertex was from.
		/// Can be used for re-orienting the profile.
		///</summary>
		public enum EdgeType {Unknown, Line, ArcEnd, ArcMid, StartEnd = ArcEnd, Mid = ArcMid }; // StartEnd and Mid: the CAM viewer's names

		#region Private member variables

		/// <summary>
		/// Stores a data point in the list of points that define the profile.
		/// </summary>
		private Pair mPoint;

		/// <summary>
		/// Kept so the world coordinate transforms can be applied to this point.
		/// </summary>
		private Piece mPiece;

		private Face mFace;

		private EdgeType mSourceEdgeType;

		private DimensionReference? mDstvDimensionalReference;

		/// <summary>
		/// Bevels default to (0, 0), which HasBevelData treats as no bevel. Each Pair holds the
		/// angle in X and the depth offset in Y.
		/// </summary>
		private Pair mFirstBevel = new Pair(0.0, 0.0);

		private Pair mSecondBevel = new Pair(0.0, 0.0);

		public Face Face
		{
			get { return mFace; }
			set { mFace = value; }
		}

		#endregion Private member variables

		#region Constructors

		/// <summary>
		/// Initiliaze by setting x and y coordinates to origin 
		/// </summary>
		public ProfilePoint(Piece currentPiece,Face currentFace)
		{
			mPiece = currentPiece;
			this.Face = currentFace;
			mPoint = new Pair(0.0, 0.0);
		}
			
		/// <summary>
		/// Initiliaze with given values of x and y coordinates.
		/// </summary>
		/// <param name="cdtPoint">x and y coordinates.</param>
		public ProfilePoint(Piece currentPiece, Face currentFace, Pair cdtPoint)
		{
			mPiece = currentPiece;
			this.Face = currentFace;
			// The Pair is stored as given, not copied, so later changes through X or Y reach the
			// caller's Pair.
			mPoint = cdtPoint;
		}

		/// <summary>
		/// Initiliaze with given values of x and y coordinates and bevel angle.
		/// </summary>
		/// <param name="cdtPoint">x and y coordinates.</param>
		/// <param name="cdtBevel1">bevel angle.</param>
		public ProfilePoint(Piece currentPiece, Face currentFace, Pair cdtPoint, Pair cdtBevel1)
		{
			mPiece = currentPiece;
			this.Face = currentFace;
			mPoint = cdtPoint;
			mFirstBevel = cdtBevel1;
		}

		/// <summary>
		/// Initiliaze with given values of x and y coordinates and bevel angle.
		/// </summary>
		/// <param name="cdtPoint">x and y coordinates.</param>
		/// <param name="cdtBevel1">bevel angle.</param>
		public ProfilePoint(Piece currentPiece, Face currentFace, Pair cdtPoint, Pair cdtBevel1, Pair cdtBevel2)
		{
			mPiece = currentPiece;
			this.Face = currentFace;
			this.Point = cdtPoint;
			mFirstBevel = cdtBevel1;
			mSecondBevel = cdtBevel2;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Get the point which stores the XY coordinates.
		/// </summary>
		public Pair Point
		{
			get { return mPoint; }
			set { mPoint = value; }
		}

		/// <summary>
		/// Property (get and set) for <see cref="mFirstBevel"/>.
		/// </summary>
		public Pair FirstBevel
		{
			get { return mFirstBevel; }
			set { mFirstBevel = value; }
		}

		/// <summary>
		/// Property (get and set) for <see cref="mSecondBevel"/>.
		/// </summary>
		public Pair SecondBevel
		{
			get { return mSecondBevel; }
			set { mSecondBevel = value; }
		}

		/// <summary>
		/// Gets whether this profile point has any bevel data.
		/// </summary>
		public bool HasBevelData
		{
			get
			{
				// && binds tighter than ||, so each bevel is tested on its own. An angle of 0.001
				// or less counts as no bevel.
				return mFirstBevel != null && Math.Abs(mFirstBevel.X) > 0.001 || mSecondBevel != null && Math.Abs(mSecondBevel.X) > 0.001;
			}
		}

		/// <summary>
		/// The edge type this vertex was from. May be unknown.
		/// Can be used for re-orienting the profile.
		/// </summary>
		public EdgeType SourceEdgeType
		{
			get { return mSourceEdgeType; }
			set { mSourceEdgeType = value; }
		}

		/// <summary>
		/// Returns whether the source edge type is an arc
		/// (has at least an end or middle in it (an extended arc may not always have a middle index)).
		/// </summary>
		public bool SourceEdgeTypeIsArc
		{
			get 
			{ 
				// Lets code check for any arc point, since an extended arc may have an end point
				// but no mid point.
				return mSourceEdgeType == EdgeType.ArcEnd ||
					mSourceEdgeType == EdgeType.ArcMid; 
			}
		}

		/// <summary>
		/// Returns whether the source edge type is valid (Unknown is invalid).
		/// </summary>
		public bool HasValidSourceEdgeType
		{
			get { return mSourceEdgeType != EdgeType.Unknown; }
		}

		/// <summary>
		/// Get (and set) for variable<see cref="mPoint"/>.
		/// </summary>
		public double X
		{
			get { return mPoint.X; }
			// Writes into the shared Pair, so the Point property reflects the change too.
			set { mPoint.X = value; }
		}

		/// <summary>
		/// Get (and set) for variable<see cref="mPoint"/>.
		/// </summary>
		public double Y
		{
			get { return mPoint.Y; }
			set { mPoint.Y = value; }
		}

		/// <summary>
		/// Get only for variable<see cref="mPoint"/>.
		/// </summary>
		public double WorldX
		{
			get
			{
				return TALLENEX.StruCam.Utility.Utility.TransformToWorldX(Point.X, mPiece);
			}
		}

		/// <summary>
		/// Get only for variable<see cref="mPoint"/>.
		/// </summary>
		public double WorldY
		{
			get
			{
				return TALLENEX.StruCam.Utility.Utility.TransformToWorldY(Point.Y, mPiece, Face);
			}
		}

		public Face WorldFace
		{
			get
			{
				string viewface = Utility.Utility.FaceToView(Utility.Utility.GetViewFace(Face), mPiece.CurrentTopViewFace, mPiece.CurrentFrontViewFace);
				Face worldface = TALLENEX.StruCam.Face.Web;
				switch (viewface)
				{
					case "T": worldface = TALLENEX.StruCam.Face.Web; break;
					case "B": worldface = TALLENEX.StruCam.Face.RearWeb; break;
					case "F": worldface = TALLENEX.StruCam.Face.TopFlange; break;
					case "R": worldface = TALLENEX.StruCam.Face.BottomFlange; break;
				}
				return worldface;
			}
		}

		/// <summary>
		/// Gets and sets the dimensional Baseline type from the dstv part file - Symmetric , FromAxis and FromEnd
		/// Needed to remap symmetric data
		/// or
		/// This is the DSTV/DXF/SDNF dimension reference - represents which part of the material the profile
		/// is dimensioned from.
		/// </summary>
		public DimensionReference? DstvDimensionalReference
		{
			get { return mDstvDimensionalReference; }
			set { mDstvDimensionalReference = value; }
		}

		#endregion
	}
}
