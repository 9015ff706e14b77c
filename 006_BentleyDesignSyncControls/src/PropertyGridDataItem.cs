using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Schema;
using Bentley.DesignSync.Support;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Grid row that adds selection, accept decision and sort keys to a PropertyValueSet, and
    /// raises PropertyChanged when Selected, AcceptedState or AcceptedStateDisplay is set.
    /// </summary>
    internal class PropertyGridDataItem : PropertyValueSet, INotifyPropertyChanged
        {
        private bool m_selected;
        /// <summary>
        /// Values from 101 up exist only for display and have no AcceptState counterpart; values 0
        /// to 5 mirror AcceptState one to one.
        /// </summary>
        public enum AcceptStateDisplay
            {
            None = 0,
            Undecided = 1,
            Accepted = 2,
            Rejected = 3,
            AlwaysRejected = 4,
            Partial = 5,
            NotEditable = 101,
            Conficting = 102
            }
        /// <summary>
        /// Initializes a new instance of the PropertyGridDataItem class.
        /// </summary>
        /// <param name="index">The index of this instance</param>
        public PropertyGridDataItem(int index)
            : base(index)
            {
            }
        /// <summary>
        /// Gets or sets whether this item is selected.
        /// </summary>
        public bool Selected
            {
            get { return m_selected; }
            set
                {
                // Assigning the current value raises no notification.
                if (m_selected == value) return;

                m_selected = value;
                OnPropertyChanged("Selected");
                }
            }

        /// <summary>
        /// Gets or sets whether <see cref="AcceptedStateDisplay" /> shows as its <see cref="AcceptStateDisplay.Conficting"/> value.
        /// </summary>
        public bool AcceptStateConflict { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="AcceptStateDisplay"/> to be displayed.
        /// </summary>
        /// <remarks>
        ///     Note that if <see cref="IsReadOnly"/>, this will always display as <see cref="AcceptStateDisplay.Conficting"/> if
        ///     <see cref="AcceptStateConflict"/> is true. Otherwise, if the <see cref="DifferencingStatus"/> is not 
        ///     <see cref="DiffStatus.Equal"/>, this will always display as <see cref="AcceptStateDisplay.NotEditable"/>.
        /// </remarks>
        public AcceptStateDisplay AcceptedStateDisplay
            {
            get
                {
                // Conversion runs before the read-only check, so an AcceptState without a display
                // counterpart throws even on read-only rows.
                var acceptedState = ConvertToAcceptStateDisplay (AcceptedState);
                // Read-only rows override the stored state: a conflict always shows as Conficting,
                // then any non-Identical status shows as NotEditable; Identical rows keep their
                // converted state.
                if (IsReadOnly)
                    {
                    if (AcceptStateConflict)
                        acceptedState = AcceptStateDisplay.Conficting;
                    else if (DifferencingStatus != DiffStatus.Equal)
                        acceptedState = AcceptStateDisplay.NotEditable;
                    }
                return acceptedState;
                }
            set
                {
                // Only values below NotEditable map to an AcceptState; NotEditable and Conficting
                // are display-only, so assigning them is silently ignored and raises no
                // notification.
                if (value < AcceptStateDisplay.NotEditable)
                    {
                    AcceptedState = ConvertToAcceptState (value);
                    // This is raised on every accepted assignment, even when AcceptedState was
                    // unchanged and already skipped its own notification.
                    OnPropertyChanged ("AcceptedStateDisplay");
                    }
                }
            }

        internal static AcceptState ConvertToAcceptState (AcceptStateDisplay acceptedStateDisplay)
            {
            switch (acceptedStateDisplay)
                {
                case AcceptStateDisplay.None:
                    return AcceptState.None;
                case AcceptStateDisplay.Undecided:
                    return AcceptState.Undecided;
                case AcceptStateDisplay.Accepted:
                    return AcceptState.Accepted;
                case AcceptStateDisplay.Rejected:
                    return AcceptState.Rejected;
                case AcceptStateDisplay.AlwaysRejected:
                    return AcceptState.AlwaysRejected;
                case AcceptStateDisplay.Partial:
                    return AcceptState.Partial;
                default:
                    // NotEditable and Conficting, or any unnamed value, reach this branch.
                    throw ThrowingPolicy.Apply (new InvalidOperationException ("Invalid AcceptState conversion"));
                }
            }

        private static AcceptStateDisplay ConvertToAcceptStateDisplay (AcceptState acceptState)
            {
            switch (acceptState)
                {
                    case AcceptState.Accepted:
                        return AcceptStateDisplay.Accepted;
                    case AcceptState.AlwaysRejected:
                        return AcceptStateDisplay.AlwaysRejected;
                    case AcceptState.None:
                        return AcceptStateDisplay.None;
                    case AcceptState.Partial:
                        return AcceptStateDisplay.Partial;
                    case AcceptState.Rejected:
                        return AcceptStateDisplay.Rejected;
                    case AcceptState.Undecided:
                        return AcceptStateDisplay.Undecided;
                default:
                        throw ThrowingPolicy.Apply (new InvalidOperationException ("Invalid AcceptStateDisplay conversion"));
                }
            }

        private AcceptState m_acceptedState;
        /// <summary>
        /// Gets or sets the AcceptedState.
        /// </summary>
        public AcceptState AcceptedState
            {
            get { return m_acceptedState; }
            set
                {
                // Assigning the current value raises no notification.
                if (m_acceptedState == value) return;

                m_acceptedState = value;
                OnPropertyChanged("AcceptedState");
                }
            }

        /// <summary>
        /// Gets or sets whether a <see cref="DiffStatus"/> conflict exists.
        /// </summary>
        public bool DiffStatusConflict { get; set; }

        /// <summary>
        /// Gets the string representation of the differencing status.
        /// </summary>
        /// <remarks>
        /// If <see cref="DiffStatusConflict"/> is true, this will be <see cref="DiffResources.VARIES_STRING"/>.
        /// Otherwise it returns the string representation on the <see cref="DifferencingStatus"/>
        /// </remarks>
        public string DifferencingStatusDisplay
            {
            get
                {
                // A conflict takes precedence over the actual DifferencingStatus.
                if (DiffStatusConflict)
                    return DiffResources.VARIES_STRING;

                return Bentley.DesignSync.Controls.Utilities.GetChangeTextForDiffStatus (DifferencingStatus);
                }
            }
        /// <summary>
        /// Gets or sets the CategoryName.
        /// </summary>
        public string CategoryName { get; set; }
        /// <summary>
        /// Gets or sets the CategorySortPriority.
        /// </summary>
        public int CategorySortPriority { get; set; }

        /// <summary>
        /// Gets or sets the SortPriority.
        /// </summary>
        public int SortPriority { get; set; }

        /// <summary>
        /// Gets the CategorySortPriority and the CategoryName combined into one sortable string.
        /// </summary>
        public string CategorySortPriorityAndName
            {
            // D10 zero-pads to ten digits so string order follows numeric order, e.g. 7 gives
            // "0000000007|Name" and sorts before 12 as "0000000012|Name". This holds only for
            // non-negative priorities, because a negative value gets a leading minus sign.
            get { return CategorySortPriority.ToString("D10") + "|" + CategoryName; }
            }

        /// <summary>
        /// Gets or sets whether the item is for read-only display.
        /// </summary>
        public bool IsReadOnly { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged (string propertyName)
            {
            // With no subscribers, nothing is raised.
            if (null != PropertyChanged)
                PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
            }
        
        /// <summary>
        /// Gets or sets the property associated with this item.
        /// </summary>
        public IECProperty ECProperty { get; set; }

        /// <summary>
        /// Gets or sets whether this item represents multiple instances.
        /// </summary>
        public bool MultipleInstances { get; set; }

        /// <summary>
        /// Gets or sets relationship keys
        /// </summary>
        public HashSet<IECKey> RelationshipKeys { get; set; }
        }
    }
