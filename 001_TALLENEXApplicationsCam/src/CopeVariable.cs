/*
 * Holds one adjustable numeric variable of a cope. A pattern supplies its name, default value and
 * the named edge components it drives, and the variable is bound to a set of cope parameters. From
 * those components it works out which faces of the piece it changes, and picks one coping face.
 * For diagram drawing it computes a bounding box over its components and finds where a label line
 * meets them. New values go through SetValue, which records this variable as last modified and
 * clamps the value to limits from the piece view and an optional pattern delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
	public class CopeVariable
	{
		/// <summary>
		/// Current value. It starts at the pattern default and is later changed only through
		/// SetValue.
		/// </summary>
		private double mValue;
		/// <summary>
		/// Parameters whose edge components this variable reads. MapToCope assigns them, and they
		/// can be re-mapped after construction.
		/// </summary>
		private CopeParameters mCopeParameters;
		/// <summary>
		/// Distinct face types of the pattern's diagram components, filled once in the constructor.
		/// Every Changes* property reads this list.
		/// </summary>
		private List<FaceType> mAllAssociatedFaces;
		private CopeVariablePattern mPattern;

		/// <summary>
		/// Leaves every field unset. It is reachable only from inside the class.
		/// </summary>
		private CopeVariable() { mPattern = null; mValue = 0.0; mCopeParameters = null; }

		/// <summary>
		/// Static, so turning it off disables clamping in SetValue for every instance at once.
		/// </summary>
		public static bool BoundsCheckEnabled = true;

		/// <summary>
		/// Mapping must happen before faces are collected, because faces are looked up in the
		/// parameters' EdgeComponents. A diagram component name missing from that dictionary makes
		/// the indexer throw KeyNotFoundException.
		/// </summary>
		public CopeVariable(CopeVariablePattern pattern, CopeParameters copeParams)
		{
			mPattern = pattern;
			mValue = pattern.DefaultValue;
			MapToCope(copeParams);

			mAllAssociatedFaces = new List<FaceType>();
			if (mPattern.DiagramComponents != null)
			{
				foreach (string name in mPattern.DiagramComponents)
				{
					CopeEdgeComponent edgeComponent = copeParams.EdgeComponents[name];
					// Keeps the list free of duplicates. Two components on the web front add
					// WebFront once.
					if (!mAllAssociatedFaces.Contains(edgeComponent.FaceType))
						mAllAssociatedFaces.Add(edgeComponent.FaceType);
				}
			}
		}

        public double Value { get { return mValue; } }
		public CopeVariablePattern Pattern { get { return mPattern; } }
        public Dictionary<string, CopeEdgeComponent> EdgeComponents { get { return mCopeParameters.EdgeComponents; } }
		/// <summary>
		/// The first diagram component counts as primary. GetMinMaxValues uses it to decide whether
		/// the upper limit comes from the profile.
		/// </summary>
		public CopeEdgeComponent PrimaryEdgeComponent { get { return EdgeComponents[Pattern.DiagramComponents[0]]; } }
        public CopeSide CopeSide { get { return mCopeParameters.CopeSide; } }
        public Cope Cope { get { return mCopeParameters.Cope; } }
		public CopeParameters CopeParameters { get { return mCopeParameters; } }
		public string Name { get { return mPattern.Name; } }
		public List<FaceType> AllAssociatedFaces { get { return mAllAssociatedFaces; } }
		public bool ChangesWeb { get { return AllAssociatedFaces.Contains(FaceType.WebFront) || AllAssociatedFaces.Contains(FaceType.WebRear); } }
		public bool ChangesWebFront { get { return AllAssociatedFaces.Contains(FaceType.WebFront); } }
		public bool ChangesWebRear { get { return AllAssociatedFaces.Contains(FaceType.WebRear); } }
		public bool ChangesFlange { get { return AllAssociatedFaces.Contains(FaceType.TopFlange) || AllAssociatedFaces.Contains(FaceType.BotFlange); } }
		public bool ChangesTopFlange { get { return AllAssociatedFaces.Contains(FaceType.TopFlange); } }
		public bool ChangesBotFlange { get { return AllAssociatedFaces.Contains(FaceType.BotFlange); } }

		/// <summary>
		/// Stores the parameters, then passes them on to every one of their edge components, not
		/// only this pattern's components.
		/// </summary>
		public void MapToCope(CopeParameters copeParameters)
		{
			mCopeParameters = copeParameters;
			foreach (CopeEdgeComponent edgeComponent in copeParameters.EdgeComponents.Values)
				edgeComponent.MapToCope(mCopeParameters);
		}

		/// <summary>
		/// Web faces take priority. With faces {TopFlange, WebRear}, the result is WebRear. The
		/// bottom flange is chosen only when no web face is present. With no associated faces, the
		/// result is Unknown.
		/// </summary>
		public FaceType GetCopingFace()
		{
			FaceType copingFace = FaceType.Unknown;
			if (ChangesFlange && !ChangesWeb)
			{
				if (ChangesBotFlange)
					copingFace = FaceType.BotFlange;
				else
					copingFace = FaceType.TopFlange;
			}
			else if (ChangesWeb)
			{
				if (ChangesWebFront)
					copingFace = FaceType.WebFront;
				else
					copingFace = FaceType.WebRear;
			}
			return copingFace;
		}

		public bool NameIs(string name)
		{
			if (name == null) return false;
			// Ordinal comparison, so "Depth" and "depth" do not match.
			return string.Compare(mPattern.Name, name, StringComparison.Ordinal) == 0;
		}

		public bool GetCoVariable(string variableName, out CopeVariable coVar)
		{
			// Looks up a sibling variable by name within the same parameters, through the owning
			// cope.
			return Cope.GetVariable(mCopeParameters, variableName, out coVar);
		}

		/// <summary>
		/// bounds[0] is the minimum corner and bounds[1] the maximum. Both stay at zero when no
		/// parameters are mapped. An axis that no component sets also stays at zero.
		/// </summary>
		public void GetDiagramComponentBounds(out Vector2[] bounds)
		{
			bounds = new Vector2[2];
			bounds[0] = bounds[1] = Vector2.Zero;
			if (mCopeParameters != null)
			{
				// When the pattern lists bounds components, only those are used and the method
				// returns early. Diagram components are ignored on that path.
				if (mPattern.BoundsComponents != null)
				{
					// These flags are true while an axis has no value yet. The first value on an
					// axis overwrites the zero, and later values widen the range. Example: StartX
					// of 5 gives X [5,5], and then EndX of 2 gives X [2,5].
					bool xSet = true;
					bool ySet = true;

					foreach(var boundsComponent in mPattern.BoundsComponents)
					{
						CopeEdgeComponent copeComponent = mCopeParameters.EdgeComponents[boundsComponent];
						// The edge is cloned so that reversing it below does not change the cope's
						// own geometry. A null edge skips the component.
						Edge2D edge = copeComponent.FindAssociatedEdge(false)?.Clone();
						if(edge != null)
						{
							CopeEdgeComponent.Component type = copeComponent.ComponentType;

							// When the face's edges run reversed for this side, Start and End
							// component types are swapped together with the edge.
							if (Cope.CopeEdgesReversed(copeComponent.FaceType, CopeSide))
							{
								edge.Reverse();
								if (type == CopeEdgeComponent.Component.Bounds_StartX) type = CopeEdgeComponent.Component.Bounds_EndX;
								else if (type == CopeEdgeComponent.Component.Bounds_EndX) type = CopeEdgeComponent.Component.Bounds_StartX;
								else if (type == CopeEdgeComponent.Component.Bounds_StartY) type = CopeEdgeComponent.Component.Bounds_EndY;
								else if (type == CopeEdgeComponent.Component.Bounds_EndY) type = CopeEdgeComponent.Component.Bounds_StartY;
							}

							if (type == CopeEdgeComponent.Component.Bounds_Edge)
							{
								Vector2[] edgeBounds = edge.GetBounds();
								bounds[0].X = (xSet ? edgeBounds[0].X : Math.Min(bounds[0].X, edgeBounds[0].X));
								bounds[1].X = (xSet ? edgeBounds[1].X : Math.Max(bounds[1].X, edgeBounds[1].X));
								bounds[0].Y = (ySet ? edgeBounds[0].Y : Math.Min(bounds[0].Y, edgeBounds[0].Y));
								bounds[1].Y = (ySet ? edgeBounds[1].Y : Math.Max(bounds[1].Y, edgeBounds[1].Y));
								xSet = ySet = false;
							}
							else if (type == CopeEdgeComponent.Component.Bounds_StartX || type == CopeEdgeComponent.Component.Bounds_EndX)
							{
								double x = (type == CopeEdgeComponent.Component.Bounds_StartX ? edge.StartVertex.Position.X : edge.EndVertex.Position.X);
								bounds[0].X = (xSet ? x : Math.Min(bounds[0].X, x));
								bounds[1].X = (xSet ? x : Math.Max(bounds[1].X, x));
								xSet = false;
							}
							else if (type == CopeEdgeComponent.Component.Bounds_StartY || type == CopeEdgeComponent.Component.Bounds_EndY)
							{
								double y = (type == CopeEdgeComponent.Component.Bounds_StartY ? edge.StartVertex.Position.Y : edge.EndVertex.Position.Y);
								bounds[0].Y = (ySet ? y : Math.Min(bounds[0].Y, y));
								bounds[1].Y = (ySet ? y : Math.Max(bounds[1].Y, y));
								ySet = false;
							}
							else if (type == CopeEdgeComponent.Component.Bounds_ArcCentreX)
							{
								// Centre components count only for arc edges. For any other edge
								// nothing is set, and the axis flag stays unchanged.
								ArcEdge2D arcEdge = edge as ArcEdge2D;
								if (arcEdge != null)
								{
									Vector2 centre = arcEdge.Centre;
									bounds[0].X = (xSet ? centre.X : Math.Min(bounds[0].X, centre.X));
									bounds[1].X = (xSet ? centre.X : Math.Max(bounds[1].X, centre.X));
									xSet = false;
								}
							}
							else if (type == CopeEdgeComponent.Component.Bounds_ArcCentreY)
							{
								ArcEdge2D arcEdge = edge as ArcEdge2D;
								if (arcEdge != null)
								{
									Vector2 centre = arcEdge.Centre;
									bounds[0].Y = (ySet ? centre.Y : Math.Min(bounds[0].Y, centre.Y));
									bounds[1].Y = (ySet ? centre.Y : Math.Max(bounds[1].Y, centre.Y));
									ySet = false;
								}
							}
							else if (type == CopeEdgeComponent.Component.Bounds_SideOrigin)
							{
								// Left and right sides take the X of the side origin, and every
								// other side takes its Y.
								if (CopeSide == CopeSide.Left || CopeSide == CopeSide.Right)
								{
									double x = this.Cope.SideOrigin(CopeSide, GetCopingFace()).X;
									bounds[0].X = (xSet ? x : Math.Min(bounds[0].X, x));
									bounds[1].X = (xSet ? x : Math.Max(bounds[1].X, x));
									xSet = false;
								}
								else // Top or Bottom
								{
									double y = this.Cope.SideOrigin(CopeSide, GetCopingFace()).Y;
									bounds[0].Y = (ySet ? y : Math.Min(bounds[0].Y, y));
									bounds[1].Y = (ySet ? y : Math.Max(bounds[1].Y, y));
									ySet = false;
								}
							}
						}
					}
					return;
				}

				// Same role as the xSet/ySet flags, but X and Y are set together from each edge's
				// full bounds.
				bool initialVertex = true;
				foreach (string componentName in mPattern.DiagramComponents)
				{
					CopeEdgeComponent component = mCopeParameters.EdgeComponents[componentName];
					Edge2D baseEdge = component.FindAssociatedEdge(false)?.Clone();
					if (baseEdge != null)
					{
						// A MidOrigin component overwrites the bounds, even after earlier
						// components. X spans from 0 to the centre of the edge's X extent.
						// Example: an edge over X 40 to 100 gives X [0,70], while Y takes the
						// edge's Y extent. Components after it then widen that box.
						if (component.ComponentType == CopeEdgeComponent.Component.MidOrigin)
						{
							Vector2[] edgeBounds = baseEdge.GetBounds();
							double xMidOrigin = (edgeBounds[0].X + edgeBounds[1].X) * 0.5;
							bounds[0].X = 0;
							bounds[1].X = xMidOrigin;
							bounds[0].Y = edgeBounds[0].Y;
							bounds[1].Y = edgeBounds[1].Y;
						}
						else
						{
							if (Cope.CopeEdgesReversed(component.FaceType, CopeSide))
								baseEdge.Reverse();

							Vector2[] edgeBounds = baseEdge.GetBounds();
							bounds[0].X = (initialVertex ? edgeBounds[0].X : Math.Min(bounds[0].X, edgeBounds[0].X));
							bounds[1].X = (initialVertex ? edgeBounds[1].X : Math.Max(bounds[1].X, edgeBounds[1].X));
							bounds[0].Y = (initialVertex ? edgeBounds[0].Y : Math.Min(bounds[0].Y, edgeBounds[0].Y));
							bounds[1].Y = (initialVertex ? edgeBounds[1].Y : Math.Max(bounds[1].Y, edgeBounds[1].Y));
						}
						initialVertex = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns the point where the label should end. By default this is labelEndPos, with each
		/// coordinate along which labelVector is non-zero taken from defaultPos instead. If a ray
		/// from labelEndPos hits any diagram or bounds component, the closest hit across all
		/// components replaces that default.
		/// </summary>
		public Vector2 FindNearestIntersectionOfLabelEndWithComponents(Vector2 componentAxis, Vector2 labelEndPos, Vector2 defaultPos, Vector2 labelVector, Vector2[] boundsAdjust)
		{
			Vector2 diagramLabelEnd = labelEndPos;
			if (labelVector.Y != 0.0) diagramLabelEnd.Y = defaultPos.Y;
			if (labelVector.X != 0.0) diagramLabelEnd.X = defaultPos.X;

			if (mCopeParameters != null)
			{
				// This distance is shared through every NearestIntersect2D call, so a later
				// component replaces the result only if it is strictly closer.
				double nearestIntersectDistance = double.MaxValue;
				foreach(string componentName in mPattern.DiagramComponents)
				{
					CopeEdgeComponent component = mCopeParameters.EdgeComponents[componentName];
					Edge2D baseEdge = component.FindAssociatedEdge(false).Clone();
					if (baseEdge != null)
					{
						if (Cope.CopeEdgesReversed(component.FaceType, CopeSide))
							baseEdge.Reverse();

						Vector2 intersectionPos = new Vector2(0, 0);
                        if (NearestIntersect2D(ref nearestIntersectDistance, baseEdge, componentAxis, labelEndPos, labelVector, boundsAdjust, out intersectionPos))
							diagramLabelEnd = intersectionPos;
					}
				}

				if (mPattern.BoundsComponents != null)
				{
					foreach(var boundsComponent in mPattern.BoundsComponents)
					{
						CopeEdgeComponent copeComponent = mCopeParameters.EdgeComponents[boundsComponent];
						Edge2D edge = copeComponent.FindAssociatedEdge(false).Clone();
						if (edge != null)
						{
							if (Cope.CopeEdgesReversed(copeComponent.FaceType, CopeSide))
								edge.Reverse();

							Vector2 intersectionPos;
							if (NearestIntersect2D(ref nearestIntersectDistance, edge, componentAxis, labelEndPos, labelVector, boundsAdjust, out intersectionPos))
								diagramLabelEnd = intersectionPos;
						}
					}
				}
			}
			return diagramLabelEnd;
		}

        /// <summary>
        /// Tests one cloned edge against a ray from labelEndPos. The ray runs 100000 units along
        /// labelVector. The method returns true only when it finds a hit closer than
        /// nearestIntersectDistance, and then updates both that distance and intersectionPos.
        /// </summary>
        private bool NearestIntersect2D(ref double nearestIntersectDistance, Edge2D clonedEdge, Vector2 componentAxis, Vector2 labelEndPos, Vector2 labelVector, Vector2[] boundsAdjust, out Vector2 intersectionPos)
        {
			bool hit = false;
			intersectionPos = new Vector2(0, 0);

            Vector2[] intersections;
            // Tolerance handed to IntersectsWith when matching intersection points.
            double point_accuracy = 0.1;

			// Each end of the edge grows by a ten-thousandth of the piece length, so a ray that
			// just misses an end still hits. Example: a piece length of 6000 grows the edge by
			// 0.6.
			double cutbackAmount = (double)Cope.PieceView.PieceLength / 10000.0;
			Bevel2D nullBevel = new Bevel2D(0, 0, false);
			Edge2D labelLine = new Edge2D(new Vertex2D(labelEndPos), new Vertex2D(labelEndPos + (labelVector * 100000.0)), nullBevel, nullBevel);

			// This mutates the edge passed in, which is why callers pass a clone.
			clonedEdge.GrowBy(cutbackAmount);
			if (labelLine.IntersectsWith(clonedEdge, out intersections, point_accuracy))
			{
				if (intersections.Length == 1)
				{
					Vector2 pos = intersections[0];
					double dist = (pos - labelEndPos).Length;
					if (dist < nearestIntersectDistance)
					{
						nearestIntersectDistance = dist;
						intersectionPos = pos;
						hit = true;
					}
				}
				else
				{
					// With more than one intersection, only the first two are compared, and the
					// nearer one to labelEndPos is taken.
					Vector2 pos = (((intersections[0] - labelEndPos).Length < (intersections[1] - labelEndPos).Length) ? intersections[0] : intersections[1]);
					double dist = (pos - labelEndPos).Length;
					if (dist < nearestIntersectDistance)
					{
						nearestIntersectDistance = dist;
						intersectionPos = pos;
						hit = true;
					}
				}
			}
			else
			{
				Vector2[] clonedEdgeBounds = clonedEdge.GetBounds();
				clonedEdgeBounds[0] += boundsAdjust[0];
				clonedEdgeBounds[1] += boundsAdjust[1];
				// A non-zero X axis tests the horizontal sides of the box, at minimum Y and
				// maximum Y.
				if (componentAxis.X != 0)
				{
					Edge2D boundsTopLine = new Edge2D(new Vertex2D(new Vector2(clonedEdgeBounds[0].X, clonedEdgeBounds[0].Y)),
																			new Vertex2D(new Vector2(clonedEdgeBounds[1].X, clonedEdgeBounds[0].Y)),
																			nullBevel, nullBevel);
					Edge2D boundsBotLine = new Edge2D(new Vertex2D(new Vector2(clonedEdgeBounds[0].X, clonedEdgeBounds[1].Y)),
																			new Vertex2D(new Vector2(clonedEdgeBounds[1].X, clonedEdgeBounds[1].Y)),
																			nullBevel, nullBevel);

					if (labelLine.IntersectsWith(boundsTopLine, out intersections, point_accuracy))
					{
						if (intersections.Length == 1)
						{
							Vector2 pos = intersections[0];
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
						else
						{
							Vector2 pos = (((intersections[0] - labelEndPos).Length < (intersections[1] - labelEndPos).Length) ? intersections[0] : intersections[1]);
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
					}
					if (labelLine.IntersectsWith(boundsBotLine, out intersections, point_accuracy))
					{
						if (intersections.Length == 1)
						{
							Vector2 pos = intersections[0];
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
						else
						{
							Vector2 pos = (((intersections[0] - labelEndPos).Length < (intersections[1] - labelEndPos).Length) ? intersections[0] : intersections[1]);
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
					}
				}
				// A non-zero Y axis tests the vertical sides, at minimum X and maximum X. Both
				// pairs are tested when both axes are non-zero.
				if (componentAxis.Y != 0.0)
				{
					Edge2D boundsLeftLine = new Edge2D(new Vertex2D(new Vector2(clonedEdgeBounds[0].X, clonedEdgeBounds[0].Y)),
																			new Vertex2D(new Vector2(clonedEdgeBounds[0].X, clonedEdgeBounds[1].Y)),
																			nullBevel, nullBevel);
					Edge2D boundsRightLine = new Edge2D(new Vertex2D(new Vector2(clonedEdgeBounds[1].X, clonedEdgeBounds[0].Y)),
																			new Vertex2D(new Vector2(clonedEdgeBounds[1].X, clonedEdgeBounds[1].Y)),
																			nullBevel, nullBevel);

					if (labelLine.IntersectsWith(boundsLeftLine, out intersections, point_accuracy))
					{
						if (intersections.Length == 1)
						{
							Vector2 pos = intersections[0];
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
						else
						{
							Vector2 pos = (((intersections[0] - labelEndPos).Length < (intersections[1] - labelEndPos).Length) ? intersections[0] : intersections[1]);
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
					}
					if (labelLine.IntersectsWith(boundsRightLine, out intersections, point_accuracy))
					{
						if (intersections.Length == 1)
						{
							Vector2 pos = intersections[0];
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
						else
						{
							Vector2 pos = (((intersections[0] - labelEndPos).Length < (intersections[1] - labelEndPos).Length) ? intersections[0] : intersections[1]);
							double dist = (pos - labelEndPos).Length;
							if (dist < nearestIntersectDistance)
							{
								nearestIntersectDistance = dist;
								intersectionPos = pos;
								hit = true;
							}
						}
					}
				}
			}
			return hit;
        }

		/// <summary>
		/// Starts from the range 0 to the piece length. For components other than MidOrigin, a
		/// piece with flanges uses the larger of the top flange and web front profile heights in
		/// place of the piece length; for example, a flange of 150 and a web of 300 give 300.
		/// Without flanges, the result is the larger of the piece length and the web height.
		/// </summary>
		public bool GetMinMaxValues(out double min, out double max)
		{
			bool avail = false;
			PieceView pieceView = Cope.PieceView;
			min = 0.0;
			max = pieceView.PieceLength;

			if (PrimaryEdgeComponent.ComponentType != CopeEdgeComponent.Component.MidOrigin)
			{
				if (pieceView.HasFlanges())
					max = Math.Max(pieceView.GetProfileView(FaceType.TopFlange).ProfileSize.Y, pieceView.GetProfileView(FaceType.WebFront).ProfileSize.Y);
				else
					max = Math.Max(max, pieceView.GetProfileView(FaceType.WebFront).ProfileSize.Y);
			}

			if (mCopeParameters != null)
			{
				// The pattern's delegate, when set, can narrow or replace both limits through the
				// ref arguments.
				avail = true;

				if(mPattern.CopePattern.DelegateVariableBounds != null)
					mPattern.CopePattern.DelegateVariableBounds.Invoke(this, ref min, ref max);
			}
			return avail;
		}

		/// <summary>
		/// Raises the other variable to this value through its own cope, so the other variable goes
		/// through SetValue and its own clamping and last-modified record.
		/// </summary>
		public void EnsureOtherVariableIsNotLessThanThis(CopeVariable other)
		{
			if (other.Value < Value)
				other.Cope.SetVariable(other.CopeParameters, other.Name, Value);
		}

		/// <summary>
		/// Mirror of the method above: it lowers the other variable to this value when the other
		/// variable is larger.
		/// </summary>
		public void EnsureOtherVariableIsNotGreaterThanThis(CopeVariable other)
		{
			if (other.Value > Value)
				other.Cope.SetVariable(other.CopeParameters, other.Name, Value);
		}

		public void SetValue(double value)
		{
			// The variable is recorded as last modified before clamping, even if the value ends up
			// unchanged.
			mCopeParameters.LastModifiedVariable = this;
			double min, max;
			if (BoundsCheckEnabled && GetMinMaxValues(out min, out max))
			{
				// Example: with limits 0 to 300, a request of 350 stores 300 and a request of -5
				// stores 0.
				if (value < min) value = min;
				if (value > max) value = max;
			}
			mValue = value;
		}
	}
}
