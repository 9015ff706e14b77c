/*
 * Provides a ribbon drop-down that shows and edits the active transparency, keeping it in step
 * with the platform settings in both directions. The Transparency dependency property feeds the
 * button's Text, which in turn feeds the screen tip through a resource format string. The
 * property's setter pushes the value into the inner transparencyControl and, unless a sync is
 * under way, to SettingsActivator. UI sync events for transparency and active-model changes
 * re-read Settings.Transparency with m_syncing set, so that value is not written back. Dropping an
 * element selection from this session onto the button sets the active transparency from that
 * selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Bentley.UI.Vendor.Wpf;
using Bentley.MstnPlatformNET.Ribbon;


namespace Bentley.RibbonView.Views {
    /// <summary>
    /// Interaction logic for TransparencyRadRibbonDropDown.xaml
    /// </summary>
    public partial class TransparencyRadRibbonDropDownButton : RadRibbonDropDownButton, Bentley.MstnPlatformNET.IUISyncEventMonitor {
        private MstnPlatformNET.UISyncInterest m_activeTransparencyChangedInterests;
        private MstnPlatformNET.UISyncInterest m_ActiveModelChangedInterests;
        private MstnPlatformNET.UISyncInterestList m_UISyncMaskData;
        /// <summary>
        /// True only inside SyncTransparencyValue, which stops the setter from writing a value just
        /// read from the platform back to it.
        /// </summary>
        private bool m_syncing;

        /// <summary>
        /// Constructor for a new <see cref="TransparencyRadRibbonDropDownButton"/>
        /// </summary>
        public TransparencyRadRibbonDropDownButton() : base() {
            InitializeComponent();

            DropDownOpened += Bentley.MstnPlatformNET.Ribbon.RibbonManager.Manager.RibbonDropDownOpened;
            DropDownClosed += Bentley.MstnPlatformNET.Ribbon.RibbonManager.Manager.RibbonDropDownClosed;


            // Both bindings use this control as Source, so they work regardless of DataContext.
            // The tooltip description is chained through Text.
            this.SetBinding(TransparencyRadRibbonDropDownButton.TextProperty, new Binding("Transparency") {
                Source = this,
            });
            this.SetBinding(ScreenTip.DescriptionProperty, new Binding("Text") {
                Source = this,
                StringFormat = Bentley.RibbonView.Properties.Resources.TransparencyPicker_ToolTipFormat,
            });

            var imageSize = new System.Drawing.Size(32, 32);
            transparencyControl.Image = ImageHelper.GetIconImageSource("TransparencySphere", imageSize);
            transparencyControl.BackgroundImage = ImageHelper.GetIconImageSource("TransparencyBackground", imageSize);

            MstnPlatformNET.UISyncInterestList uiSinkList = new MstnPlatformNET.UISyncInterestList();
            uiSinkList.AddSyncInterest(m_activeTransparencyChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest("SymbologyChanged.Transparency"));
            uiSinkList.AddSyncInterest(m_ActiveModelChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));

            // Assigning the list while the field is still null also registers this control for UI
            // sync events.
            SyncInterestList = uiSinkList;

            SyncTransparencyValue();

            // Attached after the initial sync, so that if setting transparencyControl.Transparency
            // during construction raises this event, it does not re-enter the setter.
            transparencyControl.TransparencyChanged += TransparencyControl_Changed;
            // AllowDrop must be true for OnDragOver and OnDrop to be called.
            this.AllowDrop = true;
        }

        /// <summary>
        /// Accepts only non-empty Unicode text that Session recognizes as coming from this session
        /// and that contains "elementselection".
        /// </summary>
        private bool IsDragDropAllowed(System.Windows.DragEventArgs e) {
            string dataString = e.Data.GetData(System.Windows.DataFormats.UnicodeText) as string;

            if (string.IsNullOrEmpty(dataString)) return false;
            if (!MstnPlatformNET.Session.IsCustomFormatDataFromThisSession(dataString)) return false;

            if (dataString.Contains("elementselection")) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called while dragging a object over this control.
        /// </summary>
        protected override void OnDragOver(System.Windows.DragEventArgs e) {
            // Copy shows the drop cursor; None shows the no-drop cursor.
            e.Effects = IsDragDropAllowed(e) ? System.Windows.DragDropEffects.Copy : System.Windows.DragDropEffects.None;
        }
        /// <summary>
        /// Called when a set of data is dropped on the control.
        /// </summary>
        protected override void OnDrop(System.Windows.DragEventArgs e) {
            if (!IsDragDropAllowed(e)) {
                return;
            }

            string dataString = e.Data.GetData(System.Windows.DataFormats.UnicodeText) as string;
            if (string.IsNullOrEmpty(dataString))
                return;

            if (!MstnPlatformNET.Session.IsCustomFormatDataFromThisSession(dataString))
                return;

            // Applies the transparency of the dragged element selection as the active
            // transparency.
            if (dataString.Contains("elementselection"))
                MstnPlatformNET.SettingsActivator.SetActiveTransparencyFromSelection();
        }
        private void SyncTransparencyValue() {
            m_syncing = true;
            this.Transparency = MstnPlatformNET.Settings.Transparency;
            m_syncing = false;
        }

        /// <summary>
        /// Gets or sets the sync interests this control is registered for.
        /// </summary>
        public MstnPlatformNET.UISyncInterestList SyncInterestList {
            get {
                return m_UISyncMaskData;
            }
            // Assigning the same list does nothing. The first non-null list registers with
            // RibbonViewModelHelper, and later assignments only replace the field without
            // registering again.
            set {
                if (value == m_UISyncMaskData)
                    return;
                else if (null == m_UISyncMaskData) {
                    m_UISyncMaskData = value;
                    MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.RegisterForUISyncEvents(this);
                }
                else
                    m_UISyncMaskData = value;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Transparency"/>
        /// </summary>
        public double Transparency {
            get {
                return (double)GetValue(TransparencyProperty);
            }
            set {
                // SetValue runs first so that the read of this.Transparency below sees the new
                // value. Setting it to 40.7, for example, updates the control if needed and then
                // calls SetActiveTransparency(40), since the int cast truncates.
                this.SetValue(TransparencyProperty, value);

                // When the change came from transparencyControl itself, the values already match
                // and the control is not set again.
                if (value != transparencyControl.Transparency) {
                    transparencyControl.Transparency = this.Transparency;
                    }
                if (!m_syncing) {
                    MstnPlatformNET.SettingsActivator.SetActiveTransparency((int)value);
                }
                }
            }
        /// <summary>
        /// Identifies the <see cref="Transparency"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TransparencyProperty = DependencyProperty.Register("Transparency", typeof(double), typeof(TransparencyRadRibbonDropDownButton));
        private void TransparencyControl_Changed(object sender, System.EventArgs e) {
            Transparency = transparencyControl.Transparency;
            }
        #region UISync
        /// <summary>
        /// So this object can update based on changes made using tools
        /// </summary>
        public void OnUserInterfaceSyncEvent(uint[] eventMasks) {
            // While the drop-down is open, sync events are ignored so they do not overwrite the
            // value the user is editing.
            if (this.IsOpen)
                return;

            // eventMasks is not inspected, so any registered interest triggers a full re-read.
            SyncTransparencyValue();
            }
        #endregion // UISync
		}
	}
