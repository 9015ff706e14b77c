using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.Geometry;

using Bentley.DgnNavigator;
using Bentley.DgnPlatformNET;

using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Controls;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.DesignSync.Interfaces.DifferencingControlInterfaces;

#pragma warning disable CS1591

namespace Bentley.DesignSync.DesignViewer.Support
{
    /// <summary>
    /// Handler to view component instances in an open design file.
    /// </summary>
    public class ViewHandler : IComponentViewHandler
    {
        private double m_zoomFactor = 1.0;
        private bool m_zoom = false;
        private bool m_highlight = false;
        private bool m_isolate = false;
        private bool m_select = false;
        private IDgnNavigatorControlAdapter m_adapter;
        private bool m_selectingInstances;

        /// <summary>
        /// Construct a new instance of the ViewHandler class.
        /// </summary>
        public ViewHandler(IDgnNavigatorControlAdapter adapter)
        {
            SetDgnNavigatorControlAdapter(adapter);
        }

        /// <summary>
        /// Event handler for when component instances are selected from DgnNavigatorPanel.
        /// </summary>
        public event EventHandler<InstancesSelectedEventArgs> InstancesSelected;

        /// <summary>
        /// Event for when Display Status Colors mode is changing.
        /// </summary>
        public event OldToNewValueEventHandler<bool> DisplayStatusColorsChanging;

        /// <summary>
        /// Event for when Display Status Colors mode has changed.
        /// </summary>
        public event OldToNewValueEventHandler<bool> DisplayStatusColorsChanged;

        /// <summary>
        /// Gets and sets the zoom factor for when zooming along with highlight.
        /// </summary>
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set { m_zoomFactor = value; }
        }

        /// <summary>
        /// Gets or sets whether or not synchronization should zoom.
        /// </summary>
        public bool Zoom
        {
            get { return m_zoom; }
            set { m_zoom = value; }
        }

        /// <summary>
        /// Gets or sets whether or not synchronization should highlight.
        /// </summary>
        public bool Highlight
        {
            get { return m_highlight; }
            set { m_highlight = value; }
        }

        /// <summary>
        /// Gets or sets whether or not synchronization should isolate.
        /// </summary>
        public bool Isolate
        {
            get { return m_isolate; }
            set { m_isolate = value; }
        }

        /// <summary>
        /// Gets or sets whether or not synchronization should select.
        /// </summary>
        public bool SynchronizeSelection
        {
            get { return m_select; }
            set { m_select = value; }
        }

