/*
 * Shows a combo box of roles that an EventsHandler fills, marks as busy and keeps in step with the
 * selected role. Assigning Events subscribes three handlers. A source update refills RoleItems and
 * restores the remembered selection, a searching event starts the loading animation, and a
 * selected-role event re-selects the matching item. A selection change publishes the chosen role
 * ID. A flag records whether the user made that change, so the following role update can be tagged
 * PlayListRoleClicked. The handlers route their UI changes through
 * ProjectChooserDialog.SyncUIElements, passing this control.
 */
using Bentley.Connect.Project.UI.Helpers.Behavior;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Bentley.Connect.Project.UI.Views.RoleSelectorCombo
{
    public partial class RoleSelectorComboView : UserControl
    {
        private EventsHandler m_events;
        /// <summary>
        /// Last role ID chosen in the combo, reused to restore the selection after the list is
        /// refilled.
        /// </summary>
        private uint m_selectedItemID;
        /// <summary>
        /// Set when a selection happens while the drop-down is open or the selection box is
        /// highlighted, and cleared once SelectedRoleUpdatedHandler has consumed it.
        /// </summary>
        private bool m_isUserAction;
        private ObservableCollection<RoleItem> m_roleItems;

        /// <summary>
        /// Created on first access, so callers never see null.
        /// </summary>
        public ObservableCollection<RoleItem> RoleItems
        {
            get
            {
                if (m_roleItems == null)
                {
                    m_roleItems = new ObservableCollection<RoleItem>();
                }
                return m_roleItems;
            }
        }

        private RoleItem CastAsRoleItem(object RoleItemReference)
        {
            // The type must match exactly, so a subclass of RoleItem is rejected too, and a null
            // argument fails at GetType with a NullReferenceException.
            if (RoleItemReference.GetType() != typeof(RoleItem))
            {
                throw new ArgumentException("Object should be of type RoleItem");
            }
            return (RoleItem)RoleItemReference;
        }
        private void AssignDefaultID(uint selectedItemID)
        {
            // The combo already shows the wanted role, so nothing changes and no extra
            // SelectionChanged is raised.
            if ((RoleCombo.SelectedItem != null))
            {
                if (CastAsRoleItem(RoleCombo.SelectedItem).ID == selectedItemID)
                {
                    return;
                }
            }
            // Searches the items by ID in order: with IDs 5, 7 and 9 and a wanted ID of 9 the
            // index becomes 2, while an unknown ID such as 4 falls through to index 0, the first
            // role.
            int ItemIndex = 0;
            foreach (RoleItem item in RoleCombo.Items)
            {
                if (selectedItemID == item.ID)
                {
                    RoleCombo.SelectedIndex = ItemIndex;
                    return;
                }
                ItemIndex += 1;
            }
            RoleCombo.SelectedIndex = 0;
        }

        private void SourceUpdatedHandler(RoleItem[] roleList)
        {
            ProjectChooserDialog.SyncUIElements(()=> {
                RoleItems.Clear();
                if (roleList != null)
                {
                    foreach (RoleItem role in roleList)
                    {
                        RoleItems.Add(role);
                    }
                }
                // Clearing the selection first makes AssignDefaultID scan the new list instead of
                // returning early on the old item.
                RoleCombo.SelectedItem = null;
                RoleCombo.SelectedValuePath = nameof(RoleItem.ID);
                RoleCombo.DisplayMemberPath = nameof(RoleItem.Description);


                // Stops the loading animation started by ProjectSearchingHandler before the
                // selection is restored.
                LoadingData = false;
                AssignDefaultID(m_selectedItemID);
            }, this);
        }

        private void ProjectSearchingHandler(object obj)
        {
            ProjectChooserDialog.SyncUIElements(()=> {
                LoadingData = true;
            }, this);
        }

        private void RoleCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes that only remove a selection carry no new role and are ignored.
            if (e.AddedItems.Count == 0)
            { return; }
            // An open drop-down or highlighted selection box marks this as the user's choice
            // rather than one made in code, such as by AssignDefaultID.
            if (RoleCombo.IsDropDownOpen || RoleCombo.IsSelectionBoxHighlighted)
            {
                m_isUserAction = true;
            }
            else
            {
                m_isUserAction = false;
            }
            m_selectedItemID = CastAsRoleItem(e.AddedItems[0]).ID;
            m_events.PublishSelectedRoleEvent(m_selectedItemID);
        }
        private void SubscribeEvents()
        {
            m_events.SubscribeUpdateRoleSelectorSourceEvent(SourceUpdatedHandler);
            m_events.SubscribeSelectedRoleEvent(SelectedRoleUpdatedHandler);
            m_events.SubscribeRoleSelectorSearchingEvent(ProjectSearchingHandler);

        }
        public void UnsubscribeEvents()
        {
            m_events.UnsubscribeUpdateRoleSelectorSourceEvent(SourceUpdatedHandler);
            m_events.UnsubscribeSelectedRoleEvent(SelectedRoleUpdatedHandler);
            m_events.UnsubscribeRoleSelectorSearchingEvent(ProjectSearchingHandler);

        }
        private void SelectedRoleUpdatedHandler(uint selectedRole)
        {
            FeatureItem feature = FeatureItem.None;
            // Consumes the flag once, so only the first role update after a user selection is
            // reported as PlayListRoleClicked.
            if (m_isUserAction)
            {
                m_isUserAction = false;
                feature = FeatureItem.PlayListRoleClicked;
            }
            ProjectChooserDialog.SyncUIElements(()=> {
                AssignDefaultID(selectedRole);
            }, this, feature);

        }
        public RoleSelectorComboView()
        {
            InitializeComponent();
        }

        public EventsHandler Events
        {
            get { return m_events; }
            // Setting Events also subscribes the handlers, and UnsubscribeEvents detaches them
            // from the same EventsHandler.
            set
            {
                m_events = value;
                SubscribeEvents();
            }
        }

        public static readonly DependencyProperty LoadingDataProperty =
            DependencyProperty.Register("LoadingData", typeof(bool), typeof(RoleSelectorComboView), new PropertyMetadata(false, OnLoadingDataChanged));

        public bool LoadingData
        {
            get { return (bool)GetValue(LoadingDataProperty); }
            set { SetValue(LoadingDataProperty, value); }
        }

        private static void OnLoadingDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as RoleSelectorComboView;
            if (control == null)
                return;

            // Begins the LoadingAnimation storyboard resource when LoadingData turns true and
            // stops it when it turns false.
            var loadingAnimation = control.FindResource("LoadingAnimation") as System.Windows.Media.Animation.Storyboard;
            if ((bool)e.NewValue)
            {
                loadingAnimation.Begin();
            }
            else
            {
                loadingAnimation.Stop();
            }
        }

        /// <summary>
        /// This function creates automation peer for current control
        /// </summary>
        /// <returns>automation peer for current control</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returns no automation peer when Telerik automation is disabled, and the default
            // UserControl peer otherwise.
            if (Telerik.Windows.Automation.Peers.AutomationManager.AutomationMode == Telerik.Windows.Automation.Peers.AutomationMode.Disabled)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }
    }
}
