using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Telerik.Windows.Controls;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Interaction logic for PriorityRadRibbonDropDownButton.xaml
    /// </summary>
    public partial class PriorityRadRibbonDropDownButton : RadRibbonDropDownButton, IUISyncEventMonitor
    {
        /// <summary>
        /// Kept so the platform's sync events can be matched; both interests are only used to
        /// re-read the active priority.
        /// </summary>
        UISyncInterest m_activePriorityChangedInterests;
        UISyncInterest m_ActiveModelChangedInterests; //used to switch between open models

        private UISyncInterestList m_UISyncMaskData;

        /// <summary>
        /// Set while the value is copied from the application, so the Priority setter does not
        /// write the same value back as a new active priority.
        /// </summary>
        private bool m_syncing;

        /// <summary>
        /// No default value is given, so Priority starts at 0.0 until the first sync.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.Register("Priority",
                                        typeof(double),
                                        typeof(PriorityRadRibbonDropDownButton));

        public PriorityRadRibbonDropDownButton()
        {
            InitializeComponent();

            this.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            // Bind the MicroStation Ribbon button's Text to be able to receive update when priority changes.
            Binding priorityBinding = new Binding("Priority");
            priorityBinding.Source = this;
            this.SetBinding(RadRibbonDropDownButton.TextProperty, priorityBinding);

            // Bind the MicroStation Ribbon button's ToolTip Description to be able to receive update when priority changes.
            Binding priorityToolTipDescriptionBinding = new Binding("Text");
            priorityToolTipDescriptionBinding.Source = this;
            // The description is formatted from Text, which is bound to Priority, so the tooltip
            // follows priority changes through this chain.
            priorityToolTipDescriptionBinding.StringFormat = Bentley.RibbonView.Properties.Resources.PriorityPicker_ToolTipFormat;
            this.SetBinding(ScreenTip.DescriptionProperty, priorityToolTipDescriptionBinding);

            System.Drawing.Size iconSize = new System.Drawing.Size(32, 32);
            priorityControl.FrontImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetIconImageSource("PriorityFront", iconSize);
            priorityControl.BackImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetIconImageSource("Priority", iconSize);
            priorityControl.EqualImage = Bentley.MstnPlatformNET.Ribbon.ImageHelper.GetIconImageSource("PrioritySame", iconSize);

            // Listen to changed events
            UISyncInterestList syncInterestList = new UISyncInterestList();
            syncInterestList.AddSyncInterest(m_activePriorityChangedInterests = Bentley.Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest("SymbologyChanged.DisplayPriority"));
            syncInterestList.AddSyncInterest(m_ActiveModelChangedInterests = Bentley.Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));
            // This must come before SyncPriorityValue and the PriorityChanged hookup: registration
            // only happens on the first assignment, and the initial sync must not fire the
            // handler.
            SyncInterestList = syncInterestList;

            SyncPriorityValue();

            priorityControl.PriorityChanged += PriorityControl_Changed;

            //I need drag-over events enabled to capture draggin from the drawing
            this.AllowDrop = true;
        }

        

        // Returns true if the event is originating from this session
        private bool IsDragDropAllowed(System.Windows.DragEventArgs e)
        {
            // We need to determine that the event has originated from this session so that this control can be used 
            // as a drop target
            string xstr = e.Data.GetData(DataFormats.UnicodeText) as string;

            if (string.IsNullOrEmpty(xstr))
            {
                return false;
            }
            if (!MstnPlatformNET.Session.IsCustomFormatDataFromThisSession(xstr))
            {
                // It is NOT from this session. Do not allow operation.
                return false;
            }
            else
            {
                if (xstr.Contains("elementselection"))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Override to allow drags only from this session.
        /// </summary>
        protected override void OnDragOver(System.Windows.DragEventArgs e)
        {
            e.Effects = IsDragDropAllowed(e) ? DragDropEffects.Copy : DragDropEffects.None;

        }
        /// <summary>
        /// Handle the drop logic to set the active priority from the selection.
        /// </summary>
        protected override void OnDrop(System.Windows.DragEventArgs e)
        {
            // Confirm that this is a valid operation (same as OnDragOver)
            if (!IsDragDropAllowed(e))
            {
                // No logic to process, so just return
                return;
            }

            //get the string
            string text = e.Data.GetData(DataFormats.UnicodeText) as string;

            // Confirm that string has data
            if (string.IsNullOrEmpty(text))
            {
                // No logic to process, so just return
                return;
            }

            // OnDrop checks the same things again, so a drop is acted on only when the drag-over
            // rules hold.
            if (!MstnPlatformNET.Session.IsCustomFormatDataFromThisSession(text))
                return;

            if (text.Contains("elementselection"))
            {
                MstnPlatformNET.SettingsActivator.SetActivePriorityFromSelection();
            }
        }

        private void SyncPriorityValue()
        {
            m_syncing = true;
            Priority = MstnPlatformNET.Settings.Priority;
            m_syncing = false;
        }
        /// <summary>
        /// Registration with the UI sync events happens only when the first non-null list is set;
        /// later lists replace the stored list without registering again.
        /// </summary>
        public UISyncInterestList SyncInterestList
        {
            get { return m_UISyncMaskData; }
            set
            {
                if (m_UISyncMaskData == value)
                    return;

                if (null == m_UISyncMaskData)
                {
                    m_UISyncMaskData = value;
                    // Register for events based on the supplied interest list
                    RibbonViewModelHelper.RegisterForUISyncEvents(this);
                }
                else
                {
                    m_UISyncMaskData = value;
                }
            }
        }

        public double Priority
        {
            get
            {
                return (double)GetValue(PriorityProperty);
            }
            // The dependency property is written first and the picker is updated only when its
            // value differs, which stops PriorityControl_Changed from calling back without end.
            set
            {
                SetValue(PriorityProperty, value);
                if (value != priorityControl.Priority)
                {
                    this.priorityControl.Priority = value;
                }

                if (!m_syncing)
                {
                    // The value is cast to int, so any fractional part is dropped before it
                    // reaches the application.
                    MstnPlatformNET.SettingsActivator.SetActivePriority((int)value);
                }
            }
        }

        private void PriorityControl_Changed(object sender, EventArgs e)
        {
            Priority = this.priorityControl.Priority;
        }

        /// <summary>
        /// While the drop-down is open, application changes are ignored so that the value the user
        /// is editing is not overwritten.
        /// </summary>
        public void OnUserInterfaceSyncEvent(uint[] eventMasks)
        {
            if (IsOpen)
                return;
            SyncPriorityValue();
        }
    }
}