        /// <summary>
        /// Gets or sets Display Status Colors mode.
        /// </summary>
        public bool DisplayStatusColors
        {
            get
            {
                DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
                // With no adapter, no control or no panel, this reports false and is not an error.
                return (null != dgnNavigatorPanel) ? dgnNavigatorPanel.AreInstanceViewOverridesEnabled : false;
            }
            set
            {
                DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
                // Nothing happens, and no event is raised, when no panel is available or the mode
                // already has the requested value. Because the value is a bool, the old value is
                // always the negation of the new one, so the events receive (!value, value).
                if ((null != dgnNavigatorPanel) && (dgnNavigatorPanel.AreInstanceViewOverridesEnabled != value))
                {
                    // Order: the Changing event fires before the panel flag is written, and the
                    // Changed event fires after it. Refresh comes last so the view is redrawn with
                    // the new mode already active and after handlers have run.
                    OnDisplayStatusColorsChanging(!value, value);
                    dgnNavigatorPanel.AreInstanceViewOverridesEnabled = value;
                    OnDisplayStatusColorsChanged(!value, value);
                    dgnNavigatorPanel.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets and sets the display style for the current view of the currently open design file.
        /// </summary>
        public DisplayStyle DisplayStyle
        {
            get
            {
                DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
                // Returns null when no panel is available. Setting the value in that state does
                // nothing and does not redraw.
                return (null != dgnNavigatorPanel) ? dgnNavigatorPanel.GetDisplayStyleForCurrentView() : null;
            }
            set
            {
                DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
                if (null != dgnNavigatorPanel)
                {
                    dgnNavigatorPanel.SetDisplayStyleForCurrentView(value);
                    dgnNavigatorPanel.Refresh();
                }
            }
        }

        /// <summary>
        /// Zoom into a point.
        /// </summary>
        /// <param name="point">The point to zoom into.</param>
        public void ZoomAtPoint(DPoint3d point)
        {
            // Does nothing for any point, so zooming is left to the zoom flag passed to
            // ViewComponents.
            return;
        }

        /// <summary>
        /// Select a component.
        /// </summary>
        /// <param name="instances">Instances representing the component to select.</param>
        public void SelectComponents(IECInstance[] instances)
        {
            // m_selectingInstances blocks re-entry: pushing a selection into the panel can raise
            // the control's InstancesSelected event, and without the flag Dnc_InstancesSelected
            // would echo that selection back to the comparison tool, which could call
            // SelectComponents again in a loop.
            if ((null == m_adapter) || m_selectingInstances)
                return;

            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null != dgnNavigatorPanel)
            {
                // The flag is set only around the panel call and cleared straight after it. There
                // is no try/finally, so an exception from UpdateSelectionSet leaves the flag set,
                // and every later selection call and drawing selection is then ignored.
                m_selectingInstances = true;
                dgnNavigatorPanel.UpdateSelectionSet(instances);
                m_selectingInstances = false;
            }
        }

        /// <summary>
        /// Clears the selection set of the currently open design file.
        /// </summary>
        public void ClearSelection()
        {
            if ((null == m_adapter) || m_selectingInstances)
                return;

            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null != dgnNavigatorPanel)
            {
                m_selectingInstances = true;
                dgnNavigatorPanel.ClearSelectionSet();
                m_selectingInstances = false;
            }
        }

        /// <summary>
        /// View instances.
        /// </summary>
        /// <param name="components">Component instances to be viewed.</param>
        /// <param name="highlight">True to turn highlight on, false otherwise.</param>
        /// <param name="zoom">True to turn zoom on, false otherwise.</param>
        /// <param name="isolate">True to turn isolate on, false otherwise.</param>
        public void ViewComponents(IECInstance[] components, bool highlight, bool zoom, bool isolate)
        {
            // The adapter is checked on its own even though GetDgnNavigatorPanel also returns null
            // without one, so a missing adapter and a missing panel both end in a silent return.
            if (null == m_adapter)
                return;

            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null == dgnNavigatorPanel)
                return;

            // A null or empty array still reaches the panel as a single null instance, so the
            // panel can clear an earlier highlight, zoom or isolation instead of leaving it in
            // place. One instance uses the single-instance call, and two or more use the list
            // call.
            if (null == components || 0 == components.Length)
                dgnNavigatorPanel.SynchGraphicsWithInstance(null, highlight, zoom, isolate);
            else if (1 == components.Length)
                dgnNavigatorPanel.SynchGraphicsWithInstance(components[0], highlight, zoom, isolate);
            else
                dgnNavigatorPanel.SynchGraphicsWithInstances(components, highlight, zoom, isolate);
        }

        /// <summary>
        /// Color code instances.
        /// </summary>
        /// <param name="instanceViewOverrides">The instance view overrides containing the instances and colors to superimpose.</param>
        public virtual void ColorCodeComponents(IEnumerable<Bentley.DesignSync.Interfaces.InstanceViewOverrides> instanceViewOverrides)
        {
            // Unlike the selection and view methods, this does not check m_adapter separately. A
            // null sequence would throw in the loop below, while an empty one passes an empty list
            // to the panel.
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null == dgnNavigatorPanel)
                return;
            
            List<IInstanceViewOverrides> list = new List<IInstanceViewOverrides>();
            foreach (Bentley.DesignSync.Interfaces.InstanceViewOverrides instanceViewOverride in instanceViewOverrides)
                list.Add(ConvertToDgnNavigatorInstanceViewOverrides(instanceViewOverride));

