using System;
using System.Collections.Generic;
using TALLENEX;

using TALLENEX.Shared.Geometry;

namespace TALLENEX.StruCam
{
	/// <summary>
	/// This class contains the data points that are used to define the profile object.
	/// </summary>
	[Serializable()]
	public class Profile : ICloneable
	{
		/// <summary>
		/// Tolerance on angles in radians, and also on the match between neighbouring chord lengths
		/// in the arc checks.
		/// </summary>
		private const double ANGLETOL = 0.01;
		/// <summary>
		/// Tolerance in profile units. It is used to treat bevel angles and offsets as zero and to
		/// group points with nearly the same Y.
		/// </summary>
		private const double TOL = 0.1;
		/// <summary>
		/// A point within this distance of the min or max Y bound counts as lying on that edge.
		/// </summary>
		private const double KTOLER = 1.0;
		/// <summary>
		/// Pi / 4. Turning angles above this at a vertex are too sharp to count as part of a
		/// tessellated arc.
		/// </summary>
		private const double ANG45 = 0.7853981633974483; //45 degrees is 0.3535534Pi radians on the quadrant, just add 180 degrees for other side of circle

		#region Private member variables

		private List<ProfilePoint> mProfilePointsList;

		private ProfileType mProfileType;

		private ScribeType mScribeType;
		
		private Piece mPiece;

		private Face mFace;

		private double mThickness;

		#endregion Private member variables

		#region Public enumerations

		/// <summary>
		/// This specifies the direction of the profile - anti clockwise or clockwise.
		/// </summary>
		/// <remarks> A positive value is anti clockwise, a negative value is clockwise.</remarks>
		public enum WindingOrder
		{
			/// <summary>
			/// The data points define an anti clockwise profile (value = 1).
			/// </summary>
			AntiClockwise = 1,
			/// <summary>
			/// The data points define a clockwise profile (value = -1).
			/// </summary>
			Clockwise = -1,
			// The CAM viewer's name.
			CounterClockwise = AntiClockwise
		}

		/// <summary>
		/// Used to define the macro type.
		/// </summary>
		public enum ProfileType
		{
			/// <summary>
			/// A standard external profile.
			/// </summary>
			External = 0,
			/// <summary>
			/// An internal profile contained within a larger external profile.
			/// </summary>
			Internal = 1,
			/// <summary>
			/// A scribe line.
			/// </summary>
			Scribe = 2,
			// The CAM viewer's names: o is the DSTV outline letter. INVALID marks the outline the
			// viewer makes for a face given no profile (the whole face, so an external outline),
			// Maximum the outline of the most material a face may hold, SquareProcessed a
			// profile already squared off.
			ExternalContour = External,
			Outside = External,
			o = External,
			InteralContour = Internal,
			Inside = Internal,
			Maximum = 3,
			SquareProcessed = 4,
			INVALID = External
		};

		#endregion Public enumerations

		#region Constructors

		/// <summary>
		/// Constructor of class Profile that takes a piece object as input 
		/// </summary>
		/// <param name="currentPiece">current piece object</param>
		public Profile(Piece currentPiece)
		{
			mProfilePointsList = new List<ProfilePoint>();
			mPiece = currentPiece;
		}

		/// <summary>
		/// Copies each tessellated vertex as a line point with no bevel and an Unknown source edge
		/// type. SetRotation therefore only reverses the point order for a profile built this way,
		/// and leaves edge types and bevels alone.
		/// </summary>
		public Profile(Contour contour)
		{
			mProfilePointsList = new List<ProfilePoint>();
			mPiece = contour.Piece;
			foreach (TALLENEX.Shared.Geometry.Vector2 p in contour.GetTessellatedPoints())
			{
				ProfilePoint profilePoint = new ProfilePoint(contour.Piece, contour.Face);
				// Each point carries the contour's dimension reference, so GetDimensionalReference
				// finds it on the first point.
				profilePoint.DstvDimensionalReference = contour.DstvDimensionalReference;
				profilePoint.Point = new Pair(p.X, p.Y);

				mProfilePointsList.Add(profilePoint);
			}
		}

		#endregion Constructors
		/// <summary>
		/// Computed from the current point order on every read. It needs at least one point.
		/// </summary>
		public WindingOrder ContourDirection
		{
			get
			{
				// This determines the rotation of the contour boundary
				return GetRotationDirection();
			}
		}

		/// <summary>
		/// Parent piece
		/// </summary>
		public Piece Piece
		{
			get { return mPiece; }
		}

		/// <summary>
		/// Gets whether this profile has any bevel points.
		/// </summary>
		public bool Bevel
		{
			get 
			{
				// True when either bevel on any point has an angle larger than 0.001.
				return mProfilePointsList.Find(delegate(ProfilePoint x) { return x.HasBevelData; }) != null;
			}
		}

		/// <summary>
		///         Member Variable ProfileType
		///</summary>
		/// <value>value of profileType</value>
		public Profile.ProfileType ProfileTypeSetting
		{
			get { return mProfileType; }
			set { mProfileType = value; }
		}

		/// <summary>
		///  Property (get and set) for<see cref="mScribeType"/>.
		/// </summary>
		public ScribeType ScribeProfileType
		{
			get { return mScribeType; }
			set { mScribeType = value; }
		}

