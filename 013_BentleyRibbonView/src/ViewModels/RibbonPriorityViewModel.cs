/*
 * A ribbon item whose enabled state comes from a named expression and whose visibility comes from
 * an optional ItemVisibilitySpec. It registers only for active-model-changed sync events, and
 * every sync event it receives calls Refresh, which re-evaluates both values. CreateFromDefinition
 * copies the ribbon definition and then sets an enable expression that negates
 * Session.ActiveModelIs3D().
 */
using System;
using System.Windows;

using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.Mvvm;
using Bentley.UI.WpfComponents;
using Bentley.UI.WpfComponents.Data;

namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// Implements the ribbon item interfaces directly on ViewModelBase rather than deriving from a
    /// ribbon button view model. State changes are reported through NotifyOfPropertyChange.
    /// </summary>
    public class RibbonPriorityViewModel : ViewModelBase, IRibbonItemViewModel, ISupportsHidingViaUserPrefs, ISupportUniqueOccurrence, ISupportsRibbonItemType, ISupportsLabel, INamedUIComponent, IUIComponent, INamedComponent, ISupportsVisibilitySpecAndItemSync, ISupportsVisibilitySpec, IUISyncEventMonitor, ISupportsAccessText, ISupportsEnableExpression, ISupportsPopupAccessText
        {
        private UISyncInterest m_ActiveModelChangedInterests;
        private Visibility m_ItemVisibility;
        private ItemVisibilitySpec m_VisibilitySpec;
        private UISyncInterestList m_UISyncMaskData;
        private string m_Label;
        private string m_Name;
        private string m_AccessText;
        private string m_EnableExpression;
        private bool m_IsEnabled;


        ///////////////////////////////////////////////////////////////////////////////////
        #region Private Methods

        public RibbonPriorityViewModel(string name)
            {
            m_ItemVisibility = Visibility.Visible;
            m_Name = name;

            // m_IsEnabled is assigned directly here, not through IsEnabled, so construction raises
            // no change notification.
            if (Session.Instance.IsReadyForUIProcessing &&
                !string.IsNullOrWhiteSpace(EnableExpression))
                {
                m_IsEnabled = NamedExpressionManager.EvaluateAsCriteria(EnableExpression);
                }
            else
                {
                m_IsEnabled = true;
                }

            // This is the first non-null value given to SyncInterestList, so its setter also
            // registers the item for UI sync events.
            UISyncInterestList syncList = new UISyncInterestList();
            syncList.AddSyncInterest(m_ActiveModelChangedInterests = UMDialogManager.GetSyncInterest ("SystemEvent.ActiveModelChanged"));
            SyncInterestList = syncList;


            }
        #endregion Private Methods


        ///////////////////////////////////////////////////////////////////////////////////
        #region Public Properties

        public string UniqueOccurrenceName
            {
            get; set;
            }

        public string UniqueOccurrenceLabel
            {
            get; set;
            }

        public ISupportUniqueOccurrence ParentOccurence
            {
            get; set;
            }

        public IRibbonComponentProvider ComponentProvider
            {
            get;
            set;
            }

        public string PopupAccessText
            {
            get;
            set;
            }

        public string Name
            {
            get
                {
                return m_Name;
                }
            set
                {
                m_Name = value;
                }
            }
        public string EnableExpression
            {
            get
                {
                return m_EnableExpression;
                }
            // The expression is evaluated as soon as it is set, provided the session is ready. An
            // empty or whitespace expression, or a session that is not ready, leaves the item
            // enabled.
            set
                {
                m_EnableExpression = value;

                if (Session.Instance.IsReadyForUIProcessing && !string.IsNullOrWhiteSpace(m_EnableExpression))
                    IsEnabled = NamedExpressionManager.EvaluateAsCriteria(m_EnableExpression);
                else
                    IsEnabled = true;
                }
            }

        /// <summary>
        /// Always reports Button. Subclasses can override it.
        /// </summary>
        public virtual RibbonItemType ItemType
            {
            get
                {
                return RibbonItemType.Button;
                }
            }


        /// <summary>
        /// True exactly when a ComponentProvider has been set.
        /// </summary>
        public bool IsApplicationGenerated
            {
            get
                {
                return null != ComponentProvider;
                }
            }

        /// <summary>
        /// Registration with RibbonViewModelHelper happens only when a list is first stored, going
        /// from null to non-null. Later replacements just swap the list, and assigning the same
        /// list does nothing.
        /// </summary>
        public UISyncInterestList SyncInterestList
            {
            get { return m_UISyncMaskData; }
            set
                {
                if (value == m_UISyncMaskData)
                    return;

                if (m_UISyncMaskData == null)
                    {
                        m_UISyncMaskData = value;
                    RibbonViewModelHelper.RegisterForUISyncEvents(this);
                    }
                else
                    {
                    m_UISyncMaskData = value;
                    }
                }
            }

        /// <summary>
        /// The event masks are not inspected. Any sync event delivered to this item causes a full
        /// Refresh.
        /// </summary>
        public void OnUserInterfaceSyncEvent(uint[] eventMasks)
            {
            Refresh();
            }

        public bool IsEnabled
            {
            get
                {
                return m_IsEnabled;
                }
            set
                {
                if (value == m_IsEnabled)
                    return;

                m_IsEnabled = value;

                NotifyOfPropertyChange(() => IsEnabled);
                }
            }

        #endregion Properties


        ///////////////////////////////////////////////////////////////////////////////////
        #region IRibbonItemViewModel Implementation and related methods

        // IRibbonUISyncObject Member
        public virtual void Refresh()
            {
            // Without a spec the item is always visible. With a spec, it is visible or collapsed
            // depending on IsVisible.
            if (null != m_VisibilitySpec)
                {
                Visibility = m_VisibilitySpec.IsVisible() ? Visibility.Visible : Visibility.Collapsed;
                }
            else
                {
                Visibility = Visibility.Visible;
                }

            if (null != this)
                {
                // Reads the expression through the ISupportsEnableExpression interface. Unlike the
                // EnableExpression setter, an empty expression here leaves IsEnabled unchanged
                // instead of forcing it to true.
                ISupportsEnableExpression iEnableExpression = this;
                if (!string.IsNullOrWhiteSpace(iEnableExpression.EnableExpression))
                    {
                    IsEnabled = NamedExpressionManager.EvaluateAsCriteria(iEnableExpression.EnableExpression);
                    }
                }
            }

        /// <summary>
        /// A change notification is raised only when the value actually changes.
        /// </summary>
        public virtual System.Windows.Visibility Visibility
            {
            get
                {
                return m_ItemVisibility;
                }
            set
                {
                if (value == m_ItemVisibility)
                    return;
                m_ItemVisibility = value;
                NotifyOfPropertyChange (() => Visibility);
                }
            }


        /// <summary>
        /// The text that the user sees in the ribbon UI.
        /// </summary>
        public string Label
            {
            get
                {
                return m_Label;
                }
            set
                {
                // Compares with case-sensitive string.Equals and notifies only when the text
                // actually changes.
                if (!string.Equals(m_Label, value))
                    {
                    m_Label = value;
                    NotifyOfPropertyChange (() => Label);
                    }
                }
            }

        /// <summary>
        /// Specification of how the visibility for this UI item is determined. If no
        /// specification is provided the item is always visible.
        /// </summary>
        public ItemVisibilitySpec VisibilitySpec
            {
            get
                {
                return m_VisibilitySpec;
                }
            // When no spec is stored yet, any assignment is taken, including null. Otherwise the
            // new spec is stored only if it is not Equals to the current one. Each accepted
            // assignment recomputes visibility and enablement at once through Refresh.
            set
                {
                if (null == m_VisibilitySpec || !m_VisibilitySpec.Equals(value))
                    {
                    m_VisibilitySpec = value;
                    Refresh();
                    }
                }
            }

        public string AccessText
            {
            get
                {
                return m_AccessText;
                }
            set
                {
                // Stored without raising a change notification.
                m_AccessText = value;
                }
            }

        #endregion IRibbonItemViewModel Implementation and related methods

        /// <summary>
        /// Returns null for a null definition. The enable expression is set after the definition's
        /// properties are copied, so it overrides any value copied from the definition and is
        /// evaluated at once when the session is ready.
        /// </summary>
        public static RibbonPriorityViewModel CreateFromDefinition(IRibbonItem itemDef)
            {
            if (itemDef == null)
                return null;

            RibbonPriorityViewModel viewmodel = new RibbonPriorityViewModel(itemDef.Name);

            RibbonViewModelHelper.CopyPropertiesFromDefinition(viewmodel, itemDef);

            viewmodel.EnableExpression = "[Session]not(Session.ActiveModelIs3D())";

            return viewmodel;
            }

        }
    }
