/*
 * Gives the project-selection UI a private publish/subscribe channel: each kind of notification is
 * a nested event class inside one Prism EventAggregator, and each event gets a Publish, Subscribe
 * and Unsubscribe method. One component subscribes a handler, another publishes, and the
 * aggregator calls the handlers registered for that event type at that moment. The event classes
 * are private, so code outside this class can reach these events only through these methods.
 * Publishers and subscribers have to hold the same EventsHandler instance, since each instance
 * creates its own aggregator.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Project.UI
{
    public class EventsHandler
    {
        /// <summary>
        /// Created per instance and never replaced, so a handler subscribed through one
        /// EventsHandler never sees events published through another.
        /// </summary>
        private readonly IEventAggregator mEventAggregator = new EventAggregator();

        /// <summary>
        /// Payload-free events use object and publish null, so handlers receive null and should not
        /// read the argument.
        /// </summary>
        private class AddNewProjectEventType : PubSubEvent<object> { }
        public void PublishAddNewProjectEvent()
        {
            // GetEvent returns the single event instance the aggregator keeps for this type,
            // creating it on first use, so publish and subscribe calls meet on the same object.
            mEventAggregator.GetEvent<AddNewProjectEventType>().Publish(null);
        }
        public void SubscribeAddNewProjectEvent(Action<object> action)
        {
            // With only an action, Prism runs the handler on the publisher's thread and keeps a
            // weak reference to the delegate, so the handler must stay referenced by its owner or
            // it can stop receiving events.
            mEventAggregator.GetEvent<AddNewProjectEventType>().Subscribe(action);
        }
        public void UnsubscribeAddNewProjectEvent(Action<object> action)
        {
            // Unsubscribe removes the subscription whose delegate equals this one; a new lambda
            // with the same body removes nothing, so callers must keep the delegate they
            // subscribed.
            mEventAggregator.GetEvent<AddNewProjectEventType>().Unsubscribe(action);
        }

        private class RefreshProjectListEventType : PubSubEvent<object> { }
        public void PublishRefreshProjectListEvent()
        {
            mEventAggregator.GetEvent<RefreshProjectListEventType>().Publish(null);
        }
        public void SubscribeRefreshProjectListEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<RefreshProjectListEventType>().Subscribe(action);
        }
        public void UnsubscribeRefreshProjectListEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<RefreshProjectListEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// Carries the chosen ViewFilterType to subscribers as the payload.
        /// </summary>
        private class FilterProjectListEventType : PubSubEvent<ViewFilterType> { }
        public void PublishFilterProjectListEvent(ViewFilterType parameter)
        {
            mEventAggregator.GetEvent<FilterProjectListEventType>().Publish(parameter);
        }
        public void SubscribeFilterProjectListEvent(Action<ViewFilterType> action)
        {
            mEventAggregator.GetEvent<FilterProjectListEventType>().Subscribe(action);
        }
        public void UnsubscribeFilterProjectListEvent(Action<ViewFilterType> action)
        {
            mEventAggregator.GetEvent<FilterProjectListEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// The payload is the search text as given; a null or empty string reaches handlers
        /// unchanged, since nothing here checks it.
        /// </summary>
        private class SearchProjectEventType: PubSubEvent<string> { }
        public void PublishSearchProjectEvent(string parameter)
        {
            mEventAggregator.GetEvent<SearchProjectEventType>().Publish(parameter);
        }
        public void SubscribeSearchProjectEvent(Action<string> action)
        {
            mEventAggregator.GetEvent<SearchProjectEventType>().Subscribe(action);
        }
        /// <summary>
        /// Removes a search-text handler; it pairs with SubscribeSearchProjectEvent and needs the
        /// same delegate instance.
        /// </summary>
        public void UnssubscribeSearchProjectEvent(Action<string> action)
        {
            mEventAggregator.GetEvent<SearchProjectEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// Carries the selected ProjectData to subscribers; nothing here checks the value before it
        /// is sent.
        /// </summary>
        private class SelectedProjectEventType: PubSubEvent<ProjectData> { }
        public void PublishSelectedProjectEvent(ProjectData parameter)
        {
            mEventAggregator.GetEvent<SelectedProjectEventType>().Publish(parameter);
        }
        public void SubscribeSelectedProjectEvent(Action<ProjectData> action)
        {
            mEventAggregator.GetEvent< SelectedProjectEventType>().Subscribe(action);
        }
        public void UnsubscribeSelectedProjectEvent(Action<ProjectData> action)
        {
            mEventAggregator.GetEvent< SelectedProjectEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// The payload bundles the project array with the ViewFilterType it was built for, so
        /// subscribers know which view the list belongs to.
        /// </summary>
        private class UpdateProjectsSourceEventType : PubSubEvent<FilteredProjectList> { }
        public void PublishUpdateProjectsSourceEvent(FilteredProjectList parameter)
        {
            mEventAggregator.GetEvent<UpdateProjectsSourceEventType>().Publish(parameter);
        }
        public void SubscribeUpdateProjectsSourceEvent(Action<FilteredProjectList> action)
        {
            mEventAggregator.GetEvent<UpdateProjectsSourceEventType>().Subscribe(action);
        }
        public void UnsubscribeUpdateProjectsSourceEvent(Action<FilteredProjectList> action)
        {
            mEventAggregator.GetEvent<UpdateProjectsSourceEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// The payload is a list of project Guids; List is a reference type, so the publisher and
        /// every subscriber share one list object and a change by any of them is seen by all.
        /// </summary>
        private class UpdateMRUProjectsEventType : PubSubEvent<List<Guid>> { }
        public void PublishUpdateMRUProjectsEvent(List<Guid> parameter)
        {
            mEventAggregator.GetEvent<UpdateMRUProjectsEventType>().Publish(parameter);
        }
        public void SubscribeUpdateMRUProjectsEvent(Action<List<Guid>> action)
        {
            mEventAggregator.GetEvent<UpdateMRUProjectsEventType>().Subscribe(action);
        }
        public void UnsubscribeUpdateMRUProjectsEvent(Action<List<Guid>> action)
        {
            mEventAggregator.GetEvent<UpdateMRUProjectsEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// Errors travel as an ErrorMessageToUI, so subscribers get display text by calling
        /// GetMessage rather than receiving a string.
        /// </summary>
        private class UpdateProjectsErrorEventType : PubSubEvent<ErrorMessageToUI> { }
        public void PublishUpdateProjectsErrorEvent(ErrorMessageToUI parameter)
        {
            mEventAggregator.GetEvent<UpdateProjectsErrorEventType>().Publish(parameter);
        }
        public void SubscribeUpdateProjectsErrorEvent(Action<ErrorMessageToUI> action)
        {
            mEventAggregator.GetEvent<UpdateProjectsErrorEventType>().Subscribe(action);
        }
        public void UnsubscribeUpdateProjectsErrorEvent(Action<ErrorMessageToUI> action)
        {
            mEventAggregator.GetEvent<UpdateProjectsErrorEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// Arrays are passed by reference, so subscribers receive the publisher's own PlayListItem
        /// array, not a copy.
        /// </summary>
        private class UpdatePlayListSourceEventType : PubSubEvent<PlayListItem[]> { }
        public void PublishUpdatePlayListSourceEvent(PlayListItem[] parameter)
        {
            mEventAggregator.GetEvent<UpdatePlayListSourceEventType>().Publish(parameter);
        }
        public void SubscribeUpdatePlayListSourceEvent(Action<PlayListItem[]> action)
        {
            mEventAggregator.GetEvent<UpdatePlayListSourceEventType>().Subscribe(action);
        }
        public void UnsubscribeUpdatePlayListSourceEvent(Action<PlayListItem[]> action)
        {
            mEventAggregator.GetEvent<UpdatePlayListSourceEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// The playlist selection is sent as a string, not as a PlayListItem.
        /// </summary>
        private class SelectedPlayListItemType: PubSubEvent<string> { }
        public void PublishSelectedPlayListItem(string parameter)
        {
            mEventAggregator.GetEvent<SelectedPlayListItemType>().Publish(parameter);
        }
        public void SubscribeSelectedPlayListItem(Action<string> action)
        {
            mEventAggregator.GetEvent<SelectedPlayListItemType>().Subscribe(action);
        }
        public void UnsubscribeSelectedPlayListItem(Action<string> action)
        {
            mEventAggregator.GetEvent<SelectedPlayListItemType>().Unsubscribe(action);
        }
        
        /// <summary>
        /// The selected role travels as a bare uint rather than a RoleItem; only the number is
        /// sent.
        /// </summary>
        private class SelectedRoleEventType: PubSubEvent<uint> { }
        public void PublishSelectedRoleEvent(uint parameter)
        {
            mEventAggregator.GetEvent<SelectedRoleEventType>().Publish(parameter);
        }
        public void SubscribeSelectedRoleEvent(Action<uint> action)
        {
            mEventAggregator.GetEvent< SelectedRoleEventType>().Subscribe(action);
        }
        public void UnsubscribeSelectedRoleEvent(Action<uint> action)
        {
            mEventAggregator.GetEvent< SelectedRoleEventType>().Unsubscribe(action);
        }
        
        /// <summary>
        /// Carries the full RoleItem array for the role selector, passed by reference like the
        /// playlist array.
        /// </summary>
        private class UpdateRoleSelectorSource: PubSubEvent<RoleItem[]> { }
        public void PublishUpdateRoleSelectorSourceEvent(RoleItem[] parameter)
        {
            mEventAggregator.GetEvent<UpdateRoleSelectorSource>().Publish(parameter);
        }
        public void SubscribeUpdateRoleSelectorSourceEvent(Action<RoleItem[]> action)
        {
            mEventAggregator.GetEvent< UpdateRoleSelectorSource>().Subscribe(action);
        }
        public void UnsubscribeUpdateRoleSelectorSourceEvent(Action<RoleItem[]> action)
        {
            mEventAggregator.GetEvent< UpdateRoleSelectorSource>().Unsubscribe(action);
        }
        
        /// <summary>
        /// Payload-free signal with a null payload; it carries no command, only the fact that it
        /// fired.
        /// </summary>
        private class AssignCommandEventType : PubSubEvent<object> { }
        public void PublishAssignCommandEvent()
        {
            mEventAggregator.GetEvent<AssignCommandEventType>().Publish(null);
        }
        public void SubscribeAssignCommandEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<AssignCommandEventType>().Subscribe(action);
        }
        public void UnsubscribeAssignCommandEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<AssignCommandEventType>().Unsubscribe(action);
        }

        /// <summary>
        /// The three Searching events, for projects, roles and playlist items, are separate
        /// payload-free signals, so a handler for one never fires on another.
        /// </summary>
        private class ProjectSearchingEventType : PubSubEvent<object> { }
        public void PublishProjectSearchingEvent()
        {
            mEventAggregator.GetEvent<ProjectSearchingEventType>().Publish(null);
        }
        public void SubscribeProjectSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<ProjectSearchingEventType>().Subscribe(action);
        }
        public void UnsubscribeProjectSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<ProjectSearchingEventType>().Unsubscribe(action);
        }

        private class RoleSelectorSearchingEventType: PubSubEvent<object> { }
        public void PublishRoleSelectorSearchingEvent()
        {
            mEventAggregator.GetEvent<RoleSelectorSearchingEventType>().Publish(null);
        }
        public void SubscribeRoleSelectorSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<RoleSelectorSearchingEventType>().Subscribe(action);
        }
        public void UnsubscribeRoleSelectorSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<RoleSelectorSearchingEventType>().Unsubscribe(action);
        }
        
        /// <summary>
        /// Like the other payload-free events, Publish here sends null and Subscribe takes an
        /// Action&lt;object&gt;.
        /// </summary>
        private class PlayListItemsSearchingEventType : PubSubEvent<object> { }
        public void PublishPlayListItemsSearchingEvent()
        {
            mEventAggregator.GetEvent<PlayListItemsSearchingEventType>().Publish(null);
        }
        public void SubscribePlayListItemsSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<PlayListItemsSearchingEventType>().Subscribe(action);
        }
        public void UnsubscribePlayListItemsSearchingEvent(Action<object> action)
        {
            mEventAggregator.GetEvent<PlayListItemsSearchingEventType>().Unsubscribe(action);
        }
    }
}
