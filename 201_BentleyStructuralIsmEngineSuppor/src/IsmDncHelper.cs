using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnNavigator;
using Bentley.ECSystem.Repository;

namespace Bentley.Structural.Ism.Engine.Support
{
    ///<summary>Helper methods that drive the navigation, display and printing of a DgnNavigatorControl.</summary>
    public class IsmDncHelper
    {
        ///<summary>Returns true indicating whether there is a manipulation into the past is available.</summary>
        public static bool HasViewPrevious(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null == dgnNavigatorPanel)
            {
                return false;
            }
            return dgnNavigatorPanel.HasViewPrevious();
        }

        ///<summary>Returns true indicating whether there is a manipulation into the future is available.</summary>
        public static bool HasViewNext(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null == dgnNavigatorPanel)
            {
                return false;
            }
            return dgnNavigatorPanel.HasViewNext();
        }

        ///<summary>Returns true when the display style of the current view uses transparency.</summary>
        public static bool IsShowingTransparent(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null == dgnNavigatorPanel)
            {
                return false;
            }
            // Each step can yield null; any missing link is reported as not transparent rather
            // than throwing.
            DisplayStyle displayStyle = dgnNavigatorPanel.GetDisplayStyleForCurrentView();
            if (null == displayStyle)
            {
                return false;
            }
            ViewDisplayOverrides viewDisplayOverrides = displayStyle.GetOverrides();
            if (null == viewDisplayOverrides)
            {
                return false;
            }
            return viewDisplayOverrides.OverrideUseTransparency;
        }

        ///<summary>Sets the DgnNavigatorPanel ready to select elements</summary>
        public static void StartSelection(DgnNavigatorControl dgnNavigatorControl)
        {
            // Calls Select on the panel type itself, not on the control's panel, so the
            // dgnNavigatorControl argument is never read here.
            DgnNavigatorPanel.Select();
        }

        ///<summary>Sets the DgnNavigatorPanel ready to pan the view</summary>
        public static void StartPanView(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.PanView();
            }
        }

        ///<summary>Sets the DgnNavigatorPanel ready to walk the view</summary>
        public static void StartWalk(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.Walk();
            }
        }

        ///<summary>Sets the DgnNavigatorPanel ready to fly the view</summary>
        public static void StartFly(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.Fly();
            }
        }

        ///<summary>Sets the DgnNavigatorPanel ready to rotate the view</summary>
        public static void StartRotateView(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.RotateView();
            }
        }

        ///<summary>Sets the DgnNavigatorPanel ready to zoom the view</summary>
        public static void StartZoomView(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.ZoomView();
            }
        }

        ///<summary>Sets the DgnNavigatorPanel ready to window area for a new view</summary>
        public static void StartWindowArea(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.ChangeWindowArea();
            }
        }

        ///<summary>Perform a fit view for the DgnNavigatorPanel</summary>
        public static void DoFitView(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.FitView();
            }
        }

        ///<summary>Retrieves the navigation more into the past.</summary>
        public static void DoViewPrevious(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.ViewPrevious();
            }
        }

        ///<summary>Retrieves the navigation more into the future.</summary>
        public static void DoViewNext(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.ViewNext();
            }
        }

        ///<summary>Perform a measure function.</summary>
        public static void StartMeasure(DgnNavigatorControl dgnNavigatorControl)
        {
            // Snap is set before measuring so measured points land on the nearest line end or
            // center, using a divisor of 2.
            SetSnapNearestKeyPoint(dgnNavigatorControl);

            // Like selection, this calls Measure on the panel type rather than on the panel found
            // for the control.
            DgnNavigatorPanel.Measure();
        }

        ///<summary>Perform a print function.</summary>
        public static void DoPrint(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                // Prints without a progress control.
                dgnNavigatorPanel.Print(null as IProgressControl);
            }
        }

        ///<summary>Clears the previous pan/zoom stack. Should typically be called after making a sweeping change to the DgnNavigatorPanel DgnFile.</summary>
        public static void ClearViewUndo(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.ClearViewUndo();
            }
        }

        ///<summary>Change the View to no camera whether it has a camera or not.</summary>
        public static void ApplyNoCamera(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            // The camera is only switched off when it is on, so a view without a camera is left
            // untouched.
            if ((null != dgnNavigatorPanel) && dgnNavigatorPanel.CameraState)
            {
                dgnNavigatorPanel.CameraState = false;
            }
        }

        ///<summary>Apply detail display soft overrides to the view.</summary>
        public static void ApplyDetailDisplay(DgnNavigatorControl dgnNavigatorControl, bool showDetails)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                // A fresh override object is applied each time, so only the Patterns flag is set
                // here.
                var viewFlagOverrides = new Bentley.DgnNavigator.ViewFlagOverrides();
                viewFlagOverrides.Patterns = showDetails;
                dgnNavigatorPanel.SetViewFlagOverrides(viewFlagOverrides);
            }
        }

        ///<summary>Returns true when the detail display overrides (patterns) are applied to the view.</summary>
        public static bool IsShowingDetail(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null == dgnNavigatorPanel)
            {
                return false;
            }
            var viewFlagOverrides = dgnNavigatorPanel.ViewFlagOverrides as Bentley.DgnNavigator.ViewFlagOverrides;
            return (null != viewFlagOverrides) && (true == viewFlagOverrides.Patterns);
        }

        ///<summary>Set the snap mode to snap to Nearest. The active keypoint divisor is 2 to put the data point at the nearest line end or line center.</summary>
        public static void SetSnapNearestKeyPoint(DgnNavigatorControl dgnNavigatorControl)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                // Snap mode 2 and divisor 2 are fixed values; a divisor of 2 splits a line into
                // halves, giving ends and midpoint as key points.
                int nearestKeyPointSnapMode = 2;
                dgnNavigatorPanel.SnapMode = nearestKeyPointSnapMode;
                int defaultKeyPointDivisor = 2;
                dgnNavigatorPanel.KeyPointDivisor = defaultKeyPointDivisor;
            }
        }
        
        ///<summary>Shows the view in the transparent display style, or back in the file's normal one.</summary>
        public static void ApplyTransparent(DgnNavigatorControl dgnNavigatorControl, bool applyTransparent)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            DgnFile dgnFile = (null != dgnNavigatorPanel && null != dgnNavigatorPanel.DgnConnection) ? dgnNavigatorPanel.DgnConnection.DgnFile : null;
            if (null == dgnFile)
            {
                return;
            }
            DisplayStyle displayStyle = applyTransparent ? GetTransparentDisplayStyle(dgnFile) : GetNormalDisplayStyle(dgnFile);
            dgnNavigatorPanel.SetDisplayStyleForCurrentView(displayStyle);
            dgnNavigatorControl.SetViewTransparency(applyTransparent);
        }

        ///<summary>Measures in the user's units: imperial for the imperial setting, metric for the others.</summary>
        public static void SetMeasureUnits(DgnNavigatorControl dgnNavigatorControl, Bentley.Structural.Ism.Api_5_0.IsmUserUnits userUnits)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel(dgnNavigatorControl);
            if (null != dgnNavigatorPanel)
            {
                dgnNavigatorPanel.MeasureInImperialUnits = (Bentley.Structural.Ism.Api_5_0.IsmUserUnits.Imperial == userUnits);
            }
        }

        ///<summary>Gets the normal display style from the dgn file if it is present.</summary>
        private static DisplayStyle GetNormalDisplayStyle(DgnFile dgnFile)
        {
            string normalDisplayStyleName = "Smooth with Visible Edges";
            // Returns null when the style is absent; unlike the transparent style, the normal one
            // is never created.
            if (!DisplayStyleManager.DoesDisplayStyleExistInFile(normalDisplayStyleName, dgnFile))
            {
                return null;
            }
            return DisplayStyleManager.EnsureDisplayStyleIsInFile(new DisplayStyle(dgnFile, normalDisplayStyleName), dgnFile);
        }

        ///<summary>Creates the display style for transparent if it is not present in the file. When present the display style in the file takes precedence.</summary>
        private static DisplayStyle GetTransparentDisplayStyle(DgnFile dgnFile)
        {
            string transparentDisplayStyleName = "Transparent 50%";
            // A style already in the file wins over the built-in settings below, so edits saved in
            // the file are kept.
            if (DisplayStyleManager.DoesDisplayStyleExistInFile(transparentDisplayStyleName, dgnFile))
            {
                return DisplayStyleManager.EnsureDisplayStyleIsInFile(new DisplayStyle(dgnFile, transparentDisplayStyleName), dgnFile);
            }

            // We need to create a new display style for transparent.
            DisplayStyle transparentDisplayStyle = new DisplayStyle(dgnFile, transparentDisplayStyleName);
            // Smooth shading with visible edges, 50% transparency and a black background (color
            // index 0) make up the created style.
            transparentDisplayStyle.DisplayMode = MSRenderMode.SmoothShade;
            DisplayStyleFlags displayStyleFlags = transparentDisplayStyle.GetFlags();
            displayStyleFlags.OverrideBackgroundColor = true;
            displayStyleFlags.DisplayVisibleEdges = true;
            displayStyleFlags.ApplyEdgeStyleToLines = true;
            transparentDisplayStyle.SetFlags(displayStyleFlags);

            ViewDisplayOverrides viewDisplayOverrides = transparentDisplayStyle.GetOverrides();
            viewDisplayOverrides.OverrideUseTransparency = true;
            viewDisplayOverrides.Transparency = 0.50; // ISM's default transparency is 50%
            viewDisplayOverrides.BackgroundColor = 0; // ISM's default background color is black
            transparentDisplayStyle.SetOverrides(viewDisplayOverrides, dgnFile);

            transparentDisplayStyle.IsUsableForViews = true;

            // The new style is written into the file, so later calls find it through the existence
            // check above.
            return DisplayStyleManager.WriteDisplayStyleToFile(transparentDisplayStyle, dgnFile);
        }

        ///<summary>Accesses the DgnNavigatorPanel.</summary>
        private static DgnNavigatorPanel GetDgnNavigatorPanel(DgnNavigatorControl dgnNavigatorControl)
        {
            // A null control yields a null panel, which is why every public helper checks the
            // panel before use and quietly does nothing or returns false.
            return (null != dgnNavigatorControl) ? dgnNavigatorControl.DgnNavigatorPanel : null;
        }
    }
}
