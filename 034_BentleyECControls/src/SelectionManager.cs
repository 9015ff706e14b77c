using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Controls
   {
   /// <summary>
   /// Container class of the repository connection, the control with selected items, display label, selection source and extended parameters.
   /// </summary>
   public class SelectionInfo
      {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="connection">The repository connection</param>
      /// <param name="selectionControl">The control with selected items</param>
      /// <param name="displayLabel">The displayed label</param>
      /// <param name="extendedParameters">Extended Parameters</param>
      /// <param name="selectionSource">Selection source</param>
      public SelectionInfo(RepositoryConnection connection, IAUISelectionControl selectionControl, string displayLabel, object selectionSource, Collections.IExtendedParameters extendedParameters)
         {
         Connection = connection;
         SelectionControl = selectionControl;
         DisplayLabel = displayLabel;
         SelectionSource = selectionSource;
         ExtendedParameters = extendedParameters;
         // The count is taken once, when the selection is recorded. GetSelection compares it with
         // the live count to detect a control that has emptied since, for example 3 items when
         // recorded against 0 now.
         InitialItemsCount = selectionControl != null ? selectionControl.SelectedDisplayItemsCount : 0;
         }

      internal int InitialItemsCount { get; private set; }

      /// <summary>
      /// Gets the repository connection
      /// </summary>
      /// <value>
      /// The RepositoryConnection object
      /// </value>
      public RepositoryConnection Connection { get; private set; }

      /// <summary>
      /// Gets the control where the instances are selected on.
      /// </summary>
      /// <value>
      /// The IAUISelectionControlobject
      /// </value>
      public IAUISelectionControl SelectionControl { get; private set; }

      /// <summary>
      /// Gets the display label.
      /// </summary>
      /// <value>
      /// A string that describes selected instances.
      /// </value>
      public string DisplayLabel { get; private set; }

      /// <summary>
      /// Gets the selection source.
      /// </summary>
      /// <value>
      /// The observer of the  selected instances.
      /// </value>
      public object SelectionSource { get; private set; }

      /// <summary>
      /// Gets the extended parameters.
      /// </summary>
      /// <value>
      /// Extra information that may be needed processing sliction.
      /// </value>
      public Collections.IExtendedParameters ExtendedParameters { get; private set; }
      }

   /// <summary>
   /// Manager selection of the mulitple instances from the EC Explorer and table control view.
   /// </summary>
   public class SelectionManager : IEventHookHandler, IPriority
      {
      #region Singleton Implementation

      private static object s_lockObject = new object();
      private static SelectionManager s_instance;
      private string[] m_appTypes;

      /// <summary>
      /// privated constructor
      /// </summary>
      private SelectionManager ()
         {
         EventHookManager.RegisterEventHook (this);
         }

      /// <summary>
      /// Returns the only instance of SelectionManager
      /// </summary>
      /// <returns></returns>
      public static SelectionManager Instance ()
         {
         //if instance is null
         if (s_instance == null)
            {
            lock (s_lockObject)
               {
               //re-check once again
               if (s_instance == null)
                  {
                  // The constructor hooks this instance into the event system, so it must run only
                  // once; the second null check under the lock prevents a second registration.
                  s_instance = new SelectionManager ();
                  }
               }
            }
         return s_instance;
         }
      #endregion

      private Dictionary<object, SelectionInfo> m_selectionDictionary = new Dictionary<object, SelectionInfo>();
      private Dictionary<object, SelectionInfo> m_subSelectionDictionary = new Dictionary<object, SelectionInfo>();
      private IList<RepositoryConnection> m_connectionsToClose = new List<RepositoryConnection>();
      private IDictionary<object, IList<IAUISelectionProvider>> m_selectionProviders = new Dictionary<object, IList<IAUISelectionProvider>>();
      /// <summary>
      /// Registers selection provider, SelectionManager gets selection information from selection provider instead of event and eventHub set.
      /// </summary>
      /// <param name="selectionProvider">The IAUISelectionProvider object that selected items on.</param>
      /// <param name="eventHub">EventHub object that filter selection on.</param>
      public void RegisterSelectionProvider (IAUISelectionProvider selectionProvider, object eventHub)
         {
         if (selectionProvider == null)
            throw new ArgumentException ("Parameter cannot be null.", "selectionProvider");
         if (eventHub == null)
            throw new ArgumentException ("Parameter cannot be null.", "eventHub");

         // Registration runs under the lock shared with the singleton, but unregistration and the
         // event callbacks run without it.
         lock (s_lockObject)
            {
            IList<IAUISelectionProvider> providers;
            if (!m_selectionProviders.TryGetValue (eventHub, out providers))
               {
               providers = new List<IAUISelectionProvider>();
               m_selectionProviders[eventHub] = providers;
               }

            // A provider is added at most once per event hub, so a duplicate registration needs
            // only one unregister call.
            if (!providers.Contains (selectionProvider))
               {
               providers.Add (selectionProvider);
               }
            }
         }
      
      /// <summary>
      /// Unregisters selection provider
      /// </summary>
      /// <param name="selectionProvider">The IAUISelectionProvider object that selected items on.</param>
      /// <param name="eventHub">EventHub object that filter selection on.</param>
      public void UnregisterSelectionProvider (IAUISelectionProvider selectionProvider, object eventHub)
         {
         if (selectionProvider == null)
            throw new ArgumentException ("Parameter cannot be null.", "selectionProvider");
         if (eventHub == null)
            throw new ArgumentException ("Parameter cannot be null.", "eventHub");

        IList<IAUISelectionProvider> providers;
        if (m_selectionProviders.TryGetValue(eventHub, out providers) && providers != null)
            {
            //remove selection provider from the list
            providers.Remove(selectionProvider);
            // An empty provider list is removed so that TryToCloseConnection sees Count == 0 once
            // no providers remain for any hub.
            if (providers.Count == 0)
               {
               //if there is no more selection provider registered for eventHub, remove this item
               m_selectionProviders.Remove(eventHub);
               }
            }

         //try close connection
         for (int i = m_connectionsToClose.Count - 1; i >= 0; --i)
            {
            // Dropping a provider may leave pending connections with no user, so each one is
            // retried.
            TryToCloseConnection(m_connectionsToClose[i]);
            }
         }

      private SelectionInfo GetSelection (object eventHub, bool subSelection)
         {
         //if there is selection info, return it.
         SelectionInfo selectionInfo = null;
         Dictionary<object, SelectionInfo> selectionDictionary = subSelection ? m_subSelectionDictionary : m_selectionDictionary;
         if (eventHub == null || !selectionDictionary.TryGetValue(eventHub, out selectionInfo) || selectionInfo == null)
            {
            //if there is no selection info for this eventHub, return null.
            return null;
            }

         // A zero InitialItemsCount means the view was empty when recorded, so an empty selection
         // is not stale and is returned as is. A stored selection that started with items and now
         // has none is stale, and the registered providers are asked for a fresh one.
         if (selectionInfo.InitialItemsCount == 0 || selectionInfo.SelectionControl.SelectedDisplayItemsCount > 0)
            {
            //if the current selection has items, return it.
            return selectionInfo;
            }

         //get selection provider
         IList<IAUISelectionProvider> providers;
         if (!m_selectionProviders.TryGetValue(eventHub, out providers) || providers.Count < 1)
            {
            //if there is no selection provider return null;
            return null;
            }
         
         //find selection control that has most items selected, and dispose selection control others.
         IAUISelectionControl selectionControl = null;
         foreach (var provider in providers)
            {
            IAUISelectionControl sc = subSelection ? provider.SubSelection : provider.Selection;
            if (sc == null)
               continue;

            // Strict "less than" keeps the first provider on a tie; every control that loses is
            // disposed at once, so only one live control survives the loop.
            if (selectionControl == null || selectionControl.SelectedDisplayItemsCount < sc.SelectedDisplayItemsCount)
               {
               //find selection control that has most items selected.
               //dispose older selection control
               TryToDisposeSelectionControl(selectionControl);
               
               selectionControl = sc;
               }
            else
               {
               //dispose new selection control, and keep old one.
               TryToDisposeSelectionControl(sc);
               }
            }

         //if selection control can be disposed, clone items from selection control and dispose it
         IAUIDisposableSelectionControl disposableControl = selectionControl as IAUIDisposableSelectionControl;
         if (disposableControl != null)
            {
            //make a copy of list items
            selectionControl = new AUISelectionControlAdapter(selectionControl.SelectedDisplayItems, selectionControl.SelectedDisplayItemsCount);
            disposableControl.Dispose();
            }

         //if there is no new selection, return null;
         if (selectionControl == null || selectionControl.SelectedDisplayItemsCount <= 0)
            {
            return null;
            }
         // The label and source are left null because the rebuilt selection did not come from an
         // event; the connection and extended parameters carry over from the stale entry, and the
         // stale entry itself stays in the dictionary.
         return new SelectionInfo(selectionInfo.Connection, selectionControl, null, null, selectionInfo.ExtendedParameters);
         }

      /// <summary>
      /// Gets selection control of the eventHub object.
      /// </summary>
      /// <param name="eventHub">The EventHub object that filter the event on.</param>
      /// <returns>SelectionInfo of the eventHub.</returns>
      public SelectionInfo GetSelection (object eventHub)
         {
         return GetSelection(eventHub, false);
         }

      /// <summary>
      /// Gets subselection control of the eventHub object.
      /// </summary>
      /// <param name="eventHub">The EventHub object that filter the event on.</param>
      /// <returns></returns>
      public SelectionInfo GetSubSelection(object eventHub)
         {
         return GetSelection(eventHub, true);
         }

      internal bool UpdateSelection(object eventHub, IEnumerable<AUIDisplayItem> itemsToAdd, IEnumerable<AUIDisplayItem> itemsToRemove)
         {
         SelectionInfo  info = GetSelection(eventHub);
         if (info == null || info.SelectionControl == null)
            return false;
         
         // Entries are keyed by IECKey, so an added item replaces any selected item with the same
         // key. Removals are applied last, so an item that is both added and removed ends up
         // removed.
         IDictionary<IECKey, AUIDisplayItem> items = new Dictionary<IECKey, AUIDisplayItem>();
         foreach (AUIDisplayItem oneItem in info.SelectionControl.SelectedDisplayItems)
            {
            items[(IECKey)oneItem.Key] = oneItem;
            }

         foreach (AUIDisplayItem oneItem in itemsToAdd)
            {
            items[(IECKey)oneItem.Key] = oneItem;
            }

         foreach (AUIDisplayItem oneItem in itemsToRemove)
            {
            items.Remove((IECKey)oneItem.Key);
            }

         // The merged set is raised as a new main selection event, not a sub-selection. This event
         // reaches EventCallback, which replaces the stored selection and its sub-selection.
         KeyMultiSelectedEvent keyMultiSelected = new KeyMultiSelectedEvent(info.Connection.Session, null, eventHub, info.Connection, new AUISelectionControlAdapter(items.Values, items.Count), false, info.ExtendedParameters);
         keyMultiSelected.DisplayLabel = info.DisplayLabel;
         keyMultiSelected.Trigger(false);
         return true;
         }

      /// <summary>
      /// Gets the application types.
      /// </summary>
      /// <value>
      /// The application types.
      /// </value>
      public string[] ApplicationTypes
         {
         get 
            {
            if (m_appTypes == null)
               {
               m_appTypes = new string [] { RepositoryEvent.APPLICATION, MultiSelectedEvent.APPLICATION};
               }
            return m_appTypes;
            }
         }

      /// <summary>
      /// Handles selection event throw by the event system.
      /// </summary>
      /// <param name="application">The interal argmument for the event system.</param>
      /// <param name="hookCode">The internal argument for the event system.</param>
      /// <param name="args">The internal argument for the event system that include relationship path.</param>
      /// <param name="returnCode">Return value for the event system.</param>
      /// <returns>True if the event is processed.</returns>
      public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
         {
         //for CloseConnectionPostEvent event, remove selection control of the EventHub object
         if (application == RepositoryEvent.APPLICATION)
            {
            if (hookCode == CloseConnectionPostEvent.EVENTCODE)
               {
               //make sure in is Closed event
               CloseConnectionPostEvent repoEvent = (CloseConnectionPostEvent)args;
               if (repoEvent == null)
                  return false;

               RemoveSelectionByConnection(repoEvent.RepositoryConnection, m_selectionDictionary);
               RemoveSelectionByConnection(repoEvent.RepositoryConnection, m_subSelectionDictionary);
               // After the close, the connection no longer needs to wait for a retry, so it is
               // dropped from the pending list.
               m_connectionsToClose.Remove(repoEvent.RepositoryConnection);
               return true;
               }
            }
         else if (application == MultiSelectedEvent.APPLICATION)
            {
            //for KeyMultiSelectedEvent, check the event type ans save the selection control from the sender
            if (hookCode == KeyMultiSelectedEvent.EVENTCODE)
               {
               KeyMultiSelectedEvent multiSelectedEvent = (KeyMultiSelectedEvent)args;
               if (multiSelectedEvent == null)
                  return false;

               SelectionInfo selection = new SelectionInfo (multiSelectedEvent.RepositoryConnection, multiSelectedEvent.SelectionControl, multiSelectedEvent.DisplayLabel, multiSelectedEvent.Source, multiSelectedEvent.ExtendedParameters);
               // The sub-selection always belongs to the latest selection, so its control is
               // disposed on every multi-select event, sub-selection or not.
               TryToDisposeSelectionControl(m_subSelectionDictionary, multiSelectedEvent.EventHub);
               
               //set selection info for subselection.
               if (multiSelectedEvent.IsSubSelection)
                  {
                  m_subSelectionDictionary[multiSelectedEvent.EventHub] = selection;
                  return true;
                  }

               //dispose older subselection and selection control, remove subselection info.
               TryToDisposeSelectionControl(m_selectionDictionary, multiSelectedEvent.EventHub);
               m_subSelectionDictionary.Remove(multiSelectedEvent.EventHub);
               
               //generic selection
               m_selectionDictionary[multiSelectedEvent.EventHub] = selection;

               //try close connection
               for (int i = m_connectionsToClose.Count - 1; i >= 0; --i)
                  {
                  TryToCloseConnection(m_connectionsToClose[i]);
                  }
               return true;
               }
            }
         
         return false;
         }

      private static void RemoveSelectionByConnection(RepositoryConnection connection, Dictionary<object, SelectionInfo> selectionDictionary)
         {
         if (selectionDictionary == null || selectionDictionary.Count == 0)
            return;
         //find keys to remove
         IList<object> keysToRemove = new List<object>();
         foreach (KeyValuePair<object, SelectionInfo> item in selectionDictionary)
            {
            // Entries with a null connection are dropped too, so a closing connection also clears
            // selections that have no connection.
            if (item.Value.Connection == null || item.Value.Connection.Equals(connection))
               {
               // remove this item because of the connection to close.
               keysToRemove.Add(item.Key);
               // Only the control is disposed here; the keys are collected and removed after the
               // loop, because a Dictionary cannot change while it is being enumerated.
               TryToDisposeSelectionControl(selectionDictionary, item.Key);
               }
            }
         //remove
         foreach (var key in keysToRemove)
            {
            selectionDictionary.Remove(key);
            }
         }

      /// <summary>
      /// Tries to close repository connection.
      /// </summary>
      /// <param name="connection">The RepositoryConnection object that will be closed </param>
      public void CloseConnectionWhenNotUsed(RepositoryConnection connection)
         {
         //if connection is null or can not be closed return
         if (connection == null)
            return;
         //can not close it, save it for future use.
         if (!TryToCloseConnection(connection) && !m_connectionsToClose.Contains(connection))
            m_connectionsToClose.Add(connection);
         }

      private bool TryToCloseConnection (RepositoryConnection connection)
         {
         //if connection is still using, return.
         if (m_selectionProviders.Count > 0)
            {
            foreach (SelectionInfo info in m_selectionDictionary.Values)
               {
               if (info.Connection == connection)
                  return false;
               }
            }
         //close connection
         RepositoryConnectionService connectionService = RepositoryConnectionServiceFactory.GetService ();
         ConnectionState state = connectionService.GetState (connection, null);
         RepositoryConnectionServicePolicy policies = connectionService.GetRepositoryPolicy (connection.RepositoryIdentifier, null);
         // The service closes the connection only when the repository policy says it is openable
         // and the reported state is not ConnectionState.Closed; either way the method returns
         // true.
         if (policies.Openable != null && policies.Openable.Supported && state != ConnectionState.Closed)
            {
            connectionService.Close(connection, null);
            }
         return true;
         }
      private static bool TryToDisposeSelectionControl(Dictionary<object, SelectionInfo> selectionDictionary, object eventHub)
         {
         //if hub is null is not in the list, return;
         if (eventHub == null || !selectionDictionary.ContainsKey(eventHub))
            return false;
         //dispose selection control
         return TryToDisposeSelectionControl(selectionDictionary[eventHub].SelectionControl);
         }
      
      private static bool TryToDisposeSelectionControl(IAUISelectionControl selectionControl)
         {
         IAUIDisposableSelectionControl disposableControl = selectionControl as IAUIDisposableSelectionControl;
         if (disposableControl == null)
            return false;
         disposableControl.Dispose();
         return true;
         }

      /// <summary>
      /// Clears selection information of the eventHub object.
      /// </summary>
      /// <param name="eventHub">The EventHub object that provides selection information </param>
      public void ClearSelection(object eventHub)
         {
         if (eventHub == null)
            return;

         TryToDisposeSelectionControl(m_subSelectionDictionary, eventHub);
         TryToDisposeSelectionControl(m_selectionDictionary, eventHub);
         m_subSelectionDictionary.Remove(eventHub);
         m_selectionDictionary.Remove(eventHub);
         for (int i = m_connectionsToClose.Count - 1; i >= 0; --i)
            {
            TryToCloseConnection(m_connectionsToClose[i]);
            }
         }

      #region IPriority Members

      /// <summary>
      /// Priority of the event. Set so that callback is performed after all custom callbacks are performed.
      /// </summary>
      /// <value>The priority.</value>
      public int Priority
         {
         // The value 5000 places this handler after custom callbacks, as the summary states.
         get { return 5000; }
         }

      #endregion
      }
   
   /// <summary>
   /// Wraps a selection control so that content-service elements with an instance are presented as
   /// NavNodes tied to the given connection; all other items pass through unchanged.
   /// </summary>
   internal class ContentServiceElementSelectionControlAdapter : IAUISelectionControl
      {
      private IAUISelectionControl m_selectionControl;
      private RepositoryConnection m_connection;

      public ContentServiceElementSelectionControlAdapter(RepositoryConnection connection, IAUISelectionControl selectionControl)
         {
         m_connection = connection;
         m_selectionControl = selectionControl;
         }

      // have to convert display items to NavNodes
      public IEnumerable<AUIDisplayItem> SelectedDisplayItems
         {
         get
            {
            if (null != m_selectionControl && null != m_selectionControl.SelectedDisplayItems)
               {
               foreach (AUIDisplayItem item in m_selectionControl.SelectedDisplayItems)
                  {
                  AUIDisplayItem displayItem = item;
                  ContentServiceElement element = item as ContentServiceElement;
                  if (null != element && null != element.IECInstance)
                     {
                     IECInstance ecInstance = element.IECInstance;

                     NavNode node = new NavNode("StandardDisplayItemTypes", ecInstance.ClassDefinition.Schema.FullName, ecInstance.ClassDefinition.Name, ecInstance.InstanceId);
                     node.Connection = m_connection;
                     node.IECInstance = ecInstance;
                     node.IsEditable = true;
                     displayItem = node;

                     // The NavNode is tagged as an ECInstance item, and the read-only flag of the
                     // instance is copied into its extended data.
                     Collections.NamedValueAccessor<StandardDisplayItemType, string>.SetIn(displayItem.ExtendedDataValueSetter, "ECInstance_Item");
                     // store read-only flag info
                     InstanceAttributesAccessor insAttr = new InstanceAttributesAccessor();
                     insAttr.IsReadOnly = ecInstance.IsReadOnly;
                     Collections.NamedValueAccessor<InstanceAttributesAccessor, InstanceAttributesAccessor>.SetIn(displayItem.ExtendedDataValueSetter, insAttr);
                     }

                  yield return displayItem;
                  }
               }
            }
         }

      public int SelectedDisplayItemsCount
         {
         // The count is read straight from the wrapped control, so it equals the number of items
         // enumerated. Unlike SelectedDisplayItems, it has no null check for the wrapped control.
         get { return m_selectionControl.SelectedDisplayItemsCount; }
         }

      public void SelectIECInstances(IEnumerable<IECInstance> instances)
         {
         throw new NotSupportedException();
         }
      }
   }