		/// <summary>
		///  Property (get and set) for<see cref="mProfilePointsList"/>.
		/// </summary>
		/// <value>List of profile points</value>
		public List<ProfilePoint> ProfilePoints
		{
			get { return mProfilePointsList; }
			set { mProfilePointsList = value; }
		}

		///<summary>
		///Property that gets or sets <see cref="mFace"/>
		///</summary>
		public Face Face
		{
			get { return mFace; }
			set { mFace = value; }
		}

		/// <summary>
		/// Only flange and web faces have a known thickness. Any other face returns 0, which gives
		/// bevel depths and flipped bevel offsets of zero.
		/// </summary>
		public double Thickness
		{
			get
			{
				double thick = 0d;

				if (this.Face == Face.BottomFlange || this.Face == Face.TopFlange)
				{
					thick = mPiece.Section.FlangeThickness;
				}
				else if (this.Face == Face.Web || this.Face == Face.RearWeb)
				{
					thick = mPiece.Section.WebThickness;
				}

				return thick;
			}
		}

		/// <summary>
		///  Property (get only) for<see cref="mProfilePointsList"/>.
		/// </summary>
		/// <value>List of profile points</value>
		public List<Pair> GetContourPoints
		{
			get
			{
				// Return the profile points
				List<Pair> newPointList = new List<Pair>();
				for (int i = 0; i < ProfilePoints.Count; i++)
				{
					Pair newPoint = new Pair(ProfilePoints[i].Point);
					newPointList.Add(newPoint);
				}
				// Build flat contour for bevel points in case the driver requests the contour from Back2D
				if (Bevel)
				{
					// Profile X bounds
					double lowX, lowY, hiX, hiY;
					GetProfileBounds(out lowX, out lowY, out hiX, out hiY);

					// Examine bevel points that are near to the edge
					for (int i = 0; i < ProfilePoints.Count; i++)
					{
						// Make sure we have an angle
						if (Math.Abs(ProfilePoints[i].FirstBevel.X) > TOL)
						{
							// Depth of the bevel cut
							double bevDepth = Thickness - ProfilePoints[i].FirstBevel.Y;
							
							// Angle of the cut in relation to the 2D view
							// Apply a modifier if the bevel points are off-edge, otherwise error occurs in Back2D (inclusive 0.1)
							double newBevelPos = bevDepth * Math.Tan(Math.Abs(ProfilePoints[i].FirstBevel.X) * (Math.PI / 180.0));
							if (Math.Abs(newBevelPos) > TOL)
							{
								// If required apply the bevel modifier
								// If the modifier causes the bevel point to move off the flat edge, reverse it
								// We have to do this in 2D because we can't adjust X in the structure
								double newPos = newPointList[i].X + newBevelPos;
								// A shift that would land on or beyond the X bounds is mirrored,
								// so the flat edge stays inside the profile.
								if (newPos <= lowX || newPos >= hiX)
								{
									newBevelPos = -newBevelPos;
								}

								// The edge runs from point i to the next point. On the last point
								// it wraps to point 0, so both ends of the closing edge move.
								int secondPoint = i + 1;
								if (secondPoint == ProfilePoints.Count) secondPoint = 0;
								newPointList[i].X += newBevelPos;
								newPointList[secondPoint].X += newBevelPos;
							}
						}
					}
				}

				return newPointList;
			}
		}
	

		/// <summary>
		/// Gets overall dimensional reference preference for this profile - when there are conflicting references in the points
		/// </summary>
		public DimensionReference GetDimensionalReference()
		{
			// Symmetric is used when no point has a reference. Otherwise the first point that has
			// one decides, and later points are ignored.
			DimensionReference dbr = DimensionReference.Symmetric;
			foreach (ProfilePoint p in mProfilePointsList)
			{
				if (p.DstvDimensionalReference != null)
				{
					dbr = (DimensionReference)p.DstvDimensionalReference;
					break;
				}
			}

			return dbr;
		}

		/// <summary>
		/// Gets the direction of rotation of the profile
		/// </summary>
		/// <returns>AntiClockwise or Clockwise</returns>
		private WindingOrder GetRotationDirection()
		{
			// This determines the rotation of the contour boundary
			double DiffTot = 0.0;

			int Number = mProfilePointsList.Count;
			double firstX, firstY;
			// Starts from the last point so the closing edge is included. An empty list throws
			// here.
			mProfilePointsList[Number - 1].Point.Get(out firstX, out firstY);
           
            for (int i = 0; i < mProfilePointsList.Count; i++)
			{
				ProfilePoint p = mProfilePointsList[i];

                double currentX, currentY;
				p.Point.Get(out currentX, out currentY);
				// Shoelace-style sum over each edge. A total of zero, as with a degenerate or
				// collinear profile, counts as anticlockwise.
				DiffTot += (firstX - currentX) * (firstY + currentY);
				firstX = currentX;
				firstY = currentY;
			}

			if (DiffTot < 0)
			{
				return WindingOrder.Clockwise;
			}

			return WindingOrder.AntiClockwise;
		}

		/// <summary>
		/// Reverses the point order, then mirrors every bevel to the opposite face of the plate.
		/// </summary>
		public void ReverseProfilePointsAndFlipBevelsToOtherSide()
		{
			ReverseProfilePoints();
			FlipBevelsToOtherSide();
		}

