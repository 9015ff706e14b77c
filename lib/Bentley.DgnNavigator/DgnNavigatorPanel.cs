// Stand-in for the design-file viewport of the DgnNavigator (Bentley.DgnNavigatorPanel.dll, a native renderer that no
// part holds): the members the DesignSync viewer (007, ViewHandler) calls, keeping what they set; it draws nothing.
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnNavigator
{
    public interface IInstanceViewOverrides
    {
    }

    public interface IViewFlagOverrides
    {
    }

    public class DgnNavigatorPanel : Control
    {
        DisplayStyle m_displayStyle;
        IList<IInstanceViewOverrides> m_instanceViewOverrides;
        IViewFlagOverrides m_viewFlagOverrides;
        readonly List<IECInstance> m_selection = new List<IECInstance>();

        public bool AreInstanceViewOverridesEnabled { get; set; }

        public DisplayStyle GetDisplayStyleForCurrentView() { return m_displayStyle; }

        public void SetDisplayStyleForCurrentView(DisplayStyle displayStyle) { m_displayStyle = displayStyle; }

        public void UpdateSelectionSet(IEnumerable<IECInstance> instances)
        {
            m_selection.Clear();
            m_selection.AddRange(instances);
        }

        public void ClearSelectionSet() { m_selection.Clear(); }

        public void SynchGraphicsWithInstance(IECInstance instance, bool highlight, bool zoom, bool isolate)
        {
        }

        public void SynchGraphicsWithInstances(IEnumerable<IECInstance> instances, bool highlight, bool zoom, bool isolate)
        {
        }

        public void SetInstanceViewOverrides(IList<IInstanceViewOverrides> overrides) { m_instanceViewOverrides = overrides; }

        public void SetViewFlagOverrides(IViewFlagOverrides overrides) { m_viewFlagOverrides = overrides; }

        public void RemoveViewFlagOverrides() { m_viewFlagOverrides = null; }
    }
}
