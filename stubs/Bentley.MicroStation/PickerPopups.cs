// Stands in for the CAD host's colour, transparency and line-weight pickers (Bentley.MicroStation.WinForms.Controls) as the
// clash results viewer (158) uses them: an icon popup holding the picked value, telling when it changes. The stand-in
// shows no picker palette.
// Also the property manager's context menu providers of the property panes (the results viewer's element panes add theirs).
using System;
using System.Drawing;
using Bentley.Internal.MicroStation.Elements;
using Bentley.UI.Controls.WinForms;
using Bentley.DgnPlatform.Store;

namespace Bentley.MicroStation.WinForms.Controls
    {
    public class PickerPopup<T> : IconPopup
        {
        private T m_value;
        public PickerPopup () : base (new Size (12, 12)) { }
        public event EventHandler SelectedValueChanged;
        public T SelectedValue
            {
            get { return m_value; }
            set { m_value = value; if (null != SelectedValueChanged) SelectedValueChanged (this, EventArgs.Empty); }
            }
        }

    public class ColorPickerPopup : PickerPopup<ElementColor>
        {
        public Bentley.Internal.MicroStation.ModelReference ModelRef { get; set; }
        }

    public class TransparencyPickerPopup : PickerPopup<int> { }

    public class LineWeightPickerPopup : PickerPopup<int> { }
    }

namespace Bentley.Internal.MicroStation
    {
    public partial class ModelReference
        {
        /// <summary>The host's active model; null when no design file is open.</summary>
        public static ModelReference Active
            {
            get { ModelData model = Bentley.MicroStation.Session.Instance.ActiveModel; return null == model ? null : new ModelReference (model); }
            }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>What is tied to an add-in's lifetime is released with it.</summary>
    public abstract partial class AddIn : Bentley.ResourceManagement.IMatchLifetime
        {
        private readonly Bentley.ResourceManagement.LifetimeCollection m_lifetimeDisposables = new Bentley.ResourceManagement.LifetimeCollection ();

        public Bentley.ResourceManagement.LifetimeCollection Disposables { get { return m_lifetimeDisposables; } }
        }
    }

namespace Bentley.MicroStation.WinForms
    {
    public partial class Adapter
        {
        /// <summary>Makes the form a top-level window that lives as long as its owner (an ordinary window here).</summary>
        public void AttachAsTopLevelForm (Bentley.ResourceManagement.IMatchLifetime owner, bool savePosition)
            {
            }
        }
    }

namespace Bentley.Properties
    {
    public partial class PropertyManager
        {
        private readonly Bentley.ECObjects.UI.ECMenuProviderList m_menuProviders = new Bentley.ECObjects.UI.ECMenuProviderList ();

        /// <summary>The context menu providers that add-ins registered for the host's property panes.</summary>
        public Bentley.ECObjects.UI.ECMenuProviderList MenuProviders { get { return m_menuProviders; } }
        }
    }
