// Bentley.DgnNavigator's viewer control, as the DesignSync contracts (145, IDgnNavigatorControlAdapter) and the
// DesignSync viewer (007) name it. The full control (162_BentleyDgnNavigator/src/DgnNavigatorControl.cs) needs the
// native view core, markup and the DGN EC plug-in and is not built; this is the plain control that stands in its place
// until it is: it holds no viewport, so it has no DgnNavigatorPanel and raises no selection.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnNavigator
{
    public class DgnNavigatorControl : UserControl
    {
        public DgnNavigatorControl()
        {
        }

        public DgnNavigatorControl(bool graphicsOnly, bool toolBarVisible)
        {
        }

        public class InstancesSelectedEventArgs : EventArgs
        {
            public InstancesSelectedEventArgs(IList<IECInstance> instances)
            {
                Instances = instances;
            }

            public IList<IECInstance> Instances { get; private set; }
        }

        public event EventHandler<InstancesSelectedEventArgs> InstancesSelected;

        public bool MarkupEnabled { get; set; }

        /// <summary>The viewport of an open design file; none in this stand-in.</summary>
        public DgnNavigatorPanel DgnNavigatorPanel
        {
            get { return null; }
        }
    }
}