        /// <summary>
        /// Always reverses the order, because it asks for the winding opposite to the current one.
        /// </summary>
        public void ReverseProfilePoints()
        {
            if (GetRotationDirection() == WindingOrder.AntiClockwise)
            {
                SetRotation(WindingOrder.Clockwise);
            }
            else
            {
                SetRotation(WindingOrder.AntiClockwise);
            }
        }

		public void FlipBevelsToOtherSide()
		{
			for (int i = 0; i < ProfilePoints.Count; i++)
			{
				// Ignore zero bevel point angles as this may cause conversion to infinity/NaN/undefined
				if (ProfilePoints[i].FirstBevel != null && Math.Abs(ProfilePoints[i].FirstBevel.X) > 0.001)
				{
					ProfilePoints[i].FirstBevel.X = -ProfilePoints[i].FirstBevel.X;
					// Y is measured from the other face after the flip. Example: thickness 12 and
					// Y 3 give 9.
					ProfilePoints[i].FirstBevel.Y = Thickness - ProfilePoints[i].FirstBevel.Y;
				}
				if (ProfilePoints[i].SecondBevel != null && Math.Abs(ProfilePoints[i].SecondBevel.X) > 0.001)
				{
					ProfilePoints[i].SecondBevel.X = -ProfilePoints[i].SecondBevel.X;
					ProfilePoints[i].SecondBevel.Y = Thickness - ProfilePoints[i].SecondBevel.Y;
				}
			}
		}

		/// <summary>
		/// Method to set the direction of rotation of the profile
		/// </summary>
		/// <param name="profileDirection">AntiClockwise or Clockwise</param>
		public void SetRotation(WindingOrder profileDirection)
		{
			// Reverse the rotation direction of the contour and the bevels if it differs from the requested direction.
			if (GetRotationDirection() != profileDirection)
			{
				// Before we reverse, make check for missing source edge types and arcs in the profile
				bool foundMissingType = false;
				// Edge types and bevels are only remapped when every point has a known source edge
				// type. Otherwise only the point order is reversed.
				foreach (ProfilePoint pp in ProfilePoints)
				{
					if (pp.HasValidSourceEdgeType == false)
					{
						foundMissingType = true;
						break;
					}
				}

				// Check there are an even number of arcs, if not something is wrong (arc mid doesn't count - only arc end)
				// e.g. a manual profile from a scribe line inside a plate
				int numArcs = 0;
				for (int i = 0; i < ProfilePoints.Count; i++)
				{
					if (ProfilePoints[i].SourceEdgeType == ProfilePoint.EdgeType.ArcEnd)
					{
						numArcs++;
					}
				}
				// Only arc ends are counted, one per arc. An odd count means the arc data is
				// inconsistent, so only the point order is reversed.
				bool isEvenNumberOfArcs = (numArcs % 2) == 0;

				// Only reverse the arcs and lines in the profile if all valid edge types
				if (foundMissingType == false && isEvenNumberOfArcs)
				{
					// Now handle reversing the arcs within the profile points
					// Need to create a new profile from the one on the plate
					int startIndex = 0;
					
					// Start at next line after an arc completes (MID and END), but if profile starts with an arc then advance start pointer to next edge after the arc
					if (ProfilePoints[startIndex].SourceEdgeTypeIsArc)
					{
						bool foundArcEnd = false;
						for (; startIndex < ProfilePoints.Count; startIndex++)
						{
							int sourceIndex = PreviousPointIndexLooping(startIndex);
							if (ProfilePoints[startIndex].SourceEdgeType == ProfilePoint.EdgeType.ArcEnd && ProfilePoints[sourceIndex].SourceEdgeType == ProfilePoint.EdgeType.ArcMid)
							{
								foundArcEnd = true;
								// Move to next point, which is then a line end
								startIndex = NextPointIndexLooping(startIndex);
								break;
							}
						}
						// If we didn't find the end of the first arc in the profile, start looking at the end, this is a ring profile exported via scribe lines
						if (!foundArcEnd)
						{
							// We start at the end of the profile and move backwards until we find and arc end
							startIndex = ProfilePoints.Count - 1;
							// Stops at index 1, so an arc end at index 0 is never picked here. If
							// nothing is found, startIndex stays 0.
							for (; startIndex > 0; startIndex--)
							{
								if (ProfilePoints[startIndex].SourceEdgeType == ProfilePoint.EdgeType.ArcEnd)
								{
									// Found the last arc end, move to next point, which is then a line end
									startIndex = NextPointIndexLooping(startIndex);
									break;
								}
							}
						}
					}
					
					
					// Create a new profile from the one on the plate
					int numPoints = ProfilePoints.Count;
					List<ProfilePoint.EdgeType> newSourceTypeList = new List<ProfilePoint.EdgeType>();
					List<Pair> newFirstBevelList = new List<Pair>();
					List<Pair> newSecondBevelList = new List<Pair>();
					for (int i = 0; i < numPoints; i++)
					{
						// Next index
						int nextIndex = PreviousPointIndexLooping(i);

						// Get edge type from next index in out (working profile end point index i)
						ProfilePoint.EdgeType sourceType = ProfilePoints[nextIndex].SourceEdgeType;
						newSourceTypeList.Add(sourceType);

						// Get bevel types from this index in out (working profile end point index i)
						newFirstBevelList.Add(new Pair(ProfilePoints[i].FirstBevel));
						newSecondBevelList.Add(new Pair(ProfilePoints[i].SecondBevel));
					}

					// Loop over all points and update the source edge and bevel types
					int startSourceIndex = -1;
					Pair startFirstBevel = new Pair(ProfilePoints[startIndex].FirstBevel);
					Pair startSecondBevel = new Pair(ProfilePoints[startIndex].SecondBevel);
					int index = startIndex;
					int limit = numPoints;
					// We must use a do-while here because we start at a line, and must continue looping until we arrive back at the same line
					do
					{
						// To start, get previous positions edge start - i.e. the next line from the last line
						startSourceIndex = GetIndexOfPreviousEdgeStart(index);

						Pair firstBevel;
						Pair secondBevel;
						if (startSourceIndex == startIndex)
						{
							// Reversing and growing arc (line to arc), reuse existing bevel values
							firstBevel = startFirstBevel;
							secondBevel = startSecondBevel;
						}
						else
						{
							// Existing line, get the bevel from it
							firstBevel = new Pair(ProfilePoints[startSourceIndex].FirstBevel);
							secondBevel = new Pair(ProfilePoints[startSourceIndex].SecondBevel);
						}
						newFirstBevelList[index] = firstBevel;
						newSecondBevelList[index] = secondBevel;

						// Increment/decrement to next edge to check
						index = startSourceIndex;
						// Limits the walk to one step per point, so a ring that never returns to
						// startIndex cannot loop forever.
						limit--;
					}
					while (index != startIndex && limit > 0);

					// Assign the new values to the profile points
					for (int i = 0; i < numPoints; i++)
					{
						ProfilePoints[i].SourceEdgeType = newSourceTypeList[i];
						ProfilePoints[i].FirstBevel = newFirstBevelList[i];
						ProfilePoints[i].SecondBevel = newSecondBevelList[i];
					}
				}

				// Reverse the order of the profile points
				ProfilePoints.Reverse();
			}
		}

