/*
 * Binds one named value to one component of a cope edge, such as a line angle, an arc radius or a
 * bevel depth, and reads or writes that component. The constructor parses an expression made of an
 * optional sign, a two-character face code, an edge index, a '.' and a component name. It throws
 * if the expression cannot be used or the pattern has no profile for that face. MapToCope must
 * then succeed to bind the object to a CopeParameters and pick the EdgeParameters at that index.
 * SetComponentValue, GetComponentValue and FindAssociatedEdge all depend on the state MapToCope
 * stores.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
	public class CopeEdgeComponent
	{
		public CopeEdgeComponent( string name, string expression, CopePattern pattern )
		{
			ParseExpression( name, expression, pattern );
		}

		public string Name { get { return mName; } }
		public FaceType FaceType { get { return mFaceType; } }
		public Component ComponentType { get { return mComponentType; } }
		public CopeParameters CopeParameters { get { return mCopeParameters; } }
		public EdgeParameters EdgeParameters { get { return mEdgeParameters; } }

		/// <summary>
		/// The Bounds_* members can be parsed, but SetComponentValue and GetComponentValue have no
		/// case for them, so both methods throw for these, just as they do for Unknown.
		/// </summary>
		public enum Component
		{
			Unknown,

			LineAngle,
			LineXVector,
			LineYVector,

			ArcRadius,
			ArcAngleStart,
			ArcAngleEnd,

			BevelAngleA,
			BevelDepthA,
			BevelAngleB,
			BevelDepthB,

			MidOrigin,

			Bounds_Edge,
			Bounds_StartX,
			Bounds_StartY,
			Bounds_EndX,
			Bounds_EndY,
			Bounds_ArcCentreX,
			Bounds_ArcCentreY,
			Bounds_SideOrigin
		}

		/// <summary>
		/// ParseExpression scans every entry and compares without regard to case, so these keys
		/// must be spelled exactly but their casing does not matter.
		/// </summary>
		static CopeEdgeComponent()
		{
			mComponentNameLookup = new Dictionary< string, Component >();
			mComponentNameLookup.Add( "angle", Component.LineAngle );
			mComponentNameLookup.Add( "x", Component.LineXVector );
			mComponentNameLookup.Add( "y", Component.LineYVector );
			mComponentNameLookup.Add( "radius", Component.ArcRadius );
			mComponentNameLookup.Add( "arcAngleS", Component.ArcAngleStart );
			mComponentNameLookup.Add( "arcAngleE", Component.ArcAngleEnd );
			mComponentNameLookup.Add( "bevelAngleA", Component.BevelAngleA );
			mComponentNameLookup.Add( "bevelDepthA", Component.BevelDepthA );
			mComponentNameLookup.Add( "bevelAngleB", Component.BevelAngleB );
			mComponentNameLookup.Add( "bevelDepthB", Component.BevelDepthB );
			mComponentNameLookup.Add( "midOrigin", Component.MidOrigin );

			mComponentNameLookup.Add( "boundsEdge", Component.Bounds_Edge );
			mComponentNameLookup.Add( "boundsEdgeStartX", Component.Bounds_StartX );
			mComponentNameLookup.Add( "boundsEdgeStartY", Component.Bounds_StartY );
			mComponentNameLookup.Add( "boundsEdgeEndX", Component.Bounds_EndX );
			mComponentNameLookup.Add( "boundsEdgeEndY", Component.Bounds_EndY );
			mComponentNameLookup.Add( "boundsArcCentreX", Component.Bounds_ArcCentreX );
			mComponentNameLookup.Add( "boundsArcCentreY", Component.Bounds_ArcCentreY );
			mComponentNameLookup.Add( "BoundsSideOrigin", Component.Bounds_SideOrigin );
		}

		/// <summary>
		/// Returns the model edge for this component, either on its own face or, when
		/// onOppositeFace is set, on the paired face. Web front and web rear swap, a bottom flange
		/// maps to the top flange, and any other face maps to the bottom flange. Returns null when
		/// the cope has no edge list for that face.
		/// </summary>
		public Edge2D FindAssociatedEdge( bool onOppositeFace )
		{
			Edge2D lFoundEdge = null;
			FaceType lFaceToFind = mFaceType;

			if( onOppositeFace )
			{
				if( lFaceToFind == FaceType.WebFront || lFaceToFind == FaceType.WebRear )
				{
					lFaceToFind = (lFaceToFind == FaceType.WebFront) ? FaceType.WebRear : FaceType.WebFront;
				}
				else
				{
					lFaceToFind = (lFaceToFind == FaceType.BotFlange) ? FaceType.TopFlange : FaceType.BotFlange;
				}
			}

			// mCope, mCopeSide and mProfileParameters are set only by MapToCope, so that method
			// must have succeeded before this call.
			var lEdgesForTargetFace = mCope.EdgesForFace( lFaceToFind, mCopeSide );
			if( lEdgesForTargetFace != null )
			{
				// For left and right copes, the stored index is used directly on the own face of a
				// non-bottom span and on the opposite face of a bottom span. In the other two
				// cases it is re-based onto the last profile edges of the list. With 10 edges on
				// the face, 4 profile edges and index 1, the edge used is 10 - 4 + 1 = 7.
				int lIndexToUse = mEdgeIndex;
				if( Cope.LeftRightSides.Contains( mCopeSide ) ) // left/right cope
				{
					if( onOppositeFace ) // edge for the opposite face
					{
						if( mSpan != CopeSpan.Bot ) // the index is actually meant for the bottom.
						{
							lIndexToUse = lEdgesForTargetFace.Count - mProfileParameters.EdgeParameters.Count + mEdgeIndex;
						}
					}
					else if( mSpan == CopeSpan.Bot ) // the index is actually meant for the top.
					{
						lIndexToUse = lEdgesForTargetFace.Count - mProfileParameters.EdgeParameters.Count + mEdgeIndex;
					}
				}
				else // mid cope.
				{
					// For mid copes, the index is offset by this cope's first edge on the face
					// when CopeParameters can report it. Otherwise the raw index is used.
					int lStartIndex;
					if( mCopeParameters.GetStartingEdgeIndexForMidCope( lFaceToFind, out lStartIndex ) )
					{
						lIndexToUse += lStartIndex;
					}
				}

				lFoundEdge = lEdgesForTargetFace[ lIndexToUse ];
			}
			return lFoundEdge;
		}

		/// <summary>
		/// Take an expression with a leading '-', a face code, the digits 3 and '.radius': it sets
		/// mNegateValue, mEdgeIndex 3 and ArcRadius. A leading '+' is only skipped. The method
		/// throws on any failure, so whenever it returns, it returns true.
		/// </summary>
		private bool ParseExpression( string name, string edgeExpression, CopePattern pattern )
		{
			mGotMapping = false;
			mComponentType = Component.Unknown;

			mName = name;
			if( edgeExpression.Length > 2 ) // Ie +e1.Angle
			{
				// Check for a + / - sign for negation
				int lOffset = 0;
				bool lNegateAngle = edgeExpression[ lOffset ] == '+';
				bool lNegateVector = edgeExpression[ lOffset ] == '-';
				if( lNegateAngle | lNegateVector )
				{
					mNegateValue = lNegateVector;
					lOffset++;
				}

				// The next 2 characters correspond to the face
				string lFace = edgeExpression.Substring( lOffset, 2 );
				mFaceType = CopeLibrary.FaceCodeToFaceType[ lFace ];

				bool lFaceValid = mFaceType != FaceType.Invalid;

				lOffset += 2;

				// Next chars should be a number... but may not be... in the case of edge count
				string lEdgeIndexString = "";
				while( lOffset < edgeExpression.Length && Char.IsDigit( edgeExpression[ lOffset ] ) )
				{
					lEdgeIndexString += edgeExpression[ lOffset ];
					lOffset++;
				}

				bool lHasMoreThanJustCount = lEdgeIndexString.Length > 0;
				if( lHasMoreThanJustCount )
				{
					lHasMoreThanJustCount &= int.TryParse( lEdgeIndexString, out mEdgeIndex );
				}

				// Next char should be .
				bool lGetEdgeComponent = true;
				if( lOffset < edgeExpression.Length )
				{

					if( edgeExpression[ lOffset++ ] == '.' )
					{
						lGetEdgeComponent = false;
						// The component name must equal the whole remainder, ignoring case.
						// Otherwise lGetEdgeComponent stays false and the expression is rejected.
						string lTempString = edgeExpression.Substring( lOffset, edgeExpression.Length - (lOffset) );
						foreach( var jDictVal in mComponentNameLookup )
						{
							if( String.Compare( jDictVal.Key, lTempString, StringComparison.OrdinalIgnoreCase ) == 0 )
							{
								lOffset += jDictVal.Key.Length;

								mComponentType = jDictVal.Value;
								lGetEdgeComponent = true;
								break;
							}
						}
					}
				}

				bool lValid = lOffset == edgeExpression.Length;
				lValid &= lFaceValid && lHasMoreThanJustCount && lGetEdgeComponent;

				if( lValid )
				{
					lValid = pattern.ProfilePatterns.ContainsKey( mFaceType );
					if( lValid )
					{
						// The span of the face's profile pattern is kept for two uses: choosing
						// the profile parameters in MapToCope and re-basing the index in
						// FindAssociatedEdge.
						mSpan = pattern.ProfilePatterns[ mFaceType ].Span;
					}
				}

				mGotMapping = lValid;
			}

			if( !mGotMapping )
			{
				throw new Exception( "CopeEdgeComponent::ParseExpression Failed - " + name + "=" + edgeExpression );
			}

			return mGotMapping;
		}

		/// <summary>
		/// Stores the cope, the side and the parameters, then takes the EdgeParameters at
		/// mEdgeIndex from the profile for this face, side and span. It throws when the expression
		/// did not parse, when copeParameters is null, or when the profile has too few edges, so it
		/// only ever returns true.
		/// </summary>
		public bool MapToCope( CopeParameters copeParameters )
		{
			bool lSuccess = false;
			if( mGotMapping && copeParameters != null )
			{
				mCope = copeParameters.Cope;
				mCopeSide = copeParameters.CopeSide;

				mCopeParameters = copeParameters;

				mProfileParameters = copeParameters.GetProfileParametersFor( mFaceType, mCopeSide, mSpan );
				if( mProfileParameters != null && mProfileParameters.EdgeParameters != null && mProfileParameters.EdgeParameters.Count > mEdgeIndex )
				{
					mEdgeParameters = mProfileParameters.EdgeParameters[ mEdgeIndex ];
					lSuccess = true;
				}
			}

			if( !lSuccess )
			{
				throw new Exception( "CopeEdgeComponent::MapToCope: Failed" );
			}

			return lSuccess;
		}

		/// <summary>
		/// Negates the value first for a '-' expression, then writes it to the mapped edge. Every
		/// case reads fields that MapToCope sets. Unsupported components throw, so the method
		/// returns true whenever it returns.
		/// </summary>
		public bool SetComponentValue( double value )
		{
			bool lSuccess = true;
			if( mNegateValue )
			{
				value = -value;
			}

			switch( mComponentType )
			{
				case Component.LineAngle:
					{
						if( mEdgeParameters is LineEdgeParameters )
						{
							var lLineEdge = mEdgeParameters as LineEdgeParameters;
							double lTempY = lLineEdge.VectorY;
							// Keeps the Y component and sets X to Y times the tangent of the angle
							// in degrees. For example, Y = 10 and 45 degrees give X = 10 *
							// tan(45°) = 10.
							double lTempNewX = Math.Tan( value * Math.PI / 180 );

							lLineEdge.Vector = new Vector2( lTempY * lTempNewX, lTempY );
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::SetComponentValue - Angle passed and edge is not a line" );
						}
						break;
					}
				case Component.LineXVector:
				case Component.LineYVector:
					{
						if( mEdgeParameters is LineEdgeParameters )
						{
							var lLineEdge = mEdgeParameters as LineEdgeParameters;
							if( mComponentType == Component.LineXVector )
							{
								// X is mirrored for the right side. GetComponentValue mirrors it
								// back, so the sign handling is the same in both directions.
								double lTempVec = mCopeSide == CopeSide.Right ? -value : value;
								lLineEdge.VectorX = lTempVec;
							}
							if( mComponentType == Component.LineYVector )
							{
								lLineEdge.VectorY = value;
							}
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::SetComponentValue - Axis passed and edge is not a line" );
						}
						break;
					}
				case Component.ArcRadius:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							lArcEdge.Radius = value;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::SetComponentValue - Radius passed and edge is not an arc" );
						}
						break;
					}
				case Component.ArcAngleStart:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							lArcEdge.StartAngle = value;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::SetComponentValue - ArcAngleS passed and edge is not an arc" );
						}
						break;
					}
				case Component.ArcAngleEnd:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							lArcEdge.EndAngle = value;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::SetComponentValue - ArcAngleE passed and edge is not an arc" );
						}
						break;
					}
				case Component.BevelAngleA:
					{
						// Bevel components work on both line and arc edges because they are
						// accessed through the EdgeParameters base.
						mEdgeParameters.FirstBevel.AngleDegrees = value;
						break;
					}
				case Component.BevelDepthA:
					{
						mEdgeParameters.FirstBevel.Depth = value;
						break;
					}
				case Component.BevelAngleB:
					{
						mEdgeParameters.SecondBevel.AngleDegrees = value;
						break;
					}
				case Component.BevelDepthB:
					{
						mEdgeParameters.SecondBevel.Depth = value;
						break;
					}
				case Component.MidOrigin:
					{
						// MidOrigin changes the placement of the whole cope rather than the mapped
						// edge. Its value is read back from MidOrigin.X.
						mCopeParameters.SetMidPlacement( value, true );
						break;
					}
				default:
					{
						lSuccess = false;
						throw new Exception( "CopeEdgeComponent::SetComponentValue - unknown type" );
					}
			}

			return lSuccess;
		}

		/// <summary>
		/// Reads the mapped edge's component, mirrors line X for the right side, and negates last
		/// for a '-' expression. This undoes the sign changes that SetComponentValue applies.
		/// Unsupported components throw.
		/// </summary>
		public bool GetComponentValue( out double value )
		{
			bool lSuccess = true;

			value = 0;

			switch( mComponentType )
			{
				case Component.LineAngle:
					{
						if( mEdgeParameters is LineEdgeParameters )
						{
							var lLineEdge = mEdgeParameters as LineEdgeParameters;
							value = lLineEdge.AngleDegrees;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::GetComponentValue - Angle passed and edge is not a line" );
						}
						break;
					}
				case Component.LineXVector:
				case Component.LineYVector:
					{
						if( mEdgeParameters is LineEdgeParameters )
						{
							var lLineEdge = mEdgeParameters as LineEdgeParameters;
							if( mComponentType == Component.LineXVector )
							{
								value = lLineEdge.VectorX;
								value = mCopeSide == CopeSide.Right ? -value : value;
							}
							else if( mComponentType == Component.LineYVector )
							{
								value = lLineEdge.VectorY;
							}
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::GetComponentValue - Axis passed and edge is not a line" );
						}
						break;
					}

				case Component.ArcRadius:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							value = lArcEdge.Radius;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::GetComponentValue - Radius passed and edge is not a arc" );
						}
						break;
					}
				case Component.ArcAngleStart:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							value = lArcEdge.StartAngle;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::GetComponentValue - ArcAngleS passed and edge is not a arc" );
						}
						break;
					}
				case Component.ArcAngleEnd:
					{
						if( mEdgeParameters is ArcEdgeParameters )
						{
							var lArcEdge = mEdgeParameters as ArcEdgeParameters;
							value = lArcEdge.EndAngle;
						}
						else
						{
							throw new Exception( "CopeEdgeComponent::GetComponentValue - ArcAngleE passed and edge is not a arc" );
						}
						break;
					}
				case Component.BevelAngleA:
					{
						value = mEdgeParameters.FirstBevel.AngleDegrees;
						break;
					}
				case Component.BevelDepthA:
					{
						value = mEdgeParameters.FirstBevel.Depth;
						break;
					}
				case Component.BevelAngleB:
					{
						value = mEdgeParameters.SecondBevel.AngleDegrees;
						break;
					}
				case Component.BevelDepthB:
					{
						value = mEdgeParameters.SecondBevel.Depth;
						break;
					}
				case Component.MidOrigin:
					{
						value = mCopeParameters.MidOrigin.X;
						break;
					}
				default:
					{
						lSuccess = false;
						throw new Exception( "CopeEdgeComponent::GetComponentValue - unknown type" );
					}
			}

			if( mNegateValue )
			{
				value = -value;
			}

			return lSuccess;
		}

		/// <summary>
		/// Maps the component names that follow the '.' in an expression to Component values. It is
		/// filled once by the static constructor.
		/// </summary>
		private static Dictionary< string, Component > mComponentNameLookup;

		private bool mGotMapping = false;

		private string mName = "";

		private bool mNegateValue = false;
		private FaceType mFaceType = FaceType.Invalid;
		/// <summary>
		/// Holds -1 until an index is parsed. MapToCope and FindAssociatedEdge use it as a position
		/// in the profile's edge list and the face's edge list.
		/// </summary>
		private int mEdgeIndex = -1;

		private Cope mCope = null;
		private CopeSide mCopeSide = CopeSide.Invalid;

		private CopeSpan mSpan;
		private CopeParameters mCopeParameters = null;

		private ProfileParameters mProfileParameters = null;
		private EdgeParameters mEdgeParameters = null;

		private Component mComponentType = Component.Unknown;
	}
}
