/*
 * Shows one loaded piece in a 2D view, lets the user pick and edit its holes, scribes and
 * measurements, and keeps an undo history and the 3D solids in step with those edits. LoadCamFile
 * assigns PieceView, whose setter builds a CamSolids for that piece. OnCamFileChanged then pushes
 * units into the piece, makes a fresh UndoManager, flags the solids, fits the view and resets to
 * the selection tool. Each edit changes the piece's collections first and then calls a notifier
 * (OnFeaturesDeleted, OnHoleCreated, OnFeaturesMoved, OnScribe*). The notifier repaints, flags the
 * solids, raises the matching event and usually calls SaveState to record an undo snapshot. The
 * context menu is rebuilt each time it opens from the active tool and the current selection, and
 * its clicks are routed by tool key in ToolbarsManager_ToolClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Applications.Cam.Properties;
using TALLENEX.Shared.Controls;
using TALLENEX.Shared.Controls.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using Infragistics.Win;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinToolbars;

namespace TALLENEX.Applications.Cam.Controls
{
	public class CamControl : View2DControl, IUnitsProvider
	{
		/// <summary>
		/// Pick distance in screen pixels; ScaledPickTolerance divides it by ViewScale to get
		/// drawing units, so at ViewScale 2 a measurement counts as hit within 7.5 drawing units.
		/// </summary>
		const double PickTolerance = 15;

		/// <summary>
		/// Fractions of this control's width used as the minimum first width of each docked editing
		/// pane; with the control 1000 px wide the cope edit pane opens at least 400 px wide and
		/// the other two at least 300 px.
		/// </summary>
		const double COPE_EDIT_DEFAULT_HORIZONTAL_DIMENSION_RATIO = 0.4;
		const double CHOP_EXTEND_DEFAULT_HORIZONTAL_DIMENSION_RATIO = 0.3;
		const double HOLE_EDIT_DEFAULT_HORIZONTAL_DIMENSION_RATIO = 0.3;

		/// <summary>
		/// The displayed piece, null until a file loads. Set it only through the PieceView property
		/// so mSolidUpdater stays paired with it; most editing methods dereference it without a
		/// check.
		/// </summary>
		PieceView mPieceView;

		/// <summary>
		/// Recorded before the load is attempted, so it holds the requested name even if loading
		/// returns no piece.
		/// </summary>
		string mLoadedFileName = string.Empty;

		UnitsOfMeasurement mUnits;
		
		/// <summary>
		/// Pushed into the piece view by the ImperialPrecision setter and again on every file load.
		/// </summary>
		int mImperialPrecision = 16;

		DisplayMode mMode;

		/// <summary>
		/// Client position captured when the context menu opens; the AddCutPoint and
		/// DeleteMeasurement handlers use it instead of the cursor, which has moved to the menu
		/// item by the time they run.
		/// </summary>
		Point mContextMenuClickPoint;

        /// <summary>
        /// Replaced with a new manager on every file load, so undo history never crosses from one
        /// piece to the next.
        /// </summary>
        UndoManager mUndoManager;

        bool mViewOnlyMode;

		/// <summary>
		/// Copied from the hosting CamForm on each file load and reset to false when the control is
		/// not inside a CamForm.
		/// </summary>
		bool mLimitedVersion;

		/// <summary>
		/// Tool keys left enabled by ApplyLimitedVersionChanges; every other toolbar tool is
		/// disabled.
		/// </summary>
		static readonly List<string> LimitedVersionTools = new List<string> { "CutProperties",
            "DeleteMeasurement", "MeasureAligned", "MeasureHorizontal", "MeasureVertical" };

		/// <summary>
		/// Rebuilt by the PieceView setter for each new piece; FlagPieceEdited is called after
		/// edits so the 3D solids are regenerated.
		/// </summary>
		CamSolids mSolidUpdater;

		/// <summary>
		/// Each pane gets its default width only the first time it is shown by this control; after
		/// that the user's own size is left alone.
		/// </summary>
		private bool mHasSetCopeEditControlDefaultSize;
		private bool mHasSetChopExtendControlDefaultSize;
		private bool mHasSetHoleEditControlDefaultSize;

		private System.ComponentModel.IContainer components;
		private UltraToolbarsManager mToolbarsManager;
		private UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _View2DControl_Toolbars_Dock_Area_Bottom;

		/// <summary>
		/// Rotate180 is handled as both flips together, which reflects a point through the profile
		/// centre.
		/// </summary>
		private enum MirrorDirection
		{
			Horizontally,
			Vertically,
			Rotate180
		}

		/// <summary>
		/// GetMouseOverType only ever returns Measurement or Profile.
		/// </summary>
		private enum MouseOverType
		{
			None,
			Profile,
			Hole,
			CutPoint,
			CutEdge,
			Measurement
		}

		/// <summary>
		/// Starts in selection mode and hooks the context menu so its item visibility is rebuilt
		/// before every dropdown.
		/// </summary>
		public CamControl()
		{
			InitializeComponent();

			SelectUserTool(new SelectionTool());

			mToolbarsManager.Tools["ContextMenu"].BeforeToolDropdown += ContextMenu_BeforeToolDropdown;
		}

		/// <summary>
		/// Assigning a piece creates a new CamSolids bound to it; assigning null drops the updater
		/// too, so callers of mSolidUpdater must allow for null.
		/// </summary>
		public PieceView PieceView
		{
			get { return mPieceView; }
			set
			{
				mPieceView = value;

				if(mPieceView != null)
					mSolidUpdater = new CamSolids(mPieceView);
				else
					mSolidUpdater = null;
			}
		}

		/// <summary>
		/// The docked panels live on a CamContainerControl three parents up. This getter and the
		/// four like it return null when the control is not hosted that way.
		/// </summary>
		public CopeEditControl CopeEditControl
		{
			get
			{
				if(Parent != null && Parent.Parent != null)
				{
					CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

					if(containerControl != null)
						return containerControl.CopeEditControl;
				}

				return null;
			}
		}

		public ChopExtendControl ChopExtendControl
		{
			get
			{
				if(Parent != null && Parent.Parent != null)
				{
					CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

					if(containerControl != null)
						return containerControl.ChopExtendControl;
				}

				return null;
			}
		}

		public HoleEditControl HoleEditControl
		{
			get
			{
				if(Parent != null && Parent.Parent != null)
				{
					CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

					if(containerControl != null)
						return containerControl.HoleEditControl;
				}

				return null;
			}
		}

		public HolesViewControl HolesViewControl
		{
			get
			{
				if(Parent != null && Parent.Parent != null)
				{
					CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

					if(containerControl != null)
						return containerControl.HolesViewControl;
				}

				return null;
			}
		}

		public CamPropertiesControl CamPropertiesControl
		{
			get
			{
				if(Parent != null && Parent.Parent != null)
				{
					CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

					if(containerControl != null)
						return containerControl.CamPropertiesControl;
				}

				return null;
			}
		}

		public string LoadedFileName
		{
			get { return mLoadedFileName; }
		}

		/// <summary>
		/// Setting units forwards them to the loaded piece and repaints; OnCamFileChanged forwards
		/// them again for each newly loaded piece.
		/// </summary>
		public UnitsOfMeasurement Units
		{
			get { return mUnits; }
			set
			{
				mUnits = value;

				if(mPieceView != null)
					mPieceView.Units = value;

				Invalidate();
			}
		}

		public int ImperialPrecision
		{
			get { return mImperialPrecision; }
			set
			{
				mImperialPrecision = value;

				if(mPieceView != null)
					mPieceView.ImperialPrecision = value;

				Invalidate();
			}
		}

		/// <summary>
		/// Of the IUnitsProvider members, this control supplies only length units and imperial
		/// precision; this getter and the four after it throw NotSupportedException.
		/// </summary>
		public UnitsOfMass UnitsOfMass
		{
			get { throw new NotSupportedException(); }
		}

		public UnitsOfArea UnitsOfArea
		{
			get { throw new NotSupportedException(); }
		}

		public UnitsOfVolume UnitsOfVolume
		{
			get { throw new NotSupportedException(); }
		}

		public UnitsOfNthPower UnitsOfNthPower
		{
			get { throw new NotSupportedException(); }
		}

		public InchDisplayStyle InchesDisplayStyle
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Converts the fixed pixel tolerance to drawing units, so picking feels the same at every
		/// zoom level.
		/// </summary>
		double ScaledPickTolerance
		{
			get
			{
				return PickTolerance / ViewScale;
			}
		}

        /// <summary>
        /// CanUndo and CanRedo are false before any file has loaded because there is no manager
        /// yet.
        /// </summary>
        public bool CanUndo
        {
            get { return mUndoManager != null && mUndoManager.CanUndo; }
        }

        public bool CanRedo
        {
            get { return mUndoManager != null && mUndoManager.CanRedo; }
        }

        public bool ViewOnlyMode
        {
            get { return mViewOnlyMode; }
            set { mViewOnlyMode = value; }
        }

		/// <summary>
		/// Both read the pressed state of toggle buttons from the toolbars manager; the casts
		/// require those keys to stay StateButtonTool instances.
		/// </summary>
		public bool HolesGridChecked { get { return ((StateButtonTool)mToolbarsManager.Tools["HolesGrid"]).Checked; } }
		public bool CutsGridChecked { get { return ((StateButtonTool)mToolbarsManager.Tools["CutsGrid"]).Checked; } }

		public DisplayMode Mode
		{
			get { return mMode; }
			set { mMode = value; }
		}

		public UndoManager UndoManager
		{
			get { return mUndoManager; }
			set { mUndoManager = value; }
		}

		public bool LimitedVersion
		{
			get { return mLimitedVersion; }
		}

		internal CamSolids SolidUpdater
		{
			get { return mSolidUpdater; }
		}

		internal bool ShouldCutToolsBeEnabled
		{
			get
			{
				return true;
			}
		}

		internal UserTool ActiveUserTool
		{
			get { return mActiveUserTool; }
		}

		public event EventHandler CamFileChanged;
		public event EventHandler SelectionChanged;

		public event EventHandler<FeatureEventArgs> FeatureMoved;		
		
		public event EventHandler<FeatureEventArgs> FeatureDeleted;

		public event EventHandler HoleCreated;
		public event EventHandler CutPointAdded;

        public event EventHandler UndoStateChanged;
        public event EventHandler GridPanelChanged;
		

		public event EventHandler ScribeCreated;
		public event EventHandler ScribePointAdded;
		public event EventHandler ScribePartAdded;

		/// <summary>
		/// Returns false when the control is not hosted in a CamContainerControl, so callers can
		/// tell whether a 3D repaint was requested. All three parents are null-checked here.
		/// </summary>
		public bool Invalidate3DView()
		{
            bool invalidated = false;

            if (Parent != null && Parent.Parent != null && Parent.Parent.Parent != null)
			{
                CamContainerControl containerControl = Parent.Parent.Parent as CamContainerControl;

                if (containerControl != null)
				{
                    containerControl.Invalidate3DView();
					invalidated = true;
				}
			}

			return invalidated;
		}

		/// <summary>
		/// If the load returns null, the setter still clears the previous piece and its solids, and
		/// no CamFileChanged event is raised.
		/// </summary>
		public void LoadCamFile(string filename)
		{
            mLoadedFileName = filename;
			PieceView = PieceView.LoadCamFile(filename, ViewOnlyMode, true);

			if (mPieceView != null)
				OnCamFileChanged();
		}

		/// <summary>
		/// The piece is drawn with the current pan and zoom copied into it, and the active tool's
		/// overlay is drawn afterwards so it stays on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if(mPieceView != null)
			{
				mPieceView.ViewOffset = ViewOffset;
				mPieceView.ViewScale = ViewScale;

				// The cope edit tool hides measurements, holes and scribes; every other tool hides
				// the virtual potential scribes, so those appear only while editing a cope.
				DrawComponentParts drawComponentParts = DrawComponentParts.All;

				if(ActiveUserTool is CopeEditTool)
				{
					drawComponentParts &= ~DrawComponentParts.Measurements;
					drawComponentParts &= ~DrawComponentParts.Holes;
					drawComponentParts &= ~DrawComponentParts.Scribes;
				}
				else
				{
					drawComponentParts &= ~DrawComponentParts.VirtualPotentialScribes;
				}

				mPieceView.DrawPiece( e.Graphics, drawComponentParts, Width, Height );
			}

			if(mActiveUserTool != null)
				mActiveUserTool.Draw(e.Graphics);
		}
        
		/// <summary>
		/// Shifts the image up and left by 8 px, which centres a 16x16 icon on the point; for a
		/// point at (100, 50) the icon covers (92, 42) to (108, 66).
		/// </summary>
		void DrawSnapIcon(Graphics graphics, Image image, Point point)
        {
            Rectangle rectangle = new Rectangle(point.X, point.Y, image.Width, image.Height);
            rectangle.X -= 8;
            rectangle.Y -= 8;

        	graphics.DrawImage(image, rectangle);
        }

        /// <summary>
        /// Draws in client pixels because the transform is reset first. An along-axes snap shows a
        /// red dotted line from the original point; other snap kinds show an icon by type.
        /// Perpendicular, horizontal and vertical references then add blue, red and green guide
        /// lines, and the origin icon is drawn last. Nothing is drawn without a snap position.
        /// </summary>
        public void DrawSnapQueryResult(Graphics graphics, SnapQuery snapQuery)
        {
            graphics.ResetTransform();

            if (!snapQuery.SnapPosition.HasValue)
                return;            

            // A pen width of 0 makes GDI+ draw one-pixel lines whatever the transform.
            using(Pen redPen = new Pen(Color.Red, 0))
            {
                using (Pen greenPen = new Pen(Color.Green, 0))
                {
                    using (Pen bluePen = new Pen(Color.Blue, 0))
                    {
                        redPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        greenPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        bluePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                        Point snapPosition = DrawingPointToClient(snapQuery.SnapPosition.Value);

                        if (snapQuery.OriginalPosition.HasValue && snapQuery.SnapType == SnapType.AlongAxes)
                        {
                            Point originalPosition = DrawingPointToClient(snapQuery.OriginalPosition.Value);
                            graphics.DrawLine(redPen, originalPosition, snapPosition);
                        }
                        else
                        {
                            if (snapQuery.SnapType == SnapType.Vertex || snapQuery.SnapType == SnapType.End
                                || snapQuery.SnapType == SnapType.Hole || snapQuery.SnapType == SnapType.EdgeIntersection)
                            {
                                DrawSnapIcon(graphics, StruCadImages.SnapVertex16, snapPosition);

                            }
                            else if (snapQuery.SnapType == SnapType.Edge ||
                                snapQuery.SnapType == SnapType.EdgePerpendicular)
                            {
                                DrawSnapIcon(graphics, StruCadImages.SnapNear16, snapPosition);
                            }
                            else if(snapQuery.SnapType == SnapType.MidPoint)
                            {
                                DrawSnapIcon(graphics, StruCadImages.SnapMidpoint16, snapPosition);
                            }
                        }

                        if (snapQuery.PerpendicularReference.HasValue)
                        {
                            Point perpendicularReference = DrawingPointToClient(snapQuery.PerpendicularReference.Value);
                            graphics.DrawLine(bluePen, perpendicularReference, snapPosition);
                            DrawSnapIcon(graphics, StruCadImages.SnapReference16, perpendicularReference);
                        }

                        if (snapQuery.HorizontalReference.HasValue)
                        {
                            Point horizontalReference = DrawingPointToClient(snapQuery.HorizontalReference.Value);
                            graphics.DrawLine(redPen, horizontalReference, snapPosition);
                            DrawSnapIcon(graphics, StruCadImages.SnapReference16, horizontalReference);
                        }

                        if (snapQuery.VerticalReference.HasValue)
                        {
                            Point verticalReference = DrawingPointToClient(snapQuery.VerticalReference.Value);
                            graphics.DrawLine(greenPen, verticalReference, snapPosition);
                            DrawSnapIcon(graphics, StruCadImages.SnapReference16, verticalReference);
                        }

                        if (snapQuery.OriginalPosition.HasValue)
                        {
                            Point originalPosition = DrawingPointToClient(snapQuery.OriginalPosition.Value);
                            DrawSnapIcon(graphics, StruCadImages.SnapOrigin16, originalPosition);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Does nothing while no piece is loaded; the border rectangle is cleared before the
		/// piece's drawing bounds are passed to the base FitView.
		/// </summary>
		public void FitView()
		{
			if (mPieceView != null)
			{
				mPieceView.BorderRect = null;

				FitView(mPieceView.DrawingBounds);
			}
		}

		/// <summary>
		/// Refitting on every resize means any manual zoom or pan is lost when the control changes
		/// size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			FitView();
		}

		/// <summary>
		/// Runs after a successful load. It sets up units, a fresh undo history, the
		/// limited-version flag and the solids, then refits the view. It always returns to the
		/// plain selection tool and raises CamFileChanged last, so handlers see a fully prepared
		/// piece.
		/// </summary>
		void OnCamFileChanged()
		{
			// set units
			if (mPieceView != null)
			{
			    mPieceView.Units = mUnits;
			    mPieceView.ImperialPrecision = mImperialPrecision;
                //set up for undo manager
                mUndoManager = new UndoManager(mPieceView);
                // Raised at once so undo and redo buttons refresh for the empty history of the new
                // piece.
                OnUndoStateChanged();
                CamForm camForm = ParentForm as CamForm;
				
				mLimitedVersion = false;
				bool is3DActive = false;

				if (camForm != null)
				{
					mLimitedVersion = camForm.LimitedVersion;
					is3DActive = camForm.Is3DViewActive;
				}

				// mPieceView is only assigned through the PieceView setter, so here mSolidUpdater
				// was created for this same piece. B-reps are rebuilt immediately only when the 3D
				// view is showing.
				CamSolids solidUpdater = mSolidUpdater;
				solidUpdater.FlagPieceEdited();
				if (is3DActive)
					solidUpdater.EnsureBRepsAreCurrent();

                FitView();
			}

			// Exact type comparison, so a tool derived from SelectionTool is also replaced by a
			// plain SelectionTool.
			if (mActiveUserTool.GetType() != typeof(SelectionTool))
				SelectUserTool(new SelectionTool());

			//sending events
			if (CamFileChanged != null)
				CamFileChanged(this, new EventArgs());
		}

		/// <summary>
		/// Clears both front and rear selection on every hole, and raises SelectionChanged once,
		/// only if at least one flag was set.
		/// </summary>
		public void DeselectAllHoles()
		{
			bool changed = false;

			foreach(HoleView hole in mPieceView.Holes)
			{
				if(hole.Selected)
				{
					hole.Selected = false;
					changed = true;
				}

				if(hole.RearSelected)
				{
					hole.RearSelected = false;
					changed = true;
				}
			}

			if(changed)
				OnSelectionChanged();
		}

		public void DeselectAllCuts()
		{
		}

		/// <summary>
		/// Returns whether any front or rear selection was cleared and leaves raising
		/// SelectionChanged to the caller. Group-array flags and the cope selection are cleared too
		/// but do not count as a change.
		/// </summary>
		public bool DeselectEverything()
		{
			bool changed = false;

			if(mPieceView != null)
			{
				foreach(HoleView holeView in mPieceView.Holes)
				{
					holeView.SelectedArray = false;
					holeView.WasSelectedDueToGrouping = false;
				}

				foreach (ISelectable feature in mPieceView.GetSelectedFeatures())
				{
					changed = true;
					feature.Selected = false;
				}

				// Handle special case of this because a single call to
				// mPieceView.getSelectedFeatures() only returns holes selected
				// from a click on one face
				foreach (HoleView hole in mPieceView.Holes.Where(x => x.RearSelected))
				{
					changed = true;
				    hole.RearSelected = false;
				}

				mPieceView.Cope.ClearSelection();
			}

			return changed;
		}

        /// <summary>
        /// Each position is rebuilt from its stored start point plus the offset, so repeated
        /// preview calls do not pile up. A start of (10, 20) with offset (5, 0) gives (15, 20), and
        /// a later offset of (8, 0) gives (18, 20). Preview moves skip SaveState, so only the final
        /// move is recorded for undo.
        /// </summary>
        public void MoveSelected(List<Pair<ISelectable, Vector2>> selectedPositions, Vector2 offset, bool preview)
		{
			foreach (var pair in selectedPositions)
					pair.First.Position = pair.Second + offset;

            OnFeaturesMoved(selectedPositions.Select(x => x.First).ToList(), preview);
		}

		public void OnAllFeaturesMoved()
		{
            OnFeaturesMoved(mPieceView.GetAllFeatures().ToList(), false);
		}

		/// <summary>
		/// Layout is refreshed before the synchronous Refresh so the repaint uses updated
		/// positions; listeners are told before SaveState records the result.
		/// </summary>
		void OnFeaturesMoved(List<ISelectable> features, bool preview)
		{
			mPieceView.RefreshLayout();
			Refresh();

			if (mSolidUpdater != null)
				mSolidUpdater.FlagPieceEdited();

			if (FeatureMoved != null)
                FeatureMoved(this, new FeatureEventArgs(features));

            if (!preview)
                SaveState();
		}

        /// <summary>
        /// mPrevUserTool holds the tool that was active before the first window tool in a run.
        /// Going from Measure to WindowIn stores Measure; a following SelectionWindow keeps
        /// Measure; switching to Pan clears it. The Escape handler's RestorePreviousTool relies on
        /// this.
        /// </summary>
        public void SelectUserTool(UserTool userTool)
        {
            UserTool oldTool = mActiveUserTool;

            // If the user tool type changed and we are switching to a WindowInTool
            // or a SelectionWindowTool from any another tool, save the previous tool.
            if ((userTool is WindowInTool || userTool is SelectionWindowTool))
            {
                if (mPrevUserTool == null)
                    mPrevUserTool = mActiveUserTool;
            }
            else
            {
                mPrevUserTool = null;
            }

            mActiveUserTool = userTool;
            userTool.ParentControl = this;

            OnUserToolChanged(oldTool, mActiveUserTool);
        }

		/// <summary>
		/// Converts the pick rectangle from client pixels to drawing units, including the X
		/// unshrink, then selects matching front features and, when allowed, rear holes. A New pick
		/// clears the old selection first. The change is reported once, at the end.
		/// </summary>
		protected override void OnPick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
		{
			if (mPieceView == null)
				return;

			bool changed = false;
            bool stop = false;

			if (selectionModifier == SelectionModifier.New)
				changed = DeselectEverything();
			
			// convert the rectangle to Drawing points
		    PointF[] points = { rect.Location, new PointF(rect.Right, rect.Bottom) };
			PointsToDrawing(points);
			RectangleF rectf = new RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);

			// get the selected items
			IEnumerable<ISelectable> hits = mPieceView.PickFeatures(this, rectf, pickType)
				.OrderByDescending(x => x.Selected);

            // A point pick takes only the first hit. If that hit is a hole in a group, the whole
            // group replaces the hits and every hole in it is selected.
            bool _stop = pickType == PickType.Point;
            if (_stop && hits.Count() > 0)
            {
                HoleView holeView = hits.First() as HoleView;

                if (holeView != null && holeView.Group != null)
                {
                    _stop = false;
                    hits = mPieceView.GetAllHolesInGroup(holeView.Group);
                }
            }
                    
			foreach (ISelectable hit in hits)
			{
				if (selectionModifier == SelectionModifier.Toggle)
				{
					hit.Selected = !hit.Selected;
					changed = true;
				}
				else if (!hit.Selected)
				{
					hit.Selected = true;
					changed = true;
				}

				if (_stop)
				{
					stop = true;
					break;
				}
			}

			// Rear holes are skipped only when a point pick has already taken a front feature;
			// window picks and point picks that missed at the front always test rear holes.
			if (!stop || !_stop)
			{
				IEnumerable<ISelectable> rearHits = mPieceView.PickRearHoles(rectf, pickType)
												.OrderByDescending(x => x.RearSelected);

				if (_stop && rearHits.Count() > 0)
				{
					HoleView holeView = rearHits.First() as HoleView;

					if (holeView != null && holeView.Group != null)
					{
						_stop = false;
						rearHits = mPieceView.GetAllHolesInGroup(holeView.Group);
					}
				}

				foreach (HoleView hit in rearHits)
				{
					if (selectionModifier == SelectionModifier.Toggle)
					{
						hit.RearSelected = !hit.RearSelected;
						changed = true;
					}
					else if (!hit.RearSelected)
					{
						hit.RearSelected = true;
						changed = true;
					}

					if (_stop)
					{
						stop = true;
						break;
					}
				}
			}
			
			if (changed)
                OnSelectionChanged();
            
        }

		public void OnSelectionChanged()
		{
			Invalidate();

			if (SelectionChanged != null)
				SelectionChanged(this, new EventArgs());
		}

        /// <summary>
        /// Callers remove the features first; the snapshot taken by SaveState therefore already
        /// reflects the deletion.
        /// </summary>
        public void OnFeaturesDeleted(List<ISelectable> features)
		{
			Invalidate2DAndFlagSolidsForRegeneration();

			if (FeatureDeleted != null)
                FeatureDeleted(this, new FeatureEventArgs(features));

			SaveState();
		}

        /// <summary>
        /// Passing false lets a caller make several changes and record a single undo snapshot
        /// itself.
        /// </summary>
        public void OnHoleCreated(bool saveState = true)
		{
			Invalidate2DAndFlagSolidsForRegeneration();

			if (HoleCreated != null)
				HoleCreated(this, new EventArgs());

            mPieceView.RefreshLayout();

			if(saveState)
                SaveState();
		}

		public void OnScribeCreated()
		{
			Invalidate2DAndFlagSolidsForRegeneration();

			if(ScribeCreated != null)
				ScribeCreated(this, new EventArgs());

			SaveState();
		}

		public void OnScribePointAdded()
		{
			Invalidate2DAndFlagSolidsForRegeneration();

			if(ScribePointAdded != null)
				ScribePointAdded(this, new EventArgs());

			SaveState();
		}

		public void OnScribePartAdded()
		{
			Invalidate2DAndFlagSolidsForRegeneration();

			if(ScribePartAdded != null)
				ScribePartAdded(this, new EventArgs());

			SaveState();
		}

        public void OnUndoStateChanged()
        {
            if (UndoStateChanged != null)
                UndoStateChanged(this, new EventArgs());
        }

		/// <summary>
		/// Both outputs always get the same value. With a piece loaded they need 2D focus and edit
		/// mode; without one, only view-only mode disables them.
		/// </summary>
		internal void ShouldEdittingToolsBeOn(bool focusOn2D, out bool shouldAddCutToolsBeEnabled, out bool shouldNonCutEdittingToolsBeEnabled )
		{
			if(mPieceView != null)
			{
				shouldNonCutEdittingToolsBeEnabled = focusOn2D && !mViewOnlyMode;
				shouldAddCutToolsBeEnabled = shouldNonCutEdittingToolsBeEnabled;
			}
			else
			{
				shouldNonCutEdittingToolsBeEnabled = !mViewOnlyMode;
				shouldAddCutToolsBeEnabled = !mViewOnlyMode;
			}
		}

		/// <summary>
		/// Requires Parent and Parent.Parent to exist. The first showing sets the pane to the
		/// control's height and to the larger of 40% of its width and the pane's own width: width
		/// 1000 with a pane of 300 gives 400, with a pane of 500 gives 500.
		/// </summary>
		internal void ShowCopeEditControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				container.DockManager.PaneFromControl(container.CopeEditControl).Show();

				if(!mHasSetCopeEditControlDefaultSize)
				{
					Size autoSize = container.DockManager.PaneFromControl(container.CopeEditControl).DockAreaPane.Size;
					
					Size defaultSize = new Size( Math.Max((int)(Size.Width * COPE_EDIT_DEFAULT_HORIZONTAL_DIMENSION_RATIO), autoSize.Width), Size.Height);
					container.DockManager.PaneFromControl(container.CopeEditControl).DockAreaPane.Size = defaultSize;

					mHasSetCopeEditControlDefaultSize = true;
				}
			}
		}

		internal void CloseCopeEditControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				container.DockManager.PaneFromControl(container.CopeEditControl).Close();
				// Clears the cope edit selection as the pane closes; unlike the chop-extend and
				// hole panes, closing this one records no undo snapshot here.
				container.CopeEditControl.ClearSelection();
			}
		}

		internal void ShowChopExtendControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				container.DockManager.PaneFromControl(container.ChopExtendControl).Show();
				// Values are pulled from the active tool after the pane is shown, so the pane
				// opens showing the tool's current settings.
				container.ChopExtendControl.FetchValuesFromTool();

				if(!mHasSetChopExtendControlDefaultSize)
				{
					Size autoSize = container.DockManager.PaneFromControl(container.ChopExtendControl).DockAreaPane.Size;
					
					Size defaultSize = new Size( Math.Max((int)(Size.Width * CHOP_EXTEND_DEFAULT_HORIZONTAL_DIMENSION_RATIO), autoSize.Width), Size.Height);
					container.DockManager.PaneFromControl(container.ChopExtendControl).DockAreaPane.Size = defaultSize;

					mHasSetChopExtendControlDefaultSize = true;
				}
			}
		}

		/// <summary>
		/// Closing the pane records the finished chop or extend edit as an undo snapshot.
		/// </summary>
		internal void CloseChopExtendControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				container.DockManager.PaneFromControl(container.ChopExtendControl).Close();

				SaveState();
			}
		}

		/// <summary>
		/// Builds a starting hole for a new group: a regular through hole of the default diameter
		/// at the origin of the web front. Its Z sits at half that face's plate depth and its group
		/// spacing equals its diameter. The pane is shown before the group is created, and it gets
		/// the same default-width treatment as the other panes.
		/// </summary>
		internal void ShowHoleEditControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				// Create a suitable first default hole
				Vector2 position = new Vector2 (0, 0);
				HoleType holeType = HoleType.Regular;
				double holeDiameter = HoleViewGroup._defaultHoleDiameter;
				double slotAngleRadians = 0;
				double holeDepth = 0; // Not used because by default it is a through hole.
				double headDiameter = 0;
				FaceType defaultHoleFaceType = FaceType.WebFront;
				double defaultHoleZPosition = mPieceView.GetProfileView (defaultHoleFaceType).PlateDepth * 0.5;
				double defaultHoleGroupSpacing = holeDiameter;
				bool isCountersunkBored = false;
				HoleView defaultFirstHoleView = new HoleView (
					mPieceView, defaultHoleFaceType, holeType, holeDiameter,
					position, holeDepth, slotAngleRadians, headDiameter,
					defaultHoleZPosition, defaultHoleGroupSpacing,
					isCountersunkBored);

                //Need to set the units and precision so the group corner dialog will show
                defaultFirstHoleView.Units = Units;
                defaultFirstHoleView.ImperialPrecision = ImperialPrecision;
				container.DockManager.PaneFromControl(container.HoleEditControl).Show();

				container.HoleEditControl.CreateNewHoleGroup (defaultFirstHoleView, null);
				
				if(!mHasSetHoleEditControlDefaultSize)
				{
					Size autoSize = container.DockManager.PaneFromControl(container.HoleEditControl).DockAreaPane.Size;
					
					Size defaultSize = new Size( Math.Max((int)(Size.Width * HOLE_EDIT_DEFAULT_HORIZONTAL_DIMENSION_RATIO), autoSize.Width), Size.Height);
					container.DockManager.PaneFromControl(container.HoleEditControl).DockAreaPane.Size = defaultSize;

					mHasSetHoleEditControlDefaultSize = true;
				}
			}
		}

		internal void CloseHoleEditControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;

			if(container != null)
			{
				container.DockManager.PaneFromControl(container.HoleEditControl).Close();

				SaveState();
			}
		}

		internal void ShowHolesViewControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;
			if(container != null)
				container.DockManager.PaneFromControl(container.HolesViewControl).Show();
		}

		internal void CloseHolesViewControl()
		{
			CamContainerControl container = Parent.Parent.Parent as CamContainerControl;
			
			if(container != null)
			{
				container.DockManager.PaneFromControl(container.HolesViewControl).Close();

				SaveState();
			}
		}

		/// <summary>
		/// Removes each part from its scribe and drops a scribe left with no parts. The whole batch
		/// goes out in one OnFeaturesDeleted call, so it becomes a single undo step; an empty list
		/// changes nothing.
		/// </summary>
		private void DeleteScribeParts( List <ScribePart> scribeParts)
		{
			foreach(ScribePart part in scribeParts)
			{
				Scribe scribe = part.ParentScribe;

				scribe.Parts.Remove( part );

				if(scribe.Parts.Count == 0)
					scribe.ParentPiece.Scribes.Remove( scribe );
			}

			if(scribeParts.Count > 0)
			{
                OnFeaturesDeleted(scribeParts.Cast<ISelectable>().ToList());
				OnSelectionChanged();
			}
		}

		private void DeleteSelectedScribes()
		{
			// The parts are gathered before RemoveAll, because the removed scribes can no longer
			// be reached afterwards; listeners receive those parts, not the scribes.
			var deletedParts = mPieceView.Scribes.Where( x => x.Selected ).SelectMany( y => y.Parts ).ToList();

			if(mPieceView.Scribes.RemoveAll(x => x.Selected) > 0)
			{
				List<ISelectable> features = new List<ISelectable>();
                features.AddRange(deletedParts.Cast<ISelectable>().ToList());
				OnFeaturesDeleted( features);
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// The first selected part that carries text is edited through a clone, and the result is
		/// copied back only on OK, so Cancel leaves the scribe untouched.
		/// </summary>
		private void ScribeTextProperties()
		{
			// Assuming there will only ever be one operation when the user select
			// this menu button
			ScribePart scribePart = mPieceView.GetSelectedFeatures().OfType<ScribePart>().Where( x => x.Text != null ).FirstOrDefault();

			if(scribePart != null)
			{
				ScribeText scribeTextCopy = scribePart.Text.Clone (scribePart);

                using (PropertiesForm form = new PropertiesForm(this, scribeTextCopy))
				{
					if(form.ShowDialog(this) == DialogResult.OK)
					{
						scribePart.Text.CopyFrom( scribeTextCopy );

						OnSelectionChanged();
					}
				}
			}

		}

		/// <summary>
		/// Weld-marking group data is looked for first; layout-marking data is edited only when no
		/// selected part has weld data. In both cases a clone is edited and assigned back only on
		/// OK.
		/// </summary>
		private void ScribeGroupProperties()
		{
			// Handle selection of the scribe group, rather than the scribe part

			// Assuming there will only ever be one operation when the user select
			// this menu button
			ScribePart scribePart = mPieceView.GetSelectedFeatures ().
				OfType<ScribePart> ().Where (x => x.ParentScribe.GroupData != null && (x.ParentScribe.GroupData is ScribeWWeldMarkingData)).FirstOrDefault();

			if (scribePart != null) 
			{
				Scribe scribe = scribePart.ParentScribe;
				if (scribe != null) 
				{
					ScribeWWeldMarkingData prevGroupData = scribe.GroupData as ScribeWWeldMarkingData;
					if (prevGroupData != null) 
					{
						ScribeWWeldMarkingData groupData = prevGroupData.Clone () as ScribeWWeldMarkingData;

						using (PropertiesForm form = new PropertiesForm (this, groupData)) {
							if (form.ShowDialog (this) == DialogResult.OK)
								scribe.GroupData = groupData;
						}
					}
				}
			} 
			else 
			{
				// Assuming there will only ever be one operation when the user select this menu button
				scribePart = mPieceView.GetSelectedFeatures ().
					OfType<ScribePart> ().Where (x => x.ParentScribe.GroupData != null && (x.ParentScribe.GroupData is ScribeLayoutMarkingData)).FirstOrDefault ();

				if (scribePart != null) 
				{
					Scribe scribe = scribePart.ParentScribe;
					if (scribe != null) 
					{
						ScribeLayoutMarkingData prevGroupData = scribe.GroupData as ScribeLayoutMarkingData;
						if (prevGroupData != null) 
						{
							ScribeLayoutMarkingData groupData = prevGroupData.Clone () as ScribeLayoutMarkingData;

							using (PropertiesForm form = new PropertiesForm (this, groupData)) {
								if (form.ShowDialog (this) == DialogResult.OK)
									scribe.GroupData = groupData;
							}
						}
					}
				}
			}
		}

		private void DeleteSelectedScribeParts()
		{
			var scribePartsToBeDeleted = mPieceView.Scribes.
				SelectMany( x => x.Parts ).
				Where( y => y.Selected ).ToList();

			DeleteScribeParts( scribePartsToBeDeleted );
		}

		/// <summary>
		/// Cancelling the warning returns before anything is changed. On OK, the holes listed in
		/// uniqueGroupHolesWithoutPartialSelection lose their group before the selected holes are
		/// removed.
		/// </summary>
		private void DeleteSelectedHoles()
		{
			// In the case of partial selections of a hole array, warn the user that those holes will
			// be deleted, but the rest of the array won't
			int numHolesWithGroupsSelected;
			int numHolesInGroupsSelected;
			int numHolesWithoutGroupsSelected;
			List<HoleView> uniqueGroupHolesWithoutPartialSelection;

			List<HoleView> allSelectedHoled = mPieceView.GetSelectedHolesIdentifyingPartialGroupSelection(out numHolesWithGroupsSelected, out numHolesInGroupsSelected,
				out numHolesWithoutGroupsSelected, out uniqueGroupHolesWithoutPartialSelection);

			if (numHolesWithGroupsSelected > 0) {
				DialogResult cancelButtonIndex = MessageBox.Show (CamViewerStrings.DeleteToolUnGroupHolesCaption,
					                                CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

				if (cancelButtonIndex == DialogResult.Cancel) {
					return;
				}

				foreach (HoleView holeViewBeingUnGrouped in uniqueGroupHolesWithoutPartialSelection) {
					holeViewBeingUnGrouped.Group = null;
				}
			}

			// Only front-selected holes are removed; holes selected only from the rear stay on the
			// piece.
			mPieceView.Holes.RemoveAll(x => x.Selected);

			if(allSelectedHoled.Count != 0)
			{
                List<ISelectable> allSelectedHoledAsList = allSelectedHoled.Cast<ISelectable>().ToList();
                OnFeaturesDeleted(allSelectedHoledAsList);
                OnSelectionChanged();
			}
		}

		/// <summary>
		/// Acts only with the new hole edit tool. It unselects holes that were selected only
		/// because a grouped hole was picked, and raises SelectionChanged even when none matched.
		/// </summary>
		private void DeselectRelatedGroupHoles()
		{
			if(CamForm.UseNewHoleEditTool)
			{
                var selectedFeatures = mPieceView.GetSelectedFeatures().ToList();
				foreach(ISelectable selectedFeature in selectedFeatures)
				{
					if(selectedFeature is HoleView)
					{
						HoleView selectedHole = selectedFeature as HoleView;
						if(selectedHole.WasSelectedDueToGrouping)
						{
							selectedHole.Selected = false;
							selectedHole.SelectedArray = false;
							selectedHole.WasSelectedDueToGrouping = false;
						}
					}
				}
				OnSelectionChanged();
			}
		}
		
		/// <summary>
		/// With the new hole edit tool, the current state is saved to history and kept for Cancel
		/// before anything changes. The selected holes are removed, and the hole edit tool rebuilds
		/// them from the detected group so they can be edited. Without it, a single selected hole
		/// is edited through a clone and swapped in on OK.
		/// </summary>
		private void EditHoleProperties()
		{
			if(CamForm.UseNewHoleEditTool)
			{
				// Write operation to history.
				SaveState();

				// Write piece state from before any editting
				HoleEditControl.SavePieceStateForCancelWhenEditingExistingHoleProperties();

				HoleEditTool newHoleEditTool = new HoleEditTool();
				newHoleEditTool.ParentControl = this;

                var selectedFeatures = mPieceView.GetSelectedFeatures().ToList();

				HoleViewGroup holeGroup;
				Vector2 holePosition;
				FaceType face;

				List<HoleView> existingSelectedFeatures = new List<HoleView>();

				foreach(ISelectable selectedFeature in selectedFeatures)
				{
					if(selectedFeature is HoleView)
					{
						existingSelectedFeatures.Add (selectedFeature as HoleView);
					}
				}

				// Nothing more happens when no hole array can be detected from the selection,
				// though the history snapshot above has already been written.
				if(newHoleEditTool.DetectHoleArrayGroupsFromHoleList(existingSelectedFeatures, mPieceView, out holeGroup,
					out face, out holePosition))
				{

					// Write a piece that doesn't have any of the existing selected holes for removal
					// of the current selection collection
					int numHolesWithGroupsSelected;
					int numHolesInGroupsSelected;
					int numHolesWithoutGroupsSelected;
					List<HoleView> uniqueGroupHolesWithoutPartialSelection;

					mPieceView.GetSelectedHolesIdentifyingPartialGroupSelection(
						out numHolesWithGroupsSelected, out numHolesInGroupsSelected,
						out numHolesWithoutGroupsSelected, out uniqueGroupHolesWithoutPartialSelection);



					// Warns for any grouped hole, for more than one hole counted in groups, or for
					// ungrouped holes mixed with grouped ones. Counts of 0, 2 and 0 warn; 0, 1 and
					// 1 warn; 0, 1 and 0 do not; 0, 0 and 3 do not.
					if (numHolesWithGroupsSelected > 0 || numHolesInGroupsSelected > 1 || 
						(	numHolesWithoutGroupsSelected > 0	&&	
							(numHolesWithGroupsSelected > 0	||	numHolesInGroupsSelected > 0) 
						)
					)
					{
						DialogResult cancelButtonIndex = MessageBox.Show (CamViewerStrings.EditHolesUnGroupHolesCaption,
							CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

						if (cancelButtonIndex == DialogResult.Cancel) {
							return;
						}

						foreach (HoleView holeViewBeingUnGrouped in uniqueGroupHolesWithoutPartialSelection) {
							holeViewBeingUnGrouped.Group = null;
						}
					}

					// The selected holes are removed so that the group the tool builds from them
					// takes their place.
					this.PieceView.Holes.RemoveAll(x => x.Selected);

					SelectUserTool(newHoleEditTool);
					newHoleEditTool.CreateDetectedHoleGroups(holeGroup, face, holePosition);

					// In both cases we need to prepare for editting the selected properties
					HoleEditControl.EditSelectedHolePropertiesMode();
				}
			}
			else
			{
				HoleView hole = mPieceView.Holes.Where(x => x.Selected).FirstOrDefault();

				if(hole != null)
				{
					List<ISelectable> deleted = new List<ISelectable>();
					deleted.Add(hole);
					
					HoleView holeCopy = hole.Clone();

					using(PropertiesForm form = new PropertiesForm(this, holeCopy))
					{
						if(form.ShowDialog(this) == DialogResult.OK)
						{
							// OnFeaturesDeleted and OnHoleCreated each call SaveState, so one
							// accepted edit writes two undo snapshots.
							mPieceView.Holes.Remove( hole );
							OnFeaturesDeleted( deleted );

							mPieceView.Holes.Add( holeCopy );
							
							OnHoleCreated(true);

							OnSelectionChanged();
						}
					}
				}
			}
		}

        /// <summary>
        /// DimensionAll selects every hole on the front only; UndimensionAll below clears both
        /// front and rear selection.
        /// </summary>
        private void DimensionAll()
		{
			foreach (HoleView hole in mPieceView.Holes)
				hole.Selected = true;
			
			OnSelectionChanged();
		}

		private void UndimensionAll()
		{
			foreach(HoleView hole in mPieceView.Holes)
			{
				hole.Selected = false;
				hole.RearSelected = false;
			}

			OnSelectionChanged();
		}

		/// <summary>
		/// The selection is copied to a list first, so the new holes are not visited by the loop.
		/// Copies sit on top of their originals, are selected while the originals are deselected,
		/// and the move-relative tool then lets the user shift them away.
		/// </summary>
		private void DuplicateHoles()
		{
			var holes = mPieceView.Holes.Where( x => x.Selected ).Select( y => (ISelectable)y ).ToList();

			foreach(HoleView hole in holes)
			{
				HoleView holeView = new HoleView( mPieceView, hole.Face, hole.HoleType, (double)hole.Diameter,
					hole.Position, hole.SlotLength, hole.SlotHeight, hole.SlotAngleRadians ,(double)hole.Depth,
					(double)hole.HeadDiameter, hole.CountersunkBored );

				holeView.Selected = true;
				mPieceView.Holes.Add( holeView );

				hole.Selected = false;
			}

			OnHoleCreated(true);

			OnSelectionChanged();

			SelectUserTool( new MoveRelativeTool() );
		}

		/// <summary>
		/// Each selected hole is copied to every grid cell except (0, 0), which it already fills.
		/// With 2 rows, 3 columns, column spacing 100 and row spacing 50, copies land at offsets
		/// (100, 0), (200, 0), (0, 50), (100, 50) and (200, 50). Cancelling the form changes
		/// nothing.
		/// </summary>
		private void ArrayCopyHoles()
		{
			using(ArrayCopyForm form = new ArrayCopyForm(this))
			{
				if(form.ShowDialog(this) == DialogResult.OK)
				{
					int numRows = (int)form.NumRows;
					int numColumns = (int)form.NumColumns;
					double rowSpacing = form.RowSpacing;
					double columnSpacing = form.ColumnSpacing;

					var holes = mPieceView.Holes.Where( x => x.Selected ).Select( y => (ISelectable)y ).ToList();

					foreach(HoleView hole in holes)
					{
						for(int row = 0; row < numRows; ++row)
						{
							for(int col = 0; col < numColumns; ++col)
							{
								if(row != 0 || col != 0)
								{
									Vector2 offset = new Vector2( col * columnSpacing, row * rowSpacing );

									HoleView newHole = new HoleView( mPieceView, hole.Face, hole.HoleType, (double)hole.Diameter,
										hole.Position + offset, hole.SlotLength, hole.SlotHeight, hole.SlotAngleRadians ,(double)hole.Depth,
										(double)hole.HeadDiameter, hole.CountersunkBored );

									newHole.Selected = true;
									mPieceView.Holes.Add( newHole );

									hole.Selected = false;
								}
							}
						}
					}

					OnHoleCreated(true);

					OnSelectionChanged();
				}
			}
		}

		private void EditCutProperties()
		{
		}

		private void DeleteSelectedCuts()
		{
		}

		private void DeleteAllCuts()
		{
		}

		private void DeleteSelectedCutPoint()
		{
		}

		/// <summary>
		/// The cursor point is converted with the X unshrink and tested against measurements using
		/// the zoom-scaled tolerance; anything other than a measurement is reported as Profile.
		/// </summary>
		private CamControl.MouseOverType GetMouseOverType(Point point)
		{
			double tolerance = ScaledPickTolerance;
			Vector2 position = (Vector2)PointToDrawing(point);

			Measurement measurement;
			if(mPieceView.GetMeasurement( position, tolerance, out measurement ))
				return MouseOverType.Measurement;

			return MouseOverType.Profile;
		}

		private void AddCutPoint(Point point)
		{
		}

		/// <summary>
		/// The measurement overload saves an undo snapshot only if something was removed.
		/// </summary>
		private void DeleteMeasurement(Point point)
		{
			Measurement measurement;
			double scaledPickTolerance = ScaledPickTolerance;

			if(mPieceView.GetMeasurement( (Vector2)PointToDrawing(point), scaledPickTolerance, out measurement ))
			{
				DeleteMeasurement( measurement );
				Invalidate();
			}
		}

		/// <summary>
		/// X is shrunk before the base transform here, and PointToDrawing below applies the base
		/// transform before unshrinking, so converting a point one way and back gives the same X.
		/// This override and PointsToDrawing expect a piece to be loaded; PointToDrawing copes
		/// without one.
		/// </summary>
		public override Point DrawingPointToClient(PointF point)
		{
			point.X = (float)mPieceView.GetShrunkPosition(point.X);
			return base.DrawingPointToClient(point);
		}

		public override PointF PointToDrawing(Point point)
		{
			PointF unshrunkPoint = base.PointToDrawing(point);
			if (mPieceView != null)
				unshrunkPoint.X = (float) mPieceView.GetUnshrunkPosition(unshrunkPoint.X);
			return unshrunkPoint;
		}

		public override void PointsToDrawing(PointF[] points)
		{
			base.PointsToDrawing(points);
				
			for (int i = 0; i < points.Length; ++i)
				points[i].X = (float)mPieceView.GetUnshrunkPosition(points[i].X);
		}

		/// <summary>
		/// Each selected slot becomes one regular hole at the midpoint of its two ends, so a slot
		/// from (100, 50) to (140, 50) becomes a hole at (120, 50). The new holes are not in the
		/// set, so RemoveAll deletes only the original slots.
		/// </summary>
		private void ConvertSlotToCentralHole()
		{
			HashSet<HoleView> slotHoles = new HashSet<HoleView>(mPieceView.Holes.Where( x => x.Selected && (x.HoleType == HoleType.Slot ||
				x.HoleType == HoleType.SquareSlot) ) );

			foreach(HoleView slotHole in slotHoles)
			{
				Vector2 position = 0.5 * (slotHole.Position + slotHole.SlotEndPosition);

				HoleView hole = new HoleView( mPieceView, slotHole.Face, HoleType.Regular, (double)slotHole.Diameter,
					position, 0, 0, 0, (double)slotHole.Depth, (double)slotHole.HeadDiameter, slotHole.CountersunkBored );

				hole.Selected = true;
				mPieceView.Holes.Add( hole );
			}

			mPieceView.Holes.RemoveAll( x => slotHoles.Contains( x ) );

            OnHoleCreated(true);
		}

		/// <summary>
		/// Each selected slot becomes two regular holes of the slot's diameter at its start and end
		/// points; both are left selected.
		/// </summary>
		private void ConvertSlotToTwoEndHoles()
		{
			HashSet<HoleView> slotHoles = new HashSet<HoleView>(mPieceView.Holes.Where( x => x.Selected && (x.HoleType == HoleType.Slot ||
				x.HoleType == HoleType.SquareSlot) ) );

			foreach(HoleView slotHole in slotHoles)
			{
				HoleView hole1 = new HoleView( mPieceView, slotHole.Face, HoleType.Regular, (double)slotHole.Diameter,
					slotHole.Position, 0, 0, 0, (double)slotHole.Depth, (double)slotHole.HeadDiameter, slotHole.CountersunkBored );

				HoleView hole2 = new HoleView
					( mPieceView, slotHole.Face, HoleType.Regular, (double)slotHole.Diameter, slotHole.SlotEndPosition, 0, 0, 0, (double)slotHole.Depth, (double)slotHole.HeadDiameter, slotHole.CountersunkBored );

				hole1.Selected = true;
				hole2.Selected = true;
				mPieceView.Holes.Add( hole1 );
				mPieceView.Holes.Add( hole2 );
			}

			mPieceView.Holes.RemoveAll( x => slotHoles.Contains( x ) );

            OnHoleCreated(true);
		}

		/// <summary>
		/// Reflects a point within the profile's bounding size. For size (1000, 200) and point
		/// (100, 50), horizontal gives (900, 50), vertical gives (100, 150), and Rotate180 gives
		/// (900, 150).
		/// </summary>
		private Vector2 MirrorPosition(Vector2 position, Vector2 profileSize, MirrorDirection mirrorDirection)
		{
			if(mirrorDirection == MirrorDirection.Horizontally || mirrorDirection == MirrorDirection.Rotate180)
			{
				position.X = profileSize.X - position.X;
			}

			if(mirrorDirection == MirrorDirection.Vertically || mirrorDirection == MirrorDirection.Rotate180)
			{
				position.Y = profileSize.Y - position.Y;
			}

			return position;
		}

		/// <summary>
		/// Slot angles are adjusted with the positions. For a 30 degree slot, vertical gives -30,
		/// horizontal gives 150, and Rotate180 gives 210. Scribe text angles use the same rules in
		/// degrees. A single flip reverses the winding of a contour while a rotation keeps it, so
		/// contour direction is reversed for both mirrors but not for Rotate180.
		/// </summary>
		private void MirrorSelected(MirrorDirection mirrorDirection)
		{
			foreach(HoleView hole in mPieceView.Holes.Where( x => x.Selected ))
			{
				ProfileView profileView = mPieceView.GetProfileView( hole.Face );
				hole.Position = MirrorPosition( hole.Position, profileView.ProfileSize, mirrorDirection );

				if(mirrorDirection == MirrorDirection.Vertically)
				{
					hole.SlotAngleRadians = -hole.SlotAngleRadians;
				}
				else if(mirrorDirection == MirrorDirection.Horizontally)
				{
					hole.SlotAngleRadians = Math.PI - hole.SlotAngleRadians;
				}
				else if(mirrorDirection == MirrorDirection.Rotate180)
				{
					hole.SlotAngleRadians = Math.PI + hole.SlotAngleRadians;
				}
			}

			foreach(Scribe scribe in mPieceView.Scribes.Where( x => x.Selected ))
			{
				ProfileView profileView = mPieceView.GetProfileView( scribe.Face );

				if(scribe.Text != null)
				{
					scribe.Text.Position = MirrorPosition( scribe.Text.Position, profileView.ProfileSize, mirrorDirection );

					if(mirrorDirection == MirrorDirection.Vertically)
					{
						scribe.Text.Angle = -scribe.Text.Angle;
					}
					else if(mirrorDirection == MirrorDirection.Horizontally)
					{
						scribe.Text.Angle = 180 - scribe.Text.Angle;
					}
					else if(mirrorDirection == MirrorDirection.Rotate180)
					{
						scribe.Text.Angle = 180 + scribe.Text.Angle;
					}
				}

				foreach(ScribePart part in scribe.Parts)
				{
					if(mirrorDirection == MirrorDirection.Horizontally || mirrorDirection == MirrorDirection.Rotate180)
						part.Contour.FlipInFaceXAxis();

					if(mirrorDirection == MirrorDirection.Vertically || mirrorDirection == MirrorDirection.Rotate180)
						part.Contour.FlipInFaceYAxis();

					if(mirrorDirection != MirrorDirection.Rotate180)
						part.Contour.FlipDirection();
				}
			}
            
		    // Reports every selected feature as moved, which refreshes the layout and saves one
		    // undo snapshot for the whole mirror.
		    OnFeaturesMoved(mPieceView.GetSelectedFeatures().ToList(), false);
		}

		public void AddMeasurement(Measurement measurement)
		{
			mPieceView.Measurements.Add( measurement );
			SaveState();
		}

		public bool DeleteMeasurement(Measurement measurement)
		{
			bool result = mPieceView.Measurements.Remove( measurement );

			if(result)
				SaveState();

			return result;
		}

		/// <summary>
		/// Returns false before any file has loaded. After a successful undo, the UI and the 3D
		/// solids are refreshed, because the piece's contents were replaced.
		/// </summary>
		public bool Undo()
		{
            if (mUndoManager == null)
                return false;

			bool success = mUndoManager.Undo();

            if (success)
            {
                OnUndoStateChanged();
                Invalidate2DAndFlagSolidsForRegeneration();
            }
			

            return success;
		}

		public bool Redo()
		{
            if (mUndoManager == null)
                return false;

            bool success = mUndoManager.Redo();

            if (success)
            {
                OnUndoStateChanged();
                Invalidate2DAndFlagSolidsForRegeneration();
            }

            return success;
		}

        /// <summary>
        /// UndoStateChanged is raised even when there is no manager, so listeners can still
        /// refresh.
        /// </summary>
        public void SaveState()
        {
            if(mUndoManager != null)
                mUndoManager.SaveState();

            OnUndoStateChanged();
        }

		public void Invalidate2DAndFlagSolidsForRegeneration()
		{
			Invalidate();

			if(mSolidUpdater != null)
				mSolidUpdater.FlagPieceEdited();
		}

		/// <summary>
		/// A new document is built on each call, in landscape when the piece's drawing is wider
		/// than it is tall.
		/// </summary>
		private CamPrintDocument GetPrintDocument()
		{
			CamPrintDocument document = new CamPrintDocument( mPieceView );

			if(mPieceView.DrawingBounds.Width > mPieceView.DrawingBounds.Height)
				document.DefaultPageSettings.Landscape = true;

			return document;
		}

		public void Print()
		{
			CamPrintDocument document = GetPrintDocument();

			PrintDialog dialog = new PrintDialog();
			dialog.Document = document;
			dialog.UseEXDialog = true;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				document.Print();
			}
		}

		public void QuickPrint()
		{
			CamPrintDocument document = GetPrintDocument();

			document.Print();
		}

		public void QuickPrint(PrinterSettings settings)
		{
			CamPrintDocument document = GetPrintDocument();
			
            document.PrinterSettings = settings;

			document.Print();
		}

		/// <summary>
		/// Prefers the hosting shell's own preview service when the parent form offers one, and
		/// otherwise falls back to a modal preview dialog; each path builds its own document.
		/// </summary>
		public void PrintPreview()
		{
			bool showPrintPreview = false;

			BaseRibbonForm testForm = ParentForm as BaseRibbonForm;

			if(testForm != null)
			{
                IShellInterface shellForm = testForm.ShellForm as IShellInterface;

                if (shellForm != null)
				{
                    shellForm.GetApplicationInterface<IPrintPreviewInterface>().ShowPrintPreview(GetPrintDocument());
					showPrintPreview = true;
				}
			}

			if(!showPrintPreview)
			{
				UltraPrintPreviewDialog dialog = new UltraPrintPreviewDialog();
				dialog.Document = GetPrintDocument();

				dialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Keeps the pressed button in the Tools option set in step with the active tool. Tools
		/// with no button here, and subclasses of SelectionTool, leave the current button as it is.
		/// </summary>
		protected override void OnUserToolChanged(UserTool prevUserTool, UserTool newUserTool)
		{
			base.OnUserToolChanged(prevUserTool, newUserTool);

			if(mToolbarsManager != null)
			{
				OptionSet set = mToolbarsManager.OptionSets["Tools"];

				string value;
				if(newUserTool.GetType() == typeof(SelectionTool))
					value = "Select";
				else if(newUserTool is PanTool)
					value = "Pan";
				else if(newUserTool is ZoomTool)
					value = "Zoom";
				else if(newUserTool is WindowInTool)
					value = "WindowZoom";
                else if (newUserTool is MeasureTool)
                    value = "Measure";
                else if (newUserTool is RotateTool)
                    value = "Rotate";
				else
					return;

				set.SelectedTool = (StateButtonTool)set.Tools[value];
			}
		}

		private void OnGridPanelChanged()
		{
			if(GridPanelChanged != null)
				GridPanelChanged(this, new EventArgs());
		}

		public void RotateAboutMemberAxis()
		{
			mPieceView.RotateAboutMemberAxis();
			OnAllFeaturesMoved();
		}

		public void RotateInFlangePlane()
		{
			mPieceView.RotateInFlangePlane();
			OnAllFeaturesMoved();
		}

		public void RotateInWebPlane()
		{
			mPieceView.RotateInWebPlane();
			OnAllFeaturesMoved();
		}

		public void MirrorHorizontal()
		{
			mPieceView.MirrorHorizontal();
			OnAllFeaturesMoved();
		}

        /// <summary>
        /// Disables every toolbar tool whose key is not in the allowed list; nothing here enables
        /// tools again.
        /// </summary>
        public void ApplyLimitedVersionChanges()
		{
			foreach(ToolBase tool in mToolbarsManager.Tools)
			{
				if(!LimitedVersionTools.Contains( tool.Key ))
					tool.SharedProps.Enabled = false;
			}
		}
        
        public void SetStatusText(String status)
        {
            CamForm camForm = ParentForm as CamForm;
            if (camForm != null)
            {
                camForm.SetStatusText(status);
            }
        }

        /// <summary>
        /// Captures the window's own pixels into a 24-bit bitmap through a device context and draws
        /// that bitmap into the print target. The context is released before the bitmap is used,
        /// since the Graphics object cannot be used while its handle is held.
        /// </summary>
        protected override void OnPrint(PaintEventArgs e)
        {
            using (Bitmap bmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (Graphics g2 = Graphics.FromImage(bmp))
                {
                    IntPtr hDC = g2.GetHdc();

                    //Printing into a memory image rather than the control should work, but it doesn't
                    //Returning a Bitmap and printing via that or a JpgProcess also fails

                    //Using GDI Printing here works, but we're still using GDI. After we move off GDI we can switch for printing
                    FileOpener.PrintWindow(Handle, hDC, 0);
                    g2.ReleaseHdc(hDC);
                    g2.Flush();

                    e.Graphics.DrawImageUnscaled(bmp, Point.Empty);
                }
            }
        }

		private void CamControl_DragEnter( object sender, DragEventArgs e )
		{
			// use only file drag and drop
			if(e.Data.GetDataPresent( DataFormats.FileDrop, false ))
				e.Effect = DragDropEffects.All;
		}

		/// <summary>
		/// Only the first of several dropped files is loaded.
		/// </summary>
		private void CamControl_DragDrop(object sender, DragEventArgs e)
		{
			string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);

			if(paths != null && paths.Length > 0)
				LoadCamFile( paths[0] );
		}

		/// <summary>
		/// Every drag over the control shows the move effect, whatever the data is.
		/// </summary>
		private void CamControl_DragOver( object sender, DragEventArgs e )
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Keys must match the tool keys created in InitializeComponent; an unknown key does
		/// nothing. The three measure-type buttons cast the active tool to MeasureTool, which the
		/// context menu only allows while that tool is active.
		/// </summary>
		private void ToolbarsManager_ToolClick( object sender, ToolClickEventArgs e )
		{
			switch(e.Tool.Key)
			{
				case "HolesGrid":
				case "CutsGrid":
					OnGridPanelChanged();
					break;
				case "DeleteScribe":
					DeleteSelectedScribes();
					break;
				case "DeleteScribePart":
					DeleteSelectedScribeParts();
					break;
				case "DeleteHole":
					DeleteSelectedHoles();
					break;
				case "CopyRelativeTo":
					DuplicateHoles();
					break;
				case "ArrayCopyHole":
					ArrayCopyHoles();
					break;
				case "DeleteCutPoint":
					DeleteSelectedCutPoint();
					break;
				case "AddCutPoint":
					AddCutPoint( mContextMenuClickPoint );
					break;
				case "DeleteMeasurement":
					DeleteMeasurement( mContextMenuClickPoint );
					break;
				case "ConvertSlottoTwoEndHoles":
					ConvertSlotToTwoEndHoles();
					break;
				case "ConvertSlottoCentralHole":
					ConvertSlotToCentralHole();
					break;
				case "MirrorVertically":
					MirrorSelected( CamControl.MirrorDirection.Vertically );
					break;
				case "MirrorHorizontally":
					MirrorSelected( CamControl.MirrorDirection.Horizontally );
					break;
				case "Rotate180":
					MirrorSelected( CamControl.MirrorDirection.Rotate180 );
					break;
				case "MoveRelative":
					SelectUserTool( new MoveRelativeTool() );
					break;
				case "Print":
					Print();
					break;
				case "QuickPrint":
					QuickPrint();
					break;
				case "PrintPreview":
					PrintPreview();
					break;
				case "Pan":
					SelectUserTool( new PanTool() );
					break;
				case "Zoom":
					SelectUserTool( new ZoomTool() );
					break;
				case "FitView":
					FitView();
					break;
				case "WindowZoom":
					SelectUserTool( new WindowInTool() );
					break;
				case "Select":
					SelectUserTool( new SelectionTool() );
					break;
				case "Measure":
					SelectUserTool( new MeasureTool() );
					break;
				case "StartNewScribe":
					if(mActiveUserTool is ScribeLineTool)
						((ScribeLineTool)mActiveUserTool).StartNewScribe();

					break;
				case "FromLastPoint":
					if(mActiveUserTool != null)
						mActiveUserTool.SetCoordInputMode( CoordInputMode.RelativeLast );
					
					break;
				case "FromSnapPoint":
					if(mActiveUserTool != null)
						mActiveUserTool.SetCoordInputMode( CoordInputMode.RelativeSnap );

					break;
				case "FromLineIntersectionPoint":
					if(mActiveUserTool != null)
						mActiveUserTool.SetCoordInputMode( CoordInputMode.RelativeLint );

					break;
				case "HoleProperties":
					EditHoleProperties();
					break;
				case "DeselectRelatedGroupHoles":
					DeselectRelatedGroupHoles();
					break;
				case "DimensionAll":
					DimensionAll();
					break;
				case "UndimensionAll":
					UndimensionAll();
					break;
				case "MeasureAligned":
					if(((StateButtonTool)e.Tool).Checked)
						((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Aligned;

					break;
				case "MeasureHorizontal":
					if(((StateButtonTool)e.Tool).Checked)
						((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Horizontal;

					break;
				case "MeasureVertical":
					if(((StateButtonTool)e.Tool).Checked)
						((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Vertical;

					break;
				case "ScribeTextProperties":
					ScribeTextProperties();
					break;
				case "ScribeGroupProperties":
					ScribeGroupProperties();
					break;
                default:
                    break;
			}
		}

		/// <summary>
		/// Cancels the menu when no piece is loaded. Otherwise it hides every item and then shows
		/// items by mode: navigation and printing in view-only mode, edit commands sized to the
		/// selection under the selection tool, and tool-specific items for the measure, scribe and
		/// hole tools. The measure branch runs even in view-only mode.
		/// </summary>
		private void ContextMenu_BeforeToolDropdown( object sender, BeforeToolDropdownEventArgs e )
		{
			if(mPieceView == null)
			{
				e.Cancel = true;
				return;
			}

			mContextMenuClickPoint = PointToClient( Cursor.Position );

			PopupMenuTool popup = ( PopupMenuTool ) sender;

			foreach(ToolBase tool in popup.Tools)
				tool.InstanceProps.Visible = DefaultableBoolean.False;

			if(mViewOnlyMode)
			{
				// Always show these controls
				popup.Tools["Pan"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["Zoom"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["FitView"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["WindowZoom"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["Select"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["Measure"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["HolesGrid"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["Print"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["QuickPrint"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["PrintPreview"].InstanceProps.Visible = DefaultableBoolean.True;

				popup.Tools["DimensionAll"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["UndimensionAll"].InstanceProps.Visible = DefaultableBoolean.True;
			}

			if(mActiveUserTool is SelectionTool && !mViewOnlyMode)
			{
                var selectedFeatures = mPieceView.GetSelectedFeatures().ToList();
				int selectedObjects = selectedFeatures.Count;
				int selectedScribeParts = selectedFeatures.OfType<ScribePart>().Count();
				int selectedScribesWithText = selectedFeatures.OfType<ScribePart>().Where( x => x.Text != null ).Count();
				int selectedScribesWithGroupData = selectedFeatures.OfType<ScribePart>().Where( x => x.ParentScribe.GroupData != null ).Count();

				int selectedHoles = selectedFeatures.OfType<HoleView>().Count();
				int selectedHolesDueToAnotherHoleBeingSelected = selectedFeatures.OfType<HoleView>().Where( x => x.WasSelectedDueToGrouping ).Count();
                int selectedSlotHoles = selectedFeatures.OfType<HoleView>().Where(x => x.HoleType == HoleType.Slot || x.HoleType == HoleType.SquareSlot).Count();

				MouseOverType mouseOverType = GetMouseOverType( mContextMenuClickPoint );
				
				// Group and text properties are offered only when exactly one selected scribe part
				// qualifies, matching the single part those commands edit.
				if(selectedScribesWithGroupData == 1)
				{
					popup.Tools["ScribeGroupProperties"].InstanceProps.Visible = DefaultableBoolean.True;
				}
				if(selectedScribesWithText == 1)
				{
					popup.Tools["ScribeTextProperties"].InstanceProps.Visible = DefaultableBoolean.True;
				}

				if(selectedScribeParts > 0 || selectedScribesWithText > 0)
				{
					popup.Tools["DeleteScribe"].InstanceProps.Visible = DefaultableBoolean.True;

					if(selectedScribeParts > 0)
						popup.Tools["DeleteScribePart"].InstanceProps.Visible = DefaultableBoolean.True;
				}

				if(selectedHoles > 0)
				{
					popup.Tools["DeleteHole"].InstanceProps.Visible = DefaultableBoolean.True;
					popup.Tools["CopyRelativeTo"].InstanceProps.Visible = DefaultableBoolean.True;
					popup.Tools["ArrayCopyHole"].InstanceProps.Visible = DefaultableBoolean.True;

					// With the old editor, properties are offered for one selected hole only. With
					// the new editor they are offered only when a hole array can be detected from
					// the selection, the same test EditHoleProperties makes.
					if(!CamForm.UseNewHoleEditTool)
					{
						// Only operates on 1 hole at a time- for now
						if(selectedHoles == 1)
						{
							popup.Tools["HoleProperties"].InstanceProps.Visible = DefaultableBoolean.True;
						}
					}
					else
					{
						// Only operates when the selection contains 1 feature array- for now
						HoleEditTool holeEditTool = new HoleEditTool();
						holeEditTool.ParentControl = this;

						HoleViewGroup holeGroup;
						Vector2 holePosition;
						FaceType face;

						List<HoleView> existingSelectedFeatures = new List<HoleView>();

						foreach(ISelectable selectedFeature in selectedFeatures)
						{
							if(selectedFeature is HoleView)
							{
								existingSelectedFeatures.Add (selectedFeature as HoleView);
							}
						}

						if(holeEditTool.DetectHoleArrayGroupsFromHoleList(existingSelectedFeatures, mPieceView, out holeGroup,
							out face, out holePosition))
						{
							popup.Tools["HoleProperties"].InstanceProps.Visible = DefaultableBoolean.True;
						}

						if (selectedHolesDueToAnotherHoleBeingSelected > 0)
						{
							popup.Tools["DeselectRelatedGroupHoles"].InstanceProps.Visible = DefaultableBoolean.True;
						}
					}
				}

				if(selectedSlotHoles > 0)
				{
					popup.Tools["ConvertSlottoTwoEndHoles"].InstanceProps.Visible = DefaultableBoolean.True;
					popup.Tools["ConvertSlottoCentralHole"].InstanceProps.Visible = DefaultableBoolean.True;
				}
                    

				// Deleting a measurement is offered only when nothing is selected and the click
				// point lies over a measurement.
				switch(mouseOverType)
				{
					case MouseOverType.Measurement:
						if(selectedObjects == 0)
							popup.Tools["DeleteMeasurement"].InstanceProps.Visible = DefaultableBoolean.True;
						break;
				}
			}
			else if(mActiveUserTool is MeasureTool)
			{
				popup.Tools["MeasureAligned"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["MeasureHorizontal"].InstanceProps.Visible = DefaultableBoolean.True;
				popup.Tools["MeasureVertical"].InstanceProps.Visible = DefaultableBoolean.True;

				switch(((MeasureTool)mActiveUserTool).MeasurementType)
				{
					case MeasurementType.Aligned:
						((StateButtonTool)popup.Tools["MeasureAligned"]).Checked = true;
						((StateButtonTool)popup.Tools["MeasureHorizontal"]).Checked = false;
						((StateButtonTool)popup.Tools["MeasureVertical"]).Checked = false;
						break;
					case MeasurementType.Horizontal:
						((StateButtonTool)popup.Tools["MeasureAligned"]).Checked = false;
						((StateButtonTool)popup.Tools["MeasureHorizontal"]).Checked = true;
						((StateButtonTool)popup.Tools["MeasureVertical"]).Checked = false;
						break;
					case MeasurementType.Vertical:
						((StateButtonTool)popup.Tools["MeasureAligned"]).Checked = false;
						((StateButtonTool)popup.Tools["MeasureHorizontal"]).Checked = false;
						((StateButtonTool)popup.Tools["MeasureVertical"]).Checked = true;
						break;
				}

				if(GetMouseOverType( mContextMenuClickPoint ) == MouseOverType.Measurement)
				{
					popup.Tools["DeleteMeasurement"].InstanceProps.Visible = DefaultableBoolean.True;
				}
			}
			else if(mActiveUserTool is ScribeLineTool)
			{
				// Should only be visible in scribe creation mode
				popup.Tools["StartNewScribe"].InstanceProps.Visible = DefaultableBoolean.True;

				popup.Tools["EnterRelativeCoordinates"].InstanceProps.Visible = DefaultableBoolean.True;

				// The last-point option is hidden explicitly when the tool has no last point,
				// because the item may have been shown on an earlier opening.
				PopupMenuTool popupTool = (PopupMenuTool)popup.Tools["EnterRelativeCoordinates"];
				if(mActiveUserTool.HaveLastPoint())
				{
					popupTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.True;
				}
				else
				{
					popupTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.False;
				}

			}
			else if(mActiveUserTool is ScribeShapeTool || mActiveUserTool is AddHoleTool || mActiveUserTool is HoleEditTool)
			{
				popup.Tools["EnterRelativeCoordinates"].InstanceProps.Visible = DefaultableBoolean.True;

				PopupMenuTool popupTool = (PopupMenuTool)popup.Tools["EnterRelativeCoordinates"];
				if(mActiveUserTool.HaveLastPoint())
				{
					popupTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.True;
				}
				else
				{
					popupTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.False;
				}
			}

			// Cancelling when no item resolved visible stops an empty menu from appearing.
			if(popup.Tools.Cast<ToolBase>().Where(x => x.VisibleResolved).Count() == 0)
				e.Cancel = true;           
		}

		/// <summary>
		/// Ctrl+Z undoes, and Ctrl+Shift+Z or Ctrl+Y redoes. Escape first tries to return from a
		/// window tool to the tool used before it. Failing that, it switches to the selection tool,
		/// and if that is already active it clears the selection.
		/// </summary>
		private void CamControl_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Control)
			{
				if(e.KeyCode == Keys.Z)
				{
					if(e.Shift)
						Redo();
					else
						Undo();
				}

				if(e.KeyCode == Keys.Y)
					Redo();
			}
			else if(e.KeyCode == Keys.Escape)
			{
				bool restoredTool = RestorePreviousTool();

				// If the tool was not restored from the Escape key press, continue.
				if(!restoredTool)
				{
					// Press escape to select the selection tool if not already using the
					// selection tool.
					if(mActiveUserTool.GetType() != typeof(SelectionTool))
					{
						SelectUserTool(new SelectionTool());
					}
					else
					{
						// There is no other tool active, try to deselect all objects
						if(DeselectEverything())
							OnSelectionChanged();
					}
				}
			}
		}

		/// <summary>
		/// The toolbars manager was created with the components container, so disposing the
		/// container also releases it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbars manager and the Tools option set, in which AllowAllUp is false so
		/// one tool button stays pressed. It adds the ContextMenu popup and its items, the root
		/// tools with their images and resources, and four dock areas. It hooks the tool-click,
		/// drag-and-drop and key handlers. Tool keys set here must match the strings used in
		/// ToolbarsManager_ToolClick and ContextMenu_BeforeToolDropdown.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			OptionSet optionSet1 = new OptionSet("Tools");
			PopupMenuTool popupMenuTool1 = new PopupMenuTool("ContextMenu");
			StateButtonTool stateButtonTool10 = new StateButtonTool("Pan", "Tools");
			StateButtonTool stateButtonTool11 = new StateButtonTool("Zoom", "Tools");
			ButtonTool buttonTool39 = new ButtonTool("FitView");
			StateButtonTool stateButtonTool12 = new StateButtonTool("WindowZoom", "Tools");
			StateButtonTool stateButtonTool9 = new StateButtonTool("Select", "Tools");
			StateButtonTool stateButtonTool15 = new StateButtonTool("Measure", "Tools");
			ButtonTool buttonTool43 = new ButtonTool("EditCope");
			StateButtonTool stateButtonTool14 = new StateButtonTool("HolesGrid", "");
			StateButtonTool stateButtonTool13 = new StateButtonTool("CutsGrid", "");
			ButtonTool buttonTool44 = new ButtonTool("DimensionAll");
			ButtonTool buttonTool47 = new ButtonTool("UndimensionAll");
			ButtonTool buttonTool34 = new ButtonTool("Print");
			ButtonTool buttonTool35 = new ButtonTool("QuickPrint");
			ButtonTool buttonTool36 = new ButtonTool("PrintPreview");
			ButtonTool buttonTool30 = new ButtonTool("DeleteScribe");
			ButtonTool buttonTool38 = new ButtonTool("DeleteScribePart");
			ButtonTool buttonTool5 = new ButtonTool("CreateHole");
			ButtonTool buttonTool25 = new ButtonTool("CopyRelativeTo");
			ButtonTool buttonTool26 = new ButtonTool("ArrayCopyHole");
			ButtonTool buttonTool2 = new ButtonTool("DeleteHole");
			PopupMenuTool popupMenuTool3 = new PopupMenuTool("AddCut");
			ButtonTool buttonTool48 = new ButtonTool("DeleteCuts");
			ButtonTool buttonTool6 = new ButtonTool("AddCutPoint");
			ButtonTool buttonTool8 = new ButtonTool("DeleteCutPoint");
			ButtonTool buttonTool10 = new ButtonTool("DeleteMeasurement");
			ButtonTool buttonTool14 = new ButtonTool("ConvertSlottoCentralHole");
			ButtonTool buttonTool16 = new ButtonTool("ConvertSlottoTwoEndHoles");
			ButtonTool buttonTool29 = new ButtonTool("MoveRelative");
			ButtonTool buttonTool19 = new ButtonTool("MirrorHorizontally");
			ButtonTool buttonTool20 = new ButtonTool("MirrorVertically");
			ButtonTool buttonTool22 = new ButtonTool("Rotate180");
			ButtonTool buttonTool50 = new ButtonTool("HoleProperties");
			ButtonTool buttonTool52 = new ButtonTool("DeselectRelatedGroupHoles");
			ButtonTool buttonTool55 = new ButtonTool("ScribeTextProperties");
			ButtonTool buttonTool56 = new ButtonTool("ScribeGroupProperties");
			ButtonTool buttonTool58 = new ButtonTool("CutProperties");
			ButtonTool buttonTool62 = new ButtonTool("DeleteAllCuts");
			ButtonTool buttonTool63 = new ButtonTool("StartNewScribe");
			PopupMenuTool popupMenuTool5 = new PopupMenuTool("EnterRelativeCoordinates");
			StateButtonTool stateButtonTool18 = new StateButtonTool("MeasureAligned", "");
			StateButtonTool stateButtonTool19 = new StateButtonTool("MeasureHorizontal", "");
			StateButtonTool stateButtonTool20 = new StateButtonTool("MeasureVertical", "");
			ButtonTool buttonTool1 = new ButtonTool("DeleteHole");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool3 = new ButtonTool("CreateHole");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool4 = new ButtonTool("AddCutPoint");
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool7 = new ButtonTool("DeleteCutPoint");
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool9 = new ButtonTool("DeleteMeasurement");
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool11 = new ButtonTool("ConvertSlottoTwoEndHoles");
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool12 = new ButtonTool("ConvertSlottoCentralHole");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool13 = new ButtonTool("ConvertSlottoFourCornerHoles");
			ButtonTool buttonTool17 = new ButtonTool("MirrorVertically");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool18 = new ButtonTool("MirrorHorizontally");
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool21 = new ButtonTool("Rotate180");
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool23 = new ButtonTool("CopyRelativeTo");
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool24 = new ButtonTool("ArrayCopyHole");
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool27 = new ButtonTool("MoveRelative");
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool28 = new ButtonTool("DeleteScribe");
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool31 = new ButtonTool("Print");
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool32 = new ButtonTool("QuickPrint");
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool33 = new ButtonTool("PrintPreview");
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool37 = new ButtonTool("FitView");
			Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool1 = new StateButtonTool("Measure", "Tools");
			Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool2 = new StateButtonTool("Zoom", "Tools");
			Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool3 = new StateButtonTool("Pan", "Tools");
			Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool4 = new StateButtonTool("WindowZoom", "Tools");
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool5 = new StateButtonTool("Select", "Tools");
			Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool6 = new StateButtonTool("HolesGrid", "");
			Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool7 = new StateButtonTool("CutsGrid", "");
			Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool40 = new ButtonTool("DeleteScribePart");
			Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
			PopupMenuTool popupMenuTool2 = new PopupMenuTool("AddCut");
			Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool64 = new ButtonTool("Mitre");
			ButtonTool buttonTool65 = new ButtonTool("Notch");
			ButtonTool buttonTool15 = new ButtonTool("Mitre");
			Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool41 = new ButtonTool("Notch");
			Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool42 = new ButtonTool("Custom");
			Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool45 = new ButtonTool("CutProperties");
			Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool46 = new ButtonTool("DeleteCuts");
			Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool49 = new ButtonTool("DeleteAllCuts");
			Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool51 = new ButtonTool("StartNewScribe");
			Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool57 = new ButtonTool("HoleProperties");
			Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
			PopupMenuTool popupMenuTool4 = new PopupMenuTool("EnterRelativeCoordinates");
			Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool68 = new ButtonTool("FromLastPoint");
			ButtonTool buttonTool70 = new ButtonTool("FromSnapPoint");
			ButtonTool buttonTool72 = new ButtonTool("FromLineIntersectionPoint");
			ButtonTool buttonTool59 = new ButtonTool("FromLastPoint");
			ButtonTool buttonTool60 = new ButtonTool("FromSnapPoint");
			ButtonTool buttonTool61 = new ButtonTool("FromLineIntersectionPoint");
			ButtonTool buttonTool53 = new ButtonTool("DimensionAll");
			Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool54 = new ButtonTool("UndimensionAll");
			Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
			StateButtonTool stateButtonTool8 = new StateButtonTool("MeasureAligned", "");
			StateButtonTool stateButtonTool16 = new StateButtonTool("MeasureHorizontal", "");
			StateButtonTool stateButtonTool17 = new StateButtonTool("MeasureVertical", "");
			StateButtonTool stateButtonTool21 = new StateButtonTool("Rotate", "Tools");
			Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool66 = new ButtonTool("EditCope");
			Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool67 = new ButtonTool("ScribeTextProperties");
			Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool69 = new ButtonTool("ScribeGroupProperties");
			Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
			ButtonTool buttonTool71 = new ButtonTool("DeselectRelatedGroupHoles");
			Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamControl));
			mToolbarsManager = new UltraToolbarsManager(components);
			_View2DControl_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
			_View2DControl_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
			_View2DControl_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
			_View2DControl_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)mToolbarsManager).BeginInit();
			SuspendLayout();
			// 
			// mToolbarsManager
			// 
			mToolbarsManager.DesignerFlags = 1;
			mToolbarsManager.DockWithinContainer = this;
			optionSet1.AllowAllUp = false;
			mToolbarsManager.OptionSets.Add(optionSet1);
			mToolbarsManager.ShowFullMenusDelay = 500;
			mToolbarsManager.Style = ToolbarStyle.Office2007;
			resources.ApplyResources(popupMenuTool1.SharedPropsInternal, "popupMenuTool1.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool10.SharedProps, "stateButtonTool10.SharedProps");
			stateButtonTool10.ForceApplyResources = "SharedProps";
			resources.ApplyResources(stateButtonTool11.SharedProps, "stateButtonTool11.SharedProps");
			stateButtonTool11.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool39.SharedProps, "buttonTool39.SharedProps");
			buttonTool39.ForceApplyResources = "SharedProps";
			resources.ApplyResources(stateButtonTool12.SharedProps, "stateButtonTool12.SharedProps");
			stateButtonTool12.ForceApplyResources = "SharedProps";
			resources.ApplyResources(stateButtonTool9.SharedProps, "stateButtonTool9.SharedProps");
			stateButtonTool9.ForceApplyResources = "SharedProps";
			resources.ApplyResources(stateButtonTool15.SharedProps, "stateButtonTool15.SharedProps");
			stateButtonTool15.ForceApplyResources = "SharedProps";
			buttonTool43.InstanceProps.IsFirstInGroup = true;
			stateButtonTool14.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(stateButtonTool14.SharedProps, "stateButtonTool14.SharedProps");
			stateButtonTool14.ForceApplyResources = "SharedProps";
			resources.ApplyResources(stateButtonTool13.SharedProps, "stateButtonTool13.SharedProps");
			stateButtonTool13.ForceApplyResources = "SharedProps";
			buttonTool34.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool34.SharedProps, "buttonTool34.SharedProps");
			buttonTool34.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool35.SharedProps, "buttonTool35.SharedProps");
			buttonTool35.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool36.SharedProps, "buttonTool36.SharedProps");
			buttonTool36.ForceApplyResources = "SharedProps";
			buttonTool30.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool30.SharedProps, "buttonTool30.SharedProps");
			buttonTool30.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool38.SharedProps, "buttonTool38.SharedProps");
			buttonTool38.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
			buttonTool5.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool25.SharedProps, "buttonTool25.SharedProps");
			buttonTool25.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool26.SharedProps, "buttonTool26.SharedProps");
			buttonTool26.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
			buttonTool2.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
			buttonTool6.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
			buttonTool8.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
			buttonTool10.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool14.SharedProps, "buttonTool14.SharedProps");
			buttonTool14.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool16.SharedProps, "buttonTool16.SharedProps");
			buttonTool16.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool29.SharedProps, "buttonTool29.SharedProps");
			buttonTool29.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
			buttonTool19.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
			buttonTool20.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool22.SharedProps, "buttonTool22.SharedProps");
			buttonTool22.ForceApplyResources = "SharedProps";
			popupMenuTool1.Tools.AddRange(new ToolBase[] {
				stateButtonTool10,
				stateButtonTool11,
				buttonTool39,
				stateButtonTool12,
				stateButtonTool9,
				stateButtonTool15,
				buttonTool43,
				stateButtonTool14,
				stateButtonTool13,
				buttonTool44,
				buttonTool47,
				buttonTool34,
				buttonTool35,
				buttonTool36,
				buttonTool30,
				buttonTool38,
				buttonTool5,
				buttonTool25,
				buttonTool26,
				buttonTool2,
				popupMenuTool3,
				buttonTool48,
				buttonTool6,
				buttonTool8,
				buttonTool10,
				buttonTool14,
				buttonTool16,
				buttonTool29,
				buttonTool19,
				buttonTool20,
				buttonTool22,
				buttonTool50,
				buttonTool52,
				buttonTool55,
				buttonTool56,
				buttonTool58,
				buttonTool62,
				buttonTool63,
				popupMenuTool5,
				stateButtonTool18,
				stateButtonTool19,
				stateButtonTool20});
			resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
			popupMenuTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance1.Image = Resources.DeleteHole24;
			buttonTool1.SharedPropsInternal.AppearancesLarge.Appearance = appearance1;
			appearance2.Image = Resources.DeleteHole16;
			buttonTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
			resources.ApplyResources(buttonTool1.SharedPropsInternal, "buttonTool1.SharedPropsInternal");
			resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
			buttonTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance3.Image = Resources.HOLE_ORIGIN24;
			buttonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance3;
			appearance4.Image = Resources.Hole_origin16;
			buttonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
			resources.ApplyResources(buttonTool3.SharedPropsInternal, "buttonTool3.SharedPropsInternal");
			resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
			buttonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance5.Image = Resources.ADD24;
			buttonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance5;
			appearance6.Image = Resources.add16;
			buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
			resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
			resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
			buttonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance7.Image = Resources.DeleteCutPoint24;
			buttonTool7.SharedPropsInternal.AppearancesLarge.Appearance = appearance7;
			appearance8.Image = Resources.DeleteCutPoint16;
			buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
			resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
			resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
			buttonTool7.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance9.Image = Resources.DeleteMeasurement24;
			buttonTool9.SharedPropsInternal.AppearancesLarge.Appearance = appearance9;
			appearance10.Image = Resources.DeleteMeasurement16;
			buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
			resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
			resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
			buttonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance11.Image = Resources.ConvertTwoEndHole24;
			buttonTool11.SharedPropsInternal.AppearancesLarge.Appearance = appearance11;
			appearance12.Image = Resources.ConvertTwoEndHole16;
			buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
			resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
			resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
			buttonTool11.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance13.Image = Resources.ConvertCentralHole24;
			buttonTool12.SharedPropsInternal.AppearancesLarge.Appearance = appearance13;
			appearance14.Image = Resources.ConvertCentralHole16;
			buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
			resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
			resources.ApplyResources(buttonTool12.SharedProps, "buttonTool12.SharedProps");
			buttonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
			resources.ApplyResources(buttonTool13.SharedProps, "buttonTool13.SharedProps");
			buttonTool13.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance15.Image = Resources.UpDown24;
			buttonTool17.SharedPropsInternal.AppearancesLarge.Appearance = appearance15;
			appearance16.Image = Resources.UpDown16;
			buttonTool17.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
			resources.ApplyResources(buttonTool17.SharedPropsInternal, "buttonTool17.SharedPropsInternal");
			resources.ApplyResources(buttonTool17.SharedProps, "buttonTool17.SharedProps");
			buttonTool17.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance17.Image = Resources.LeftRight24;
			buttonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance17;
			appearance18.Image = Resources.LeftRight16;
			buttonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
			resources.ApplyResources(buttonTool18.SharedPropsInternal, "buttonTool18.SharedPropsInternal");
			resources.ApplyResources(buttonTool18.SharedProps, "buttonTool18.SharedProps");
			buttonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance19.Image = Resources.REFRESH24;
			buttonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance19;
			appearance20.Image = Resources.Refresh16;
			buttonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
			resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
			resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
			buttonTool21.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance21.Image = Resources.DataCopy24;
			buttonTool23.SharedPropsInternal.AppearancesLarge.Appearance = appearance21;
			appearance22.Image = Resources.DataCopy16;
			buttonTool23.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
			resources.ApplyResources(buttonTool23.SharedPropsInternal, "buttonTool23.SharedPropsInternal");
			resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
			buttonTool23.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance23.Image = Resources.DataCopy24;
			buttonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance23;
			appearance24.Image = Resources.DataCopy16;
			buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance24;
			resources.ApplyResources(buttonTool24.SharedPropsInternal, "buttonTool24.SharedPropsInternal");
			resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
			buttonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance25.Image = Resources.RELATIVE24;
			buttonTool27.SharedPropsInternal.AppearancesLarge.Appearance = appearance25;
			appearance26.Image = Resources.Relative16;
			buttonTool27.SharedPropsInternal.AppearancesSmall.Appearance = appearance26;
			resources.ApplyResources(buttonTool27.SharedPropsInternal, "buttonTool27.SharedPropsInternal");
			resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
			buttonTool27.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance27.Image = Resources.DeleteScribe24;
			buttonTool28.SharedPropsInternal.AppearancesLarge.Appearance = appearance27;
			appearance28.Image = Resources.DeleteScribe16;
			buttonTool28.SharedPropsInternal.AppearancesSmall.Appearance = appearance28;
			resources.ApplyResources(buttonTool28.SharedPropsInternal, "buttonTool28.SharedPropsInternal");
			resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
			buttonTool28.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance29.Image = Resources.print24;
			buttonTool31.SharedPropsInternal.AppearancesLarge.Appearance = appearance29;
			appearance30.Image = Resources.print16;
			buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
			resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
			resources.ApplyResources(buttonTool31.SharedProps, "buttonTool31.SharedProps");
			buttonTool31.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance31.Image = Resources.printerOk24;
			buttonTool32.SharedPropsInternal.AppearancesLarge.Appearance = appearance31;
			appearance32.Image = Resources.printerOk16;
			buttonTool32.SharedPropsInternal.AppearancesSmall.Appearance = appearance32;
			resources.ApplyResources(buttonTool32.SharedPropsInternal, "buttonTool32.SharedPropsInternal");
			resources.ApplyResources(buttonTool32.SharedProps, "buttonTool32.SharedProps");
			buttonTool32.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance33.Image = Resources.printerView24;
			buttonTool33.SharedPropsInternal.AppearancesLarge.Appearance = appearance33;
			appearance34.Image = Resources.printerView16;
			buttonTool33.SharedPropsInternal.AppearancesSmall.Appearance = appearance34;
			resources.ApplyResources(buttonTool33.SharedPropsInternal, "buttonTool33.SharedPropsInternal");
			resources.ApplyResources(buttonTool33.SharedProps, "buttonTool33.SharedProps");
			buttonTool33.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance35.Image = Resources.fit24;
			buttonTool37.SharedPropsInternal.AppearancesLarge.Appearance = appearance35;
			appearance36.Image = Resources.Fit16;
			buttonTool37.SharedPropsInternal.AppearancesSmall.Appearance = appearance36;
			resources.ApplyResources(buttonTool37.SharedPropsInternal, "buttonTool37.SharedPropsInternal");
			resources.ApplyResources(buttonTool37.SharedProps, "buttonTool37.SharedProps");
			buttonTool37.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool1.OptionSetKey = "Tools";
			appearance37.Image = Resources.Distance24;
			stateButtonTool1.SharedPropsInternal.AppearancesLarge.Appearance = appearance37;
			appearance38.Image = Resources.Distance16;
			stateButtonTool1.SharedPropsInternal.AppearancesSmall.Appearance = appearance38;
			resources.ApplyResources(stateButtonTool1.SharedPropsInternal, "stateButtonTool1.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
			stateButtonTool1.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool2.OptionSetKey = "Tools";
			appearance39.Image = Resources.zi24;
			stateButtonTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance39;
			appearance40.Image = Resources.zi16;
			stateButtonTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance40;
			resources.ApplyResources(stateButtonTool2.SharedPropsInternal, "stateButtonTool2.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
			stateButtonTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool3.OptionSetKey = "Tools";
			appearance41.Image = Resources.pan24;
			stateButtonTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance41;
			appearance42.Image = Resources.pan16;
			stateButtonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance42;
			resources.ApplyResources(stateButtonTool3.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool3.SharedProps, "stateButtonTool3.SharedProps");
			stateButtonTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool4.OptionSetKey = "Tools";
			appearance43.Image = Resources.windowIn24;
			stateButtonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance43;
			appearance44.Image = Resources.windowInSmall;
			stateButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance44;
			resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool4.SharedProps, "stateButtonTool4.SharedProps");
			stateButtonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool5.OptionSetKey = "Tools";
			appearance45.Image = Resources.singleselection24;
			stateButtonTool5.SharedPropsInternal.AppearancesLarge.Appearance = appearance45;
			appearance46.Image = Resources.singleselection;
			stateButtonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance46;
			resources.ApplyResources(stateButtonTool5.SharedPropsInternal, "stateButtonTool5.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool5.SharedProps, "stateButtonTool5.SharedProps");
			stateButtonTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance47.Image = Resources.HOLE_ORIGIN24;
			stateButtonTool6.SharedPropsInternal.AppearancesLarge.Appearance = appearance47;
			appearance48.Image = Resources.Hole_origin16;
			stateButtonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance48;
			resources.ApplyResources(stateButtonTool6.SharedPropsInternal, "stateButtonTool6.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool6.SharedProps, "stateButtonTool6.SharedProps");
			stateButtonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance49.Image = Resources.Cut24;
			stateButtonTool7.SharedPropsInternal.AppearancesLarge.Appearance = appearance49;
			appearance50.Image = Resources.Cut16;
			stateButtonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance50;
			resources.ApplyResources(stateButtonTool7.SharedPropsInternal, "stateButtonTool7.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool7.SharedProps, "stateButtonTool7.SharedProps");
			stateButtonTool7.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance51.Image = Resources.DeleteScribePart24;
			buttonTool40.SharedPropsInternal.AppearancesLarge.Appearance = appearance51;
			appearance52.Image = Resources.DeleteScribePart16;
			buttonTool40.SharedPropsInternal.AppearancesSmall.Appearance = appearance52;
			resources.ApplyResources(buttonTool40.SharedPropsInternal, "buttonTool40.SharedPropsInternal");
			resources.ApplyResources(buttonTool40.SharedProps, "buttonTool40.SharedProps");
			buttonTool40.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance53.Image = Resources.Cut24;
			popupMenuTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance53;
			appearance54.Image = Resources.Cut16;
			popupMenuTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance54;
			resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
			popupMenuTool2.Tools.AddRange(new ToolBase[] {
				buttonTool64,
				buttonTool65});
			popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
			appearance55.Image = resources.GetObject("appearance55.Image");
			buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance55;
			resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
			buttonTool15.ForceApplyResources = "SharedPropsInternal";
			appearance56.Image = resources.GetObject("appearance56.Image");
			buttonTool41.SharedPropsInternal.AppearancesSmall.Appearance = appearance56;
			resources.ApplyResources(buttonTool41.SharedPropsInternal, "buttonTool41.SharedPropsInternal");
			buttonTool41.ForceApplyResources = "SharedPropsInternal";
			appearance57.Image = resources.GetObject("appearance57.Image");
			buttonTool42.SharedPropsInternal.AppearancesSmall.Appearance = appearance57;
			resources.ApplyResources(buttonTool42.SharedPropsInternal, "buttonTool42.SharedPropsInternal");
			buttonTool42.ForceApplyResources = "SharedPropsInternal";
			appearance58.Image = Resources.Cut24;
			buttonTool45.SharedPropsInternal.AppearancesLarge.Appearance = appearance58;
			appearance59.Image = Resources.Cut16;
			buttonTool45.SharedPropsInternal.AppearancesSmall.Appearance = appearance59;
			resources.ApplyResources(buttonTool45.SharedPropsInternal, "buttonTool45.SharedPropsInternal");
			buttonTool45.ForceApplyResources = "SharedPropsInternal";
			appearance60.Image = Resources.DeleteCutPoint24;
			buttonTool46.SharedPropsInternal.AppearancesLarge.Appearance = appearance60;
			appearance61.Image = Resources.DeleteCutPoint16;
			buttonTool46.SharedPropsInternal.AppearancesSmall.Appearance = appearance61;
			resources.ApplyResources(buttonTool46.SharedPropsInternal, "buttonTool46.SharedPropsInternal");
			buttonTool46.ForceApplyResources = "SharedPropsInternal";
			appearance62.Image = Resources.DeleteCutPoint24;
			buttonTool49.SharedPropsInternal.AppearancesLarge.Appearance = appearance62;
			appearance63.Image = Resources.DeleteCutPoint16;
			buttonTool49.SharedPropsInternal.AppearancesSmall.Appearance = appearance63;
			resources.ApplyResources(buttonTool49.SharedPropsInternal, "buttonTool49.SharedPropsInternal");
			buttonTool49.ForceApplyResources = "SharedPropsInternal";
			appearance64.Image = Resources.Line24;
			buttonTool51.SharedPropsInternal.AppearancesLarge.Appearance = appearance64;
			appearance65.Image = Resources.Line16;
			buttonTool51.SharedPropsInternal.AppearancesSmall.Appearance = appearance65;
			resources.ApplyResources(buttonTool51.SharedPropsInternal, "buttonTool51.SharedPropsInternal");
			buttonTool51.ForceApplyResources = "SharedPropsInternal";
			appearance66.Image = Resources.HOLE_ORIGIN24;
			buttonTool57.SharedPropsInternal.AppearancesLarge.Appearance = appearance66;
			appearance67.Image = Resources.Hole_origin16;
			buttonTool57.SharedPropsInternal.AppearancesSmall.Appearance = appearance67;
			resources.ApplyResources(buttonTool57.SharedPropsInternal, "buttonTool57.SharedPropsInternal");
			buttonTool57.ForceApplyResources = "SharedPropsInternal";
			appearance68.Image = Resources.RELATIVE24;
			popupMenuTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance68;
			appearance69.Image = Resources.Relative16;
			popupMenuTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance69;
			resources.ApplyResources(popupMenuTool4.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
			popupMenuTool4.Tools.AddRange(new ToolBase[] {
				buttonTool68,
				buttonTool70,
				buttonTool72});
			popupMenuTool4.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonTool59.SharedPropsInternal, "buttonTool59.SharedPropsInternal");
			buttonTool59.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonTool60.SharedPropsInternal, "buttonTool60.SharedPropsInternal");
			buttonTool60.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonTool61.SharedPropsInternal, "buttonTool61.SharedPropsInternal");
			buttonTool61.ForceApplyResources = "SharedPropsInternal";
			appearance70.Image = resources.GetObject("appearance70.Image");
			buttonTool53.SharedPropsInternal.AppearancesSmall.Appearance = appearance70;
			resources.ApplyResources(buttonTool53.SharedPropsInternal, "buttonTool53.SharedPropsInternal");
			buttonTool53.ForceApplyResources = "SharedPropsInternal";
			appearance71.Image = resources.GetObject("appearance71.Image");
			buttonTool54.SharedPropsInternal.AppearancesSmall.Appearance = appearance71;
			resources.ApplyResources(buttonTool54.SharedPropsInternal, "buttonTool54.SharedPropsInternal");
			buttonTool54.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(stateButtonTool8.SharedPropsInternal, "stateButtonTool8.SharedPropsInternal");
			stateButtonTool8.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(stateButtonTool16.SharedPropsInternal, "stateButtonTool16.SharedPropsInternal");
			stateButtonTool16.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(stateButtonTool17.SharedPropsInternal, "stateButtonTool17.SharedPropsInternal");
			stateButtonTool17.ForceApplyResources = "SharedPropsInternal";
			stateButtonTool21.OptionSetKey = "Tools";
			appearance72.Image = Resources.Rotateview24;
			stateButtonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance72;
			appearance73.Image = Resources.Rotateview16;
			stateButtonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance73;
			resources.ApplyResources(stateButtonTool21.SharedPropsInternal, "stateButtonTool21.SharedPropsInternal");
			stateButtonTool21.ForceApplyResources = "SharedPropsInternal";
			appearance74.Image = Resources.Cut24;
			buttonTool66.SharedPropsInternal.AppearancesSmall.Appearance = appearance74;
			resources.ApplyResources(buttonTool66.SharedPropsInternal, "buttonTool66.SharedPropsInternal");
			buttonTool66.ForceApplyResources = "SharedPropsInternal";
			appearance75.Image = Resources.Distance24;
			buttonTool67.SharedPropsInternal.AppearancesLarge.Appearance = appearance75;
			appearance76.Image = Resources.Distance16;
			buttonTool67.SharedPropsInternal.AppearancesSmall.Appearance = appearance76;
			resources.ApplyResources(buttonTool67.SharedPropsInternal, "buttonTool67.SharedPropsInternal");
			buttonTool67.ForceApplyResources = "SharedPropsInternal";
			appearance77.Image = Resources.windowInSmall;
			buttonTool69.SharedPropsInternal.AppearancesLarge.Appearance = appearance77;
			appearance78.Image = Resources.windowInSmall;
			buttonTool69.SharedPropsInternal.AppearancesSmall.Appearance = appearance78;
			resources.ApplyResources(buttonTool69.SharedPropsInternal, "buttonTool69.SharedPropsInternal");
			buttonTool69.ForceApplyResources = "SharedPropsInternal";
			appearance79.Image = Resources.REMOVE24;
			buttonTool71.SharedPropsInternal.AppearancesLarge.Appearance = appearance79;
			appearance80.Image = Resources.remove16;
			buttonTool71.SharedPropsInternal.AppearancesSmall.Appearance = appearance80;
			resources.ApplyResources(buttonTool71.SharedPropsInternal, "buttonTool71.SharedPropsInternal");
			buttonTool71.ForceApplyResources = "SharedPropsInternal";
			mToolbarsManager.Tools.AddRange(new ToolBase[] {
				popupMenuTool1,
				buttonTool1,
				buttonTool3,
				buttonTool4,
				buttonTool7,
				buttonTool9,
				buttonTool11,
				buttonTool12,
				buttonTool13,
				buttonTool17,
				buttonTool18,
				buttonTool21,
				buttonTool23,
				buttonTool24,
				buttonTool27,
				buttonTool28,
				buttonTool31,
				buttonTool32,
				buttonTool33,
				buttonTool37,
				stateButtonTool1,
				stateButtonTool2,
				stateButtonTool3,
				stateButtonTool4,
				stateButtonTool5,
				stateButtonTool6,
				stateButtonTool7,
				buttonTool40,
				popupMenuTool2,
				buttonTool15,
				buttonTool41,
				buttonTool42,
				buttonTool45,
				buttonTool46,
				buttonTool49,
				buttonTool51,
				buttonTool57,
				popupMenuTool4,
				buttonTool59,
				buttonTool60,
				buttonTool61,
				buttonTool53,
				buttonTool54,
				stateButtonTool8,
				stateButtonTool16,
				stateButtonTool17,
				stateButtonTool21,
				buttonTool66,
				buttonTool67,
				buttonTool69,
				buttonTool71});
			mToolbarsManager.ToolClick += new ToolClickEventHandler(ToolbarsManager_ToolClick);
			// 
			// _View2DControl_Toolbars_Dock_Area_Left
			// 
			_View2DControl_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
			_View2DControl_Toolbars_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
			_View2DControl_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			_View2DControl_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			resources.ApplyResources(_View2DControl_Toolbars_Dock_Area_Left, "_View2DControl_Toolbars_Dock_Area_Left");
			_View2DControl_Toolbars_Dock_Area_Left.Name = "_View2DControl_Toolbars_Dock_Area_Left";
			_View2DControl_Toolbars_Dock_Area_Left.ToolbarsManager = mToolbarsManager;
			// 
			// _View2DControl_Toolbars_Dock_Area_Right
			// 
			_View2DControl_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
			_View2DControl_Toolbars_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
			_View2DControl_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			_View2DControl_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			resources.ApplyResources(_View2DControl_Toolbars_Dock_Area_Right, "_View2DControl_Toolbars_Dock_Area_Right");
			_View2DControl_Toolbars_Dock_Area_Right.Name = "_View2DControl_Toolbars_Dock_Area_Right";
			_View2DControl_Toolbars_Dock_Area_Right.ToolbarsManager = mToolbarsManager;
			// 
			// _View2DControl_Toolbars_Dock_Area_Top
			// 
			_View2DControl_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
			_View2DControl_Toolbars_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
			_View2DControl_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			_View2DControl_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			resources.ApplyResources(_View2DControl_Toolbars_Dock_Area_Top, "_View2DControl_Toolbars_Dock_Area_Top");
			_View2DControl_Toolbars_Dock_Area_Top.Name = "_View2DControl_Toolbars_Dock_Area_Top";
			_View2DControl_Toolbars_Dock_Area_Top.ToolbarsManager = mToolbarsManager;
			// 
			// _View2DControl_Toolbars_Dock_Area_Bottom
			// 
			_View2DControl_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
			_View2DControl_Toolbars_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
			_View2DControl_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			_View2DControl_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			resources.ApplyResources(_View2DControl_Toolbars_Dock_Area_Bottom, "_View2DControl_Toolbars_Dock_Area_Bottom");
			_View2DControl_Toolbars_Dock_Area_Bottom.Name = "_View2DControl_Toolbars_Dock_Area_Bottom";
			_View2DControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = mToolbarsManager;
			// 
			// CamControl
			// 
			AllowDrop = true;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			mToolbarsManager.SetContextMenuUltra(this, "ContextMenu");
			Controls.Add(_View2DControl_Toolbars_Dock_Area_Left);
			Controls.Add(_View2DControl_Toolbars_Dock_Area_Right);
			Controls.Add(_View2DControl_Toolbars_Dock_Area_Bottom);
			Controls.Add(_View2DControl_Toolbars_Dock_Area_Top);
			Name = "CamControl";
			DragDrop += new DragEventHandler(CamControl_DragDrop);
			DragEnter += new DragEventHandler(CamControl_DragEnter);
			DragOver += new DragEventHandler(CamControl_DragOver);
			KeyDown += new KeyEventHandler(CamControl_KeyDown);
			((System.ComponentModel.ISupportInitialize)mToolbarsManager).EndInit();
			ResumeLayout(false);
		}
	}
}
