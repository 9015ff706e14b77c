/*
 * Builds and queries a library of cope patterns, keyed by pattern ID, that the rest of the class
 * fills in. BuildLibrary first assigns the shared line and arc edge limits, edge patterns and
 * coping-axis face lists, then runs the component and library builders, which can read those
 * fields. The lookup methods scan the dictionary for the first pattern of a given kind that fits a
 * face and span. The DelegateMatch_ methods share one parameter list and test extracted cope edges
 * against a pattern. The bevel helpers build edge-component strings, bound bevel variables and
 * push bevel values into components.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
	public partial class CopeLibrary
	{
		public void BuildLibrary()
		{
			// Gives the ±0.01 degree bands around 0, +90 and -90 used by the Min/Max line limits
			// below; arcTolerance is handed to every arc EdgePattern.
			double tolerance = 0.01;
			double arcTolerance = 0.1;

			mEdgeAngleLimit180 = new LineEdgeLimit(180.0);
			mEdgeAngleLimitPlus90 = new LineEdgeLimit(+90.0);
			mEdgeAngleLimitMinus90 = new LineEdgeLimit(-90.0);
			mEdgeAngleLimitZero = new LineEdgeLimit(0.0);
			// Each Min/Max pair brackets an exact angle by tolerance; for example, +90 gives
			// limits at 89.99 and 90.01.
			mEdgeAngleLimitPlus90Min = new LineEdgeLimit(+90.0 - tolerance);
			mEdgeAngleLimitPlus90Max = new LineEdgeLimit(+90.0 + tolerance);
			mEdgeAngleLimitMinus90Min = new LineEdgeLimit(-90.0 - tolerance);
			mEdgeAngleLimitMinus90Max = new LineEdgeLimit(-90.0 + tolerance);
			mEdgeAngleLimitZeroMin = new LineEdgeLimit(0.0 - tolerance);
			mEdgeAngleLimitZeroMax = new LineEdgeLimit(0.0 + tolerance);

			mEdgeAngleLimitZero = new LineEdgeLimit(0.0);

			// line edge combinations
			mEdgeLineVerticalUp = new EdgePattern(mEdgeAngleLimit180, mEdgeAngleLimit180, tolerance);
			mEdgeLineVerticalDown = new EdgePattern(mEdgeAngleLimitZero, mEdgeAngleLimitZero, tolerance);
			mEdgeLineHorizLeft = new EdgePattern(mEdgeAngleLimitMinus90, mEdgeAngleLimitMinus90, tolerance);
			mEdgeLineHorizRight = new EdgePattern(mEdgeAngleLimitPlus90, mEdgeAngleLimitPlus90, tolerance);
			// The open-ended patterns pair two different limits with a zero tolerance;
			// mEdgeLineAny spans -89.99 to +89.99, and the skew patterns split that range at -0.01
			// and +0.01.
			mEdgeLineAny = new EdgePattern(mEdgeAngleLimitMinus90Max, mEdgeAngleLimitPlus90Min, 0.0);
			mEdgeLineSkewLeft = new EdgePattern(mEdgeAngleLimitMinus90Max, mEdgeAngleLimitZeroMin, 0.0);
			mEdgeLineSkewRight = new EdgePattern(mEdgeAngleLimitZeroMax, mEdgeAngleLimitPlus90Min, 0.0);

			// arc edge limits
			mArcEdgeLimitBRQuadrantCW =
				new ArcEdgeLimit(0.0, 270.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantCW =
				new ArcEdgeLimit(270.0, 180.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantCW =
				new ArcEdgeLimit(180.0, 90.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantCW =
				new ArcEdgeLimit(90.0, 0.0, CurveDirection.Clockwise).CloneAndMirrorY();

			// The Rathole limits take a different angle pair from the plain quadrant limit of the
			// same name, in the same direction; BR CW uses 0 to 270, while its Rathole form uses
			// 90 to 180.
			mArcEdgeLimitBRQuadrantCWRathole =
				new ArcEdgeLimit(90.0, 180.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantCWRathole =
				new ArcEdgeLimit(0.0, 90.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantCWRathole =
				new ArcEdgeLimit(270.0, 0.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantCWRathole =
				new ArcEdgeLimit(180.0, 270.0, CurveDirection.Clockwise).CloneAndMirrorY();

			mArcEdgeLimitBRQuadrantACW =
				new ArcEdgeLimit(270.0, 0.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantACW =
				new ArcEdgeLimit(180.0, 270.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantACW =
				new ArcEdgeLimit(90.0, 180.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantACW =
				new ArcEdgeLimit(0.0, 90.0, CurveDirection.AntiClockwise).CloneAndMirrorY();

			mArcEdgeLimitBRQuadrantACWRathole =
				new ArcEdgeLimit(180.0, 90.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitBLQuadrantACWRathole =
				new ArcEdgeLimit(90.0, 0.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTLQuadrantACWRathole =
				new ArcEdgeLimit(0.0, 270.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTRQuadrantACWRathole =
				new ArcEdgeLimit(270.0, 180.0, CurveDirection.AntiClockwise).CloneAndMirrorY();

			mArcEdgeLimitRHalfCW =
				new ArcEdgeLimit(90.0, 270.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitLHalfCW =
				new ArcEdgeLimit(270.0, 90.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitTHalfCW =
				new ArcEdgeLimit(180.0, 0.0, CurveDirection.Clockwise).CloneAndMirrorY();
			mArcEdgeLimitBHalfCW =
				new ArcEdgeLimit(0.0, 180.0, CurveDirection.Clockwise).CloneAndMirrorY();

			mArcEdgeLimitRHalfACW =
				new ArcEdgeLimit(270.0, 90.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitLHalfACW =
				new ArcEdgeLimit(90.0, 270.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitTHalfACW =
				new ArcEdgeLimit(0.0, 180.0, CurveDirection.AntiClockwise).CloneAndMirrorY();
			mArcEdgeLimitBHalfACW =
				new ArcEdgeLimit(180.0, 0.0, CurveDirection.AntiClockwise).CloneAndMirrorY();

			// arc edge combinations
			mArcEdgeBLQuadrantCW = new EdgePattern(mArcEdgeLimitBLQuadrantCW, mArcEdgeLimitBLQuadrantCW, arcTolerance);
			mArcEdgeBRQuadrantCW = new EdgePattern(mArcEdgeLimitBRQuadrantCW, mArcEdgeLimitBRQuadrantCW, arcTolerance);
			mArcEdgeTLQuadrantCW = new EdgePattern(mArcEdgeLimitTLQuadrantCW, mArcEdgeLimitTLQuadrantCW, arcTolerance);
			mArcEdgeTRQuadrantCW = new EdgePattern(mArcEdgeLimitTRQuadrantCW, mArcEdgeLimitTRQuadrantCW, arcTolerance);

			mArcEdgeBLQuadrantACW = new EdgePattern(mArcEdgeLimitBLQuadrantACW, mArcEdgeLimitBLQuadrantACW, arcTolerance);
			mArcEdgeBRQuadrantACW = new EdgePattern(mArcEdgeLimitBRQuadrantACW, mArcEdgeLimitBRQuadrantACW, arcTolerance);
			mArcEdgeTLQuadrantACW = new EdgePattern(mArcEdgeLimitTLQuadrantACW, mArcEdgeLimitTLQuadrantACW, arcTolerance);
			mArcEdgeTRQuadrantACW = new EdgePattern(mArcEdgeLimitTRQuadrantACW, mArcEdgeLimitTRQuadrantACW, arcTolerance);

			mArcEdgeBLQuadrantCWRathole = new EdgePattern(mArcEdgeLimitBLQuadrantCWRathole, mArcEdgeLimitBLQuadrantCWRathole, arcTolerance);
			mArcEdgeBRQuadrantCWRathole = new EdgePattern(mArcEdgeLimitBRQuadrantCWRathole, mArcEdgeLimitBRQuadrantCWRathole, arcTolerance);
			mArcEdgeTLQuadrantCWRathole = new EdgePattern(mArcEdgeLimitTLQuadrantCWRathole, mArcEdgeLimitTLQuadrantCWRathole, arcTolerance);
			mArcEdgeTRQuadrantCWRathole = new EdgePattern(mArcEdgeLimitTRQuadrantCWRathole, mArcEdgeLimitTRQuadrantCWRathole, arcTolerance);

			mArcEdgeBLQuadrantACWRathole = new EdgePattern(mArcEdgeLimitBLQuadrantACWRathole, mArcEdgeLimitBLQuadrantACWRathole, arcTolerance);
			mArcEdgeBRQuadrantACWRathole = new EdgePattern(mArcEdgeLimitBRQuadrantACWRathole, mArcEdgeLimitBRQuadrantACWRathole, arcTolerance);
			mArcEdgeTLQuadrantACWRathole = new EdgePattern(mArcEdgeLimitTLQuadrantACWRathole, mArcEdgeLimitTLQuadrantACWRathole, arcTolerance);
			mArcEdgeTRQuadrantACWRathole = new EdgePattern(mArcEdgeLimitTRQuadrantACWRathole, mArcEdgeLimitTRQuadrantACWRathole, arcTolerance);

			// Half-circle patterns join two adjacent quadrant limits, in opposite order for CW and
			// ACW; the left CW half runs BL then TL, while the left ACW half runs TL then BL.
			mArcEdgeLHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitBLQuadrantCW, mArcEdgeLimitTLQuadrantCW, arcTolerance);
			mArcEdgeRHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitTRQuadrantCW, mArcEdgeLimitBRQuadrantCW, arcTolerance);
			mArcEdgeTHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitTLQuadrantCW, mArcEdgeLimitTRQuadrantCW, arcTolerance);
			mArcEdgeBHalfOppositeQuadrantsCW = new EdgePattern(mArcEdgeLimitBRQuadrantCW, mArcEdgeLimitBLQuadrantCW, arcTolerance);

			mArcEdgeLHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitTLQuadrantACW, mArcEdgeLimitBLQuadrantACW, arcTolerance);
			mArcEdgeRHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitBRQuadrantACW, mArcEdgeLimitTRQuadrantACW, arcTolerance);
			mArcEdgeTHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitTRQuadrantACW, mArcEdgeLimitTLQuadrantACW, arcTolerance);
			mArcEdgeBHalfOppositeQuadrantsACW = new EdgePattern(mArcEdgeLimitBLQuadrantACW, mArcEdgeLimitBRQuadrantACW, arcTolerance);

			// Face order in these lists matters where the first entry is read:
			// DelegateMatch_MustBeSymetricalInYaxis tests only CopingAxes[0].
			mCopingAxisAll_WebFirst = new List<FaceType>(
				new FaceType[] {
					FaceType.WebFront,
					FaceType.WebRear,
					FaceType.BotFlange,
					FaceType.TopFlange
				}
			);
			mCopingAxisAll_FlangesFirst = new List<FaceType>(
				new FaceType[] {
					FaceType.BotFlange,
					FaceType.TopFlange,
					FaceType.WebFront,
					FaceType.WebRear
				}
			);
			mCopingAxisBotFlangeAndWebFront = new List<FaceType>(new FaceType[] { FaceType.BotFlange, FaceType.WebFront });
			mCopingAxisBotFlangeAndWebRear = new List<FaceType>(new FaceType[] { FaceType.BotFlange, FaceType.WebRear });
			mCopingAxisTopFlangeAndWebFront = new List<FaceType>(new FaceType[] { FaceType.TopFlange, FaceType.WebFront });
			mCopingAxisTopFlangeAndWebRear = new List<FaceType>(new FaceType[] { FaceType.TopFlange, FaceType.WebRear });
			mCopingAxisFlanges = new List<FaceType>(new FaceType[] { FaceType.BotFlange, FaceType.TopFlange });
			mCopingAxisFlangesTopFirst = new List<FaceType>(new FaceType[] { FaceType.TopFlange, FaceType.BotFlange });
			mCopingAxisWeb = new List<FaceType>(new FaceType[] { FaceType.WebFront, FaceType.WebRear });

			// Component builders run before the library builders, and every shared field above is
			// assigned before either group, so these calls can read those fields.
			BuildNotchSquareCornerComponents();
			BuildNotchSquareCornerRatholeComponents();
			BuildNotchSquareCentreComponents();
			BuildNotchSquareCentreRatholeComponents();
			BuildNotchChamferedCornerComponents();
			BuildNotchSquareMidComponents();
			BuildNotchSquareMidRatholeComponents();
			BuildRoundedCornerComponents();

			BuildMitreLibrary();
			BuildFicepLibrary();
			BuildNotchSquareCentreLibrary();
			BuildNotchSquareCentreRatholeLibrary();
			BuildHadFabLibrary();
			BuildBevelledDoubleChamferLibrary();
			BuildNotchSquareCornerLibrary();
			BuildNotchSquareCornerRatholeLibrary();
			BuildNotchChamferedCornerLibrary();
			BuildRoundedCornerLibrary();
			BuildNotchSquareMidLibrary();
			BuildNotchSquareMidRatholeLibrary();
			BuildNoneLibrary();

			BuildDeprecatedLibrary();
			BuildHangingVShapeLibrary();

			BuildUnknownLibrary();
			BuildTestLibrary();
		}

		/// <summary>
		/// Dictionary.Add throws an ArgumentException if a pattern with the same ID is already
		/// present, and an ArgumentNullException if the ID is null.
		/// </summary>
		public void AddPattern(CopePattern pattern)
		{
			mLibrary.Add(pattern.ID, pattern);
		}

		/// <summary>
		/// Returns null when no pattern has this ID; a null name makes ContainsKey throw.
		/// </summary>
		public CopePattern GetPattern(string name)
		{
			CopePattern resultPattern = null;
			if (mLibrary.ContainsKey(name))
			{
				resultPattern = mLibrary[name];
			}
			return resultPattern;
		}

		/// <summary>
		/// Returns the first None-cut pattern that implements the face and span, in the
		/// dictionary's enumeration order, or null if none does. When several patterns qualify,
		/// that order decides which one is returned, not any ranking.
		/// </summary>
		public CopePattern GetNoneCutPatternFor(FaceType face, CopeSpan span)
		{
			CopePattern resultPattern = null;
			foreach (CopePattern pattern in mLibrary.Values)
			{
				if (pattern.IsNoneCutPattern())
				{
					if (pattern.ImplementsFaceAndSpan(face, span, true))
					{
						resultPattern = pattern;
						break;
					}
				}
			}
			return resultPattern;
		}

		/// <summary>
		/// The span is always fixed to Full, so only full-span mitre patterns that support the
		/// shape type can match; first match wins and null means none.
		/// </summary>
		public CopePattern GetMitreCutPatternFor(ShapeType shapeType, FaceType face)
		{
			CopePattern resultPattern = null;
			foreach (CopePattern pattern in mLibrary.Values)
			{
				if (pattern.IsMitreCutPattern())
				{
					if (pattern.SupportsShapeType(shapeType))
					{
						if (pattern.ImplementsFaceAndSpan(face, CopeSpan.Full, true))
						{
							resultPattern = pattern;
							break;
						}
					}
				}
			}
			return resultPattern;
		}

		/// <summary>
		/// Same first-match scan as GetNoneCutPatternFor, but limited to Unknown-cut patterns.
		/// </summary>
		public CopePattern GetUnknownCutPatternFor(FaceType face, CopeSpan span)
		{
			CopePattern resultPattern = null;
			foreach (CopePattern pattern in mLibrary.Values)
			{
				if (pattern.IsUnknownCutPattern())
				{
					if (pattern.ImplementsFaceAndSpan(face, span, true))
					{
						resultPattern = pattern;
						break;
					}
				}
			}
			return resultPattern;
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so adding or removing entries through it
		/// changes the library itself.
		/// </summary>
		public Dictionary<string, CopePattern> GetAllPatterns()
		{
			return mLibrary;
		}

		/// <summary>
		/// Rejects every cope, whatever the arguments.
		/// </summary>
		public bool DelegateMatch_Never(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			return false;
		}

		/// <summary>
		/// Passes only when at least one count exists and every count is zero. Counts [0,0] pass,
		/// [0,1] fail, and an empty list fails, so a face with no inner plates or no edge at the
		/// offset does not pass.
		/// </summary>
		public bool DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			List<int> numIntersectionsForEachInnerPlate = GetNumIntersectionsToInnerPlateForEdgeOnFaces(
				extractedCopeEdges, copePattern, cope, copeSide, delegateParams);
			bool result = (numIntersectionsForEachInnerPlate.Count > 0);
			foreach (int numIntersections in numIntersectionsForEachInnerPlate)
			{
				result &= (numIntersections == 0);
			}
			return result;
		}

		/// <summary>
		/// Counts come from GetNumIntersectionsToInnerPlateForEdgeOnFaces, and an empty list leaves
		/// the result false.
		/// </summary>
		public bool DelegateMatch_EdgeIntersectsAnyFaceOfAnyInnerPlate(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			List<int> numIntersectionsForEachInnerPlate =
				GetNumIntersectionsToInnerPlateForEdgeOnFaces(extractedCopeEdges, copePattern, cope, copeSide, delegateParams);
			// This is true when the edge crosses at least one face of any tested inner plate.
			bool result = false;
			foreach (int numIntersections in numIntersectionsForEachInnerPlate)
			{
				if (numIntersections > 0)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Requires a count of exactly 2 for at least one plate; a count of 1 or 3 does not match.
		/// </summary>
		public bool DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			List<int> numIntersectionsForEachInnerPlate =
				GetNumIntersectionsToInnerPlateForEdgeOnFaces(extractedCopeEdges, copePattern, cope, copeSide, delegateParams);
			bool result = false;
			foreach (int numIntersections in numIntersectionsForEachInnerPlate)
			{
				if (numIntersections == 2)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Web faces are always considered, and flange faces are added only when the piece has
		/// flanges. A considered face is tested only if it is a coping axis, has extracted edges
		/// and has a profile pattern. It is fulfilled when any edge start or end X lies within
		/// end-of-piece tolerance of the cut end.
		/// </summary>
		public bool DelegateMatch_AnyVertexMustSitOnLeftOrRightSideOfPiece(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			PieceView pieceView = cope.PieceView;
			int numFacesForTest = 0;
			int numFacesFulfilled = 0;
			if (pieceView != null)
			{
				// The left side compares against X = 0 and any other side against the piece
				// length; on a right cope of a 3000-long piece, an edge ending at X = 3000 fulfils
				// its face.
				double compareX = (copeSide == CopeSide.Left ? 0.0 : pieceView.PieceLength);

				foreach (FaceType face in Cope.AllFaces)
				{
					bool faceIsFlange =
						(face == FaceType.WebFront) ||
						(face == FaceType.WebRear);
					if (pieceView.HasFlanges())
					{
						faceIsFlange |=
							(face == FaceType.TopFlange) ||
							(face == FaceType.BotFlange);
					}

					if (faceIsFlange)
					{
						bool faceIsCopingAxis = copePattern.CopingAxes.Contains(face);
						if (faceIsCopingAxis)
						{
							if (extractedCopeEdges.ContainsKey(face) && copePattern.ProfilePatterns.ContainsKey(face))
							{
								bool faceIsDisaffectedWithEndsNotClipped = false;
								foreach (Edge2D edge in extractedCopeEdges[face])
								{
									faceIsDisaffectedWithEndsNotClipped |= (PosWithinEndOfPieceTolerence(edge.StartVertex.Position.X, compareX));
									faceIsDisaffectedWithEndsNotClipped |= (PosWithinEndOfPieceTolerence(edge.EndVertex.Position.X, compareX));
									if (faceIsDisaffectedWithEndsNotClipped)
									{
										break;
									}
								}
								numFacesForTest++;
								if (faceIsDisaffectedWithEndsNotClipped)
								{
									numFacesFulfilled++;
								}
							}
						}
					}
				}
			}

			// With no tested faces, including a null PieceView, 0 == 0 makes the test pass.
			bool result = (numFacesFulfilled == numFacesForTest);
			return result;
		}

		/// <summary>
		/// Checks whether the edges on the first coping axis read the same from both ends after a Y
		/// flip. Edge i is compared with a flipped clone of edge n-1-i, start against start and end
		/// against end, each within 0.02. A null PieceView, a missing profile face or an empty edge
		/// list all leave the result true; an empty CopingAxes list makes the index throw.
		/// </summary>
		public bool DelegateMatch_MustBeSymetricalInYaxis(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			bool isSymetrical = true;
			PieceView pieceView = cope.PieceView;
			if (pieceView != null)
			{
				FaceType profileFace = copePattern.CopingAxes[0];
				if (extractedCopeEdges.ContainsKey(profileFace))
				{
					double tol = 0.02;
					double profileHeight = pieceView.GetProfileView(profileFace).ProfileSize.Y;
					List<Edge2D> edges = extractedCopeEdges[profileFace];
					int numEdges = edges.Count;
					// Clearing the low bit gives the whole number of pairs: 5 edges give 4/2 = 2
					// pairs, (0,4) and (1,3), and edge 2 is left for the odd-count check below.
					int numEdgePairs = (numEdges & 0xFFFE) / 2;
					for (int i = 0; i < numEdgePairs; i++)
					{
						// Both edges are cloned so that flipping changes only the copy and never
						// the extracted edge list.
						Edge2D edge = edges[i].Clone();
						Edge2D mirror = edges[numEdges - i - 1].Clone();
						mirror.FlipInProfileY(profileHeight);

						// A pair fails when one edge is an arc and the other is not, before any
						// distance is measured.
						bool typeMatch = (edge is ArcEdge2D == mirror is ArcEdge2D);
						if (typeMatch == false)
						{
							isSymetrical = false;
							break;
						}

						double startDist = (edge.StartVertex.Position - mirror.StartVertex.Position).Length;
						double endDist = (edge.EndVertex.Position - mirror.EndVertex.Position).Length;
						if ((startDist > tol) || (endDist > tol))
						{
							isSymetrical = false;
							break;
						}
					}

					if (isSymetrical)
					{
						// With an odd count, the middle edge must match its own flip within the
						// same tolerance; no arc/line test is needed, since it is compared with
						// itself.
						if ((numEdges & 0x01) == 0x01)
						{
							Edge2D edge = edges[numEdgePairs].Clone();
							Edge2D mirror = edges[numEdgePairs].Clone();
							mirror.FlipInProfileY(profileHeight);

							double startDist = (edge.StartVertex.Position - mirror.StartVertex.Position).Length;
							double endDist = (edge.EndVertex.Position - mirror.EndVertex.Position).Length;
							if ((startDist > tol) || (endDist > tol))
							{
								isSymetrical = false;
							}
						}
					}
				}
			}
			return isSymetrical;
		}

		/// <summary>
		/// Each primary face (WebFront, BotFlange) that is a coping axis with edges and a profile
		/// pattern counts as one test. It is fitting when its edges, flipped in Y by the primary
		/// profile height and put in reverse order, match the shared face's edges one by one within
		/// 0.02. A counted primary whose shared face lacks any of the three conditions stays
		/// unfitted, which fails the whole check. With nothing tested, the check passes.
		/// </summary>
		public bool DelegateMatch_CopingAxisEdgesMustCutThrough(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			PieceView pieceView = cope.PieceView;
			int numTest = 0;
			int numFitting = 0;
			if (pieceView != null)
			{
				List<FaceType> primaryFaces = new List<FaceType>();
				primaryFaces.Add(FaceType.WebFront);
				primaryFaces.Add(FaceType.BotFlange);

				foreach (FaceType primaryFace in primaryFaces)
				{
					if (
						copePattern.CopingAxes.Contains(primaryFace) &&
						extractedCopeEdges.ContainsKey(primaryFace) &&
						copePattern.ProfilePatterns.ContainsKey(primaryFace)
					)
					{
						numTest++;
						FaceType secondaryFace = FaceTypeFunctions.GetSharedFaceType(primaryFace);
						if (
							copePattern.CopingAxes.Contains(secondaryFace) &&
							extractedCopeEdges.ContainsKey(secondaryFace) &&
							copePattern.ProfilePatterns.ContainsKey(secondaryFace)
						)
						{
							bool isMatching = false;
							double profileHeight = pieceView.GetProfileView(primaryFace).ProfileSize.Y;
							List<Edge2D> primaryEdges = new List<Edge2D>();
							{
								foreach (Edge2D edge in extractedCopeEdges[primaryFace])
								{
									Edge2D mirror = edge.Clone();
									mirror.FlipInProfileY(profileHeight);
									primaryEdges.Add(mirror);
								}
								// Reversing after the flip lines the first primary edge up with
								// the first secondary edge; different edge counts leave isMatching
								// false.
								primaryEdges.Reverse();
							}
							List<Edge2D> secondaryEdges = extractedCopeEdges[secondaryFace];
							if (primaryEdges.Count == secondaryEdges.Count)
							{
								double tol = 0.02;
								isMatching = true;
								for (int i = 0; i < primaryEdges.Count; i++)
								{
									Edge2D primaryEdge = primaryEdges[i];
									Edge2D secondaryEdge = secondaryEdges[i];
									if (!primaryEdge.Matches(secondaryEdge, tol))
									{
										isMatching = false;
										break;
									}
								}
							}
							if (isMatching)
							{
								numFitting++;
							}
						}
					}
				}
			}

			bool result = (numTest == numFitting);
			return result;
		}

		/// <summary>
		/// delegateParams holds one or more FaceType values followed by an int edge offset, for
		/// example {WebFront, WebRear, 1}. Faces are read until the first non-FaceType value, and
		/// that value is unboxed as int. The list must end with such a value, and it must be
		/// exactly an int, or the indexing or the unboxing throws. Each result entry is one inner
		/// plate's face-intersection count, appended face by face in the order given.
		/// </summary>
		public List<int> GetNumIntersectionsToInnerPlateForEdgeOnFaces(
			Dictionary<FaceType, List<Edge2D>> extractedCopeEdges,
			CopePattern copePattern,
			Cope cope,
			CopeSide copeSide,
			List<System.ValueType> delegateParams)
		{
			List<int> numIntersectionsForEachInnerPlate = new List<int>();

			if (delegateParams.Count < 2)
			{
				throw new Exception("GetNumIntersectionsToInnerPlateForEdgeOnFaces - Incorrect number of params");
			}
			int paramIndex = 0;
			List<FaceType> facesToTest = new List<FaceType>();
			for (; paramIndex < delegateParams.Count; paramIndex++)
			{
				if (delegateParams[paramIndex].GetType() != typeof(FaceType))
				{
					break;
				}
				facesToTest.Add((FaceType)delegateParams[paramIndex]);
			}
			int edgeOffsetFromEnd = (int)delegateParams[paramIndex++];

			foreach (FaceType face in facesToTest)
			{
				if (copePattern.ImplementsFace(face))
				{
					// Find the possible candidates for intersections.
					if (extractedCopeEdges.ContainsKey(face))
					{
						List<Edge2D> edges = extractedCopeEdges[face];
						// For a Bot span the offset counts back from the last edge, and otherwise
						// from the first: with 5 edges and offset 1, Bot tests index 3 and the
						// other spans test index 1.
						int edgeIndex = copePattern.ProfilePatterns[face].Span == CopeSpan.Bot ?
										(edges.Count - 1) - edgeOffsetFromEnd : edgeOffsetFromEnd;
						// Both bounds are checked. For a Bot span with an offset larger
						// than the edge count, the index goes negative.
						if ((edgeIndex >= 0) && (edgeIndex < edges.Count))
						{
							List<Edge2D> edgesToTest = new List<Edge2D>();
							edgesToTest.Add(edges[edgeIndex]);

							foreach (InternalPlateDef internalPlate in
										cope.PieceView.GetProfileView(face).InternalPlates)
							{
								// Count the number of intersections between this edge and the possible candidates for intersection.
								InternalPlateIntersection intersection = new InternalPlateIntersection(internalPlate);
								// Only the single chosen edge is passed, so each count covers that
								// edge alone against one plate.
								intersection.GatherIntersections(copeSide, edgesToTest, InternalPlateIntersection.TypeMask.Origins);
								numIntersectionsForEachInnerPlate.Add(intersection.NumFaceIntersectionsFound);
							}
						}
					}
				}
			}
			return numIntersectionsForEachInnerPlate;
		}

		/// <summary>
		/// Adds two component groups, A and B, each pairing an angle and a depth. With bevelIndex
		/// 1, edgeIndex 2 and face code F, the first string is "bevel12AngleA=F2.bevelAngleA". The
		/// two indices are joined with no separator.
		/// </summary>
		private void AddBevelEdgeComponents(CopePattern toPattern, FaceType face, int bevelIndex, int edgeIndex)
		{
			string faceStr = FaceTypeToFaceCode[face];
			toPattern.AddEdgeComponents(new string[] {
				"bevel" + bevelIndex.ToString() + edgeIndex.ToString() + "AngleA=" + faceStr + edgeIndex.ToString() + ".bevelAngleA",
				"bevel" + bevelIndex.ToString() + edgeIndex.ToString() + "DepthA=" + faceStr + edgeIndex.ToString() + ".bevelDepthA"});
			toPattern.AddEdgeComponents(new string[] {
				"bevel" + bevelIndex.ToString() + edgeIndex.ToString() + "AngleB=" + faceStr + edgeIndex.ToString() + ".bevelAngleB",
				"bevel" + bevelIndex.ToString() + edgeIndex.ToString() + "DepthB=" + faceStr + edgeIndex.ToString() + ".bevelDepthB"});
		}

		/// <summary>
		/// Sets min and max for whichever bevel variable var is, and always returns false. Angle A
		/// is bounded to 0..89 and angle B to -89..0. Each span is bounded by the section thickness
		/// minus the other span's current value. If var matches none of the names, min and max are
		/// left unchanged.
		/// </summary>
		private bool Delegate_BevelVariableBounds(
			CopeVariable var,
			ref double min,
			ref double max,
			string bevelAngleAVariableName, string bevelSpanAVariableName,
			string bevelAngleBVariableName, string bevelSpanBVariableName)
		{
			bool result = false;
			if (var.NameIs(bevelAngleAVariableName))
			{
				min = 0.0;
				max = 89.0;
				return result;
			}
			else if (var.NameIs(bevelAngleBVariableName))
			{
				min = -89.0;
				max = 0.0;
				return result;
			}

			// Web faces use the web thickness and every other face uses the flange thickness.
			FaceType face = var.GetCopingFace();
			double sectionSize = 0.0;
			if ((face == FaceType.WebFront) || (face == FaceType.WebRear))
			{
				sectionSize = var.Cope.PieceView.OriginalPiece.Section.WebThickness;
			}
			else
			{
				sectionSize = var.Cope.PieceView.OriginalPiece.Section.FlangeThickness;
			}
			if (var.NameIs(bevelSpanAVariableName))
			{
				// A null partner name subtracts nothing. With flange thickness 12 and span B at 4,
				// span A may run from 0 to 8.
				double bevelSpanB = 0.0;
				if (bevelSpanBVariableName != null)
				{
					CopeVariable spanBVar;
					var.GetCoVariable(bevelSpanBVariableName, out spanBVar);
					bevelSpanB = spanBVar.Value;
				}

				min = 0.0;
				max = sectionSize - bevelSpanB;
				return result;
			}
			else if (var.NameIs(bevelSpanBVariableName))
			{
				double bevelSpanA = 0.0;
				if (bevelSpanAVariableName != null)
				{
					CopeVariable spanAVar;
					var.GetCoVariable(bevelSpanAVariableName, out spanAVar);
					bevelSpanA = spanAVar.Value;
				}
				min = 0.0;
				max = sectionSize - bevelSpanA;
			}
			return result;
		}

		/// <summary>
		/// Runs only when var is this bevel's angle or depth variable. It writes the angle and
		/// depth into the matching diagram components, then optionally sizes the inner plate from
		/// the raw angle and depth.
		/// </summary>
		private void DelegateSet_Bevel(
			CopeVariable var,
			int bevelIndex,
			string bevelAngleVariableName, string bevelDepthVariableName,
			string innerPlateHeightTopName, string innerPlateHeightMidName, string innerPlateHeightBotName,
			string innerPlateWidthTopName, string innerPlateWidthBotName)
		{
			if (var.NameIs(bevelAngleVariableName) || var.NameIs(bevelDepthVariableName))
			{
				CopeVariable bevelAngleVar;
				var.GetCoVariable(bevelAngleVariableName, out bevelAngleVar);
				CopeVariable bevelDepthVar;
				var.GetCoVariable(bevelDepthVariableName, out bevelDepthVar);

				double actualDepth = bevelDepthVar.Value;
				double actualAngleInRads = bevelAngleVar.Value;
				// A zero angle or a zero depth clears both, so a half-set bevel writes no bevel at
				// all.
				if ((actualAngleInRads == 0.0) || (actualDepth == 0.0))
				{
					actualAngleInRads = actualDepth = 0.0;
				}

				// Only a positive angle turns the depth into the thickness minus the depth; a 10
				// web with depth 3 writes 7. A negative angle keeps the depth as entered.
				if (actualAngleInRads > 0.0)
				{
					FaceType face = bevelDepthVar.GetCopingFace();
					double sectionSize = 0.0;
					if ((face == FaceType.WebFront) || (face == FaceType.WebRear))
					{
						sectionSize = var.Cope.PieceView.OriginalPiece.Section.WebThickness;
					}
					else
					{
						sectionSize = var.Cope.PieceView.OriginalPiece.Section.FlangeThickness;
					}
					actualDepth = sectionSize - actualDepth;
				}

				// Every BevelAngleA or BevelAngleB component in the pattern gets the same value,
				// and likewise every depth component below, whatever its A/B side.
				foreach (string componentName in bevelAngleVar.Pattern.DiagramComponents)
				{
					CopeEdgeComponent component = bevelAngleVar.EdgeComponents[componentName];
					if ((component.ComponentType == CopeEdgeComponent.Component.BevelAngleA) ||
						(component.ComponentType == CopeEdgeComponent.Component.BevelAngleB))
					{
						component.SetComponentValue(actualAngleInRads);
					}
				}
				foreach (string componentName in bevelDepthVar.Pattern.DiagramComponents)
				{
					CopeEdgeComponent component = bevelDepthVar.EdgeComponents[componentName];
					if ((component.ComponentType == CopeEdgeComponent.Component.BevelDepthA) ||
						(component.ComponentType == CopeEdgeComponent.Component.BevelDepthB))
					{
						component.SetComponentValue(actualDepth);
					}
				}

				// Only the top-height name is null-checked, so when it is given, the other four
				// names must exist in EdgeComponents.
				if (innerPlateHeightTopName != null)
				{
					// Converts degrees to radians and uses the untransformed depth. With 45
					// degrees, depth 5 and profile height 100, the width is 5, top and bottom are
					// 5 and the middle is 90.
					double angleInRads = bevelAngleVar.Value * (System.Math.PI / 180.0);
					double depth = bevelDepthVar.Value;
					if ((angleInRads == 0.0) || (depth == 0.0))
					{
						angleInRads = depth = 0.0;
					}
					FaceType face = var.EdgeComponents[innerPlateHeightTopName].FaceType;
					double profileHeight = var.Cope.PieceView.GetProfileView(face).ProfileSize.Y;
					double width = System.Math.Tan(angleInRads) * depth;

					var.EdgeComponents[innerPlateHeightTopName].SetComponentValue(depth);
					var.EdgeComponents[innerPlateHeightMidName].SetComponentValue(profileHeight - depth * 2.0);
					var.EdgeComponents[innerPlateHeightBotName].SetComponentValue(depth);

					var.EdgeComponents[innerPlateWidthTopName].SetComponentValue(width);
					var.EdgeComponents[innerPlateWidthBotName].SetComponentValue(width);
				}
			}
		}
	}
}
