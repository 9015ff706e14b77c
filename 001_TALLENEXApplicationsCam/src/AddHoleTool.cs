/*
 * Places holes on the current piece. Mouse moves snap the cursor to geometry, or fall back to the
 * raw cursor, and keep that point; a left click or typed coordinates hand it to CreateNewHole.
 * CreateNewHole finds the face under the point, prefills a hole from the previous one, shows a
 * properties dialog and, on OK, adds a grid of holes built from the dialog's X and Y pitch lists.
 * The last hole and its drawing position are kept, so the next template repeats its settings and
 * relative input can start from it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
	public class AddHoleTool : UserTool
	{
		/// <summary>
		/// Latest snapped or raw cursor point in drawing coordinates, shared by clicks, typed input
		/// and Draw.
		/// </summary>
		private Vector2 mSnapPoint = new Vector2();
		private SnapQuery mSnapQuery = null;
		/// <summary>
		/// Drawing-coordinate position of the last template hole; null until the first dialog has
		/// been shown.
		/// </summary>
		private Vector2? mLastHolePos = null;
		private HoleView mLastHole = null;

		public AddHoleTool()
		{
		}
		public Controls.CamControl CamParent
		{
			get { return mParentControl; }
		}

		public bool CreateNewHole(Vector2 point)
		{
			ProfileView profileView;
			Geometry.Face2D face;

			if (CamParent.PieceView.GetContainingFace(point, out profileView, out face))
			{
				Vector2 positionWithinProfile;
				HoleType lastHoleType;
				double lastHoleDiameter;
				double plateDepth = CamParent.PieceView.GetProfileView(profileView.FaceType).PlateDepth;
				double lastHoleDepth;
				double lastHoleHeadDiameter;
				bool lastHoleCsk;
				double lastHoleSlotLength;
				double lastHoleSlotHeight;
				double lastHoleSlotAngle;

				positionWithinProfile = new Vector2(point);
				// Holes are stored relative to their profile, so the profile offset is removed
				// from the drawing point.
				positionWithinProfile -= profileView.ProfileOffset;

				lastHoleType = mLastHole == null ? HoleType.Regular : mLastHole.HoleType;

                // Falls back to 22.0 when there is no previous hole or its diameter is not
                // positive.
                lastHoleDiameter = mLastHole == null || (double)mLastHole.Diameter <= 0 ? 22.0 : (double)mLastHole.Diameter;

                // A kept depth must lie strictly between 0 and the plate depth. For a 10 mm plate,
                // a previous depth of 12 falls back to 5.
                lastHoleDepth = mLastHole == null
                    || (mLastHole.Depth.Millimeters <= 0)
                    || (mLastHole.Depth.Millimeters >= plateDepth)
                  ? plateDepth * 0.5
                  : mLastHole.Depth.Millimeters;

                // Without a previous hole, the head diameter is derived from the depth and
                // diameter at a 90 degree angle.
                lastHoleHeadDiameter = mLastHole == null
                  ? HoleView.CalculateCountersunkHeadDiameterFromDepthAndAngle(lastHoleDepth, lastHoleDiameter, 90)
                  : mLastHole.HeadDiameter.Millimeters;

                lastHoleCsk = mLastHole != null && mLastHole.CountersunkBored == true;

                lastHoleSlotHeight = mLastHole == null ? 20 : mLastHole.SlotHeight;
                lastHoleSlotLength = mLastHole == null ? 20 : mLastHole.SlotLength;
                lastHoleSlotAngle = mLastHole == null ? 0 : mLastHole.SlotAngleRadians;

                CreateHoleView newHoleView = new CreateHoleView(CamParent,
                        new HoleView(CamParent.PieceView, profileView.FaceType,
                        lastHoleType,
                    lastHoleDiameter,
                    positionWithinProfile,
                        lastHoleSlotLength, lastHoleSlotHeight, lastHoleSlotAngle, lastHoleDepth, lastHoleHeadDiameter, lastHoleCsk));

                using (PropertiesForm propForm = new PropertiesForm(CamParent, newHoleView))
				{
					if (propForm.ShowDialog(CamParent) == DialogResult.OK)
					{
						PitchList HoleCentresInX = propForm.CreateHole.HoleCentresInX;
						PitchList HoleCentresInY = propForm.CreateHole.HoleCentresInY;
						Vector2 pieceEndPosition = propForm.CreateHole.Position;

						// An empty pitch list becomes one pitch with one hole and zero spacing, so
						// the loops below still give a single row or column.
						if (HoleCentresInX.Count == 0)
						{
							Pitch newPitch = new Pitch(1, new Length(0.0));
							HoleCentresInX.Add(newPitch);
						}

						if (HoleCentresInY.Count == 0)
						{
							Pitch newPitch = new Pitch(1, new Length(0.0));
							HoleCentresInY.Add(newPitch);
						}

						// Builds Y offsets. The first hole sits at 0 and each later one adds its
						// own pitch's spacing: pitches 2×50 and 1×30 give 0, 50, 80.
						List<double> Yarray = new List<double>();
						bool IsYfirst = true;
						double HoleYvalue = 0.0;
						for (int j = 0; j < HoleCentresInY.Count; j++)
						{
							for (int i = 0; i < HoleCentresInY[j].Number; i++)
							{
								if (IsYfirst)
								{
									IsYfirst = false;
									Yarray.Add(0.0);
								}
								else
								{
									HoleYvalue += HoleCentresInY[j].HoleCentresSpacing.Millimeters;
									Yarray.Add(HoleYvalue);
								}
							}
						}

						// Centring subtracts half the last offset, so 0, 50, 80 becomes -40, 10,
						// 40.
						if (propForm.CreateHole.CentreY == true)
						{
							double offsetY = 0.5 * Yarray[Yarray.Count - 1];
							for (int i = 0; i < Yarray.Count; i++)
							{
								Yarray[i] -= offsetY;
							}
						}

						bool IsXfirst = true;
						// X starts at the dialog position and accumulates the same way, without
						// centring. Each X value gets one hole per Y offset, giving an nX by nY
						// grid.
						double HoleXvalue = pieceEndPosition.X;
						for (int j = 0; j < HoleCentresInX.Count; j++)
						{
							for (int i = 0; i < HoleCentresInX[j].Number; i++)
							{
								if (IsXfirst)
								{
									IsXfirst = false;
								}
								else
								{
									HoleXvalue += HoleCentresInX[j].HoleCentresSpacing.Millimeters;
								}

								for (int k = 0; k < Yarray.Count; k++)
								{
									Vector2 position = new Vector2(HoleXvalue, pieceEndPosition.Y + Yarray[k]);
									// Every grid hole takes its settings from the dialog, not from
									// the template built above.
									HoleView holeView = new HoleView(CamParent.PieceView, profileView.FaceType, propForm.CreateHole.HoleType, (double)propForm.CreateHole.Diameter, position,
																 propForm.CreateHole.SlotLength, propForm.CreateHole.SlotHeight,
																 propForm.CreateHole.SlotAngleRadians, (double)propForm.CreateHole.Depth, (double)propForm.CreateHole.HeadDiameter, propForm.CreateHole.CountersunkBored);
									CamParent.PieceView.Holes.Add(holeView);
								}
							}
						}

					}
					// These steps run whether or not the dialog was accepted, so the template and
					// last position are updated even on cancel.
					CamParent.OnHoleCreated(true);
					// The profile offset is added back to turn the profile-relative position into
					// drawing coordinates.
					mLastHolePos = newHoleView.Position + profileView.ProfileOffset;
					mLastHole = newHoleView;
				}
				return true;
			}
			return false;
		}

		private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
			{
				Vector2 delta;
				if (AcceptTextEdit(out delta))
				{
					// Typed coordinates are a delta from the current reference point.
					mSnapPoint = mReferencePoint.Value + delta;
					CreateNewHole(mSnapPoint);
					SetCoordInputMode(CoordInputMode.None);
					CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
				}
			}
			else if (e.KeyCode == Keys.Escape)
			{
				SetCoordInputMode(CoordInputMode.None);
				CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
			}
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (CamParent.PieceView == null)
				return;

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// When SetReferencePoint reports it handled the click, no hole is created.
				if (SetReferencePoint(mSnapPoint))
					return;


				CreateNewHole(mSnapPoint);
				CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (CamParent.PieceView == null)
				return;

			Vector2 cursorPoint = CamParent.PointToDrawing(e.Location);
			mSnapQuery = new SnapQuery();
			mSnapQuery.MousePosition = cursorPoint;

			if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
			{
				mSnapPoint = mSnapQuery.SnapPosition.Value;
			}
			else
			{
				mSnapPoint = cursorPoint;
			}

			//we'll need a repaint
			CamParent.Invalidate();

			UpdateEditorControl(mSnapPoint);
		}

		public override void Draw(Graphics graphics)
		{
			if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
				CamParent.DrawSnapQueryResult(graphics, mSnapQuery);

			DrawReferenceLine(graphics, mSnapPoint);
		}

		public override void OnToolActivate()
		{
			base.OnToolActivate();

			// Typed-coordinate entry is wired to the editor on activation, letting Enter create a
			// hole and Escape leave input mode.
			mCoordsEditor.KeyDown += new KeyEventHandler(CoordsEditor_KeyDown);

			CamParent.SetStatusText(CamViewerStrings.HolesPrompt);
		}

		public override void SetCoordInputMode(CoordInputMode mode)
		{
			base.SetCoordInputMode(mode);

			// Relative-to-last input uses the last hole position as reference once one exists.
			if (mode == CoordInputMode.RelativeLast && mLastHolePos != null)
			{
				SetReferencePoint(mLastHolePos.Value);
			}
		}

		public override bool HaveLastPoint()
		{
			return mLastHolePos != null;
		}
	}
}