		private int PreviousPointIndexLooping(int index)
		{
			if (index == 0)
			{
				return ProfilePoints.Count - 1;
			}
			return index - 1;
		}

		private int NextPointIndexLooping(int index)
		{
			return (index + 1) % ProfilePoints.Count;
		}

		/// <summary>
		/// Returns the point where the edge ending at index begins. Whole arcs are skipped, so an
		/// arc counts as one edge.
		/// </summary>
		private int GetIndexOfPreviousEdgeStart(int index)
		{
			// Move to previous line
			int previousIndex = PreviousPointIndexLooping(index);

			// If previous line is an arc, keep looking for a line
			// Note that we do not just use arcMid, as later, circles with three points won't have arcMids - only ends
			if (ProfilePoints[previousIndex].SourceEdgeType == ProfilePoint.EdgeType.ArcEnd)
			{
				// Move to the end of that arc (previous line)
				previousIndex = PreviousPointIndexLooping(previousIndex);

				// While we have not found an arc end, move backwards until we find the time it finished (gives us the start of the previous line)
				while (ProfilePoints[previousIndex].SourceEdgeType != ProfilePoint.EdgeType.ArcEnd && previousIndex != index)
				{
					previousIndex = PreviousPointIndexLooping(previousIndex);
				}
			}

			return previousIndex;
		}
	  
		/// <summary>
		/// Sets the first profile point to be used in the cutting process.
		/// </summary>
		public void SetStartMinXMinY()
		{
		// Number of Points
		int num = mProfilePointsList.Count;

		// first min number is 0
		int first = 0;
		double minX, minY;
		mProfilePointsList[first].Point.Get(out minX, out minY);
      
		// found min value  
        for (int i = 1; i < mProfilePointsList.Count; i++)
		{
			double tempX, tempY;
			mProfilePointsList[i].Point.Get(out tempX, out tempY);

			// Points within TOL of the current minimum Y count as a tie and are decided by X. This
			// lets the chosen minimum drift by up to TOL per step.
			if (Math.Abs(tempY - minY) < TOL)
			{
				if (tempX < minX)
				{
					first = i;
					minX = mProfilePointsList[i].Point.X;
					minY = mProfilePointsList[i].Point.Y;
				}
			}
			else if (tempY < minY)
			{
				first = i;
				minX = mProfilePointsList[i].Point.X;
				minY = mProfilePointsList[i].Point.Y;
			}
		}
      
		// Switch contour around
		if (first != 0)
		{
			// Create new temporary list
			List<ProfilePoint> tempList = new List<ProfilePoint>();

			// Fill new list with points from min X min Y to the end
			// then wrap around and copy the remaining points to the start
			for (int i = 0; i < num; i++)
			{
				// Copies the list cyclically from the chosen index so the winding is kept.
				// Example: four points with first = 2 give the order 2, 3, 0, 1.
				tempList.Add(mProfilePointsList[first]); 
				first++;
				if (first >= num)
				{
					first = 0;
				}
			}
	
			// Copy back over original list
			for (int i = 0; i < num; i++)
			{
				mProfilePointsList[i] = tempList[i];
			}
		}
		}
	

