// Stand-in for the rest of the DgnNavigator's native view assembly (Bentley.DgnNavigatorPanel.dll): the strip of model
// tabs under the viewport, the models and saved-views panels of the project explorer, and the progress meter shown
// while a file opens. Without a native viewport they list no models or views; the meter keeps its task name.
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DgnNavigator
    {
    /// <summary>One tab of the model tab strip.</summary>
    public class ModelTab
        {
        public ModelTab (string text)
            {
            Text = text;
            Visible = true;
            ImageIndex = -1;
            HotImageIndex = -1;
            }

        public string Text { get; set; }
        public bool ShowCloseIcon { get; set; }
        public bool Visible { get; set; }
        public int ImageIndex { get; set; }
        public int HotImageIndex { get; set; }
        }

    public class TabEventArgs : EventArgs
        {
        public TabEventArgs (ModelTab tab, int modelID, bool isMarkupSheet)
            {
            Tab = tab;
            ModelID = modelID;
            IsMarkupSheet = isMarkupSheet;
            }

        public ModelTab Tab { get; private set; }
        public int ModelID { get; private set; }
        public bool IsMarkupSheet { get; private set; }
        }

    /// <summary>The tabs of the models of the viewport's file.</summary>
    public class ModelTabStrip : Control
        {
        public delegate void ModelTabCreatedEventHandler (object sender, TabEventArgs e);
        public delegate void ModelTabClosedEventHandler (object sender, TabEventArgs e);
        public delegate void ModelTabActiveEventHandler (object sender, TabEventArgs e);

        private readonly ImageList m_imageList = new ImageList ();

        public event ModelTabCreatedEventHandler ModelTabCreated;
        public event ModelTabClosedEventHandler ModelTabClosed;
        public event ModelTabActiveEventHandler ModelTabActive;

        public ImageList ImageList { get { return m_imageList; } }
        public bool ShowSheetModelImages { get; set; }
        public bool ShowDesignModelImages { get; set; }
        public IntPtr Viewport { get; private set; }

        public void SetViewport (IntPtr viewport)
            {
            Viewport = viewport;
            }
        }

    /// <summary>The project explorer's tab of the file's models.</summary>
    public class ModelPanel : Panel, ISubPanel
        {
        public ModelPanel ()
            {
            Name = "ModelPanel";
            }

        public IntPtr Viewport { get; private set; }
        public string DisplayLabel { get { return "Models"; } }
        public Image Image { get { return null; } }
        public Panel Panel { get { return this; } }
        public int Priority { get { return 0; } }

        public void SetViewport (IntPtr viewport)
            {
            Viewport = viewport;
            }
        }

    /// <summary>The project explorer's tab of the file's saved views.</summary>
    public class NamedViewPanel : Panel, ISubPanel
        {
        private readonly System.Collections.Generic.Dictionary<IntPtr, IntPtr> m_defaultViewInfo = new System.Collections.Generic.Dictionary<IntPtr, IntPtr> ();

        public NamedViewPanel ()
            {
            Name = "NamedViewPanel";
            }

        public IntPtr Viewport { get; private set; }
        public string DisplayLabel { get { return "Views"; } }
        public Image Image { get { return null; } }
        public Panel Panel { get { return this; } }
        public int Priority { get { return 0; } }

        public void SetViewport (IntPtr viewport)
            {
            Viewport = viewport;
            }

        /// <summary>The default view kept for a model (by its native pointer).</summary>
        public IntPtr GetDefaultViewInfo (IntPtr model)
            {
            IntPtr info;
            return m_defaultViewInfo.TryGetValue (model, out info) ? info : IntPtr.Zero;
            }

        public void SetDefaultViewInfo (IntPtr model, IntPtr viewInfo)
            {
            m_defaultViewInfo[model] = viewInfo;
            }

        public void UpdateDefaultViewNode ()
            {
            }
        }

    /// <summary>The progress meter shown while a design file opens.</summary>
    public class DgnProgressMeterWrapper : IDisposable
        {
        private DgnProgressMeterWrapper (IntPtr owner, string title)
            {
            Owner = owner;
            Title = title;
            }

        public IntPtr Owner { get; private set; }
        public string Title { get; private set; }
        public string CurrentTaskName { get; private set; }
        public int Steps { get; private set; }

        public static DgnProgressMeterWrapper Create (IntPtr owner, string title)
            {
            return new DgnProgressMeterWrapper (owner, title);
            }

        public void SetCurrentTaskName (string name)
            {
            CurrentTaskName = name;
            }

        public void UpdateTaskProgress ()
            {
            Steps++;
            }

        public void Dispose ()
            {
            }
        }
    }
