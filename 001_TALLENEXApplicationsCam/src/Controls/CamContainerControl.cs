/*
 * Hosts a CAM piece viewer with a 2D tab, a 3D tab and five dockable side panels, and adds a
 * click-to-click distance measuring tool to the 3D view. The constructor shares one CamControl
 * with every panel and keeps the panels disabled until a CAM file loads. On the first redraw after
 * each load, the 3D view is set up lazily from the piece view: background, snaps manager, camera
 * and lights. Mouse events feed the measuring state through plain picks, or through custom snap
 * picks that encode plate, snap group and item in a name stack. The draw callback renders the
 * stored points as a labelled arrow over the piece solids, scribes and an overall-length frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;

using TALLENEX.Applications.Cam.Properties;

using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;

using TALLENEX.StruCam;

using static TALLENEX.Shared.Graphics3D.Render;
using DrawMode = TALLENEX.Shared.Graphics3D.DrawMode;

namespace TALLENEX.Applications.Cam.Controls;

/// <summary>
/// A user control whose 3D view is created at runtime rather than by the designer, so every use of
/// CAM3DView must allow for it being null after a failed creation.
/// </summary>
public class CamContainerControl : System.Windows.Forms.UserControl
{
    /// <summary>
    /// Background painted first on each 3D frame; it stays null until Initialise3D runs.
    /// </summary>
    private Background mBackground = null;

    /// <summary>
    /// Measurement points are kept in the unrotated plate frame that snap vertices use; DrawArrow
    /// applies StandardPieceRotation only when drawing.
    /// </summary>
    private TALLENEX.Shared.Geometry.Vector3 mMeasureStartPos;
    private TALLENEX.Shared.Geometry.Vector3 mMeasureEndPos;
    /// <summary>
    /// Follows the cursor between the first and second click, and is drawn in place of the end
    /// point while a measurement is in progress.
    /// </summary>
    private TALLENEX.Shared.Geometry.Vector3 mMeasureDragPos;

    /// <summary>
    /// True from the first measuring click until the second one, which fixes mMeasureEndPos.
    /// </summary>
    private bool mMeasuringActive = false;
    private bool mMeasureToolEnabled = false;
    private bool mRotateToolEnabled = false;
    private bool mMoveToolEnabled = false;
    private bool mZoomToolEnabled = false;

    /// <summary>
    /// Taken from the piece view in Initialise3D and read by the mouse and pick handlers to decide
    /// which snap groups to draw and whether to snap at all.
    /// </summary>
    private SnapsManager mSnapsManager = null;
    /// <summary>
    /// Cleared on every CAM file change so that the next draw event rebuilds the background,
    /// camera, snaps and lights for the new piece.
    /// </summary>
    private bool m3DInitialised = false;
    private bool mShowFaceLabels = false;
    /// <summary>
    /// Plate that owns the face last hit by a hover pick; GetPerpendicular3DCoord only considers
    /// this plate, and it is -1 until the first such hit.
    /// </summary>
    private int mPerpendicularPlateIndx = -1;

    private TALLENEX.Shared.Graphics3D.View3DControl CAM3DView;

    private System.ComponentModel.IContainer components;
    private Infragistics.Win.UltraWinDock.UltraDockManager mDockManager;
    private HolesViewControl mHolesViewControl;
    private CamControl mCamControl;
    private Infragistics.Win.UltraWinDock.AutoHideControl _CamContainerControlAutoHideControl;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaTop;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaBottom;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaLeft;
    private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaRight;
    private CamPropertiesControl mCamPropertiesControl;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl DisplaysTab;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private CopeEditControl mCopeEditControl;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
    private ChopExtendControl mChopExtendControl;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
    private HoleEditControl mHoleEditControl;
    private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea5;
    private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;

    /// <summary>
    /// Directional lights rebuilt by InitLightingRig and passed to the renderer on every frame.
    /// </summary>
    private List<Light> mLightingRig = new List<Light>();

    /// <summary>
    /// Values are pushed as pick names in Custom_PickDrawEvent and cast back from pick results, so
    /// the numbers must stay stable between the two.
    /// </summary>
    private enum SnapGroupType : int
    {
        Model = 0,
        Edge = 1,
        Vertex = 2,
        MidPoint = 3,
        Hole = 4,
        End = 5,
        Face = 6,
    }

    /// <summary>
    /// Wires every panel to the shared CamControl and keeps the panels disabled until
    /// CamControl_CamFileChanged enables them.
    /// </summary>
    public CamContainerControl()
    {
        InitializeComponent();

        CreateView3DControl();

        // The panels need the CamControl reference before any file event can reach them.
        mHolesViewControl.CamControl = mCamControl;
        mHolesViewControl.Enabled = false;
        mCamPropertiesControl.CamControl = mCamControl;
        mCamPropertiesControl.Enabled = false;
        mCopeEditControl.CamControl = mCamControl;
        mCopeEditControl.Enabled = false;
        mChopExtendControl.CamControl = mCamControl;
        mChopExtendControl.Enabled = false;
        mHoleEditControl.CamControl = mCamControl;
        mHoleEditControl.Enabled = false;

        // Default to hiding these UI components until the user wants them
        DockManager.PaneFromControl(this.CopeEditControl).Close();
        DockManager.PaneFromControl(this.ChopExtendControl).Close();
        DockManager.PaneFromControl(this.HoleEditControl).Close();

        // Grid panel toggles and file loads both come from the CamControl, so these subscriptions
        // drive pane visibility and 3D re-initialisation.
        mCamControl.GridPanelChanged += new EventHandler(CamControl_GridPanelChanged);
        mCamControl.CamFileChanged += new EventHandler(CamControl_CamFileChanged);


        // This is a static event, so the handler follows application-wide colour scheme changes.
        Infragistics.Win.Office2007ColorTable.ColorSchemeChanged += new EventHandler(Office2007ColorTable_ColorSchemeChanged);

        // Mouse, key and pick handlers are attached only when the 3D view was created; a failed
        // creation leaves the measuring tool without input.
        if (CAM3DView != null)
        {
            // Rotate is the default navigation tool, and KeyDown also falls back to it when Escape
            // finds nothing to cancel or restore.
            CAM3DView.SelectUserTool(new RotateTool(CAM3DView));
            CAM3DView.MouseMove += new MouseEventHandler(CAM3DView_MouseMove);
            CAM3DView.MouseUp += new MouseEventHandler(CAM3DView_MouseUp);
            CAM3DView.MouseDown += new MouseEventHandler(CAM3DView_MouseDown);
            CAM3DView.PickDrawEvent += new PickDrawEventHandler(CAM3DView_PickDrawEvent);
            CAM3DView.PickResultEvent += new PickResultEventHandler(CAM3DView_PickResultEvent);
            CAM3DView.KeyDown += new KeyEventHandler(CAM3DView_KeyDown);
        }
    }
    /// <summary>
    /// Builds the 3D view with the renderer chosen in application settings and places it on the 3D
    /// tab page; returns false and shows a message box when construction throws.
    /// </summary>
    private bool CreateView3DControl()
    {
        bool retVal = true;
        if (CAM3DView == null)
        {
            // A failed construction must not escape the constructor, so the error is reported and
            // CAM3DView is left null.
            try
            {
                CAM3DView = new View3DControl(Cam.Properties.Settings.Default.RenderAPI, false);
            }
            catch (Exception e)
            {
                String fileFormatNotSupportedText = CamViewerStrings.FileNotSupportedText;
                MessageBox.Show(e.Message + fileFormatNotSupportedText, "Failed to create 3D view.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CAM3DView = null;
                retVal = false;
            }

            // Hooks draw and idle callbacks and fills the 3D tab page only when construction
            // succeeded.
            if (CAM3DView != null)
            {
                ultraTabPageControl2.Controls.Add(CAM3DView);
                // The global draw mode is set here and again in Initialise3D, because other views
                // share the static Render state.
                Render.CurrentDrawMode = DrawMode.Line;

                CAM3DView.Name = "CAM3DView";
                CAM3DView.DrawEvent += new DrawEventHandler(CAM3DView_DrawEvent);
                CAM3DView.IdleEvent += new IdleEventHandler(CAM3DView_IdleEvent);
                CAM3DView.BackColor = System.Drawing.Color.DarkBlue;


                CAM3DView.DrawFullDetailAfterDelay = true;
                // Moving the logo to the bottom hides face labels which we'd rather
                // show than the logo
                CAM3DView.DrawLogo = false;
                CAM3DView.MouseHoverEnabled = false;
                CAM3DView.MouseHoverTime = 400;
                CAM3DView.Dock = DockStyle.Fill;
            }
        }
        return retVal;
    }
    /// <summary>
    /// Switching off clears all three points and the active flag, which makes DrawArrow draw
    /// nothing; switching on swaps in a selection tool in place of whatever navigation tool was
    /// active.
    /// </summary>
    public bool MeasureToolEnabled
    {
        get { return mMeasureToolEnabled; }
        set
        {
            if (!value)
            {
                mMeasureStartPos = Vector3.Zero;
                mMeasureEndPos = Vector3.Zero;
                mMeasureDragPos = Vector3.Zero;
                mMeasuringActive = false;
            }
            else
            {
                CAM3DView?.SelectUserTool(new SelectionTool(CAM3DView));
            }
            mMeasureToolEnabled = value;
        }
    }
    /// <summary>
    /// Only a true value does anything: it selects the pan tool and turns measuring off, clearing
    /// any measurement; false leaves the current tool as it is.
    /// </summary>
    public bool MoveToolEnabled
    {
        set
        {
            if (value)
            {
                CAM3DView?.SelectUserTool(new PanTool(CAM3DView));
                MeasureToolEnabled = false;
            }
        }
    }
    /// <summary>
    /// Only a true value does anything: it selects the zoom tool and turns measuring off, clearing
    /// any measurement.
    /// </summary>
    public bool ZoomToolEnabled
    {
        set
        {
            if (value)
            {
                CAM3DView?.SelectUserTool(new ZoomTool(CAM3DView));
                MeasureToolEnabled = false;
            }
        }
    }
    /// <summary>
    /// Only a true value does anything: it selects the rotate tool and turns measuring off,
    /// clearing any measurement.
    /// </summary>
    public bool RotateToolEnabled
    {
        set
        {
            if (value)
            {
                CAM3DView?.SelectUserTool(new RotateTool(CAM3DView));
                MeasureToolEnabled = false;
            }
        }
    }
    public CamControl CamControl
    {
        get { return mCamControl; }
    }
    public CamPropertiesControl CamPropertiesControl
    {
        get { return mCamPropertiesControl; }
    }
    public HolesViewControl HolesViewControl
    {
        get { return mHolesViewControl; }
    }
    public CopeEditControl CopeEditControl
    {
        get { return mCopeEditControl; }
    }
    public ChopExtendControl ChopExtendControl
    {
        get { return mChopExtendControl; }
    }
    public HoleEditControl HoleEditControl
    {
        get { return mHoleEditControl; }
    }
    /// <summary>
    /// Pushes the new units to the 2D view, the holes grid and, when a hole group is being edited,
    /// to every component and to the group itself before repainting the editor.
    /// </summary>
    public TALLENEX.Shared.Utility.UnitsOfMeasurement Units
    {
        set
        {
            mCamControl.Units = value;
            mHolesViewControl.Grid.Units = value;
            mHolesViewControl.SetEditorControls();
            // The hole editor holds no group until one is chosen, so the per-component update is
            // skipped in that case.
            if (mHoleEditControl.HoleGroupProperties != null)
            {
                foreach (HoleArrayComponent componentInfo in mHoleEditControl.HoleGroupProperties.ComponentsCollection)
                {
                    componentInfo.Units = value;
                }
                mHoleEditControl.HoleGroupProperties.Units = value;
                mHoleEditControl.Refresh();
                mHoleEditControl.RefreshPropertyGrid();
                mHoleEditControl.Update();
            }
        }
    }
    public DisplayMode Mode
    {
        set
        {
            mCamControl.Mode = value;
        }
    }

    /// <summary>
    /// Fractional precision for imperial display, shared by the 2D view and the holes grid so both
    /// show lengths the same way.
    /// </summary>
    public int ImperialPrecision
    {
        set
        {
            mCamControl.ImperialPrecision = value;
            mHolesViewControl.Grid.ImperialPrecision = value;
        }
    }
    public UltraDockManager DockManager
    {
        get { return mDockManager; }
    }
    /// <summary>
    /// Setting true hides every docked pane; setting false does not show them again, so callers
    /// must restore panes themselves.
    /// </summary>
    public bool ViewOnlyMode
    {
        get { return mCamControl.ViewOnlyMode; }
        set
        {
            mCamControl.ViewOnlyMode = value;
            mHolesViewControl.ReadOnly = value;

            if (value)
            {
                mDockManager.HideAll();
            }
        }
    }
    /// <summary>
    /// True when the tab keyed "3D" is the active one.
    /// </summary>
    internal bool Is3DViewActive
    {
        get { return IsTab3DView(this.DisplaysTab.ActiveTab); }
    }

    /// <summary>
    /// Keeps the holes pane in step with the CamControl's grid check state: shown when checked,
    /// closed otherwise.
    /// </summary>
    private void CamControl_GridPanelChanged(object sender, EventArgs e)
    {
        if (mCamControl.HolesGridChecked)
        {
            mDockManager.PaneFromControl(mHolesViewControl).Show();
        }
        else
        {
            mDockManager.PaneFromControl(mHolesViewControl).Close();
        }
    }
    /// <summary>
    /// Forwards the limited-version restrictions to the properties panel, holes grid and 2D
    /// control.
    /// </summary>
    public void ApplyLimitedVersionChanges()
    {
        mCamPropertiesControl.ApplyLimitedVersionChanges();
        mHolesViewControl.ApplyLimitedVersionChanges();
        mCamControl.ApplyLimitedVersionChanges();
    }
    /// <summary>
    /// Returns whether an undo step was applied; while the chop/extend tool is active it refuses
    /// with a warning and returns false.
    /// </summary>
    public bool Undo()
    {
        bool retVal = false;

        if (mCamControl.ActiveUserTool is ChopExtendTool)
        { 
            MessageBox.Show(CamViewerStrings.UndoFailedCloseChopExtendTool, CamViewerStrings.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
            retVal = mCamControl.Undo();

            // After a successful undo every view of the piece is refreshed: holes grid,
            // properties, cope editor, 2D drawing and solids, then the 3D view.
            if (retVal)
            {
                mHolesViewControl.PopulateGrid();
                mCamPropertiesControl.UpdateSelectedObject();
                mCopeEditControl.UpdateSelectedObject(false);
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                Invalidate3DView();
            }
        }

        return retVal;
    }
    /// <summary>
    /// Same refresh sequence as Undo, with no check for an active chop/extend tool.
    /// </summary>
    public bool Redo()
    {
        bool retVal = mCamControl.Redo();

        if (retVal)
        {
            mHolesViewControl.PopulateGrid();
            mCamPropertiesControl.UpdateSelectedObject();
            mCopeEditControl.UpdateSelectedObject(false);
            mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
            Invalidate3DView();
        }

        return retVal;
    }
    /// <summary>
    /// Lazy 3D setup run from the draw event the first time a piece view exists after a file
    /// change; it sets m3DInitialised so it runs once per file.
    /// </summary>
    void Initialise3D(View3DControl view3DControl)
    {
        mBackground = new SolidBackground(Color.CornflowerBlue);
        Render.CurrentDrawMode = DrawMode.Line;
        CAM3DView.BringToFront();
        CAM3DView.Visible = true;
        Render.Impl.SetAmbientLight(Color.FromArgb(64, 64, 64));

        // The snaps manager comes from the current piece view, so mouse handlers see the snaps of
        // the piece loaded at the last initialisation.
        PieceView pieceView = mCamControl.PieceView;

        if (pieceView != null)
        {
            mSnapsManager = pieceView.SnapsManager;
            // The camera is framed on the uncut piece bounds after the standard rotation, the same
            // frame the solids are drawn in.
            if(mCamControl.SolidUpdater != null)
                CAM3DView.InitializeCamera(pieceView.SolidModel.UnCutBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation));
        }

        // Lights are rebuilt for every new file; InitLightingRig clears the old rig first, so they
        // do not pile up.
        InitLightingRig();

        m3DInitialised = true;
    }
    /// <summary>
    /// Paints the control by capturing its own window into a 24-bit bitmap through
    /// FileOpener.PrintWindow and copying that image to the print surface.
    /// </summary>
    protected override void OnPrint(PaintEventArgs e)
    {
        using(System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
        { 
            using (System.Drawing.Graphics graphics = Graphics.FromImage(bitmap))
            {
                // The device context is borrowed from the bitmap's Graphics object for the window
                // capture.
                IntPtr hdc = graphics.GetHdc();

                FileOpener.PrintWindow(Handle, hdc, 0);

                // The device context must be released before the bitmap is drawn or disposed,
                // since GDI+ cannot use the Graphics object while the HDC is held.
                graphics.ReleaseHdc(hdc);

                graphics.Flush();


                // Copied at the top-left with no scaling, so the printed image keeps the control's
                // pixel size.
                e.Graphics.DrawImageUnscaled(bitmap, Point.Empty);
            }
        }
    }
    /// <summary>
    /// Runs on each new CAM file: enables the panels, frees native memory held by the previous
    /// solids and forces a fresh 3D initialisation on the next draw.
    /// </summary>
    private void CamControl_CamFileChanged(object sender, EventArgs e)
    {
        mHolesViewControl.Enabled = true;
        mCamPropertiesControl.Enabled = true;
        mCopeEditControl.Enabled = true;
        mChopExtendControl.Enabled = true;
        mHoleEditControl.Enabled = true;

        // Release Memory
        CamSolids regenerator = mCamControl.SolidUpdater;
        // The solid updater can be absent, for example before any solids have been built, so the
        // memory release is skipped then.
        if (regenerator != null)
        {
            regenerator.DisposeNativeMemory();
        }
        
        m3DInitialised = false;
    }
    /// <summary>
    /// Blue and the default scheme share one footer colour; schemes not listed leave the unpinned
    /// tab area colour unchanged.
    /// </summary>
    private void Office2007ColorTable_ColorSchemeChanged(object sender, EventArgs e)
    {
        switch (Infragistics.Win.Office2007ColorTable.ColorScheme)
        {
            case Infragistics.Win.Office2007ColorScheme.Blue:
            case Infragistics.Win.Office2007ColorScheme.Default:
                mDockManager.UnpinnedTabAreaAppearance.BackColor = Constants.UserInterface.DefaultBlueFooterColour;
                break;
            case Infragistics.Win.Office2007ColorScheme.Black:
                mDockManager.UnpinnedTabAreaAppearance.BackColor = Constants.UserInterface.DefaultBlackFooterColour;
                break;
            case Infragistics.Win.Office2007ColorScheme.Silver:
                mDockManager.UnpinnedTabAreaAppearance.BackColor = Constants.UserInterface.DefaultSilverFooterColour;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Draws the measurement overlay, but only while the measuring tool is enabled: a live arrow to
    /// the drag point while measuring, otherwise a red arrow for the last finished measurement.
    /// </summary>
    public void DrawArrow(View3DControl view3DControl)
    {
        // With measuring off, the stored points are already cleared by the setter, so nothing is
        // drawn.
        if (!mMeasureToolEnabled)
        {
            return;
        }

        Matrix4 rot = PieceTransformations.StandardPieceRotation;

        // In-progress branch: black arrow from the start point to the cursor, labelled with the
        // current distance.
        if (mMeasuringActive)
        {
            // Depth writes are off while the overlay is drawn and turned back on before returning,
            // so later drawing sees the same state as before.
            Render.Impl.DisableDepthStencilState(RenderConst.DepthStencilState.DepthWrite);

            Vector3 newMeasureStartPos = rot * mMeasureStartPos;
            Vector3 newMeasureDragPos = rot * mMeasureDragPos;

            Render.Impl.DrawLineWithArrowHead(newMeasureStartPos, newMeasureDragPos, ArrowHeadStyle.Both, ArrowHeadStyle.Both, System.Drawing.Color.Black);

            // Distance and label position come from the unrotated points; for start (0,0,0) and
            // drag (3,4,0) the delta length is 5, formatted by N3 as 5.000 in the current culture,
            // placed at (1.5,2,0) before rotation.
            Vector3 delta = mMeasureDragPos - mMeasureStartPos;
            Vector3 halfwaypoint = mMeasureStartPos + delta / 2;
            halfwaypoint = rot * halfwaypoint;

            Render.Impl.DrawTextWithBox(halfwaypoint, delta.Length.ToString("N3"), FontManager.HorizontalAlignment.Center, FontManager.VerticalAlignment.Center, System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Color.Black, false);

            Render.Impl.EnableDepthStencilState(RenderConst.DepthStencilState.DepthWrite);
            return;
        }

        // A start point exactly at the origin counts as no measurement, so a finished measurement
        // from (0,0,0) would not be drawn.
        if (mMeasureStartPos != Vector3.Zero)
        {
            Render.Impl.DisableDepthStencilState(RenderConst.DepthStencilState.DepthWrite);

            Vector3 newMeasureStartPos = rot * mMeasureStartPos;
            Vector3 newMeasureEndPos = rot * mMeasureEndPos;

            Render.Impl.DrawLineWithArrowHead(
                newMeasureStartPos, 
                newMeasureEndPos, 
                ArrowHeadStyle.Both,
                ArrowHeadStyle.Both,
                System.Drawing.Color.Red,
                1.0f);

            // The finished label sits at the midpoint of start and end, for example (5,0,0) for a
            // measurement from (0,0,0) to (10,0,0), rotated into the drawing frame.
            Vector3 delta = mMeasureEndPos - mMeasureStartPos;
            Vector3 halfwaypoint = mMeasureStartPos + delta / 2;
            halfwaypoint = rot * halfwaypoint;

            Render.Impl.EnableDepthStencilState(RenderConst.DepthStencilState.DepthWrite);

            Render.Impl.DrawTextWithBox(halfwaypoint, delta.Length.ToString("N3"), FontManager.HorizontalAlignment.Center, FontManager.VerticalAlignment.Center, System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Color.Black, false);
            return;
        }
    }
    /// <summary>
    /// Drops any measurement and arms the window-zoom tool, so the next drag in the view zooms to a
    /// rectangle.
    /// </summary>
    public void EnableZoomToWindow()
    {
        mMeasureStartPos = Vector3.Zero;
        mMeasureEndPos = Vector3.Zero;
        mMeasureDragPos = Vector3.Zero;
        mMeasuringActive = false;
        CAM3DView?.SelectUserTool(new WindowInTool(CAM3DView));
    }
    /// <summary>
    /// Clears any measurement and frames the camera on the rotated uncut bounds; nothing happens
    /// when no solids exist.
    /// </summary>
    public void FitToView()
    { 
        if(mCamControl.SolidUpdater != null)
        {
            mMeasureStartPos = Vector3.Zero;
            mMeasureEndPos = Vector3.Zero;
            mMeasureDragPos = Vector3.Zero;
            mMeasuringActive = false;

            PieceView pieceView = mCamControl.PieceView;

            if (pieceView != null)
                CAM3DView?.Camera.FitBox(pieceView.SolidModel.UnCutBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation), true);
        }
    }
    /// <summary>
    /// Both the main 3D view and the cope editor's own 3D view are redrawn, since edits can change
    /// what either shows.
    /// </summary>
    internal void Invalidate3DView()
    {
        CAM3DView?.Invalidate();

        mCopeEditControl.Invalidate3DView();
    }
    /// <summary>
    /// Per-frame draw callback: it initialises lazily, paints background, lit solids and
    /// measurement, then unlit scribes and length frame, and reports Completed, or Failed when no
    /// piece is loaded or drawing throws.
    /// </summary>
    private View3DControl.DrawResult CAM3DView_DrawEvent(View3DControl view3DControl)
    {
        // Active effects are stopped before each frame.
        Render.EffectsManager.Stop();

        // Without a piece view there is nothing to set up from, so the frame fails and
        // initialisation is retried on the next draw.
        if (!m3DInitialised)
        {
            if (mCamControl.PieceView == null)
            {
                return View3DControl.DrawResult.Failed;
            }

            Initialise3D(view3DControl);
        }

        try
        {
            if (mBackground != null)
            {
                mBackground.Draw(view3DControl);
            }

            // The push may return null; the program is popped only if the push succeeded, keeping
            // the renderer's program stack balanced.
            bool popProgramRequired = Render.EffectsManager.PushActiveProgram(EffectsManager.ProgramId.PerVertexPhong) != null;

            Render.Impl.SetLightingEnabled(true);
            Render.Impl.ApplyMaterial(null, 1.0d, null, Color.FromArgb(255,80,80,60), 96);
            Render.Impl.ApplyLightingRig(mLightingRig, Color.FromArgb(32,32,32));

            // Apply the standard Y/Z swap matrix to flip the Y and Z axes
            Matrix4 pieceTransform = PieceTransformations.StandardPieceRotation;

            // Solids and the measurement arrow need the solid updater, so both are skipped until
            // it exists.
            if (mCamControl.SolidUpdater != null)
            {
                DrawFaceSolids(pieceTransform);

                DrawArrow(view3DControl);
            }

            // The Phong program is popped before scribes and the length frame, which are drawn as
            // plain coloured lines.
            if (popProgramRequired) Render.EffectsManager.PopActiveProgram();

            DrawScribes(pieceTransform);
            DrawGrid(pieceTransform);

            // Render states are reset before the screen-space axis so that blend, line and
            // lighting changes from the overlays do not carry over.
            Render.Impl.ResetRenderStates();

            // Draw the world axis in the bottom left
            Render.Impl.DrawAxis(AxisPosition.BottomLeft, 1.0D, true);

            // Draw a view cube in the right corner
            view3DControl.ViewCubePosition = AxisPosition.TopRight;

            return View3DControl.DrawResult.Completed;
        }
        catch
        { }
        // Any exception during drawing is swallowed and reported to the view as a failed frame.
        return View3DControl.DrawResult.Failed;
    }
    /// <summary>
    /// Draws the overall-length frame: a rectangle of the piece's length by its section depth, or
    /// width for tees, laid flat on the side of the solids' bounds, with centre lines, fading ticks
    /// and an overall length caption.
    /// </summary>
    private void DrawGrid(Matrix4 pieceTransform)
    {
        PieceView pieceView = mCamControl.PieceView;
        if (pieceView != null)
        {
            CamSolids regenerator = mCamControl.SolidUpdater;

            // The box grows to enclose every renderable plate after the piece transform, and its
            // minimum corner sets the plane the frame is flattened onto.
            Box box = new Box();

            var rendrablePlates = regenerator.RendrablePlates;

            if (rendrablePlates != null)
            {
                foreach (var rendrablePlate in rendrablePlates)
                {
                    Box solidBounds = rendrablePlate.RenderableSolid.GetBoundingBox(pieceTransform);
                    box.Expand(solidBounds);
                }
            }

            Color colour = Color.DarkBlue;

            double length = pieceView.PieceLength;
            // Tees use section width and the web front face; other shapes use section depth and
            // the front face, so the frame matches the face seen from that side.
            double breadth = pieceView.ShapeType == ShapeType.TeeSection ? pieceView.OriginalPiece.Section.Width : pieceView.OriginalPiece.Section.Depth;

            FaceType usedFace = pieceView.ShapeType == ShapeType.TeeSection ? FaceType.WebFront : FaceType.Front;

            // Tick lengths scale with the piece size; for length 5000 and breadth 300, lineLength
            // is 530 and lineLength2 is 265.
            double lineLength = (length + breadth) * .1;
            double lineLength2 = (length + breadth) * .05;

            // Corners in face profile space are P1 (0,0), P2 (0,breadth), P3 (length,0) and P4
            // (length,breadth), mapped to world 3D and then through the piece transform.
            Vector3 P2 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(usedFace, new Vector2(0, breadth));
            Vector3 P3 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(usedFace, new Vector2(length, 0));
            Vector3 P4 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(usedFace, new Vector2(length, breadth));

            // v1 points away from the breadth side and v2 along the length; both are rotated with
            // the corners so ticks and text follow the piece.
            Vector3 v1 = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(usedFace, new Vector2(0, -1));
            Vector3 v2 = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(usedFace, new Vector2(1, 0));

            v1 = pieceTransform * v1;
            v2 = pieceTransform * v2;

            Vector3 P1 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(usedFace, new Vector2(0, 0));
            P1 = pieceTransform * P1;
            P2 = pieceTransform * P2;
            P3 = pieceTransform * P3;
            P4 = pieceTransform * P4;

            // All four corners are moved onto one plane at the minimum Z of the bounds for tees,
            // or minimum X otherwise, so the frame sits beside the solid instead of cutting
            // through it.
            if (usedFace == FaceType.WebFront)
            {
                double z = box.MinPoint.Z;
                P1.Z = z;
                P2.Z = z;
                P3.Z = z;
                P4.Z = z;
            }
            else
            {
                double x = box.MinPoint.X;
                P1.X = x;
                P2.X = x;
                P3.X = x;
                P4.X = x;
            }

            Vector3 v1L = v1 * lineLength;
            Vector3 v2L = v2 * lineLength;
            Vector3 v1L2 = v1 * lineLength2;
            Vector3 v2L2 = v2 * lineLength2;


            Render.Impl.SetLightingEnabled(false);
            Render.Impl.SetColor(colour);

            Vector3 textTop = v2;

            // Camera heading in degrees around Z, from atan2 of forward X and Y; its sign decides
            // whether the caption must be turned over to stay readable.
            double angle = (Math.Atan2(CAM3DView.Camera.Forward.X, CAM3DView.Camera.Forward.Y)) * (180 / Math.PI);

            // The caption's right direction flips with the side the camera looks from: Z for most
            // shapes, X for tees.
            Vector3 textRight = CAM3DView.Camera.Forward.Z < 0 ? v1 : -v1;

            if (mCamControl.PieceView.OriginalPiece.IsAChannel() || mCamControl.PieceView.OriginalPiece.IsAAngle())
            {
                angle = -angle;
            }
            else if (mCamControl.PieceView.OriginalPiece.IsATee())
            {
                textRight = CAM3DView.Camera.Forward.X < 0 ? v1 : -v1;
            }

            // For a heading of 0 or more both text axes are reversed, turning the caption half a
            // turn so it does not read upside down from that side.
            if (angle >= 0)
            {
                textTop = -textTop;
                textRight = -textRight;
            }

            // The caption combines the stock size and the formatted length and is centred on the
            // P2–P4 side, pulled half a tick outward along v1.
            string overallLength = string.Format(CamViewerStrings.OverallLength, mCamControl.PieceView.OriginalPiece.Section.StockSize, mCamControl.PieceView.GetLengthString((Length)length));
            // The text box spans half the piece length, so for length 5000 the caption is fitted
            // into 2500 by lineLength2.
            Vector3 originPosition = (P2 + P4) * 0.5 - v1L * 0.5;
            double textWidth = length * 0.5;
            double textHeight = lineLength2;
            Render.Impl.DrawVectorTextWithinBounds(overallLength, colour, originPosition, new Vector2(textWidth, textHeight), textTop, textRight);

            // Capped leader lines run from just past each end of the text, 0.6 of the text width
            // from its centre, out to the frame's corners.
            Render.Impl.DrawLineWithArrowHead(originPosition - v2 * textWidth * 0.6d, P2 - v1L * 0.5d, ArrowHeadStyle.Cap, ArrowHeadStyle.None, colour);

            Render.Impl.DrawLineWithArrowHead(originPosition + v2 * textWidth * 0.6d, P4 - v1L * 0.5d, ArrowHeadStyle.Cap, ArrowHeadStyle.None, colour);

            Render.Impl.DrawLine3d(P1, P2);
            Render.Impl.DrawLine3d(P2, P4);
            Render.Impl.DrawLine3d(P4, P3);
            Render.Impl.DrawLine3d(P3, P1);

            // Dashed centre lines join the midpoints of opposite sides; stipple stays on for the
            // short ticks that follow.
            Render.Impl.SetLineStipplePattern(0x01, 0x9999);
            Render.Impl.EnableLineDrawState(RenderConst.LineDrawState.Stipple);
            Render.Impl.DrawLine3d((P1 + P2) * 0.5, (P3 + P4) * 0.5);
            Render.Impl.DrawLine3d((P2 + P4) * 0.5, (P1 + P3) * 0.5);

            Render.Impl.SetBlendMode(RenderConst.BlendMode.Standard);

            // Same colour with alpha 0, so each tick fades from full colour at the frame to
            // transparent at its tip under standard blending.
            Color semiTransparent = Color.FromArgb(0, colour.R, colour.G, colour.B);

            // Short fading ticks extend each centre line beyond the frame by lineLength2.
            Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.Lines);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3((P1 + P2) * 0.5d); 
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3((P1 + P2) * 0.5d - v2L2);
            
            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3((P3 + P4) * 0.5d);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3((P3 + P4) * 0.5d + v2L2);
            
            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3((P1 + P3) * 0.5d);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3((P1 + P3) * 0.5d + v1L2);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3((P2 + P4) * 0.5d);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3((P2 + P4) * 0.5d - v1L2);
            Render.Impl.EndPrimitive();

            Render.Impl.DisableLineDrawState(RenderConst.LineDrawState.Stipple);

            // Solid extension lines leave every corner along both frame directions, each
            // lineLength long and fading outward.
            Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.Lines);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P1);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P1 + v1L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P1);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P1 - v2L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P2);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P2 - v1L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P2);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P2 - v2L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P3);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P3 + v1L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P3);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P3 + v2L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P4);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P4 - v1L);

            Render.Impl.SetColor(colour);
            Render.Impl.Vertex3(P4);
            Render.Impl.SetColor(semiTransparent);
            Render.Impl.Vertex3(P4 + v2L);

            Render.Impl.EndPrimitive();

            // Blend mode, colour and lighting are restored so later drawing starts from the usual
            // lit state.
            Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);
            Render.Impl.SetColor(Color.Black);
            Render.Impl.SetLightingEnabled(true);
        }
    }
    /// <summary>
    /// Draws every visible plate in two passes: all fills first, then all black outlines at line
    /// width 2 with the outline depth offset, so outlines stay above the fills of neighbouring
    /// plates.
    /// </summary>
    private void DrawFaceSolids(Matrix4 transform)
    {
        CamSolids regenerator = mCamControl.SolidUpdater;

        if (regenerator != null)
        {
            var rendrablePlates = regenerator.RendrablePlates;

            if (rendrablePlates != null)
            {
                Color fillColour = Color.FromArgb(255, Color.AntiqueWhite);

                // Hidden plates are skipped in both passes; each plate's depth offset is keyed on
                // its own transformed bounds centre.
                for (int i = 0; i < rendrablePlates.Count; i++)
                {
                    if (rendrablePlates[i].Visible)
                    {
                        RenderableSolid rs = rendrablePlates[i].RenderableSolid;
                        Render.Impl.SetZOffset(RenderConst.ZOffset.Default, rs.GetBoundingBox(transform).Centre);
                        rs.Draw(transform, fillColour, Color.Empty);
                    }
                }

                // The second pass passes an empty fill colour so only edges are drawn over the
                // filled solids.
                Color outlineColour = Color.FromArgb(255, Color.Black);

                Render.Impl.SetLineWidth(2f);

                for (int i = 0; i < rendrablePlates.Count; i++)
                {
                    if (rendrablePlates[i].Visible)
                    {
                        RenderableSolid rs = rendrablePlates[i].RenderableSolid;
                        Render.Impl.SetZOffset(RenderConst.ZOffset.OutlineEdges, rs.GetBoundingBox(transform).Centre);
                        rs.Draw(transform, Color.Empty, outlineColour);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the scribe marks of every visible plate as 3-pixel blended lines and text, then
    /// restores blending and line width.
    /// </summary>
    private void DrawScribes(Matrix4 transform)
    {
        CamSolids regenerator = mCamControl.SolidUpdater;

        if (regenerator != null)
        {
            var rendrablePlates = regenerator.RendrablePlates;

            if (rendrablePlates != null)
            {
                // Width and blend mode are set once for all scribes and reset after the loop; a
                // plate with no scribes changes nothing.
                Render.Impl.SetLineWidth(3.0f);
                Render.Impl.SetBlendMode(RenderConst.BlendMode.Standard);

                for (int plateIndx = 0; plateIndx < rendrablePlates.Count; plateIndx++)
                {
                    if (rendrablePlates[plateIndx].Visible)
                    {
                        RenderableSolid renderableSolid = rendrablePlates[plateIndx].RenderableSolid;
                        Render.Impl.SetZOffset(RenderConst.ZOffset.OutlineEdges, renderableSolid.GetBoundingBox(transform).Centre);
                        // Each scribe is drawn in the palette's scribe colour using the plate's
                        // own piece view for face mapping.
                        foreach (Scribe renderableScribe in rendrablePlates[plateIndx].Scribes)
                        {
                            DrawScribe(rendrablePlates[plateIndx].PieceView, renderableScribe, transform, Palette.Scribe);
                        }
                    }
                }

                Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);
                Render.Impl.SetLineWidth(1.0f);
            }
        }
    }
    /// <summary>
    /// Draws one scribe: rotated text labels on the part's face and each part's tessellated contour
    /// as a line strip, both mapped from face profile space through the transform.
    /// </summary>
    private void DrawScribe(PieceView pieceView, Scribe scribe, Matrix4 transform, Color color)
    {
        // Offset passed to every profile-to-world mapping for this scribe's text and lines.
        double textOffset = -0.02;

        foreach (ScribePart part in scribe.Parts)
        {
            Render.Impl.SetColor(color);

            if (part.Text != null)
            {
                // Parts whose text name is empty or starts with "$" draw no label, but their
                // contours are still drawn.
                if ((!string.IsNullOrEmpty(part.Text.Name)) && (!part.Text.Name.StartsWith("$")))
                {
                    // Text angle is in degrees; at 90 the cosine is 0 and the sine 1, so the 2D
                    // rotation turns the text's right axis from +X to +Y.
                    double angleRad = part.Text.Angle * (Math.PI / 180.0);
                    double sine = Math.Sin(angleRad);
                    double cosine = Math.Cos(angleRad);

                    Matrix2 rotationMatrix = Matrix2.Identity;
                    rotationMatrix.M11 = cosine;
                    rotationMatrix.M21 = -sine;
                    rotationMatrix.M12 = sine;
                    rotationMatrix.M22 = cosine;

                    Vector2 textRight = rotationMatrix * Vector2.XAxis;
                    Vector2 textTop = rotationMatrix * -Vector2.YAxis;

                    // Each character is given half the text height; for height 10 and the name
                    // "A12" the bounding box is 15 by 5 profile units.
                    double charSize = part.Text.Height * 0.5;
                    Vector2 boundingBoxSize = new Vector2(charSize * part.Text.Name.Length, charSize);

                    // The anchor is moved by half the box width and one full box height in the
                    // rotated text frame, then mapped onto the part's face.
                    Vector2 halfBoundsOffset = rotationMatrix * new Vector2(boundingBoxSize.X * 0.5, boundingBoxSize.Y * 1.0);

                    // The label's position and both of its axes go through the same face mapping
                    // and transform, so the text lies in the plane of the face.
                    Vector3 startPosition = transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(part.Face, part.Text.Position + halfBoundsOffset, textOffset);

                    Vector3 textRight3D = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(part.Face, textRight);
                    Vector3 textTop3D = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(part.Face, textTop);

                    Render.Impl.DrawVectorTextWithinBounds(part.Text.Name, color, startPosition, boundingBoxSize, textRight3D, textTop3D);
                }
            }

            // Parts with no contour edges draw only their label.
            if (((Contour) part.Contour).Edges.Count > 0)
            {
                // Tessellated points are narrowed to float and back, then each is mapped onto the
                // scribe's face and transformed before the strip is drawn.
                Vector2[] chordPoints = ((Contour) part.Contour).GetTessellatedPoints().
                    Select(x => new Vector2((float)x.X, (float)x.Y)).ToArray();
                List<Vector3> transformedPoints = new List<Vector3>();
                for (int i = 0; i < chordPoints.Length; ++i)
                {
                    transformedPoints.Add(transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(
                        scribe.Face, chordPoints[i], textOffset));
                }

                Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.LineStrip);

                for (int pntndx = 0; pntndx < transformedPoints.Count; ++pntndx)
                {
                    Render.Impl.Vertex3(transformedPoints[pntndx]);
                }

                Render.Impl.EndPrimitive();
            }
        }
    }

    private void DrawHoleSolids(Matrix4 transform)
    {
        CamSolids regenerator = mCamControl.SolidUpdater;

        if (regenerator != null)
        {
            Render.Impl.SetBlendMode(RenderConst.BlendMode.Standard);
            
            Color fillColour = Color.FromArgb(255, Color.Red);
            Color outlineColour = Color.FromArgb(128, Color.Black);

            var renderableSolidsClashingHoles = regenerator.RenderableSolidsClashingHoles;

            if (renderableSolidsClashingHoles != null)
            {
                for (int i = 0; i < renderableSolidsClashingHoles.Count; i++)
                {
                    renderableSolidsClashingHoles[i].Draw(transform, fillColour, outlineColour);
                }
            }

            Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);
        }
    }
    /// <summary>
    /// Rebuilds the four-light rig: a warm key light that casts shadows, a softer fill, and two dim
    /// bluish lights from behind with no specular.
    /// </summary>
    private void InitLightingRig()
    {
        // Cleared first, so calling this again on a new file replaces the rig instead of adding to
        // it.
        mLightingRig.Clear();

        // The factory can return null, in which case that light is left out and the rig holds
        // fewer than four lights.
        DirectionalLight lightSource1 = Render.Factory.CreateDirectionalLight();
        if (lightSource1 != null)
        {
            lightSource1.Pitch = 25;
            lightSource1.Yaw = -120;
            lightSource1.DiffuseColor = Color.AntiqueWhite;
            lightSource1.SpecularColor = Color.AntiqueWhite;
            lightSource1.CastShadows = true;
            lightSource1.LensFlare = false;
            mLightingRig.Add(lightSource1);
        }

        DirectionalLight lightSource2 = Render.Factory.CreateDirectionalLight();
        if (lightSource2 != null)
        {
            lightSource2.Pitch = 0;
            lightSource2.Yaw = -30;
            lightSource2.DiffuseColor = Color.FromArgb(140, 140, 120);
            lightSource2.SpecularColor = Color.FromArgb(180, 180, 140);
            mLightingRig.Add(lightSource2);
        }

        DirectionalLight lightSource3 = Render.Factory.CreateDirectionalLight();
        if (lightSource3 != null)
        {
            lightSource3.Pitch = -25;
            lightSource3.Yaw = 60;
            lightSource3.DiffuseColor = Color.FromArgb(60, 60, 80);
            lightSource3.SpecularColor = Color.Black;
            mLightingRig.Add(lightSource3);
        }

        DirectionalLight lightSource4 = Render.Factory.CreateDirectionalLight();
        if (lightSource4 != null)
        {
            lightSource4.Pitch = -25;
            lightSource4.Yaw = 120;
            lightSource4.DiffuseColor = Color.FromArgb(60, 60, 80);
            lightSource4.SpecularColor = Color.Black;
            mLightingRig.Add(lightSource4);
        }
    }
    /// <summary>
    /// Always reports idle work done and allows an immediate redraw.
    /// </summary>
    private View3DControl.IdleResult CAM3DView_IdleEvent(View3DControl view3DControl)
    {
        return View3DControl.IdleResult.CompletedAcceptingDrawImmediately;
    }
    /// <summary>
    /// Escape steps back one level: cancel the tool's current action, else restore the previous
    /// tool, else fall back to rotate, or just redraw if rotate is already active.
    /// </summary>
    private void CAM3DView_KeyDown(object sender, KeyEventArgs e)
    {
        View3DControl view3DControl = (View3DControl)sender;

        if (e.KeyCode == Keys.Escape)
        {
            if (view3DControl.CancelToolAction() == false)
            {
                if (view3DControl.RestorePreviousTool() == false)
                {
                    if (view3DControl.CurrentUserTool.GetType() != typeof(RotateTool))
                    {
                        view3DControl.SelectUserTool(new RotateTool(view3DControl));
                    }
                    else
                    {
                        view3DControl.Invalidate();
                    }
                }
            }

            e.Handled = true;
        }
        else if (e.KeyCode == Keys.End)
        {
            // End is marked handled so the view does not act on it.
            e.Handled = true;
        }       
    }   
    #region pickDrawEvent
    /// <summary>
    /// Draws pick geometry for snapping under a name stack 0, plate, snap group, item and, for
    /// edges, a 10-unit step, so a custom pick reports which snap feature lies nearest under the
    /// cursor.
    /// </summary>
    private void Custom_PickDrawEvent()
    {
        // The piece transform goes on the matrix stack instead of into the vertices, so names map
        // back to plate-frame vertex data that the result handlers read directly.
        Render.Impl.PushMatrix();
        Render.Impl.SetLineWidth(1.0f);
        // Apply the standard Y/Z swap matrix to flip the Y and Z axes
        Matrix4 pieceTransform = PieceTransformations.StandardPieceRotation;
        Render.Impl.MultMatrix(pieceTransform);

        int idsInternalSequence;

        CamSolids regenerator = mCamControl.SolidUpdater;

        if (regenerator != null)
        {
            // Root name under which all plates are pushed; the result handlers first step into
            // child 0 to reach the plates.
            Render.Impl.PushName(0);

            for (int plateIndx = 0; plateIndx < regenerator.RendrablePlates.Count; plateIndx++)
            {
                // The plate index becomes the name, so the result handlers index RendrablePlates
                // with it.
                Render.Impl.PushName((uint)plateIndx);

                RenderableSolid plateToPickDraw = regenerator.RendrablePlates[plateIndx].RenderableSolid;

                // Each snap group is drawn only when its snap is enabled, so disabled features
                // cannot be hit.
                if (mSnapsManager.IsSnapEnabled(SnapFlags.Edge))
                {
                    Render.Impl.PushName((uint)SnapGroupType.Edge);
                    // Issue draw commands for edges by line segment to enable sub-part selection

                    for (idsInternalSequence = 0; idsInternalSequence < plateToPickDraw.NumEdgeVertices / 2; idsInternalSequence++)
                    {
                        // Edge vertices come in pairs, 2i and 2i+1, and the pair's length decides
                        // how many 10-unit segments are issued.
                        double edgeLengthRounded = (plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2)).Length;
                        Vector3 edgeDirection = plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2);
                        edgeDirection.Normalize();

                        Render.Impl.PushName((uint)(idsInternalSequence * 2));

                        // Each 10-unit stretch gets its own name; an edge of length 25 gives
                        // positions 0, 10 and 20, and a hit at 20 snaps to the start vertex plus
                        // 20 along the edge.
                        for (int position = 0; position < edgeLengthRounded; position += 10)
                        {
                            Render.Impl.PushName((uint)position);

                            Render.Impl.DrawLine3d(
                                plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + (position * edgeDirection),
                                plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + ((position + 10) * edgeDirection)
                            );

                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();
                    }
                    Render.Impl.PopName();
                }

                // One pick point per vertex, named by vertex index, read back through
                // GetVertexPos.
                if (mSnapsManager.IsSnapEnabled(SnapFlags.Vertex))
                {
                    Render.Impl.PushName((uint)SnapGroupType.Vertex);
                    // Issue draw commands for vertices by point to enable sub-part selection
                    for (idsInternalSequence = 0; idsInternalSequence < plateToPickDraw.NumVertices; idsInternalSequence++)
                    {
                        Render.Impl.PushName((uint)idsInternalSequence);
                        Render.Impl.DrawPoint(plateToPickDraw.GetVertexPos((uint)idsInternalSequence));
                        Render.Impl.PopName();
                    }
                    Render.Impl.PopName();
                }

                // Every hole solid is drawn inside each plate's name, named by its index in
                // RenderableSolidsHoles; a hit snaps to the hole's bounding box centre.
                if (mSnapsManager.IsSnapEnabled(SnapFlags.Hole))
                {
                    var renderableSolidsHoles = regenerator.RenderableSolidsHoles;

                    Render.Impl.PushName((uint)SnapGroupType.Hole);
                    // Issue draw commands for holes by solid to enable sub-part selection
                    for (idsInternalSequence = 0; idsInternalSequence < renderableSolidsHoles.Count; idsInternalSequence++)
                    {
                        Render.Impl.PushName((uint)idsInternalSequence);
                        renderableSolidsHoles[idsInternalSequence].Draw(Matrix4.Identity, Color.Black, Color.Empty);
                        Render.Impl.PopName();
                    }
                    Render.Impl.PopName();
                }

                // The middle half of each edge, from 25% to 75% of its length, is named by edge
                // number; a hit snaps to the exact midpoint.
                if (mSnapsManager.IsSnapEnabled(SnapFlags.MidPoint))
                {
                    Render.Impl.PushName((uint)SnapGroupType.MidPoint);
                    // Issue draw commands for midpoint selection
                    for (idsInternalSequence = 0; idsInternalSequence < plateToPickDraw.NumEdgeVertices / 2; idsInternalSequence++)
                    {
                        Render.Impl.PushName((uint)idsInternalSequence);
                        double edgeLengthRounded = (plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2)).Length;
                        Vector3 edgeDirection = plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2);
                        edgeDirection.Normalize();

                        Render.Impl.DrawLine3d(plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + (edgeLengthRounded * 0.25) * edgeDirection,
                            plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + (edgeLengthRounded * 0.75) * edgeDirection);
                        Render.Impl.PopName();
                    }
                    Render.Impl.PopName();
                }

                // The first and last quarter of each edge are named by the vertex index of the
                // nearer end; for edge 3, hits near the start give 6 and near the end give 7.
                if (mSnapsManager.IsSnapEnabled(SnapFlags.End))
                {
                    Render.Impl.PushName((uint)SnapGroupType.End);
                    // Issue draw commands for ends by line segment to enable sub-part selection

                    for (idsInternalSequence = 0; idsInternalSequence < plateToPickDraw.NumEdgeVertices / 2; idsInternalSequence++)
                    {
                        Render.Impl.PushName((uint)(idsInternalSequence * 2));
                        double edgeLengthRounded = (plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2)).Length;
                        Vector3 edgeDirection = plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1) - plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2);
                        edgeDirection.Normalize();
                        Render.Impl.DrawLine3d(plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2), plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + (edgeLengthRounded * 0.25) * edgeDirection);
                        Render.Impl.PopName();
                        Render.Impl.PushName((uint)((idsInternalSequence * 2) + 1));
                        Render.Impl.DrawLine3d(plateToPickDraw.GetEdgeVertex(idsInternalSequence * 2) + (edgeLengthRounded * 0.75) * edgeDirection, plateToPickDraw.GetEdgeVertex((idsInternalSequence * 2) + 1));
                        Render.Impl.PopName();
                    }
                    Render.Impl.PopName();
                }
                // Faces are pickable only mid-measurement with perpendicular snap on, since the
                // foot of a perpendicular needs a start point.
                if (mMeasuringActive && mSnapsManager.IsSnapEnabled(SnapFlags.EdgePerpendicular))
                {
                    Render.Impl.PushName((uint)SnapGroupType.Face);

                    // Triangles are named by the position of their first index in the index list,
                    // which GetPerpendicular3DCoord reads as the triangle's start.
                    List<uint> indices = plateToPickDraw.GetSafeIndicesList();
                    for (idsInternalSequence = 0; idsInternalSequence < indices.Count(); idsInternalSequence += 3)
                    {
                        Render.Impl.PushName((uint)idsInternalSequence);
                        Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.Triangles);
                        Vector3 vertex = plateToPickDraw.GetVertexPos(indices[idsInternalSequence]);
                        Render.Impl.Vertex3(vertex.X, vertex.Y, vertex.Z);

                        vertex = plateToPickDraw.GetVertexPos(indices[idsInternalSequence + 1]);
                        Render.Impl.Vertex3(vertex.X, vertex.Y, vertex.Z);
                        vertex = plateToPickDraw.GetVertexPos(indices[idsInternalSequence + 2]);
                        Render.Impl.Vertex3(vertex.X, vertex.Y, vertex.Z);
                        Render.Impl.EndPrimitive();
                        Render.Impl.PopName();
                    }

                    Render.Impl.PopName();
                }

                Render.Impl.PopName();
            }

            Render.Impl.PopName();
        }
        Render.Impl.PopMatrix();
    }

    /// <summary>
    /// Hover counterpart of Custom_PickResultEvent: it decodes the same name stack but only moves
    /// mMeasureDragPos, leaving start, end and the active flag untouched.
    /// </summary>
    private void Custom_PickResultMoveEvent(TALLENEX.Shared.Graphics3D.PickResultEventArgs eventArgs)
    {
        // Snapping lines
        PickResult pickResult = eventArgs.PickResult;

        CamSolids regenerator = mCamControl.SolidUpdater;

        // No hits or no solids means the drag point stays where it was.
        if ((pickResult.Children.Count > 0) && (regenerator != null))
        {
            // Child 0 is the root name pushed in Custom_PickDrawEvent; the plate index is read
            // below it.
            pickResult = pickResult.Children[0];

            int plateIndx = pickResult.GetMinDepthChild();

            if (plateIndx != -1)
            {
                if (plateIndx < regenerator.RendrablePlates.Count)
                {
                    RenderableSolid plateToPickResult = regenerator.RendrablePlates[plateIndx].RenderableSolid;

                    if (plateToPickResult != null)
                    {
                        pickResult = pickResult.Children[plateIndx];
                        // The snap group number is cast back to SnapGroupType; values outside the
                        // enum fall to the default case and change nothing.
                        SnapGroupType type = (SnapGroupType)pickResult.GetMinDepthChild();

                        switch (type)
                        {
                            case SnapGroupType.Model:
                            default:
                                break;

                            // The segment name times 1 gives the distance along the edge in steps
                            // of 10, so the drag point lands on the start of the hit segment.
                            case SnapGroupType.Edge:
                                {
                                    int edgeIndx = pickResult.GetMinDepthChild();
                                    pickResult = pickResult.Children[pickResult.GetMinDepthChild()];
                                    int temp = pickResult.GetMinDepthChild();
                                    Vector3 edgeDirection = plateToPickResult.GetEdgeVertex(edgeIndx+1) - plateToPickResult.GetEdgeVertex(edgeIndx);
                                    edgeDirection.Normalize();
                    
                                    mMeasureDragPos = plateToPickResult.GetEdgeVertex(edgeIndx) + (edgeDirection * (double)temp);

                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.Vertex:
                                {
                                    uint vertexIndx = (uint)pickResult.GetMinDepthChild();

                                    mMeasureDragPos = plateToPickResult.GetVertexPos(vertexIndx);

                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.MidPoint:
                                {
                                    uint edgeNumber = (uint)pickResult.GetMinDepthChild();
                                    double edgeLengthRounded = (plateToPickResult.GetEdgeVertex((int)((edgeNumber * 2) + 1)) - plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2))).Length;
                                    Vector3 edgeDirection = plateToPickResult.GetEdgeVertex((int)((edgeNumber * 2) + 1)) - plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2));
                                    edgeDirection.Normalize();

                                    mMeasureDragPos = plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2)) + (edgeDirection * (edgeLengthRounded * 0.5));
                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.Hole:
                                {
                                    uint holeIndx = (uint)pickResult.GetMinDepthChild();

                                    Vector3 center = regenerator.RenderableSolidsHoles[(int)holeIndx].GetBoundingBox(Matrix4.Identity).Centre;

                                    mMeasureDragPos = center;
                                    this.CAM3DView.Invalidate();
                                    break;
                                }
                            case SnapGroupType.End:
                                {
                                    uint ind = (uint)pickResult.GetMinDepthChild();
                                    mMeasureDragPos = plateToPickResult.GetEdgeVertex((int)ind);
                                    this.CAM3DView.Invalidate();
                                    break;
                                }
                            // Face hits record the owning plate, then place the drag point at the
                            // foot of the perpendicular from the start point onto the hit
                            // triangle's plane, if the ray meets it.
                            case SnapGroupType.Face:
                                {
                                    uint startingIndex = (uint)pickResult.GetMinDepthChild();
                                    mPerpendicularPlateIndx = plateIndx;
                                    Vector3? perpCoord = GetPerpendicular3DCoord(startingIndex, mMeasureStartPos);
                                    if (perpCoord.HasValue)
                                        mMeasureDragPos = perpCoord.Value;
                                    this.CAM3DView.Invalidate();
                                    break;
                                }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the plane of the triangle that starts at startingindices in a plate's index list. It
    /// casts a ray from startpoint along the triangle normal and returns startpoint moved the hit
    /// distance along that normal. Only the plate of the last face pick is used; null when it is
    /// not hit.
    /// </summary>
    private Vector3? GetPerpendicular3DCoord(uint startingindices, Vector3 startpoint)
    {
        CamSolids regenerator = mCamControl.SolidUpdater;

        if (regenerator != null)
        {
            // Only the plate recorded by the last face hover is considered; any other index is
            // passed over.
            for (int plateIndx = 0; plateIndx < regenerator.RendrablePlates.Count; plateIndx++)
            {
                if (plateIndx != mPerpendicularPlateIndx)
                    continue;

                RenderableSolid plateToPickResult = regenerator.RendrablePlates[plateIndx].RenderableSolid;

                if (plateToPickResult != null)
                {
                    List<uint> indices = plateToPickResult.GetSafeIndicesList();

                    // get a vertex in world pos of the plane to create the normal from
                    Vector3 pt1 = plateToPickResult.GetVertexPos(indices[(int)startingindices]);
                    Vector3 pt2 = plateToPickResult.GetVertexPos(indices[(int)(startingindices + 1)]);
                    Vector3 pt3 = plateToPickResult.GetVertexPos(indices[(int)(startingindices + 2)]);

                    // Create the Normal Vector
                    Vector3 normal = GetTriangleNormal(pt1, pt2, pt3);

                    // Create the Plane (with the normal) [triangles don't work as well]
                    Plane plane = new Plane(pt1, pt2, pt3);

                    // Create the Ray (direction is the normal)
                    Ray ray = new Ray(startpoint, normal);

                    // Get the intersection coord
                    Vector3 tempIntersectionCoord = new Vector3();
                    // GetIntersection reports the distance along the ray, which is reapplied along
                    // the unit normal to form the result; for start (0,0,0) and the plane z = 5
                    // with normal (0,0,1) the result is (0,0,5).
                    double tempEdgeLength = 0;

                    // Check the plane intersection
                    if (plane.GetIntersection(ray, ref tempIntersectionCoord, ref tempEdgeLength)) {

                        // get the end result
                        Vector3 final3DResult = startpoint + (tempEdgeLength * normal);

                        // set local variables to the result coordinate
                        return final3DResult;
                    }
                }
            }
        }

        return null;
    }
    #endregion
    /// <summary>
    /// Left clicks drive the measuring tool: a snap pick when any snap is enabled, otherwise an
    /// accurate surface pick that sets start then end on alternate clicks.
    /// </summary>
    private void CAM3DView_MouseDown(object sender, MouseEventArgs e)
    {
        Point ptWinNew = new Point(e.X, e.Y);
        // Window Y runs downward but picking expects it from the bottom; with a 600-pixel-high
        // view a click at Y 100 becomes 500.
        ptWinNew.Y = CAM3DView.ClientRectangle.Height - ptWinNew.Y;

        if (mMeasureToolEnabled && e.Button == MouseButtons.Left)
        {
            // With snaps on, a 15 by 15 pixel window is picked, and Custom_PickResultEvent does
            // the start/end toggling.
            if (mSnapsManager.EnabledSnaps != SnapFlags.None)
            {
                Vector2 snapBounds = new Vector2(15, 15);
                CAM3DView.CustomPick(new Vector2(ptWinNew.X, ptWinNew.Y), snapBounds, Custom_PickDrawEvent, Custom_PickResultEvent);
            }
            else
            {
                // The accurate pick returns a world position in the rotated frame drawn by
                // CAM3DView_PickDrawEvent, or null over empty space, which leaves the measurement
                // as it was.
                Vector3? pickPosition = CAM3DView.Pick(new Vector2(ptWinNew.X, ptWinNew.Y), View3DControl.PickType.AccurateShape);

                if (pickPosition != null)
                {
                    // A -90 degree rotation about X brings the picked point into the unrotated
                    // plate frame used by snapped points and by DrawArrow.
                    Matrix4 pcMatrix = Matrix4.Identity;
                    pcMatrix.Matrix3 *= Matrix3.EulerAnglesXYZ(-Math.PI * 0.5, 0, 0);
                    // The second click fixes the end and finishes; the first sets start and end to
                    // the same point and starts measuring.
                    if (mMeasuringActive)
                    {
                        mMeasureEndPos = pcMatrix * pickPosition.Value;
                        mMeasuringActive = false;
                    }
                    else
                    {
                        mMeasureStartPos = pcMatrix * pickPosition.Value;
                        mMeasuringActive = true;
                        mMeasureEndPos = pcMatrix * pickPosition.Value;
                    }

                    CAM3DView.Invalidate();
                }
            }
        }
    }
    private void CAM3DView_MouseUp(object sender, MouseEventArgs e)
    {
        mShowFaceLabels = false;
    }
    /// <summary>
    /// While measuring, each move updates the drag point by an accurate pick when no snaps are
    /// enabled, or by a snap pick through PickPosition otherwise.
    /// </summary>
    private void CAM3DView_MouseMove(object sender, MouseEventArgs e)
    {
        if (mMeasureToolEnabled)
        {
            if (mMeasuringActive)
            {
                // Same Y flip and frame rotation as MouseDown, so the drag point is in the frame
                // DrawArrow expects.
                if (mSnapsManager.EnabledSnaps == SnapFlags.None)
                {
                    Point ptWinNew = new Point(e.X, e.Y);
                    ptWinNew.Y = CAM3DView.ClientRectangle.Height - ptWinNew.Y;

                    Vector3? pickPosition = CAM3DView.Pick(new Vector2(ptWinNew.X, ptWinNew.Y), View3DControl.PickType.AccurateShape);

                    if (pickPosition != null)
                    {
                        Matrix4 pcMatrix = Matrix4.Identity;
                        pcMatrix.Matrix3 *= Matrix3.EulerAnglesXYZ(-Math.PI * 0.5, 0, 0);

                        mMeasureDragPos = pcMatrix * pickPosition.Value;

                        CAM3DView.Invalidate();
                    }
                }
                else
                {
                    Point ptWinNew = new Point(e.X, e.Y);
                    ptWinNew.Y = CAM3DView.ClientRectangle.Height - ptWinNew.Y;
                    PickPosition(ptWinNew);
                }
            }
        }

        if (e.Button == MouseButtons.Left)
        {
            mShowFaceLabels = true;

            if (mMoveToolEnabled)
            {
                CAM3DView.Camera.Pan(new Point(e.X, e.Y), CAM3DView.ClientRectangle);
            }

            if (mZoomToolEnabled)
            {
                CAM3DView.Camera.Zoom(e.Y, CAM3DView.ClientRectangle.Height);
            }

            if (mRotateToolEnabled)
            {
                CAM3DView.Camera.Rotate(new Point(e.X, e.Y), CAM3DView.ClientRectangle);
            }
        }
    } 
    /// <summary>
    /// Unit normal of a triangle from the cross product of its two edges from t1; for (0,0,0),
    /// (1,0,0), (0,1,0) it is (0,0,1), and reversing the winding flips it.
    /// </summary>
    private Vector3 GetTriangleNormal(Vector3 t1, Vector3 t2, Vector3 t3)  
    {
        Vector3 U = t2 - t1;
        Vector3 V = t3 - t1;

         Vector3 Normal = CrossProduct(U, V);
        
        Normal.Normalize();
        return Normal;
    }
    /// <summary>
    /// Right-handed cross product; for (1,0,0) and (0,1,0) the result is (0,0,1).
    /// </summary>
    private Vector3 CrossProduct(Vector3 one, Vector3 two)
    {
        Vector3 RetV = new Vector3();

        RetV.X = (one.Y * two.Z) - (two.Y * one.Z);
        RetV.Y = (one.Z * two.X) - (two.Z * one.X);
        RetV.Z = (one.X * two.Y) - (two.X * one.Y);


        return(RetV);
    }

    /// <summary>
    /// Click handler for snap picks: it decodes plate, snap group and item as in
    /// Custom_PickResultMoveEvent, then sets the start point on the first click and the end point
    /// on the second.
    /// </summary>
    private void Custom_PickResultEvent(TALLENEX.Shared.Graphics3D.PickResultEventArgs eventArgs)
    {
        PickResult pickResult = eventArgs.PickResult;

        CamSolids regenerator = mCamControl.SolidUpdater;

        if ((pickResult.Children.Count > 0) && (regenerator != null))
        {
            pickResult = pickResult.Children[0];

            int plateIndx = pickResult.GetMinDepthChild();

            if (plateIndx != -1)
            {
                if (plateIndx < regenerator.RendrablePlates.Count)
                {
                    RenderableSolid plateToPickResult = regenerator.RendrablePlates[plateIndx].RenderableSolid;

                    if (plateToPickResult != null)
                    {

                        pickResult = pickResult.Children[plateIndx];
                        // Face hits are not handled here and fall to the default case, so a click
                        // on a face snap changes nothing.
                        SnapGroupType type = (SnapGroupType)pickResult.GetMinDepthChild();

                        switch (type)
                        {
                            case SnapGroupType.Model:
                            default:
                                break;

                            case SnapGroupType.Edge:
                                {
                                    int edgeIndx = pickResult.GetMinDepthChild();
                                    pickResult = pickResult.Children[pickResult.GetMinDepthChild()];
                                    int temp = pickResult.GetMinDepthChild();
                                    Vector3 edgeDirection = plateToPickResult.GetEdgeVertex(edgeIndx + 1) - plateToPickResult.GetEdgeVertex(edgeIndx);
                                    edgeDirection.Normalize();

                                    // Each snap case toggles the same way: with no measurement
                                    // active the hit becomes the start, otherwise it becomes the
                                    // end and measuring stops.
                                    if (mMeasuringActive == false)
                                    {
                                        mMeasureStartPos = plateToPickResult.GetEdgeVertex(edgeIndx) + (edgeDirection * (double)temp);
                                        mMeasuringActive = true;
                                    }
                                    else
                                    {
                                        mMeasureEndPos = plateToPickResult.GetEdgeVertex(edgeIndx) + (edgeDirection * (double)temp);
                                        mMeasuringActive = false;
                                    }

                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.Vertex:
                                {
                                    uint vertexIndx = (uint)pickResult.GetMinDepthChild();

                                    if (mMeasuringActive == false)
                                    {
                                        mMeasureStartPos = plateToPickResult.GetVertexPos(vertexIndx);
                                        mMeasuringActive = true;
                                    }
                                    else
                                    {
                                        mMeasureEndPos = plateToPickResult.GetVertexPos(vertexIndx);
                                        mMeasuringActive = false;
                                    }

                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.MidPoint:
                                {
                                    uint edgeNumber = (uint)pickResult.GetMinDepthChild();
                                    double edgeLengthRounded = (plateToPickResult.GetEdgeVertex((int)((edgeNumber * 2) + 1)) - plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2))).Length;
                                    Vector3 edgeDirection = plateToPickResult.GetEdgeVertex((int)((edgeNumber * 2) + 1)) - plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2));
                                    edgeDirection.Normalize();

                                    if (mMeasuringActive == false)
                                    {
                                        mMeasureStartPos = plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2)) + (edgeDirection * (edgeLengthRounded * 0.5));
                                        mMeasuringActive = true;
                                    }
                                    else
                                    {
                                        mMeasureEndPos = plateToPickResult.GetEdgeVertex((int)(edgeNumber * 2)) + (edgeDirection * (edgeLengthRounded * 0.5));
                                        mMeasuringActive = false;
                                    }

                                    this.CAM3DView.Invalidate();
                                    break;
                                }

                            case SnapGroupType.Hole:
                                {
                                    uint holeIndx = (uint)pickResult.GetMinDepthChild();

                                    Vector3 center = regenerator.RenderableSolidsHoles[(int)holeIndx].GetBoundingBox(Matrix4.Identity).Centre;

                                    if (mMeasuringActive == false)
                                    {
                                        mMeasureStartPos = center;
                                        mMeasuringActive = true;
                                    }
                                    else
                                    {
                                        mMeasureEndPos = center;
                                        mMeasuringActive = false;
                                    }

                                    this.CAM3DView.Invalidate();
                                    break;
                                }
                            // The name is an edge vertex index, 2i or 2i+1, so it indexes
                            // GetEdgeVertex directly.
                            case SnapGroupType.End:

                                uint ind = (uint)pickResult.GetMinDepthChild();

                                if (mMeasuringActive == false)
                                {
                                    mMeasureStartPos = plateToPickResult.GetEdgeVertex((int)ind);
                                    mMeasuringActive = true;
                                }
                                else
                                {
                                    mMeasureEndPos = plateToPickResult.GetEdgeVertex((int)ind);
                                    mMeasuringActive = false;
                                }

                                this.CAM3DView.Invalidate();
                                break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs a 15 by 15 pixel snap pick around a bottom-origin point and routes the result to the
    /// hover handler.
    /// </summary>
    private void PickPosition(Point pickPoint)
    {
        Vector2 snapBounds = new Vector2(15, 15);
        CAM3DView.CustomPick(new Vector2(pickPoint.X, pickPoint.Y), snapBounds, Custom_PickDrawEvent, Custom_PickResultMoveEvent);
    }
    /// <summary>
    /// For accurate picks the nearest hit depth is turned into a world position through the camera;
    /// other pick types keep their location.
    /// </summary>
    private void CAM3DView_PickResultEvent(PickResultEventArgs eventArgs)
    {
        if (eventArgs.PickType == View3DControl.PickType.AccurateShape)
        {
            eventArgs.PickLocation = CAM3DView.Camera.GetWorldPickPosition(eventArgs.PickResult.MinDepth);
        }
    }
    /// <summary>
    /// Pick pass for plain picks: every plate solid is drawn in the standard rotated frame under
    /// name 1, so a hit returns a depth on the piece surface.
    /// </summary>
    private void CAM3DView_PickDrawEvent()
    {
        CamSolids regenerator = mCamControl.SolidUpdater;
        if (regenerator != null)
        {
            for (int plateIndx = 0; plateIndx < regenerator.RendrablePlates.Count; plateIndx++)
            {
                RenderableSolid plateToPickDraw = regenerator.RendrablePlates[plateIndx].RenderableSolid;
                if (plateToPickDraw != null)
                {
                    // One name is shared by all plates, so plain picks give only a position, not
                    // which plate was hit.
                    Render.Impl.PushName(1u);
                    plateToPickDraw.Draw(PieceTransformations.StandardPieceRotation, Color.Black, Color.Empty);
                    Render.Impl.PopName();
                }
            }
        }
    }

    /// <summary>
    /// Keeps editing tied to the 2D tab: the holes grid and the form's tool buttons are editable
    /// only on the 2D tab with a file loaded.
    /// </summary>
    private void DisplaysTab_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
    {
        bool is3DViewActive = IsTab3DView(e.Tab);
        bool hasCamFile = mCamControl.PieceView != null;

        // Grid editability is updated even with no file, so the grid stays read-only until a piece
        // exists.
        HolesViewControl.SetGridEditability(!is3DViewActive && hasCamFile);

        if (hasCamFile)
        {
            if (is3DViewActive)
            {
                CamSolids regenerator = mCamControl.SolidUpdater;

                if (regenerator != null)
                {
                    // Entering the 3D tab makes sure the solid boundary data is current before it
                    // is drawn.
                    regenerator.EnsureBRepsAreCurrent();
                }
            }

            // Tool buttons are updated only when the parent form is a CamForm; other hosts are
            // left alone.
            if (this.ParentForm is TALLENEX.Applications.Cam.Forms.CamForm form)
            {
                form.UpdateToolButtonsEnability(!is3DViewActive && hasCamFile);
            }
        }
    }

    /// <summary>
    /// Tabs are told apart by their Key, set to "2D" and "3D" in InitializeComponent; a null tab is
    /// not the 3D view.
    /// </summary>
    static bool IsTab3DView(Infragistics.Win.UltraWinTabControl.UltraTab tab)
    {
        return (tab != null) && (tab.Key == "3D");
    }


    private void mDockManager_BeforeDockChange(object sender, Infragistics.Win.UltraWinDock.BeforeDockChangeEventArgs e)
    {

    }

    /// <summary>
    /// Disposes designer-created components such as the dock manager when called from Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: creates the five side panels and their dock areas, the 2D tab holding the
    /// CamControl and an empty 3D tab page that CreateView3DControl fills at runtime.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamContainerControl));
        Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)3, new System.Guid("6a084c44-4d96-4e67-83c1-98d91eded7a3"));
        Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("cdc526ed-d71d-4cdf-8b42-56e5c6ef95f0"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("6a084c44-4d96-4e67-83c1-98d91eded7a3"), -1);
        Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)1, new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c"));
        Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("9adc02bb-7e60-46a7-9623-62343ebcb71e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c"), -1);
        Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)2, new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae"));
        Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("18c8ba62-9447-4535-a0af-dc8c269b7c4c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae"), -1);
        Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)2, new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17"));
        Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane4 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0ed067db-75f7-48f2-9cea-e4df2469bf86"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17"), -1);
        Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane5 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)2, new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b"));
        Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane5 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("65ec160d-2823-4f21-8db2-9d4a599c341c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b"), -1);
        Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
        Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
        this.mHolesViewControl = new HolesViewControl();
        this.mCamPropertiesControl = new CamPropertiesControl();
        this.mCopeEditControl = new CopeEditControl();
        this.mChopExtendControl = new ChopExtendControl();
        this.mHoleEditControl = new HoleEditControl();
        this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
        this.mCamControl = new CamControl();
        this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
        this.mDockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
        this._CamContainerControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
        this._CamContainerControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
        this._CamContainerControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
        this._CamContainerControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
        this._CamContainerControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
        this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
        this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
        this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
        this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
        this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
        this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
        this.DisplaysTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
        this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
        this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
        this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
        this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
        this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
        this.ultraTabPageControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mDockManager)).BeginInit();
        this.windowDockingArea1.SuspendLayout();
        this.dockableWindow4.SuspendLayout();
        this.dockableWindow1.SuspendLayout();
        this.windowDockingArea3.SuspendLayout();
        this.dockableWindow2.SuspendLayout();
        this.dockableWindow3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DisplaysTab)).BeginInit();
        this.DisplaysTab.SuspendLayout();
        this.windowDockingArea2.SuspendLayout();
        this.windowDockingArea4.SuspendLayout();
        this.windowDockingArea5.SuspendLayout();
        this.dockableWindow5.SuspendLayout();
        this.SuspendLayout();
        // 
        // mHolesViewControl
        // 
        this.mHolesViewControl.BackColor = System.Drawing.Color.Transparent;
        resources.ApplyResources(this.mHolesViewControl, "mHolesViewControl");
        this.mHolesViewControl.CamControl = null;
        ((TALLENEX.Shared.Controls.BaseControls.BaseControl)this.mHolesViewControl).ContextHelpID = 0;
        ((TALLENEX.Shared.Controls.BaseControls.BaseControl)this.mHolesViewControl).FormBackgroundStyle = (TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle)2;
        this.mHolesViewControl.Name = "mHolesViewControl";
        this.mHolesViewControl.ResetGridLayoutsVisible = false;
        ((TALLENEX.Shared.Controls.BaseControls.BaseControl)this.mHolesViewControl).TransparentBackground = false;
        // 
        // mCamPropertiesControl
        // 
        this.mCamPropertiesControl.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        resources.ApplyResources(this.mCamPropertiesControl, "mCamPropertiesControl");
        this.mCamPropertiesControl.CamControl = null;
        this.mCamPropertiesControl.ContextHelpID = 0;
        this.mCamPropertiesControl.FormBackgroundStyle = (TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle)0;
        this.mCamPropertiesControl.Name = "mCamPropertiesControl";
        this.mCamPropertiesControl.PropertiesChanged = false;
        this.mCamPropertiesControl.TransparentBackground = false;
        // 
        // mCopeEditControl
        // 
        this.mCopeEditControl.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        resources.ApplyResources(this.mCopeEditControl, "mCopeEditControl");
        this.mCopeEditControl.CamControl = null;
        this.mCopeEditControl.ContextHelpID = 0;
        this.mCopeEditControl.FormBackgroundStyle = (TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle)0;
        this.mCopeEditControl.Name = "mCopeEditControl";
        this.mCopeEditControl.TransparentBackground = false;
        // 
        // mChopExtendControl
        // 
        this.mChopExtendControl.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        resources.ApplyResources(this.mChopExtendControl, "mChopExtendControl");
        this.mChopExtendControl.CamControl = null;
        this.mChopExtendControl.ContextHelpID = 0;
        this.mChopExtendControl.FormBackgroundStyle = (TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle)0;
        this.mChopExtendControl.Name = "mChopExtendControl";
        this.mChopExtendControl.TransparentBackground = false;
        // 
        // mHoleEditControl
        // 
        this.mHoleEditControl.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        resources.ApplyResources(this.mHoleEditControl, "mHoleEditControl");
        this.mHoleEditControl.CamControl = null;
        this.mHoleEditControl.ContextHelpID = 0;
        this.mHoleEditControl.FormBackgroundStyle = (TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle)0;
        this.mHoleEditControl.HoleGroupProperties = null;
        this.mHoleEditControl.Name = "mHoleEditControl";
        this.mHoleEditControl.TransparentBackground = false;
        // 
        // ultraTabPageControl1
        // 
        this.ultraTabPageControl1.Controls.Add(this.mCamControl);
        resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
        this.ultraTabPageControl1.Name = "ultraTabPageControl1";
        // 
        // mCamControl
        // 
        this.mCamControl.AllowDrop = true;
        this.mCamControl.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.mCamControl, "mCamControl");
        this.mCamControl.ImperialPrecision = 16;
        this.mCamControl.Mode = DisplayMode.StruCad;
        this.mCamControl.Name = "mCamControl";
        this.mCamControl.PieceView = null;
        this.mCamControl.UndoManager = null;
        this.mCamControl.Units = (TALLENEX.Shared.Utility.UnitsOfMeasurement)0;
        this.mCamControl.ViewOffset = ((System.Drawing.PointF)(resources.GetObject("mCamControl.ViewOffset")));
        this.mCamControl.ViewOnlyMode = false;
        this.mCamControl.ViewScale = 0.1279632F;
        // 
        // ultraTabPageControl2
        // 
        resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
        this.ultraTabPageControl2.Name = "ultraTabPageControl2";
        // 
        // mDockManager
        // 
        this.mDockManager.AnimationEnabled = false;
        this.mDockManager.BorderStyleUnpinnedTabArea = (Infragistics.Win.UIElementBorderStyle)15;
        this.mDockManager.CaptionButtonStyle = (Infragistics.Win.UIElementButtonStyle)16;
        this.mDockManager.CaptionStyle = (Infragistics.Win.UltraWinDock.CaptionStyle)6;
        this.mDockManager.CompressUnpinnedTabs = false;
        dockAreaPane1.ChildPaneStyle = (Infragistics.Win.UltraWinDock.ChildPaneStyle)0;
        dockAreaPane1.DockedBefore = new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c");
        dockableControlPane1.Control = this.mHolesViewControl;
        dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(337, 159, 439, 326);
        dockableControlPane1.Size = new System.Drawing.Size(100, 100);
        resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
        dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
        dockableControlPane1});
        dockAreaPane1.Size = new System.Drawing.Size(850, 113);
        dockAreaPane2.ChildPaneStyle = (Infragistics.Win.UltraWinDock.ChildPaneStyle)0;
        dockAreaPane2.DockedBefore = new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae");
        dockableControlPane2.Control = this.mCamPropertiesControl;
        dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(88, 45, 276, 347);
        dockableControlPane2.Size = new System.Drawing.Size(100, 100);
        resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
        dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
        dockableControlPane2});
        dockAreaPane2.Size = new System.Drawing.Size(250, 367);
        dockAreaPane3.Closed = true;
        dockAreaPane3.DockedBefore = new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17");
        dockableControlPane3.Control = this.mCopeEditControl;
        dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(163, 179, 286, 455);
        dockableControlPane3.Size = new System.Drawing.Size(100, 100);
        resources.ApplyResources(dockableControlPane3, "dockableControlPane3");
        dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
        dockableControlPane3});
        dockAreaPane3.Size = new System.Drawing.Size(260, 367);
        dockAreaPane4.DockedBefore = new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b");
        dockableControlPane4.Control = this.mChopExtendControl;
        dockableControlPane4.OriginalControlBounds = new System.Drawing.Rectangle(486, 3, 276, 355);
        dockableControlPane4.Size = new System.Drawing.Size(100, 100);
        resources.ApplyResources(dockableControlPane4, "dockableControlPane4");
        dockAreaPane4.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
        dockableControlPane4});
        dockAreaPane4.Size = new System.Drawing.Size(95, 367);
        dockAreaPane5.ChildPaneStyle = (Infragistics.Win.UltraWinDock.ChildPaneStyle)0;
        dockableControlPane5.Control = this.mHoleEditControl;
        dockableControlPane5.OriginalControlBounds = new System.Drawing.Rectangle(207, 201, 286, 580);
        dockableControlPane5.Size = new System.Drawing.Size(100, 100);
        resources.ApplyResources(dockableControlPane5, "dockableControlPane5");
        dockAreaPane5.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
        dockableControlPane5});
        dockAreaPane5.Size = new System.Drawing.Size(95, 367);
        this.mDockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
        dockAreaPane1,
        dockAreaPane2,
        dockAreaPane3,
        dockAreaPane4,
        dockAreaPane5});
        this.mDockManager.DragIndicatorStyle = (Infragistics.Win.UltraWinDock.DragIndicatorStyle)3;
        this.mDockManager.DragWindowStyle = (Infragistics.Win.UltraWinDock.DragWindowStyle)3;
        this.mDockManager.HostControl = this;
        this.mDockManager.ShowCloseButton = false;
        this.mDockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
        this.mDockManager.UnpinnedTabStyle = (Infragistics.Win.UltraWinTabs.TabStyle)11;
        this.mDockManager.WindowStyle = (Infragistics.Win.UltraWinDock.WindowStyle)6;
        this.mDockManager.BeforeDockChange += new Infragistics.Win.UltraWinDock.BeforeDockChangeEventHandler(this.mDockManager_BeforeDockChange);
        // 
        // _CamContainerControlUnpinnedTabAreaLeft
        // 
        resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaLeft, "_CamContainerControlUnpinnedTabAreaLeft");
        this._CamContainerControlUnpinnedTabAreaLeft.Name = "_CamContainerControlUnpinnedTabAreaLeft";
        this._CamContainerControlUnpinnedTabAreaLeft.Owner = this.mDockManager;
        // 
        // _CamContainerControlUnpinnedTabAreaRight
        // 
        resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaRight, "_CamContainerControlUnpinnedTabAreaRight");
        this._CamContainerControlUnpinnedTabAreaRight.Name = "_CamContainerControlUnpinnedTabAreaRight";
        this._CamContainerControlUnpinnedTabAreaRight.Owner = this.mDockManager;
        // 
        // _CamContainerControlUnpinnedTabAreaTop
        // 
        resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaTop, "_CamContainerControlUnpinnedTabAreaTop");
        this._CamContainerControlUnpinnedTabAreaTop.Name = "_CamContainerControlUnpinnedTabAreaTop";
        this._CamContainerControlUnpinnedTabAreaTop.Owner = this.mDockManager;
        // 
        // _CamContainerControlUnpinnedTabAreaBottom
        // 
        resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaBottom, "_CamContainerControlUnpinnedTabAreaBottom");
        this._CamContainerControlUnpinnedTabAreaBottom.Name = "_CamContainerControlUnpinnedTabAreaBottom";
        this._CamContainerControlUnpinnedTabAreaBottom.Owner = this.mDockManager;
        // 
        // _CamContainerControlAutoHideControl
        // 
        resources.ApplyResources(this._CamContainerControlAutoHideControl, "_CamContainerControlAutoHideControl");
        this._CamContainerControlAutoHideControl.Name = "_CamContainerControlAutoHideControl";
        this._CamContainerControlAutoHideControl.Owner = this.mDockManager;
        // 
        // windowDockingArea1
        // 
        this.windowDockingArea1.Controls.Add(this.dockableWindow4);
        resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
        this.windowDockingArea1.Name = "windowDockingArea1";
        this.windowDockingArea1.Owner = this.mDockManager;
        // 
        // dockableWindow4
        // 
        this.dockableWindow4.Controls.Add(this.mHolesViewControl);
        resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
        this.dockableWindow4.Name = "dockableWindow4";
        this.dockableWindow4.Owner = this.mDockManager;
        // 
        // dockableWindow1
        // 
        this.dockableWindow1.Controls.Add(this.mCamPropertiesControl);
        resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
        this.dockableWindow1.Name = "dockableWindow1";
        this.dockableWindow1.Owner = this.mDockManager;
        // 
        // windowDockingArea3
        // 
        this.windowDockingArea3.Controls.Add(this.dockableWindow1);
        resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
        this.windowDockingArea3.Name = "windowDockingArea3";
        this.windowDockingArea3.Owner = this.mDockManager;
        // 
        // dockableWindow2
        // 
        this.dockableWindow2.Controls.Add(this.mCopeEditControl);
        resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
        this.dockableWindow2.Name = "dockableWindow2";
        this.dockableWindow2.Owner = this.mDockManager;
        // 
        // dockableWindow3
        // 
        this.dockableWindow3.Controls.Add(this.mChopExtendControl);
        resources.ApplyResources(this.dockableWindow3, "dockableWindow3");
        this.dockableWindow3.Name = "dockableWindow3";
        this.dockableWindow3.Owner = this.mDockManager;
        // 
        // DisplaysTab
        // 
        this.DisplaysTab.Controls.Add(this.ultraTabSharedControlsPage1);
        this.DisplaysTab.Controls.Add(this.ultraTabPageControl1);
        this.DisplaysTab.Controls.Add(this.ultraTabPageControl2);
        resources.ApplyResources(this.DisplaysTab, "DisplaysTab");
        this.DisplaysTab.Name = "DisplaysTab";
        this.DisplaysTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
        this.DisplaysTab.Style = (Infragistics.Win.UltraWinTabControl.UltraTabControlStyle)13;
        ultraTab1.Key = "2D";
        ultraTab1.TabPage = this.ultraTabPageControl1;
        resources.ApplyResources(ultraTab1, "ultraTab1");
        ultraTab1.ForceApplyResources = "";
        ultraTab2.Key = "3D";
        ultraTab2.TabPage = this.ultraTabPageControl2;
        resources.ApplyResources(ultraTab2, "ultraTab2");
        ultraTab2.ForceApplyResources = "";
        this.DisplaysTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
        ultraTab1,
        ultraTab2});
        this.DisplaysTab.TabsPerRow = 2;
        this.DisplaysTab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.DisplaysTab_SelectedTabChanged);
        // 
        // ultraTabSharedControlsPage1
        // 
        resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
        this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
        // 
        // windowDockingArea2
        // 
        this.windowDockingArea2.Controls.Add(this.dockableWindow2);
        resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
        this.windowDockingArea2.Name = "windowDockingArea2";
        this.windowDockingArea2.Owner = this.mDockManager;
        // 
        // windowDockingArea4
        // 
        this.windowDockingArea4.Controls.Add(this.dockableWindow3);
        resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
        this.windowDockingArea4.Name = "windowDockingArea4";
        this.windowDockingArea4.Owner = this.mDockManager;
        // 
        // windowDockingArea5
        // 
        this.windowDockingArea5.Controls.Add(this.dockableWindow5);
        resources.ApplyResources(this.windowDockingArea5, "windowDockingArea5");
        this.windowDockingArea5.Name = "windowDockingArea5";
        this.windowDockingArea5.Owner = this.mDockManager;
        // 
        // dockableWindow5
        // 
        this.dockableWindow5.Controls.Add(this.mHoleEditControl);
        resources.ApplyResources(this.dockableWindow5, "dockableWindow5");
        this.dockableWindow5.Name = "dockableWindow5";
        this.dockableWindow5.Owner = this.mDockManager;
        // 
        // CamContainerControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._CamContainerControlAutoHideControl);
        this.Controls.Add(this.DisplaysTab);
        this.Controls.Add(this.windowDockingArea2);
        this.Controls.Add(this.windowDockingArea5);
        this.Controls.Add(this.windowDockingArea4);
        this.Controls.Add(this.windowDockingArea3);
        this.Controls.Add(this.windowDockingArea1);
        this.Controls.Add(this._CamContainerControlUnpinnedTabAreaTop);
        this.Controls.Add(this._CamContainerControlUnpinnedTabAreaBottom);
        this.Controls.Add(this._CamContainerControlUnpinnedTabAreaLeft);
        this.Controls.Add(this._CamContainerControlUnpinnedTabAreaRight);
        this.Name = "CamContainerControl";
        this.ultraTabPageControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.mDockManager)).EndInit();
        this.windowDockingArea1.ResumeLayout(false);
        this.dockableWindow4.ResumeLayout(false);
        this.dockableWindow1.ResumeLayout(false);
        this.windowDockingArea3.ResumeLayout(false);
        this.dockableWindow2.ResumeLayout(false);
        this.dockableWindow3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.DisplaysTab)).EndInit();
        this.DisplaysTab.ResumeLayout(false);
        this.windowDockingArea2.ResumeLayout(false);
        this.windowDockingArea4.ResumeLayout(false);
        this.windowDockingArea5.ResumeLayout(false);
        this.dockableWindow5.ResumeLayout(false);
        this.ResumeLayout(false);
    }

}