		/// <summary>
		/// Gets the bounds of the profile (the XY min/max points of the bounding box).
		/// </summary>
		/// <param name="minimumX">Target minimum position in X.</param>
		/// <param name="minimumY">Target minimum position in Y.</param>
		/// <param name="maximumX">Target maximum position in X.</param>
		/// <param name="maximumY">Target maximum position in Y.</param>
		public void GetProfileBounds(out double minimumX, out double minimumY, out double maximumX, out double maximumY)
		{
			// Initialize the min and maximum values
			minimumX = Double.MaxValue;
			minimumY = Double.MaxValue;
			maximumX = Double.MinValue;
			maximumY = Double.MinValue;

			// Retrieve the profile points
            for (int i = 0; i < mProfilePointsList.Count; i++)
			{
				ProfilePoint point = mProfilePointsList[i];

                double pointX, pointY;
				point.Point.Get(out pointX, out pointY);

				// Min and max coordinates in the X axis
				if (minimumX > pointX)
				{
					minimumX = pointX;
				}

				// Min and max coordinates in the Y axis
				if (minimumY > pointY)
				{
					minimumY = pointY;
				}

				// Min and max coordinates in the X axis
				if (maximumX < pointX)
				{
					maximumX = pointX;
				}

				// Min and max coordinates in the Y axis
				if (maximumY < pointY)
				{
					maximumY = pointY;
				}

			}
		}

		private enum PointType
		{
			NoEdge, BottomEdge, TopEdge, LeftEdge, RightEdge
		}

		/// <summary>
		/// Gets the length of edges of the flanges of the profile.
		/// </summary>
		/// <param name="bottomEdgeLength">Target length of the bottom flange edge.</param>
		/// <param name="topEdgeLength">Target length of the top flange edge.</param>
		public void GetLengthOfEdges(out double bottomEdgeLength, out double topEdgeLength)
		{
			// Initialize
			bottomEdgeLength = 0.0;
			topEdgeLength = 0.0;
			double minX;
			double minY;
			double maxX;
			double maxY;

			// Get the bounds for this profile
			GetProfileBounds(out minX, out minY, out maxX, out maxY);

			List<PointType> pointTypeList = new List<PointType>();
			for (int i = 0; i < mProfilePointsList.Count; i++)
			{
				ProfilePoint ptthis = mProfilePointsList[i];

				// A point that is near both bounds, as on a profile only a unit or so tall, is
				// counted as bottom only.
				if (Math.Abs(ptthis.Point.Y - minY) < KTOLER)
				{
					pointTypeList.Add(PointType.BottomEdge);
				}
				else if (Math.Abs(ptthis.Point.Y - maxY) < KTOLER)
				{
					pointTypeList.Add(PointType.TopEdge);
				}
				else
				{
					pointTypeList.Add(PointType.NoEdge);
				}
			}
			
			// Only consecutive pairs are checked. The closing edge from the last point back to
			// point 0 is never measured.
			for (int i = 0; i < mProfilePointsList.Count-1; i++)
			{
				if (pointTypeList[i].Equals(pointTypeList[i+1]))
				{
					if (pointTypeList[i] == PointType.BottomEdge)
					{
						double length = (mProfilePointsList[i+1].Point - mProfilePointsList[i].Point).Length;
						bottomEdgeLength = bottomEdgeLength + length;
					}
					else if (pointTypeList[i] == PointType.TopEdge)
					{
						double length = (mProfilePointsList[i+1].Point - mProfilePointsList[i].Point).Length;
						topEdgeLength = topEdgeLength + length;
					}
				}
			}
		}

		/// <summary>
		/// Method that returns the depth of current face,
		/// depth is the along the X axis and width is along Y axis
		/// </summary>
		/// <returns>depth of current face</returns>
		public double GetDepthOfFace()
		{

			// Width is the face's extent in X and Depth its extent in Y, as the summary states.
			// Any other face gives 0.
			double depth = 0.0;
			if (this.Face == Face.TopFlange || this.Face == Face.BottomFlange)
			{
				depth = mPiece.Section.Width;
			}
			else if (this.Face == Face.Web || this.Face == Face.RearWeb)
			{
				depth = mPiece.Section.Depth;
			}
			else
			{
				depth = 0;
			}
			return depth;
		}

        /// <summary>
        /// Converts the profile into a composite curve (line and arc)
        /// </summary>
        /// <returns>A composite curve</returns>
        public CompositeCurve ProfileToCompositeCurve()
        {
            List<BevelPoint> points = new List<BevelPoint>();

            foreach (ProfilePoint p in ProfilePoints)
            {
                // Bevels are copied into new Pairs, so the curve shares no bevel objects with the
                // profile. A null bevel throws here.
                points.Add(new BevelPoint(new Pair(p.Point.X, p.Point.Y), new Pair(p.FirstBevel.X, p.FirstBevel.Y), new Pair(p.SecondBevel.X, p.SecondBevel.Y), p.SourceEdgeType));
            }

            CompositeCurve profileCompo = new CompositeCurve();

            Geometry.ConvertBevelledPointsToLinesAndArcs(points, profileCompo);

            return profileCompo;
        }