            // No Refresh is called here, unlike the display style and view flag setters, so when
            // the change shows up is up to the panel.
            dgnNavigatorPanel.SetInstanceViewOverrides(list);
        }

        /// <summary>
        /// Set the view flag overrides of the open design file view.
        /// </summary>
        /// <param name="viewFlagOverrides">The view flag overrides to apply.</param>
        public void SetViewFlagOverrides(Bentley.DesignSync.Interfaces.ViewFlagOverrides viewFlagOverrides)
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null == dgnNavigatorPanel)
                return;

            // A null argument is converted to null and passed on, leaving the panel to decide what
            // a null override set means. The view is redrawn afterwards so the flags appear right
            // away.
            dgnNavigatorPanel.SetViewFlagOverrides(ConvertToDgnNavigatorViewFlagOverrides(viewFlagOverrides));
            dgnNavigatorPanel.Refresh();
        }

        /// <summary>
        /// Remove the view flag overrides of the open design file view.
        /// </summary>
        public void RemoveViewFlagOverrides()
        {
            DgnNavigatorPanel dgnNavigatorPanel = GetDgnNavigatorPanel();
            if (null == dgnNavigatorPanel)
                return;

            // The view is redrawn so that removing the overrides shows at once.
            dgnNavigatorPanel.RemoveViewFlagOverrides();
            dgnNavigatorPanel.Refresh();
        }

        /// <summary>
        /// Sets the DgnNavigatorControl adapter to be used by this instance of ViewHandler.
        /// </summary>
        public void SetDgnNavigatorControlAdapter(IDgnNavigatorControlAdapter adapter)
        {
            // The adapter is stored even when it is null. After that, every view operation returns
            // early and no drawing selection is forwarded.
            m_adapter = adapter;
            if (null != m_adapter)
            {
                DgnNavigatorControl dnc = m_adapter.GetDgnNavigatorControl();
                if (null != dnc)
                {
                    // Removing before adding keeps exactly one subscription to this control, so
                    // calling this method again with the same adapter does not raise
                    // InstancesSelected twice. A control from an earlier adapter is never
                    // unsubscribed here and keeps calling this handler.
                    dnc.InstancesSelected -= new EventHandler<DgnNavigatorControl.InstancesSelectedEventArgs>(Dnc_InstancesSelected);
                    dnc.InstancesSelected += new EventHandler<DgnNavigatorControl.InstancesSelectedEventArgs>(Dnc_InstancesSelected);
                }
            }
        }

        /// <summary>
        /// Converts a DesignSync InstanceViewOverrides object to a DgnNavigatorPanel InstanceViewOverrides object.
        /// </summary>
        /// <param name="overrides">The InstanceViewOverrides object to convert.</param>
        /// <returns>The converted InstanceViewOverrides object.</returns>
        private Bentley.DgnNavigator.InstanceViewOverrides ConvertToDgnNavigatorInstanceViewOverrides(Bentley.DesignSync.Interfaces.InstanceViewOverrides overrides)
        {
            // This builds a new panel-side object each time. The instances are copied one at a
            // time into the new object's own Instances collection, so adding to the source set
            // later does not change what was passed on. A null overrides argument, or a null
            // Instances collection, throws here.
            Bentley.DgnNavigator.InstanceViewOverrides dgnNavigatorInstanceViewOverrides = new Bentley.DgnNavigator.InstanceViewOverrides();
            foreach (IECInstance instance in overrides.Instances)
                dgnNavigatorInstanceViewOverrides.Instances.Add(instance);
            dgnNavigatorInstanceViewOverrides.RGBColor = overrides.RGBColor;
            dgnNavigatorInstanceViewOverrides.TransparencyPercentage = overrides.TransparencyPercentage;
            return dgnNavigatorInstanceViewOverrides;
        }

        /// <summary>
        /// Converts a DesignSync ViewFlagOverrides object to a DgnNavigatorPanel ViewFlagOverrides object.
        /// </summary>
        /// <param name="vfOverrides">The DesignSync ViewFlagOverrides to be converted.</param>
        /// <returns>The converted DgnNavigatorPanel ViewFlagOverrides object.</returns>
        private Bentley.DgnNavigator.ViewFlagOverrides ConvertToDgnNavigatorViewFlagOverrides(Bentley.DesignSync.Interfaces.ViewFlagOverrides vfOverrides)
        {
            // A null input gives a null result instead of an empty override set.
            if (null == vfOverrides)
                return null;

            Bentley.DgnNavigator.ViewFlagOverrides dgnNavigatorVFOverrides = new Bentley.DgnNavigator.ViewFlagOverrides();

            // Only flags that hold a value are copied. Flags left null are left unset on the panel
            // object, so the view keeps its current setting for them rather than being forced to
            // false.
            if (vfOverrides.FastText.HasValue)
                dgnNavigatorVFOverrides.FastText = new bool?(vfOverrides.FastText.Value);
            if (vfOverrides.LineWeights.HasValue)
                dgnNavigatorVFOverrides.LineWeights = new bool?(vfOverrides.LineWeights.Value);
            if (vfOverrides.Patterns.HasValue)
                dgnNavigatorVFOverrides.Patterns = new bool?(vfOverrides.Patterns.Value);
            if (vfOverrides.TextNodes.HasValue)
                dgnNavigatorVFOverrides.TextNodes = new bool?(vfOverrides.TextNodes.Value);
            if (vfOverrides.EdFields.HasValue)
                dgnNavigatorVFOverrides.EdFields = new bool?(vfOverrides.EdFields.Value);
            if (vfOverrides.Grid.HasValue)
                dgnNavigatorVFOverrides.Grid = new bool?(vfOverrides.Grid.Value);
            if (vfOverrides.LevelSymbology.HasValue)
                dgnNavigatorVFOverrides.LevelSymbology = new bool?(vfOverrides.LevelSymbology.Value);
            if (vfOverrides.Constructs.HasValue)
                dgnNavigatorVFOverrides.Constructs = new bool?(vfOverrides.Constructs.Value);
            if (vfOverrides.Dimensions.HasValue)
                dgnNavigatorVFOverrides.Dimensions = new bool?(vfOverrides.Dimensions.Value);
            if (vfOverrides.FastCell.HasValue)
                dgnNavigatorVFOverrides.FastCell = new bool?(vfOverrides.FastCell.Value);
            if (vfOverrides.Def.HasValue)
                dgnNavigatorVFOverrides.Def = new bool?(vfOverrides.Def.Value);
            if (vfOverrides.Fill.HasValue)
                dgnNavigatorVFOverrides.Fill = new bool?(vfOverrides.Fill.Value);
            if (vfOverrides.AuxDisplay.HasValue)
                dgnNavigatorVFOverrides.AuxDisplay = new bool?(vfOverrides.AuxDisplay.Value);
            if (vfOverrides.Camera.HasValue)
                dgnNavigatorVFOverrides.Camera = new bool?(vfOverrides.Camera.Value);
            if (vfOverrides.Background.HasValue)
                dgnNavigatorVFOverrides.Background = new bool?(vfOverrides.Background.Value);
            if (vfOverrides.ReferenceBoundaryDisplay.HasValue)
                dgnNavigatorVFOverrides.ReferenceBoundaryDisplay = new bool?(vfOverrides.ReferenceBoundaryDisplay.Value);
            if (vfOverrides.TextureMaps.HasValue)
                dgnNavigatorVFOverrides.TextureMaps = new bool?(vfOverrides.TextureMaps.Value);
            if (vfOverrides.Transparency.HasValue)
                dgnNavigatorVFOverrides.Transparency = new bool?(vfOverrides.Transparency.Value);
            if (vfOverrides.InhibitLineStyles.HasValue)
                dgnNavigatorVFOverrides.InhibitLineStyles = new bool?(vfOverrides.InhibitLineStyles.Value);
            if (vfOverrides.PatternDynamics.HasValue)
                dgnNavigatorVFOverrides.PatternDynamics = new bool?(vfOverrides.PatternDynamics.Value);
            if (vfOverrides.TagsOff.HasValue)
                dgnNavigatorVFOverrides.TagsOff = new bool?(vfOverrides.TagsOff.Value);
            if (vfOverrides.NoFrontClip.HasValue)
                dgnNavigatorVFOverrides.NoFrontClip = new bool?(vfOverrides.NoFrontClip.Value);
            if (vfOverrides.NoBackClip.HasValue)
                dgnNavigatorVFOverrides.NoBackClip = new bool?(vfOverrides.NoBackClip.Value);
            if (vfOverrides.NoClipVolume.HasValue)
                dgnNavigatorVFOverrides.NoClipVolume = new bool?(vfOverrides.NoClipVolume.Value);
            if (vfOverrides.UseDisplaySet.HasValue)
                dgnNavigatorVFOverrides.UseDisplaySet = new bool?(vfOverrides.UseDisplaySet.Value);
            if (vfOverrides.AssociativeClip.HasValue)
                dgnNavigatorVFOverrides.AssociativeClip = new bool?(vfOverrides.AssociativeClip.Value);
            if (vfOverrides.InhibitRenderMaterials.HasValue)
                dgnNavigatorVFOverrides.InhibitRenderMaterials = new bool?(vfOverrides.InhibitRenderMaterials.Value);
            if (vfOverrides.IgnoreSceneLights.HasValue)
                dgnNavigatorVFOverrides.IgnoreSceneLights = new bool?(vfOverrides.IgnoreSceneLights.Value);

            return dgnNavigatorVFOverrides;
        }

        /// <summary>
        /// Returns a DgnNavigatorPanel from the DgnNavigatorControlAdapter.
        /// </summary>
        /// <returns>A DgnNavigatorPanel, or null if none is found.</returns>
        private DgnNavigatorPanel GetDgnNavigatorPanel()
        {
            // The control is fetched twice, once to check for null and once to read the panel. The
            // panel itself may still be null, and every caller checks for that.
            if ((null != m_adapter) && (null != m_adapter.GetDgnNavigatorControl()))
                return m_adapter.GetDgnNavigatorControl().DgnNavigatorPanel;
            return null;
        }

        /// <summary>
        /// Called when DisplayStatusColors mode is changing.
        /// </summary>
        /// <param name="oldValue">Value of DisplayStatusColors before change.</param>
        /// <param name="newValue">Value of DisplayStatusColors after change.</param>
        private void OnDisplayStatusColorsChanging(bool oldValue, bool newValue)
        {
            // Handlers receive only the old and new values. No sender is passed.
            if (null != DisplayStatusColorsChanging)
                DisplayStatusColorsChanging(oldValue, newValue);
        }

        /// <summary>
        /// Called when DisplayStatusColors mode has changed.
        /// </summary>
        /// <param name="oldValue">Value of DisplayStatusColors before change.</param>
        /// <param name="newValue">Value of DisplayStatusColors after change.</param>
        private void OnDisplayStatusColorsChanged(bool oldValue, bool newValue)
        {
            if (null != DisplayStatusColorsChanged)
                DisplayStatusColorsChanged(oldValue, newValue);
        }

        /// <summary>
        /// Event handler for when an instance is selected in the DgnNavigatorControl.
        /// </summary>
        /// <param name="sender">The dgn nav control that raised the event.</param>
        /// <param name="e">The InstancesSelectedEventArgs that describe the event.</param>
        private void Dnc_InstancesSelected(object sender, DgnNavigatorControl.InstancesSelectedEventArgs e)
        {
            // The selection is forwarded only when it did not start from SelectComponents or
            // ClearSelection, and only if someone is subscribed. Setting the flag while
            // subscribers run means that any selection they push back into the panel is not raised
            // to them again.
            if (!m_selectingInstances && InstancesSelected != null)
            {
                m_selectingInstances = true;
                OnInstancesSelected(new InstancesSelectedEventArgs(e.Instances));
                m_selectingInstances = false;
            }
        }

        /// <summary>
        /// Called when an instance has been selected in the DgnNavigatorPanel.
        /// </summary>
        /// <param name="eventArgs">InstancesSelectedEventArgs describing the event.</param>
        protected virtual void OnInstancesSelected(InstancesSelectedEventArgs eventArgs)
        {
            // Subclasses can override this to change how selections from the drawing are passed
            // on. It is reached only through Dnc_InstancesSelected, and only while the re-entry
            // flag is set.
            if (null != InstancesSelected)
                InstancesSelected(this, eventArgs);
        }
    }
}
