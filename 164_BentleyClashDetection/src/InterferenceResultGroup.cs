using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Interop.MicroStationDGN;
using Bentley.Exceptions;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// All InterferenceResultGroup objects created by the DetectionEngine
    /// managed component are returned by reference.
    /// </summary>
    public sealed partial class InterferenceResultGroup : InterferenceResultBase, IExtendable, INamedClash, IDumpableClash
    {
        /// <summary>
        /// The EC class name for group objects
        /// </summary>
        public const string ECClassName = "InterferenceResultGroup";

        /// <summary>
        /// Gets the number of Results, including nested results
        /// </summary>
        /// <returns></returns>
        public int GetNestedResultCount()
        {
            // Counts only results; groups themselves are not counted.
            int count = m_childResults.Count;
            foreach (InterferenceResultGroup group in this.m_childGroups)
            {
                count += group.GetNestedResultCount();
            }

            return count;
        }

        /// <summary>
        /// Recursive method to gather all nested results
        /// </summary>
        /// <param name="allResults"></param>
        /// <param name="groups"></param>
        public static void GetNestedResults( List<InterferenceResult> allResults, IList<InterferenceResultGroup> groups)
        {
            foreach(InterferenceResultGroup group in groups)
            {
                GetNestedResults(allResults, group);
            }
            
        }
        public static void GetNestedResults(List<InterferenceResult> allResults, InterferenceResultGroup group)
        {
            
            // Adds depth first: a group's own results come before its descendants' results.
            allResults.AddRange(group.m_childResults);
            foreach (InterferenceResultGroup g in group.m_childGroups)
            {
                GetNestedResults(allResults, g);
            }
        }


 
        
        static InterferenceResultGroup()
        {
            s_imageMoniker = null;
            s_statusProperties = new String[]
            {
                AcceptedOnPropertyName,
                AcceptedByPropertyName,
                AssignedToPropertyName,
                AssignedOnPropertyName,
                AssignedByPropertyName,
                ResolvedOnPropertyName,
                StatusPropertyName
            };
        }

        /// <summary>
        /// Raised when child results have been added
        /// </summary>
        public event ResultEventHandler AddedChildResults;

        /// <summary>
        /// Raise the event when child results are added
        /// </summary>
        /// <param name="aea"></param>
        protected void raise_AddedChildResults(object sender,ResultEventArgs aea)
        {
            ResultEventHandler tempEvent = this.AddedChildResults;
            if (null != tempEvent)
                tempEvent(sender, aea);
        }

        /// <summary>
        /// Raised when the child results have been removed
        /// </summary>
        public event ResultEventHandler RemovedChildResults;

        /// <summary>
        /// Raise the event when child results are removed
        /// </summary>
        /// <param name="rea"></param>
        protected void raise_RemovedChildResults(object sender,ResultEventArgs rea)
        {
            ResultEventHandler tempEvent = this.RemovedChildResults;
            if (null != tempEvent)
                tempEvent(sender, rea);
        }

        /// <summary>
        /// Raised when child groups have been added
        /// </summary>
        public event GroupEventHandler AddedChildGroups;

        /// <summary>
        /// Raise the event when child groups have been added
        /// </summary>
        /// <param name="aea"></param>
        protected void raise_AddedChildGroups(object sender,GroupEventArgs aea)
        {
            GroupEventHandler tempEvent = this.AddedChildGroups;
            if (null != tempEvent)
                tempEvent(sender, aea);
        }

        /// <summary>
        /// Raised when child groups have been removed
        /// </summary>
        public event GroupEventHandler RemovedChildGroups;

        /// <summary>
        /// Raise the event when child groups have been removed
        /// </summary>
        /// <param name="rea"></param>
        protected void raise_RemovedChildGroups( object sender,GroupEventArgs rea)
        {
            GroupEventHandler tempEvent = this.RemovedChildGroups;
            if (null != tempEvent)
                tempEvent(sender, rea);
        }

        /// <summary>
        /// Create a group object for the root of a view 
        /// </summary>
        /// <param name="view">The view the group belongs to</param>
        /// <returns>Root group</returns>
        internal static InterferenceResultGroup CreateRootGroup(InterferenceResultView view)
        {
            InterferenceResultGroup root = new InterferenceResultGroup(view);
            
            root.SetName(Utility.GetLocalizedString("Text_Root"));
            root.m_childResults.AddRange(view.Report.Interferences);
            return root;
        }

        /// <summary>
        /// Creates an ECClass in a given EC schema. This method is called when the
        /// schema is created by the InterferenceSchemaManager.
        /// </summary>
        /// <param name="ecSchema">The EC schema</param>
        /// <param name="resultBaseClass">Class definition of base clas (InterferenceResultBase)</param>
        internal static void CreateECClass
        (
            IECSchema ecSchema,
            IECClass resultBaseClass
        )
        {
            IECClass ecClass = new ECClass(ECClassName, resultBaseClass); //no custom attributes
            ecSchema.AddClass(ecClass);
        }

        /// <summary>
        /// Writes the group to the specified XML writer.
        /// </summary>
        /// <param name="writer">The XML writer</param>
        internal void WriteXml(XmlWriter writer)
        {
            // The element layout is Group, then the EC instance, then Groups holding nested Group
            // elements, then Results holding ElementA and ElementB pairs. ReadXmlGroup expects
            // exactly this order.
            writer.WriteStartElement(s_groupXmlNode);
            new ECInstanceXmlWriter().Serialize(writer, GetECInstance());
            {
                writer.WriteStartElement(s_groupsXmlNode);
                {
                    foreach (InterferenceResultGroup group in m_childGroups)
                    {
                        group.WriteXml(writer);
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement(s_resultsXmlNode);
                {
                   
                    // Results are stored only by their two persistent paths, so reading them back
                    // needs the same report loaded in the root.
                    foreach (InterferenceResult result in m_childResults)
                    {
                        writer.WriteStartElement(s_resultXmlNode);
                        string elementPathA = result.PersistentPathA;
                        writer.WriteElementString(s_elementAXmlNode, elementPathA);
                        string elementPathB = result.PersistentPathB;
                        writer.WriteElementString(s_elementBXmlNode, elementPathB);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the group from the specified reader
        /// </summary>
        /// <param name="reader">The reader object</param>
        /// <returns>True if the reader contained properly formatted XML for the group.</returns>
        internal bool ReadXml(XmlReader reader)
        {
            // Only the root can read, because ReadXmlGroup matches saved results against the
            // root's results and moves them out of it.
            if (false == IsViewRoot())
            {
                return false; //only the command handler called on the root group can read children.
            }

            // Handlers are taken off the old tree before the lists are cleared, so the discarded
            // children stop calling into this group.
            RemoveChildEventHandlersRecursively();
            m_childGroups.Clear();
            m_childResults.Clear();

            // Every result starts in the root; reading the non-root groups then takes out the
            // results each one names.
            m_childResults.AddRange(m_view.Report.Interferences); //The root initially contains all the results

            if (false == ReadXmlGroup(reader))
            {
                return false;
            }

            // This is reached only on success; after a failed read the tree stays partly built
            // with no child handlers attached.
            AddChildEventHandlersRecursively();
            return true;
        }

        internal override sealed void AddMarkup(int modelId, bool isOwner)
        {
            // The group's own markup is set before its children's, with handlers taken off so that
            // marking the children does not make this group summarise itself again.
            RemoveChildEventHandlers();

            base.AddMarkup(modelId, isOwner);

            foreach (InterferenceResult result in m_childResults)
            {
                // Only the group at the top of the call is marked as owner; all children are
                // passed false.
                result.AddMarkup(modelId, false);
            }

            foreach (InterferenceResultGroup group in m_childGroups)
            {
                group.AddMarkup(modelId, false);
            }

            AddChildEventHandlers();
        }

        /// <summary>
        /// Copy a group from a previous report.
        /// </summary>
        /// <param name="previousGroup"></param>
        internal void CopyGroup(InterferenceResultGroup previousGroup)
        {
            // The root already holds every result, so only non-root groups take their results from
            // the root.
            if (false == IsViewRoot())
            {
                InterferenceResultGroup rootGroup = m_view.Root;
                foreach (InterferenceResult previousResult in previousGroup.m_childResults)
                {
                    // Results from the old report are matched through ReferenceObject; a result
                    // with no match is skipped.
                    InterferenceResult result = previousResult.ReferenceObject as InterferenceResult;
                    if (result != null)
                    {
                        AddChildResult(result, rootGroup);
                    }
                }
            }

            foreach (InterferenceResultGroup childGroup in previousGroup.m_childGroups)
            {
                // Each child group is attached before it copies its own content, because copying
                // needs the group to be in the view's tree.
                InterferenceResultGroup group = new InterferenceResultGroup(m_view);
                this.AddChildGroup(group);
                group.CopyGroup(childGroup);
            }

            // The old instance is cloned, so later changes here do not affect the previous report;
            // the values are then summarised again from the copied children.
            IECInstance instance = previousGroup.GetECInstance().Clone() as IECInstance;
            SetECInstance(instance);
            UpdateECInstanceFromChildren();
        }

        /// <summary>
        /// React to value set on property in an EC instance
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="args">Event args, contains the property and new value</param>
        protected override sealed void OnPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            base.OnPropertyValueChanged(sender, args);

            string name = args.PropertyValue.Property.Name;
            // Only status and assignee changes spread to the children; the other status
            // properties, such as dates, do not.
            if ((0 == string.Compare(name, StatusPropertyName))
                || (0 == string.Compare(name, AssignedToPropertyName))   
                )
            {
                PropagateStatusChangeToChildren();
            }
        }

        /// <summary>
        /// Sets up the image moniker value for the object
        /// </summary>
        protected override sealed void SetupImageMoniker()
        {
            // The moniker is built on first use and then shared by every group.
            if (null == s_imageMoniker)
                s_imageMoniker = ECClassName + "://FolderClosed";

            GetECInstance()[ImageMonikerPropertyName].StringValue = s_imageMoniker;
        }

        /// <summary>
        /// Extended data property value setter
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get
            {
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
            }
        }

        /// <summary>
        /// Extended data property value reader
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get
            {

                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
            }
        }

        /// <summary>
        /// Dumps object contents to a text writer output stream
        /// </summary>
        /// <param name="output">The output stream</param>
        /// <param name="linePrefix">Text prefix for the beginning of each output
        /// line (indentation)</param>
        public override sealed void Dump(TextWriter output, string linePrefix)
        {
            if (null == linePrefix)
                linePrefix = "";

            IECInstance instance = GetECInstance();
            string name = instance.GetAsString(NamePropertyName);
            output.WriteLine("{0}Group: {1}", linePrefix, name);

            output.WriteLine("{0}    ECInstance:", linePrefix);
            instance.Dump(output, linePrefix + "    ");

            // The null checks are here because Dump writes output for each list only when that
            // list is not null.
            if (null != this.m_childResults)
            {
                output.WriteLine("{0}    Child Clashes:", linePrefix);

                foreach (IDumpableClash result in this.m_childResults)
                {
                    result.Dump(output, linePrefix + "    ");
                }
            }

            if (null != this.m_childGroups)
            {
                output.WriteLine("{0}    Child Groups:", linePrefix);

                foreach (IDumpableClash group in this.m_childGroups)
                {
                    group.Dump(output, linePrefix + "    ");
                }
            }
        }

        // --------- private methods ---------

        private IECInstance CreateECInstance()
        {
            IECClass ecClass = GetECClass();
            IECInstance instance = ecClass.CreateInstance();
            instance[StatusPropertyName].IntValue = (int)InterferenceStatus.Unknown;
            return instance;
        }

        private void UpdateECInstanceFromChildren()
        {
            // The root does not summarise its children and keeps its own values.
            if (false == IsViewRoot())
            {
                // The flag stops OnPropertyValueChanged from sending the summarised values back
                // down to the children while they are being written into this group.
                m_suspendPropagationOfChanges = true;
                IECInstance groupInstance;
                // The first child's values are copied as they are; each later child clears any
                // property whose value differs. For example, statuses 2, 2, 3 give null, and 2, 2
                // give 2.
                bool first = false;

                groupInstance = GetECInstance();

                foreach (InterferenceResult childResult in m_childResults)
                {
                    IECInstance childInstance = childResult.GetECInstance();
                    if (false == first)
                    {
                        CopyChildStatusPropertyValues(groupInstance, childInstance);
                        first = true;
                    }
                    else
                    {
                        ConsolidateChildPropertyValues(groupInstance, childInstance);
                    }
                }

                foreach (InterferenceResultGroup childGroup in m_childGroups)
                {
                    IECInstance childInstance = childGroup.GetECInstance();

                    if (false == first)
                    {
                        CopyChildStatusPropertyValues(groupInstance, childInstance);
                        first = true;
                    }
                    else
                    {
                        ConsolidateChildPropertyValues(groupInstance, childInstance);
                    }
                }
                m_suspendPropagationOfChanges = false;
            }
        }

        private void PropagateStatusChangeToChildren()
        {
            // While a summary is being built, a status change on this group is not pushed down to
            // the children.
            if (false == m_suspendPropagationOfChanges)
            {
                // Handlers are taken off the children while they are updated, so their change
                // events do not make this group summarise itself again during the loop.
                RemoveChildEventHandlers();

                InterferenceStatus status = GetStatus();
                string assignedTo = GetAssignedTo();

                foreach (InterferenceResult result in m_childResults)
                {
                    // Assignment is set before status on each child; either change can fire events
                    // on that child.
                    result.SetAssignedTo(assignedTo);
                    result.SetStatus(status);
                }

                foreach (InterferenceResultGroup childGroup in m_childGroups)
                {
                    childGroup.SetAssignedTo(assignedTo);
                    childGroup.SetStatus(status);
                }



                AddChildEventHandlers();
            }
        }

        private static void CopyChildStatusPropertyValues(IECInstance parentInstance, IECInstance childInstance)
        {
            foreach (string propertyName in s_statusProperties)
            {
                IECPropertyValue childProperty = childInstance.GetPropertyValue(propertyName);
                IECPropertyValue parentProperty = parentInstance.GetPropertyValue(propertyName);

                // A null child value makes the parent value null, so after the first child no
                // stale value from an earlier summary is left.
                if ((null != childProperty) && (false == childProperty.IsNull))
                {
                    parentInstance[propertyName].NativeValue = childProperty.NativeValue;
                }
                else if ((null != parentProperty) && (false == parentProperty.IsNull))
                {
                    parentProperty.SetToNull();
                }
            }
        }

        private static void ConsolidateChildPropertyValues(IECInstance parentInstance, IECInstance childInstance)
        {
            foreach (string propertyName in s_statusProperties)
            {
                IECPropertyValue parentProperty = parentInstance.GetPropertyValue(propertyName);

                // Once a property is null it stays null for the rest of the children.
                if ((null != parentProperty) && (false == parentProperty.IsNull))
                {
                    IECPropertyValue childProperty = childInstance.GetPropertyValue(propertyName);
                    if ((null == childProperty) || (childProperty.IsNull))
                    {
                        parentProperty.SetToNull();
                    }
                    else if (childProperty.NativeValue.Equals(parentProperty.NativeValue) == false)
                    {
                        parentProperty.SetToNull();
                    }
                }
            }
        }

        private void OnChildPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            string name = args.PropertyValue.Property.Name;
            // Only assignee and status changes from a child cause the group to summarise its
            // children again.
            if (0 == string.Compare(name, AssignedToPropertyName) || 0 == string.Compare(name, StatusPropertyName)  )
            {
                UpdateECInstanceFromChildren();
            }
        }

        // ------- child events -----------

        private void OnAddedChildGroups(List<InterferenceResultGroup> childGroups)
        {
            raise_AddedChildGroups(this, new GroupEventArgs(childGroups));
            UpdateECInstanceFromChildren();
        }

        private void OnAddedChildGroups(InterferenceResultGroup childGroup)
        {
            raise_AddedChildGroups(this, new GroupEventArgs(childGroup));
            UpdateECInstanceFromChildren();
        }

        private void OnRemovedChildGroups(List<InterferenceResultGroup> childGroups)
        {
            raise_RemovedChildGroups(this, new GroupEventArgs(childGroups));
            UpdateECInstanceFromChildren();
        }

        private void OnRemovedChildGroups(InterferenceResultGroup childGroup)
        {
            raise_RemovedChildGroups(this, new GroupEventArgs(childGroup));
            UpdateECInstanceFromChildren();
        }

        private void OnAddedChildResults(List<InterferenceResult> childResults)
        {
            raise_AddedChildResults(this, new ResultEventArgs(childResults));
            UpdateECInstanceFromChildren();
        }

        private void OnAddedChildResults(InterferenceResult childResult)
        {
            raise_AddedChildResults(this, new ResultEventArgs(childResult));
            UpdateECInstanceFromChildren();
        }

        private void OnRemovedChildResults(InterferenceResult childResult)
        {
            raise_RemovedChildResults(this, new ResultEventArgs(childResult));
            UpdateECInstanceFromChildren();
        }

        private void OnRemovedChildResults(List<InterferenceResult> childResults)
        {
            raise_RemovedChildResults(this, new ResultEventArgs(childResults));
            UpdateECInstanceFromChildren();
        }

        private bool RemoveChildGroupNoEvents(InterferenceResultGroup childGroup)
        {
            if (false == m_childGroups.Contains(childGroup))
            {
                return false; //requested to remove a non-child group
            }

            // Nested groups are removed depth first, so their results rise level by level and end
            // up in this group.
            childGroup.RemoveAllChildGroups();
            // Results are moved up into this group, not dropped, so no result leaves the tree when
            // a group is removed.
            MoveChildResultsUp(childGroup);
            RemoveGroupFromChildList(childGroup);
            // The parent link is cleared last, after the lists and handlers have been updated.
            childGroup.m_parent = null;

            return true;

        }

        private void MoveChildResultsUp(InterferenceResultGroup childGroup)
        {
            if (0 == childGroup.m_childResults.Count)
            {
                return;
            }


            //move results up to parent
            foreach (InterferenceResult result in childGroup.m_childResults)
            {
                // Results are added here before they are taken out of the child, so each one is in
                // both lists for a short time.
                AddResultToChildList(result);
            }

            //make copy of list so remove doesnt mess up this method iteration of original
            List<InterferenceResult> childResults = new List<InterferenceResult>(childGroup.m_childResults);

            foreach (InterferenceResult result in childResults)
            {
                childGroup.RemoveResultFromChildList(result);
            }

            // Both events are raised only after both lists are final, so listeners see a
            // consistent tree.
            OnAddedChildResults(childResults);
            childGroup.OnRemovedChildResults(childResults);
        }

        // ------- Child List Management ----------- 
        private void AddResultToChildList(InterferenceResult result)
        {
            // The root never subscribes to its children, which fits with the root never
            // summarising them.
            m_childResults.Add(result);
            if (false == IsViewRoot())
            {
                // Observe changes in the child and update our view
                result.PropertyValueChanged += m_childPropertyValueChangedHandler;
            }
        }

        private void AddGroupToChildList(InterferenceResultGroup group)
        {
            m_childGroups.Add(group);
            if (false == IsViewRoot())
            {
                group.PropertyValueChanged += m_childPropertyValueChangedHandler;
            }

        }

        private void RemoveResultFromChildList(InterferenceResult result)
        {
            m_childResults.Remove(result);
            if (false == IsViewRoot())
            {
                //stop observing child
                result.PropertyValueChanged -= m_childPropertyValueChangedHandler;
            }
        }

        private void RemoveGroupFromChildList(InterferenceResultGroup group)
        {
            m_childGroups.Remove(group);
            if (false == IsViewRoot())
            {
                group.PropertyValueChanged -= m_childPropertyValueChangedHandler;
            }
        }

        // ------- Child Event Handler Management ----------- 
        private void AddChildEventHandlers()
        {
            if (false == IsViewRoot())
            {
                foreach (InterferenceResult result in m_childResults)
                {
                    result.PropertyValueChanged += m_childPropertyValueChangedHandler;
                }
                foreach (InterferenceResultGroup group in m_childGroups)
                {
                    group.PropertyValueChanged += m_childPropertyValueChangedHandler;
                }
            }
        }

        private void AddChildEventHandlersRecursively()
        {
            AddChildEventHandlers();
            foreach (InterferenceResultGroup group in m_childGroups)
            {
                group.AddChildEventHandlersRecursively();
            }
        }

        private void RemoveChildEventHandlers()
        {
            if (false == IsViewRoot())
            {
                foreach (InterferenceResult result in m_childResults)
                {
                    result.PropertyValueChanged -= m_childPropertyValueChangedHandler;
                }
                foreach (InterferenceResultGroup group in m_childGroups)
                {
                    group.PropertyValueChanged -= m_childPropertyValueChangedHandler;
                }
            }
        }

        private void RemoveChildEventHandlersRecursively()
        {
            RemoveChildEventHandlers();
            foreach (InterferenceResultGroup group in m_childGroups)
            {
                group.RemoveChildEventHandlersRecursively();
            }
        }

        /// <summary>
        /// Gets the parent of this group
        /// </summary>
        /// <returns>Parent group or null</returns>
        public InterferenceResultGroup Parent
        {
            get
            {
                return this.m_parent;
            }
        }

        /// <summary>
        /// Gets the view this group belongs to
        /// </summary>
        public InterferenceResultView View
        {
            get
            {
                return this.m_view;
            }
        }

        /// <summary>
        /// Gets the EC class definition for the group object
        /// </summary>
        /// <returns>Class definition object</returns>
        public static IECClass GetECClass()
        {
            IECSchema schema = InterferenceSchemaHelper.GetECSchema();
            return schema[ECClassName];
        }

        /// <summary>
        /// Determines if group is root of a view
        /// </summary>
        /// <returns>Ture if the group is a root group</returns>
        public bool IsViewRoot()
        {
            return m_view.Root == this;
        }

        /// <summary>
        /// Gets the root group that this group belongs to
        /// </summary>
        /// <returns>Root group</returns>
        public InterferenceResultGroup GetRootGroup()
        {
            return m_view.Root;
        }

        /// <summary>
        /// Gets a list of result child objects.
        /// </summary>
        /// <returns>The result list</returns>
        public ReadOnlyInterferenceResultCollection GetChildResults()
        {
            return new ReadOnlyInterferenceResultCollection(m_childResults);
        }

        /// <summary>
        /// Gets the child groups of this group
        /// </summary>
        /// <returns>List of child groups</returns>
        public ReadOnlyInterferenceResultGroupCollection GetChildGroups()
        {
            return new ReadOnlyInterferenceResultGroupCollection(m_childGroups);
        }

        /// <summary>
        /// Returns a unique default group name for a new, child group of parentGroup
        /// </summary>
        /// <param name="parentGroup"></param>
        /// <returns></returns>
        public static string GetUniqueDefaultNameForNewChildGroup(InterferenceResultGroup parentGroup)
        {
            string defaultName = null;
            string baseName;
            bool appendDot;
            // A group below a named, non-root group gets names such as "Parent.1"; otherwise the
            // localised label is followed straight by a number, as in "Group1".
            if (!(parentGroup.IsViewRoot() || string.IsNullOrEmpty(parentGroup.GetName())))
            {
                baseName = parentGroup.GetName();
                appendDot = true;
            }
            else
            {
                baseName = Utility.GetLocalizedString("Label_Group");
                appendDot = false;
            }

            int defaultNameUniqueCounter = 1;
            
            bool defaultNameNeedsChanging = true;
            ReadOnlyInterferenceResultGroupCollection currentSiblingGroupsColl = parentGroup.GetChildGroups();

            // The counter starts at 1 and goes up until no direct sibling has that name; this
            // checks siblings only, not the whole tree.
            while (defaultNameNeedsChanging)
            {
                if (appendDot)
                {
                    defaultName = String.Format("{0}.{1}", baseName, defaultNameUniqueCounter++);
                }
                else
                {
                    defaultName = String.Format("{0}{1}", baseName, defaultNameUniqueCounter++);
                }
                defaultNameNeedsChanging = false;
                
                foreach (InterferenceResultGroup siblingGroup in currentSiblingGroupsColl)
                {
                    // string.Compare here uses the current culture and is case sensitive.
                    if (0 == string.Compare(siblingGroup.GetName(), defaultName))
                    {
                        defaultNameNeedsChanging = true;
                        break;
                    }
                }
            }
            return defaultName;
        }

        /// <summary>
        /// Creates a child group that consists of an existing group of other
        /// "stolen" children
        /// </summary>
        /// <param name="groups">Groups to move into new child group</param>
        /// <param name="results">Results to move into new child group</param>
        /// <returns>The child group created.</returns>
        public InterferenceResultGroup CreateChildGroup(List<InterferenceResultGroup> groups, List<InterferenceResult> results)
        {
            // The given children are detached first; the code does not check that they belong to
            // this group.
            foreach (InterferenceResultGroup group in groups)
            {
                RemoveGroupFromChildList(group);
            }

            foreach (InterferenceResult result in results)
            {
                RemoveResultFromChildList(result);
            }

            InterferenceResultGroup newGroup = new InterferenceResultGroup(m_view);

            foreach (InterferenceResultGroup group in groups)
            {
                newGroup.AddGroupToChildList(group);
                group.m_parent = newGroup;
            }

            foreach (InterferenceResult result in results)
            {
                newGroup.AddResultToChildList(result);
            }


            this.AddGroupToChildList(newGroup);
            newGroup.m_parent = this;

            // The removal events are raised before the add event for the new group, so listeners
            // see the children leave before the new group appears.
            if (results.Count > 0)
            {
                OnRemovedChildResults(results);
            }

            if (groups.Count > 0)
            {
                OnRemovedChildGroups(groups);
            }
            // Every reparented child group has its parent set to the new group before any event is
            // raised.
            OnAddedChildGroups(newGroup);

            return newGroup;
        }

        /// <summary>
        /// Creates a child group that consists of an existing group of other
        /// "stolen" children
        /// </summary>
        /// <param name="groups">Groups to move into new child group</param>
        /// <returns>The child group created.</returns>
        public InterferenceResultGroup CreateChildGroup(List<InterferenceResultGroup> groups)
        {
            return CreateChildGroup(groups, new List<InterferenceResult>());
        }

        /// <summary>
        /// Creates a child group that consists of an existing group of other
        /// "stolen" children
        /// </summary>
        /// <param name="results">Results to move into new child group</param>
        /// <returns>The child group created.</returns>
        public InterferenceResultGroup CreateChildGroup(List<InterferenceResult> results)
        {
            return CreateChildGroup(new List<InterferenceResultGroup>(), results);
        }

        /// <summary>
        /// Creates a child group that initially contains no child Group or Results
        /// </summary>
        /// <returns>The child group created.</returns>
        public InterferenceResultGroup CreateChildGroup()
        {
            InterferenceResultGroup childGroup = new InterferenceResultGroup(m_view);
            AddGroupToChildList(childGroup);
            childGroup.m_parent = this;
            OnAddedChildGroups(childGroup);
            return childGroup;
        }

        /// <summary>
        /// Adds the specified child group into the group.
        /// </summary>
        /// <param name="childGroup">The group object to add</param>
        /// <exception cref="System.ApplicationException">Thrown if group to add is not in the same view
        /// as this group or the group to add is an ancestor of this group.</exception>
        public void AddChildGroup(InterferenceResultGroup childGroup)
        {
            if (childGroup.m_view != m_view)
            {
                throw new ApplicationException("The view of the child group needs to match the view of the group");
            }
            if (this == childGroup)
            {
                throw new ApplicationException("Cannot add a child as child of itself");
            }
            // This check stops cycles. Together with the self check above, a group can never be
            // placed under itself or under one of its own descendants.
            if (childGroup.IsAncestorOf(this))
            {
                throw new ApplicationException("Cannot add an ancestor as a child");
            }

            // The child is taken out of its old parent before it is added here, so it is never in
            // two child lists at once.
            InterferenceResultGroup oldParent = childGroup.m_parent;

            if (null != oldParent)
            {
                oldParent.RemoveGroupFromChildList(childGroup);
            }

            AddGroupToChildList(childGroup);
            childGroup.m_parent = this;

            // The old parent's removal event comes before the add event here; both come after the
            // move is complete.
            if (null != oldParent)
            {
                oldParent.OnRemovedChildGroups(childGroup);
            }

            OnAddedChildGroups(childGroup);
        }

        /// <summary>
        /// Removes the specified child groups from this group.
        /// </summary>
        /// <param name="childGroups">The child groups to remove.</param>
        /// <returns>True if all the specified groups were child groups.</returns>
        public bool RemoveChildGroup(List<InterferenceResultGroup> childGroups)
        {
            bool retVal = true;
            foreach (InterferenceResultGroup childGroup in childGroups)
            {
                if (false == RemoveChildGroupNoEvents(childGroup))
                {
                    retVal = false;
                }
            }

            // The removal event is raised for the full list, including entries that were not child
            // groups.
            OnRemovedChildGroups(childGroups);

            return retVal;
        }
        /// <summary>
        /// Removes the specified child group from this group.
        /// </summary>
        /// <param name="childGroup">The child group to remove.</param>
        /// <returns>True if the specified group was a child group.</returns>
        public bool RemoveChildGroup(InterferenceResultGroup childGroup)
        {
            bool retVal = RemoveChildGroupNoEvents(childGroup);

            // The event is raised even when the group was not a child and the method returns
            // false.
            OnRemovedChildGroups(childGroup);

            return retVal;
        }

        /// <summary>
        /// Remove all child groups and their descendants
        /// </summary>
        /// <returns>True if this group had child groups to remove.</returns>
        public bool RemoveAllChildGroups()
        {

            // With no child groups the method returns true and raises no event.
            if (0 == m_childGroups.Count)
            {
                return true;
            }

            // A copy is taken because each removal shrinks the live list; the loop always removes
            // element zero until the list is empty.
            List<InterferenceResultGroup> removedGroups = new List<InterferenceResultGroup>(m_childGroups);
            if (m_childGroups.Count > 0)
            {
                do
                {
                    RemoveChildGroupNoEvents(m_childGroups[0]); //Removed child groups now point their parent property to null.
                } while (m_childGroups.Count > 0);
            }

            OnRemovedChildGroups(removedGroups);
            return true;
        }

        //adds an existing result to this group.  The result could come from another part of the tree.
        /// <summary>
        /// Adds the specified result into this group.
        /// </summary>
        /// <param name="childResult">The result to add.</param>
        /// <param name="oldParent">The group the result object belonged to.</param>
        /// <exception cref="System.ApplicationException">Thrown if the specified result is
        /// not a child of the specified group.</exception>
        public void AddChildResult(InterferenceResult childResult, InterferenceResultGroup oldParent)
        {
            if (oldParent == null)
            {
                throw new ApplicationException("Invalid parent specified for result");
            }
            if (oldParent.View != this.View)
            {
                throw new ApplicationException("Invalid parent specified for result");
            }
            // The result has to be in the old parent's direct list, not only somewhere below it.
            if (!oldParent.m_childResults.Contains(childResult))
            {
                throw new ApplicationException("Invalid parent specified for result");
            }
            // Adding a result to the group it is already in does nothing and raises no events.
            if (oldParent != this) //don't do this if the result is already our child
            {
                // The lists are changed first and the events raised after, so the old parent is
                // summarised without the result and the new one with it.
                oldParent.RemoveResultFromChildList(childResult);
                AddResultToChildList(childResult);
                oldParent.OnRemovedChildResults(childResult);
                OnAddedChildResults(childResult);
            }
        }

        /// <summary>
        /// Removes a result object from the group.  If a result is removed from
        /// a child group it is moved to the root.
        /// </summary>
        /// <param name="childResult">The child object to remove.</param>
        /// <exception cref="System.ApplicationException">Thrown if the result is in the
        /// root group</exception>
        public bool RemoveChildResult(InterferenceResult childResult)
        {
            // The root holds every result that has no other group, so removing from the root would
            // take the result out of the tree.
            if (this == m_view.Root)
            {
                throw new ApplicationException("Cannot remove results from root node");
            }

            if (false == m_childResults.Contains(childResult))
            {
                return false;
            }
            RemoveResultFromChildList(childResult);
            OnRemovedChildResults(childResult);

            // The result goes straight into the root, skipping any ancestors in between.
            m_view.Root.AddResultToChildList(childResult);
            m_view.Root.OnAddedChildResults(childResult);

            return true;
        }

         /// <summary>
        /// Determines if the specified result is a child of the group.
        /// </summary>
        /// <param name="result">The resutl to check</param>
        /// <returns>True if the result is a child of the group</returns>
        public bool ContainsChildResult(InterferenceResult result)
        {
            return m_childResults.Contains(result);
        }

        /// <summary>
        /// Checks to see if the group is anywhere in the ancestor chain
        /// </summary>
        /// <param name="group">Group to check</param>
        /// <returns>True if the group is an ancestor</returns>
        public bool IsAncestorOf(InterferenceResultGroup group)
        {

            if (this != group)
            {
                do
                {
                    // Walks up the parent chain from the argument; the loop stops at a group with
                    // no parent or when it reaches this group, so a group is never its own
                    // ancestor.
                    InterferenceResultGroup parent = group.m_parent;
                    if (null == parent)
                    {
                        break;
                    }
                    else if (this == parent)
                    {
                        return true;
                    }
                    group = parent;
                } while (this != group);
            }
            return false;
        }

        /// <summary>
        /// Returns a tooltip string for this result
        /// </summary>
        /// <returns></returns>
        public string GetToolTipText()
        {
            int nCount = GetNestedResultCount();
            return string.Format(Utility.GetLocalizedString("ToolTip_GroupContents"), nCount);
        }

        /// <summary>
        /// Read child content
        /// </summary>
        /// <param name="reader">Xml reader</param>
        /// <returns>Success</returns>
        private bool ReadXmlECInstance(XmlReader reader)
        {
            if (false == reader.IsStartElement(InterferenceResultGroup.ECClassName))
            {
                return false;
            }

            var serializer = new ECInstanceXmlReader(InterferenceSchemaHelper.GetECSchema());
            IECInstance instance;
            string xml = reader.ReadOuterXml();

            instance = serializer.Deserialize(xml);
            SetECInstance(instance);
            return true;
        }

        /// <summary>
        /// Read child content
        /// </summary>
        /// <param name="reader">Xml reader</param>
        /// <returns>Success</returns>
        private bool ReadXmlChildGroups(XmlReader reader)
        {
            reader.Read(); //Read into <Groups> element
            if (false == reader.IsStartElement(s_groupsXmlNode))
            {
                return false; //Didn't find expected element name
            }
            // An empty Groups element makes Read return false and is treated as having no child
            // groups.
            if (false == reader.Read()) //read into sub-element
            {
                return true; //no child groups
            }

            if (ReadState.EndOfFile != reader.ReadState)
            {
                while (reader.IsStartElement(s_groupXmlNode))
                {
                    InterferenceResultGroup newGroup = new InterferenceResultGroup(m_view);
                    // A nested group that fails to read stops the whole read and is not added to
                    // the list.
                    if (false == newGroup.ReadXmlGroup(reader))
                    {
                        return false;
                    }
                    // The group is added to the raw list with no handler hooked up; ReadXml hooks
                    // up handlers for the whole tree once reading is done.
                    m_childGroups.Add(newGroup);
                    if (ReadState.EndOfFile == reader.ReadState)
                    {
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Read child content
        /// </summary>
        /// <param name="reader">Xml reader</param>
        /// <returns>Success</returns>
        private bool ReadXmlChildResults(XmlReader reader)
        {
            reader.Read(); //Read into <Results> element
            if (false == reader.IsStartElement(s_resultsXmlNode))
            {
                return false; //Didn't find expected element name
            }
            if (false == reader.Read())
            {
                return true;//no child results
            }

            if (ReadState.EndOfFile != reader.ReadState)
            {
                do
                {
                    if (false == reader.IsStartElement(s_resultXmlNode))
                    {
                        break;
                    }

                    // Moves into the Result element. ElementA must come before ElementB, as
                    // WriteXml writes them.
                    reader.Read();
                    string elementPathA = reader.ReadElementContentAsString();
                    string elementPathB = reader.ReadElementContentAsString();

                    InterferenceResult foundResult = null;

                    
                    InterferenceResultGroup rootGroup = GetRootGroup();
                    // Matching is by both persistent paths together, in that order; a pair stored
                    // with A and B swapped will not match.
                    foreach(InterferenceResult result in rootGroup.m_childResults)
                    {
                        if (result.PersistentPathA == elementPathA &&
                            result.PersistentPathB == elementPathB)
                        {
                            foundResult = result;
                            break;
                        }
                    }


                    if (null == foundResult)
                    {
                        // A saved pair that matches no result in the root stops the whole read and
                        // returns false, leaving the groups read so far in place.
                        return false; // some reports have non-matching pairs
                    }

                    // Each result is moved out of the root as it is matched, so the same pair
                    // cannot be claimed by two groups and whatever is left stays in the root.
                    m_childResults.Add(foundResult);
                    rootGroup.m_childResults.Remove(foundResult);

                    reader.ReadEndElement();
                } while (ReadState.EndOfFile != reader.ReadState);
            }

            return true;
        }

        /// <summary>
        /// Read child content
        /// </summary>
        /// <param name="reader">Xml reader</param>
        /// <returns>Success</returns>
        private bool ReadXmlGroup(XmlReader reader)
        {
            if (false == reader.IsStartElement(s_groupXmlNode))
            {
                return false;
            }

            reader.Read();

            if (false == ReadXmlECInstance(reader))
            {
                return false;
            }

            if (false == ReadXmlChildGroups(reader.ReadSubtree()))
            {
                return false;
            }
            // The child reader was created over the Groups subtree; Skip moves the main reader
            // past that subtree before the Results element is read.
            reader.Skip();

            //The root group keeps the results it already holds; only non-root groups read their results.
            
            if (false == IsViewRoot()  && false == ReadXmlChildResults(reader.ReadSubtree()))
            {
                return false;
            }
            reader.Skip();

            foreach (InterferenceResultGroup group in m_childGroups)
            {
                // Parent links are set only after all child groups are read, because each nested
                // group is created without a parent.
                group.m_parent = this;
            }

            // Consumes the closing Group element so the caller's reader sits on the next sibling
            // group.
            reader.ReadEndElement();
            return true;
        }



        //----------Data Members----------

        private OptimizedDictionary<object> m_extendedData;
        private List<InterferenceResult> m_childResults;
        private List<InterferenceResultGroup> m_childGroups;
        private InterferenceResultGroup m_parent;
        private InterferenceResultView m_view;
        private ECPropertyValueChangedHandler m_childPropertyValueChangedHandler;
        private static string s_imageMoniker;
        private bool m_suspendPropagationOfChanges;
        private static string[] s_statusProperties;
        private const string s_groupXmlNode = "Group";
        private const string s_groupsXmlNode = "Groups";
        private const string s_resultsXmlNode = "Results";
        private const string s_resultXmlNode = "Result";
        private const string s_elementAXmlNode = "ElementA";
        private const string s_elementBXmlNode = "ElementB";

    }
}
