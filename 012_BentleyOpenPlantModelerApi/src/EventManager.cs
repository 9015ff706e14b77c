/*
 * Stores one delegate per kind of application event, each behind a plain get/set property over a
 * private field. The class never invokes any of them; other code reads a property and calls the
 * delegate it finds. Because the setters replace the field, assigning a handler discards any
 * earlier one, while += on a property reads, combines and writes back, keeping both.
 */
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class EventManager
    {
        #region Private Member Variables
        /// <summary>
        /// All fields stay null until set, since the constructor does nothing; a caller invoking
        /// one must check for null first.
        /// </summary>
        private UpgradeElementEventDelegate _upgradeElementEvent;
        private InstancePersistedEventDelegate _preGraphicsPersistedEvent;
        private InstancePersistedEventDelegate _postGraphicsPersistedEvent;
        private InstancePersistedEventDelegate _preNonGraphicsPersistedEvent;
        private InstancePersistedEventDelegate _postNonGraphicsPersistedEvent;
        private DisciplineChangeEventDelegate _disciplineChangeEvent;
        private SnappingElementEventDelegate _snappingElementEvent;
        private SelectSetChangedEventDelegate _selectSetChangedEvent;
        private LocatedObjectEventDelegate _locatedObjectEvent;
        private ChangesetStartEventDelegate _commitChangesetStartEvent;
        private ChangesetEndEventDelegate _commitChangesetEndEvent;
        private StandPrefLaunchedEventDelegate _standPrefLaunchedEvent;
        private BeginComponentCheckInEventHandler _beginOPMSEventDelegate;
        private EndComponentCheckInEventHandler _endOPMSEventDelegate;
        #endregion

        public EventManager()
        {

        }

        /// <summary>
        /// Like every property here, reading returns the single stored delegate, which may be a
        /// multicast chain built with +=.
        /// </summary>
        public UpgradeElementEventDelegate UpgradeElementEvent
        {
           set { _upgradeElementEvent = value; }
           get { return _upgradeElementEvent; }
        }

        /// <summary>
        /// These four properties share one delegate type and differ only by pre or post timing and
        /// by graphics or non-graphics instances.
        /// </summary>
        public InstancePersistedEventDelegate PreGraphicsInstancePersistedEvent
        {
            set { _preGraphicsPersistedEvent = value; }
            get { return _preGraphicsPersistedEvent; }
        }

        public InstancePersistedEventDelegate PostGraphicsInstancePersistedEvent
        {
            set { _postGraphicsPersistedEvent = value; }
            get { return _postGraphicsPersistedEvent; }
        }

        public InstancePersistedEventDelegate PreNonGraphicsInstancePersistedEvent
        {
            set { _preNonGraphicsPersistedEvent = value; }
            get { return _preNonGraphicsPersistedEvent; }
        }

        public InstancePersistedEventDelegate PostNonGraphicsInstancePersistedEvent
        {
            set { _postNonGraphicsPersistedEvent = value; }
            get { return _postNonGraphicsPersistedEvent; }
        }

        public DisciplineChangeEventDelegate DisciplineChangeEvent
        {
            set { _disciplineChangeEvent = value; }
            get { return _disciplineChangeEvent; }
        }

        public SnappingElementEventDelegate SnappingElementEvent
        {
            set { _snappingElementEvent = value; }
            get { return _snappingElementEvent; }
        }

        public SelectSetChangedEventDelegate SelectSetChangedEvent
        {
            set { _selectSetChangedEvent = value; }
            get { return _selectSetChangedEvent; }
        }

        public LocatedObjectEventDelegate LocatedObjectEvent
        {
            set { _locatedObjectEvent = value; }
            get { return _locatedObjectEvent; }
        }

        /// <summary>
        /// The two changeset properties are backed by fields whose names carry a commit prefix.
        /// </summary>
        public ChangesetStartEventDelegate ChangesetStartEvent
        {
            set { _commitChangesetStartEvent = value; }
            get { return _commitChangesetStartEvent; }
        }

        public ChangesetEndEventDelegate ChangesetEndEvent
        {
            set { _commitChangesetEndEvent = value; }
            get { return _commitChangesetEndEvent; }
        }

        /// <summary>
        /// The begin and end component check-in properties are backed by _beginOPMSEventDelegate
        /// and _endOPMSEventDelegate.
        /// </summary>
        public BeginComponentCheckInEventHandler BeginComponentCheckInEvent
        {
            set { _beginOPMSEventDelegate = value; }
            get { return _beginOPMSEventDelegate; }
        }

        public EndComponentCheckInEventHandler EndComponentCheckInEvent
        {
            set { _endOPMSEventDelegate = value; }
            get { return _endOPMSEventDelegate; }
        }

        /// <summary>
        /// Exposed as StandardPreferencesLaunchedEvent although its field is
        /// _standPrefLaunchedEvent; searches by field name need that spelling.
        /// </summary>
        public StandPrefLaunchedEventDelegate StandardPreferencesLaunchedEvent
        {
            set { _standPrefLaunchedEvent = value; }
            get { return _standPrefLaunchedEvent; }
        }

    }
}