		/// <summary>
		/// Converts the world profile into a composite curve (line and arc)
		/// </summary>
		/// <returns>A composite curve</returns>
		public CompositeCurve WorldProfileToCompositeCurve()
		{
			List<BevelPoint> points = new List<BevelPoint>();

			foreach (ProfilePoint p in ProfilePoints)
			{
				// Same as ProfileToCompositeCurve, but it uses world-transformed coordinates.
				points.Add(new BevelPoint(new Pair(p.WorldX, p.WorldY), new Pair(p.FirstBevel.X, p.FirstBevel.Y), new Pair(p.SecondBevel.X, p.SecondBevel.Y), p.SourceEdgeType));
			}

			CompositeCurve profileCompo = new CompositeCurve();

			Geometry.ConvertBevelledPointsToLinesAndArcs(points, profileCompo);

			return profileCompo;
		}

		public bool HasWeldPrep()
		{
			foreach (ProfilePoint p in ProfilePoints)
			{
				if (p.HasBevelData)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns false only for an external four-point profile that has two points at Y = 0 and
		/// two at the full face depth, which means a plain full-width cut. All other profiles count
		/// as having features.
		/// </summary>
		public bool HasProfileFeatures()
		{
			// Test profile type
			if (this.ProfileTypeSetting != ProfileType.External)
			{
				// Internal or scribe
				return true;
			}
			
			// Get profile depth
			double depth;
			// Uses the world face here, while Thickness and GetDepthOfFace use the local face.
			if (this.WorldFace == Face.TopFlange || this.WorldFace == Face.BottomFlange)
			{
				depth = mPiece.Section.Width;
			}
			else if (this.WorldFace == Face.Web || this.WorldFace == Face.RearWeb)
			{
				depth = mPiece.Section.Depth;
			}
			else
			{
				// Unknown face
				return true;
			}

			// Test profile complex
			if (this.ProfilePoints.Count != 4)
			{
				// Not a simple square profile
				return true;
			}

			// Edge point positions
			int start = 0;
			int end = 0;

			// Count the number of unique edges
			foreach (ProfilePoint pp in this.ProfilePoints)
			{
				if (Math.Abs(pp.Y) < 0.001)
				{
					start++;
				}
				else if (Math.Abs(depth - pp.Y) < 0.001)
				{
					end++;
				}
			}

			// Test profile only involves both ends
			if (start != 2 || end != 2)
			{
				return true;
			}

			return false;
		}

		public bool HasProfileFeaturesCheckBevels(double dstvWebStartMitre, double dstvWebEndMitre, double dstvFlangeStartMitre, double dstvFlangeEndMitre)
		{
			// Test for features excluding bevels first
			if (this.HasProfileFeatures())
			{
				return true;
			}
			
			// Get the mitres to check
			double samplemitre1, samplemitre2;
			Face currentFace = this.mFace;
			
			// Deal with tee sections
			if (mPiece.IsATee())
			{
				currentFace = CamFaceToDstvTeeFace(this.mFace);
			}
			
			// Get face bevels to check - while allowing potential for tee sections
			if (currentFace == Face.BottomFlange || currentFace == Face.TopFlange)
			{
				samplemitre1 = dstvWebStartMitre;
				samplemitre2 = dstvWebEndMitre;
			}
			else
			{
				samplemitre1 = dstvFlangeStartMitre;
				samplemitre2 = dstvFlangeEndMitre;
			}
			// When a mitre is set on the matching end, bevels on that half of the profile are
			// expected. Only bevels on an end without a mitre count as a feature.
			bool invertCheck1 = (samplemitre1 != 0.0);
			bool invertCheck2 = (samplemitre2 != 0.0);

			// Test for a bevel on one of the edges
			bool found = false;

			double midX = 0d;
			foreach (ProfilePoint p in this.ProfilePoints)
			{
				midX += p.X;
			}
			// The mean X of the points splits them into start and end halves. An empty list gives
			// NaN, so every point falls into the end half.
			midX /= this.ProfilePoints.Count;

			foreach (ProfilePoint p in this.ProfilePoints)
			{
				if (p.X < midX)
				{
					if (p.HasBevelData && !(invertCheck1))
					{
						// Has a bevel so we need to mill a profile face
						found = true;
						break;
					}
				}
				else
				{
					if (p.HasBevelData && !(invertCheck2))
					{
						// Has a bevel so we need to mill a profile face
						found = true;
						break;
					}
				}
			}

			return found;
		}

        /// <summary>
        /// Maps each cam face to the DSTV face used for tee sections. Any other face is returned
        /// unchanged.
        /// </summary>
        private Face CamFaceToDstvTeeFace(Face camFace)
		{
			Face dstvFace = camFace;
			switch (camFace)
			{
					// RF > BF
				case Face.RearWeb:
					dstvFace = Face.BottomFlange;
					break;
					// TF > RW
				case Face.TopFlange:
					dstvFace = Face.RearWeb;
					break;
					// WEB > TF
				case Face.Web:
					dstvFace = Face.TopFlange;
					break;
					// BF > WEB
				case Face.BottomFlange:
					dstvFace = Face.Web;
					break;
			}

			return dstvFace;
		}

		/// <summary>
		/// Method that will run through segments of contour and compthe XY edges
		/// </summary>
		private void CheckSegmentsBefore(IList<ProfilePoint> profilePoints, List<ArcData> angleData)
		{
			// Check before
			int Startpoint = 0;
			int Number = angleData.Count;
			{
				for (int i =0; i<Number; i++)
				{
					// Each pass tests angleData[Startpoint] and its neighbours, with Startpoint
					// following index i.
					Startpoint = i;
					if (angleData[Startpoint].ArcVertex == VertexType.StartOfArc)
					{
						// Loop round nice and simply
						int nPointNext1, nPointNext2;
						if (Startpoint == Number-1) 
						{
							nPointNext1 = 0; 
							nPointNext2 = 1;
						}
						else if (Startpoint == Number-2)
						{
							nPointNext1 = Number-1; 
							nPointNext2 = 0;
						}
						else
						{
							nPointNext1 = Startpoint+1; 
							nPointNext2 = Startpoint+ 2;
						}

						int nPointNext3;
						if (Startpoint == 0)
						{
							nPointNext3 = Number-1; 
						}
						else
						{
							nPointNext3 = Startpoint-1;
						}
				            
						// The arc is extended back by one point only if the previous point is off
						// the arc, the next two are on it, the chord lengths match within
						// ANGLETOL, and the previous chord is less than 10 longer.
						if (angleData[nPointNext3].ArcVertex == VertexType.NotOnArc &&
                            angleData[nPointNext1].ArcVertex == VertexType.OnArc &&
                            angleData[nPointNext2].ArcVertex > VertexType.OnArc &&
							Math.Abs(angleData[nPointNext1].ChordLength - angleData[i].ChordLength) < ANGLETOL &&
							angleData[nPointNext3].ChordLength < angleData[Startpoint].ChordLength + 10)
						{	
							//check if the radius is ok
							Pair radiusPoint = new Pair();
							radiusPoint = angleData[nPointNext1].Circ.Centre;

							if ((profilePoints[i].Point - radiusPoint).Length < angleData[nPointNext1].Circ.Radius)
							{
								angleData[i].ArcVertex = VertexType.OnArc;
								angleData[nPointNext3].ArcVertex = VertexType.StartOfArc;
								angleData[nPointNext3].Iextent = 1;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Method that will run through segments of contour and compute hull and XY edges
		/// </summary>
		private void CheckSegmentsAfter(IList<ProfilePoint> profilePoints, List<ArcData> angleData)
		{
			// Check after
			int Startpoint = 0;
			int Number = angleData.Count;
			{
				for (int i =0; i<Number; i++)
				{
					Startpoint = i;
					if (angleData[Startpoint].ArcVertex == VertexType.StartOfArc) 
					{
						// Loop round nice and simply
						int nPointNext1, nPointNext2;
						if (Startpoint == Number-1) 
						{
							nPointNext1 = 0; 
							nPointNext2 = 1;
						}
						else if (Startpoint == Number-2)
						{
							nPointNext1 = Number-1; 
							nPointNext2 = 0;
						}
						else
						{
							nPointNext1 = Startpoint+1; 
							nPointNext2= Startpoint+ 2;
						}

						int nPointNext3;
						if (Startpoint == 0) 
						{
							nPointNext3 = Number-1; 
						}
						else
						{
							nPointNext3 = Startpoint-1;
						}
				            
						if (angleData[nPointNext3].ArcVertex == VertexType.NotOnArc &&
                            angleData[nPointNext1].ArcVertex == VertexType.OnArc &&
                            angleData[nPointNext2].ArcVertex > VertexType.OnArc &&
							Math.Abs(angleData[nPointNext1].ChordLength - angleData[i].ChordLength) < ANGLETOL &&
							angleData[nPointNext3].ChordLength < angleData[Startpoint].ChordLength + 10)
						{	
							//check if the radius is ok
							Pair pRadiusPoint = new Pair();
							pRadiusPoint = angleData[nPointNext1].Circ.Centre;

							if ((profilePoints[i].Point - pRadiusPoint).Length < angleData[nPointNext1].Circ.Radius)
							{
								angleData[i].ArcVertex = VertexType.OnArc;
								angleData[nPointNext3].ArcVertex = VertexType.StartOfArc;
								angleData[nPointNext3].Iextent = 1;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Method that check for circle profile
		/// </summary>
		private bool IsCircle(CompositeCurve compositeCurve, List<ArcData> angleData)
		{
			bool circle = true;
			int Number = ProfilePoints.Count;
			// Fewer than four points can never count as a circle.
			if (ProfilePoints.Count < 4) 
			{
				circle = false;
			}
			else
			{
				foreach (ArcData arc in angleData)
				{
					if (arc.ArcVertex == VertexType.NotOnArc)
					{
						circle = false;
						break;
					}
				}
			}
			if (circle)
			{       
				// Fits the circle through the first point, the last point and the middle point. A
				// failed fit throws ArgumentException.
				int half = Number/2;
				try
				{
					Circle newCircle = new Circle(ProfilePoints[0].Point, ProfilePoints[Number-1].Point, ProfilePoints[half].Point);
					Arc arc = new Arc(ProfilePoints[0].Point, ProfilePoints[0].Point, newCircle.Radius,true,ProfilePoints[0].FirstBevel, ProfilePoints[0].SecondBevel);
					compositeCurve.CurveList.Add(arc);
				}
				catch(ArgumentException)
				{
					// This only clears the local parameter. The caller's curve is untouched and
					// true is still returned.
					compositeCurve = null;
				}
			}
			return circle;
		}

		/// <summary>
		/// Method that look for arcs in the profile
		/// </summary>
		private void LookForArcs(List<ArcData> angleData)
		{
			// Needs at least four points, because the three points ahead of i are wrapped with
			// fixed offsets.
			int numberOfPoints = ProfilePoints.Count;
			{       
				for(int i = 0; i<numberOfPoints;i++)
				{
					//first point in algorithm
					int firstLine;
					int secondLine;
					int thirdLine;

					// Loop round nice and simply
					if (i == numberOfPoints-1)
					{
						secondLine = 0; thirdLine = 1; firstLine = 2;
					}
					else if (i == numberOfPoints-2)
					{
						secondLine = numberOfPoints-1; thirdLine = 0; firstLine = 1;
					}
					else if (i == numberOfPoints - 3)
					{
						secondLine = numberOfPoints - 2; thirdLine = numberOfPoints - 1; firstLine = 0;
					}
					else
					{
						secondLine = i+1; thirdLine = i+2; firstLine = i+3;
					}

					// Loop round nice and simply
					int previousLine;
					if (i == 0) 
					{
						previousLine = numberOfPoints-1; 
					}
					else
					{
						previousLine = i-1;
					}
				            
					// A point already inside a run of arc points, where the next point is off the
					// arc, is not measured again.
					if (!(angleData[i].ArcVertex == VertexType.OnArc &&
                        angleData[previousLine].ArcVertex == VertexType.OnArc &&
                        angleData[secondLine].ArcVertex == VertexType.NotOnArc))
					{
						//get angle between first line and second
						double angle1 = Geometry.AngleBetweenPoints(ProfilePoints[secondLine].Point, ProfilePoints[i].Point, ProfilePoints[thirdLine].Point);
						// The interior angle becomes a turning angle, where 0 means straight on.
						angle1 = Math.PI - angle1;
						//now angle between second line and third line                    
						double angle2 = Geometry.AngleBetweenPoints(ProfilePoints[thirdLine].Point, ProfilePoints[secondLine].Point, ProfilePoints[firstLine].Point);
						angle2 = Math.PI - angle2;

						angleData[secondLine].Angle = angle1;
						angleData[thirdLine].Angle = angle2;

						//create three vectors
						Pair firsttoSecondVector = new Pair();
						double firstEdge = (ProfilePoints[i].Point - ProfilePoints[secondLine].Point).Length;
						angleData[i].ChordLength = firstEdge;

						Pair secondtoThirdVector = new Pair();
						double secondEdge = (ProfilePoints[secondLine].Point - ProfilePoints[thirdLine].Point).Length;
						angleData[secondLine].ChordLength = secondEdge;

						Circle circle1 = new Circle(ProfilePoints[i].Point, ProfilePoints[secondLine].Point, ProfilePoints[thirdLine].Point);
						angleData[secondLine].Circ = circle1;
						Circle circle2 = new Circle(ProfilePoints[secondLine].Point, ProfilePoints[thirdLine].Point, ProfilePoints[firstLine].Point);
						angleData[thirdLine].Circ = circle2;
						if (angle1 >= ANGLETOL && angle1 <= ANG45 && angle2 >= ANGLETOL && angle2 <= ANG45)
						{
							// Neighbouring chords must both be 10 or less, or else within a factor
							// of two of each other, so that a short chamfer next to a long edge is
							// not taken as part of an arc.
							if ((firstEdge <= 10.0 && secondEdge <= 10.0) || (firstEdge <= secondEdge * 2.0 && secondEdge <= firstEdge * 2.0))
							{
								// Both points are marked as on an arc only when the two
								// three-point circles are equal under Circle.Equals.
								if(circle1.Equals(circle2))
								{
									angleData[secondLine].ArcVertex = VertexType.OnArc;
									angleData[thirdLine].ArcVertex = VertexType.OnArc;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deep clone method which would return the deep clone of Profile object
		/// </summary>
		public object Clone()
		{
			// Deep copy through binary serialization. Every object reachable from here, including
			// the Piece, must be [Serializable].
			System.IO.MemoryStream m = new System.IO.MemoryStream();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			b.Serialize(m, this);
			m.Position = 0;
			object obj = b.Deserialize(m);
			m.Close();
			return obj;
		}

		/// <summary>
		/// Method that takes a start point index and returns the index of the point thats
		/// after the start point index.
		/// </summary>
		/// <param name="startIndex">index of theprofile point from where we need to search</param>
		/// <returns>index of the next point in the collection</returns>
		/// <remarks>method handles the case where startIndex is the last point</remarks>
		public int GetNextIndex(int startIndex)
		{
			int nextIndex;

			if (startIndex == this.ProfilePoints.Count - 1)
			{
				nextIndex = 0;
			}
			else
			{
				nextIndex = startIndex + 1;
			}

			return nextIndex;
		}

		public Face WorldFace
		{
			get
			{
				// Maps the local face through the piece's current top and front view faces into a
				// view letter, then into a world face. An unmatched letter gives Web.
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
		/// Method that takes a start point index and returns the index of the previous point.
		/// </summary>
		/// <param name="startIndex">index of the profile point from where we need to search</param>
		/// <returns>index of the previous point in the collection</returns>
		/// <remarks>method handles the case where startIndex is the first point</remarks>
		public int GetPreviousIndex(int startIndex)
		{
			int nextIndex;

			if (startIndex == 0)
			{
				nextIndex = this.ProfilePoints.Count - 1;
			}
			else
			{
				nextIndex = startIndex - 1;
			}

			return nextIndex;
		}

	}
}
