using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Diagnostics;

using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.Plant.CommonTools;
using Bentley.Plant.Utilities;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;

using Bentley.ApplicationFramework.Interfaces;

namespace Bentley.OpenPlant.Modeler.Api
{
    public partial class BMECApi: IDisposable
    {
        /// <summary>
        /// Get a list of related instances that are embedded in the given instance.
        /// </summary>
        /// 
        /// <param name="ecInstance">
        /// instance with which to search for embedded related instances
        /// </param>
        /// 
        /// <returns>List of related embedded instances.</returns>
        /// 
        public ECInstanceList GetEmbeddedRelatedObjects(Bentley.ECObjects.Instance.IECInstance ecInstance)
        {
            ECInstanceList embeddedRelatedInstances = new ECInstanceList();

            using (IEnumerator<IECRelationshipInstance> relationshipInstanceEnum = 
                GetEmbeddedRelationshipCollection(ecInstance).GetEnumerator())
                while (relationshipInstanceEnum.MoveNext())
                {
                    // The target of each embedding relationship is the embedded object, so this
                    // list holds only the children, never the given instance itself.
                    embeddedRelatedInstances.Add(relationshipInstanceEnum.Current.Target);
                }

            return embeddedRelatedInstances;
        }


        /// <summary>
        /// Get a collection of embedding relationships involving the given instance.
        /// </summary>
        /// 
        /// <param name="ecInstance">
        /// instance with which to find the embedding relationships.
        /// </param>
        /// 
        /// <returns>embedding relationship collection</returns>
        /// 
        public IECRelationshipInstanceCollection GetEmbeddedRelationshipCollection(IECInstance ecInstance)
        {
            // A null instance gives a null collection. GetEmbeddedRelatedObjects enumerates this
            // result without a null check, so a null argument there throws.
            if (null == ecInstance)
                return null;

            // The instance is reloaded with all its information before its relationships are read.
            // The Source comparison below is made against this reloaded instance, not the one the
            // caller passed.
            ecInstance = FindAllInformationOnInstance(ecInstance, true);

            IECRelationshipInstanceCollection relationshipInstanceCollection = new ECRelationshipInstanceCollection(ecInstance);

            using (IEnumerator<IECRelationshipInstance> relationshipInstanceEnum =
                ecInstance.GetRelationshipInstances().GetEnumerator())
                while (relationshipInstanceEnum.MoveNext())
                {
                    IECRelationshipInstance relationshipInstance = relationshipInstanceEnum.Current;
                    // Only embedding relationships where this instance is the source are kept.
                    // Relationships in which it is the embedded target are skipped.
                    if (IsRelationshipEmbedding(relationshipInstance.ClassDefinition as IECRelationshipClass) &&
                        relationshipInstance.Source == ecInstance)
                        relationshipInstanceCollection.Add(relationshipInstance);
                    else
                    {
                        // do nothing. we are only adding embedded relationships
                    }
                }

            return relationshipInstanceCollection;
        }

        /// <summary>
        /// Runs a spec query for the given class, diameter, and specification name.
        /// </summary>
        /// 
        /// <param name="ecClass">
        /// spec-driven class to query
        /// </param>
        /// 
        /// <param name="nominalDiameter">
        /// nominal diameter to use in search
        /// </param>
        /// 
        /// <param name="specName">
        /// specification name to find in spec query
        /// </param>
        /// 
        /// <param name="displayDialog">
        /// should dialog be displayed with spec choices?
        /// </param>
        /// 
        /// <param name="fillPreferences">
        /// should preferences be filled in after selection (OBSOLETE!)
        /// </param>
        /// 
        /// <param name="oldInstance">
        /// previous instance
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        public ECInstanceList RunSpecQuery(IECClass ecClass,
                                           double nominalDiameter,
                                           string specName,
                                           bool displayDialog,
                                           bool fillPreferences,
                                           string selectionTitle,
                                           IECInstance oldInstance)
        {
            if (null == ecClass)
                return null;


            ISpecProcessor specProcessor = this._specProcessor;

            // select matching specs
            ECInstanceList instanceList = specProcessor.SelectSpec( ecClass,
                                                                    nominalDiameter,
                                                                    specName,
                                                                    displayDialog,
                                                                    selectionTitle);
            // A null selection is passed straight back, so callers must handle both null and an
            // empty list.
            if (null == instanceList)
                return instanceList;

            // get preferences for spec-driven properties
            if (fillPreferences)
            {
                using (List<IECInstance>.Enumerator instanceEnumerator = instanceList.GetEnumerator())
                {
                    if (instanceEnumerator.MoveNext())
                    {
                        do
                        {
                            IECInstance componentInstance = instanceEnumerator.Current;

                            specProcessor.FillCurrentPreferences(componentInstance, oldInstance);

                            // A non-empty specName overrides whatever SPECIFICATION the filled
                            // preferences set. The override is applied after
                            // FillCurrentPreferences for exactly that reason.
                            if (null != specName && !specName.Equals(String.Empty))
                                componentInstance["SPECIFICATION"].StringValue = specName;
                        }
                        while (instanceEnumerator.MoveNext());
                    }
                }
            }

            return instanceList;
        }

        public ECInstanceList RunSpecQuery(List<IECClass> ecClass,
                                           double nominalDiameter,
                                           string specName,
                                           bool displayDialog,
                                           bool fillPreferences,
                                           IECInstance oldInstance)
        {
            if (null == ecClass)
                return null;

            ISpecProcessor specProc = this._specProcessor;

            // select matching specs
            ECInstanceList instList = specProc.SelectSpec(ecClass,
                                                                          nominalDiameter,
                                                                          specName,
                                                                          displayDialog,
                                                                          oldInstance);
            if (null == instList)
                return instList;

            // get preferences for spec-driven properties
            if (fillPreferences)
            {
                using (List<IECInstance>.Enumerator instanceEnumerator = instList.GetEnumerator())
                {
                    if (instanceEnumerator.MoveNext())
                    {
                        do
                        {
                            IECInstance componentInstance = instanceEnumerator.Current;

                            specProc.FillCurrentPreferences(componentInstance, oldInstance);

                            if (null != specName && !specName.Equals(String.Empty))
                                componentInstance["SPECIFICATION"].StringValue = specName;
                        }
                        while (instanceEnumerator.MoveNext());
                    }
                }
            }

            return instList;
        }
        
        public ECInstanceList RunSpecQuery(IECClass ecClass,
                                           double nominalDiameter,
                                           string specName,
                                           bool displayDialog,
                                           bool fillPreferences,
                                           IECInstance oldInstance)
        {
            return RunSpecQuery(ecClass, nominalDiameter, specName, displayDialog, fillPreferences, "", oldInstance);
        }
        
        /// <summary>
        /// Runs a spec query for the given class, diameter, and specification name.
        /// </summary>
        /// 
        /// <param name="ecClassName">
        /// spec-driven class to query
        /// </param>
        /// 
        /// <param name="whereClauseList">
        /// Hashtable of attributes to be used as a WHERE clause for the spec query
        /// </param>
        /// 
        /// <param name="specName">
        /// specification name to find in spec query
        /// </param>
        /// 
        /// <param name="displayDialog">
        /// should dialog be displayed with spec choices?
        /// </param>
        /// 
        /// <param name="dialogTitle">
        /// dialog title to show
        /// </param>
        /// 
        /// <param name="customSpecSettings">
        /// Hashtable of various custom settings which can be passed to the spec query dialog.  Use any combination of
        /// these entries from Bentley.Plant.Notifier.SpecSettingKeys:  SelectSingleOnly, HideCloseButton, ShowAllButton, DialogSize
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        ///                                    
        public ECInstanceList RunSpecQuery(List<IECClass> ecClass,
                                           Hashtable whereClauseList,
                                           string specName,
                                           bool displayDialog,
                                           string dialogTitle,
                                           Hashtable customSpecSettings)
        {
            // Both the class list and the where clause are required. A null for either returns
            // null without querying.
            if (null == ecClass || null == whereClauseList)
                return null;

            ISpecProcessor specProcessor = this._specProcessor;

            // select matching specs
            ECInstanceList instanceList = specProcessor.SelectSpec( ecClass,
                                                                    whereClauseList,
                                                                    specName,
                                                                    displayDialog,
                                                                    dialogTitle,
                                                                    customSpecSettings);
            

            if (null == instanceList) return instanceList;

            // These where-clause overloads always fill preferences, and they do it without an old
            // instance.
            using (List<IECInstance>.Enumerator instanceEnumerator = instanceList.GetEnumerator())
            {
                if (instanceEnumerator.MoveNext())
                {
                    do
                    {
                        IECInstance componentInstance = instanceEnumerator.Current;

                        specProcessor.FillCurrentPreferences(componentInstance);

                        if (null != specName && !specName.Equals(String.Empty))
                            componentInstance["SPECIFICATION"].StringValue = specName;
                    }
                    while (instanceEnumerator.MoveNext());
                }
            }

            return instanceList;
        }


        public ECInstanceList RunSpecQuery(List<IECClass> ecClass,
                                           Hashtable whereClauseList,
                                           string specName,
                                           bool displayDialog,
                                           string dialogTitle)
        {
            if (null == ecClass || null == whereClauseList)
                return null;

                        
            ISpecProcessor specProcessor = this._specProcessor;

            // select matching specs
            ECInstanceList instanceList = specProcessor.SelectSpec( ecClass,
                                                                    whereClauseList,
                                                                    specName,
                                                                    displayDialog,
                                                                    dialogTitle);


            if (null == instanceList) return instanceList;

            using (List<IECInstance>.Enumerator instanceEnumerator = instanceList.GetEnumerator())
            {
                if (instanceEnumerator.MoveNext())
                {
                    do
                    {
                        IECInstance componentInstance = instanceEnumerator.Current;

                        specProcessor.FillCurrentPreferences(componentInstance);

                        if (null != specName && !specName.Equals(String.Empty))
                            componentInstance["SPECIFICATION"].StringValue = specName;
                    }
                    while (instanceEnumerator.MoveNext());
                }
            }

            return instanceList;
        }
        

        public ECInstanceList RunSpecQuery(IECClass ecClass,
                                           Hashtable whereClauseList,
                                           string specName,
                                           bool displayDialog,
                                           string dialogTitle)

        {
            if (null == ecClass || null == whereClauseList)
                return null;

 
            ISpecProcessor specProcessor = this._specProcessor;

            // select matching specs
            ECInstanceList instanceList = specProcessor.SelectSpec(ecClass,
                                                                   whereClauseList,
                                                                   specName,
                                                                   displayDialog,
                                                                   dialogTitle);


            if (null == instanceList) return instanceList;

            using (List<IECInstance>.Enumerator instanceEnumerator = instanceList.GetEnumerator())
            {
                if (instanceEnumerator.MoveNext())
                {
                    do
                    {
                        IECInstance componentInstance = instanceEnumerator.Current;

                        specProcessor.FillCurrentPreferences(componentInstance);

                        if (null != specName && !specName.Equals(String.Empty))
                            componentInstance["SPECIFICATION"].StringValue = specName;
                    }
                    while (instanceEnumerator.MoveNext());
                }
            }

            return instanceList;
        }
        

        public ECInstanceList RunSpecQuery(List<IECClass> ecClassList,
                                           double nominalDiameter,
                                           string specName,
                                           bool displayDialog,
                                           IECInstance oldInstance)
        {
            // Preferences are always filled in this overload.
            return RunSpecQuery(ecClassList, nominalDiameter, specName, displayDialog, true, oldInstance);
        }

        /// <summary>
        /// Runs a spec query for the given class, diameter and specification name
        /// and dialog title.
        /// </summary>
        /// 
        /// <param name="ecClass">
        /// spec-driven class to query
        /// </param>
        /// 
        /// <param name="nominalDiameter">
        /// nominal diameter to use in search
        /// </param>
        /// 
        /// <param name="specName">
        /// specification name to find in spec query
        /// </param>
        /// 
        /// <param name="displayDialog">
        /// should dialog be displayed with spec choices?
        /// </param>
        /// 
        /// <param name="dialogTitle">
        /// dialog title to show
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        public ECInstanceList RunSpecQuery(IECClass ecClass,
                                           double nominalDiameter,
                                           string specName,
                                           bool displayDialog,
                                           IECInstance oldInstance)
        {
            return RunSpecQuery(ecClass, nominalDiameter, specName, displayDialog, true, oldInstance);
        }
        
        /// <summary>
        /// Runs a spec query for the given class, diameter and specification name
        /// and dialog title.
        /// </summary>
        /// 
        /// <param name="ecClass">
        /// spec-driven class to query
        /// </param>
        /// 
        /// <param name="nominalDiameter">
        /// nominal diameter to use in search
        /// </param>
        /// 
        /// <param name="displayDialog">
        /// should dialog be displayed with spec choices?
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        public ECInstanceList RunSpecQuery(IECClass ecClass,
                                           double nominalDiameter,
                                           bool displayDialog,
                                           IECInstance oldInstance)
        {
            String specName = String.Empty;
            // An empty spec name means no SPECIFICATION override is applied to the results.
            return RunSpecQuery(ecClass, nominalDiameter, specName, displayDialog, true, "", oldInstance);
        }

        /// <summary>
        /// Runs a spec query for the given class, diameter and specification name
        /// and dialog title.
        /// </summary>
        /// 
        /// <param name="ecClass">
        /// spec-driven class to query
        /// </param>
        /// 
        /// <param name="nominalDiameter">
        /// nominal diameter to use in search
        /// </param>
        /// 
        /// <param name="displayDialog">
        /// should dialog be displayed with spec choices?
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        public ECInstanceList RunSpecQuery(IECInstance ecInstance,
                                           bool displayDialog)
        {
            return _specProcessor.SelectSpec(ecInstance, displayDialog);
        }

        /// <summary>
        /// Runs a spec query for SPEC_DRIVEN flanges, including the AUTO_FLANGE.
        /// </summary>
        /// 
        /// <param name="mainSize">
        /// nominal diameter to use in search
        /// </param>
        /// 
        /// <param name="specName">
        /// specification name to find in spec query
        /// </param>
        /// 
        /// <param name="showDialogForFlangeType">
        /// should dialog be displayed with spec flange type choices?
        /// </param>
        /// 
        /// <param name="showDialogForFlangeRecords">
        /// should dialog be displayed with actual flange record choices?
        /// </param>
        /// 
        /// <returns>
        /// <para>
        /// ECInstanceList containing all of the spec-driven instances found from
        /// the spec query results. 
        /// </para>
        /// 
        /// <para>
        /// Be sure to dispose the ECInstanceList and its contents when done.
        /// </para>
        /// </returns>
        public ECInstanceList SpecQueryFlangesByAutoFlangeTable(double mainSize,
                                                                  String specName,
                                                                  bool showDialogForFlangeType,
                                                                  bool showDialogForFlangeRecords)
        {
            
            Hashtable whereClauseList = new Hashtable();
            whereClauseList.Add("NOMINAL_DIAMETER", mainSize);

            IECInstance selectedFlangeType;
            BMECApi bmecApi = this;

            // run the spec query for the auto flange, that returns the flange type class name
            IECInstance autoFlangeInstance = BMECInstanceManager.Instance.CreateECInstance("AUTO_FLANGE");
            // The class is marked as currently selected before the query runs, so
            // SetCurrentClassSelected sees AUTO_FLANGE ahead of the query.
            bmecApi.SetCurrentClassSelected("AUTO_FLANGE");
            IECClass autoFlangeClass = autoFlangeInstance.ClassDefinition;
            ECInstanceList docList = bmecApi.RunSpecQuery(autoFlangeClass,
                                                          whereClauseList,
                                                          specName,
                                                          showDialogForFlangeType,
                                                          "AUTO_FLANGE");

            ECInstanceList instanceList = null;

            // This is a two-stage query. The first AUTO_FLANGE result names the flange class, and
            // a second query over that class returns the actual flange records. Only docList[0] is
            // used, even when several types come back.
            if (null != docList && docList.Count > 0)
            {
                IECPropertyValue ecClassName = docList[0].GetPropertyValue("EC_CLASS_NAME");
                String ecClassNameStringValue = "";
                BMECInstanceManager instanceManager = BMECInstanceManager.Instance;

                // A null or missing EC_CLASS_NAME leaves the name empty. CreateECInstance is still
                // called, and a null result makes the method return null.
                if (null != ecClassName && !ecClassName.IsNull)
                    ecClassNameStringValue = (string)ecClassName.StringValue;

                selectedFlangeType = instanceManager.CreateECInstance(ecClassNameStringValue) as IECInstance;

                if (null != selectedFlangeType)
                {
                    bmecApi._specProcessor.FillCurrentPreferences(selectedFlangeType);
                    // A fresh where clause is built for the second query, so the second query sees
                    // only NOMINAL_DIAMETER.
                    whereClauseList = new Hashtable();
                    whereClauseList.Add("NOMINAL_DIAMETER", mainSize);

                    instanceList = bmecApi.RunSpecQuery(selectedFlangeType.ClassDefinition, 
                                                                        whereClauseList,
                                                                        specName,
                                                                        showDialogForFlangeRecords,
                                                                        selectedFlangeType.ClassDefinition.Name);

                }
            }
            return instanceList;
        }


        /// <summary>
        /// Promotes the given dynamic view settings.
        /// </summary>
        /// 
        /// <param name="dvs">
        /// dynamic view settings to promote
        /// </param>
        /// 
        /// <returns>0 if successful</returns>
        /// 
        internal unsafe int PromoteView(Bentley.DgnPlatform.DynamicViewSettings* dvs)
        {
            return Module1.agm(dvs);
        }

        /// <summary>
        /// Demotes the given dynamic view settings.
        /// </summary>
        /// 
        /// <param name="dvs">
        /// dynamic view settings to demote
        /// </param>
        /// 
        /// <returns>0 if successful</returns>
        /// 
        internal unsafe int DemoteView(Bentley.DgnPlatform.DynamicViewSettings* dvs)
        {
            return Module1.agn(dvs);
        }
        
        /// <summary>
        /// Calls the MDL routine that gets the "ShowCenterlines" property of the given dynamic view settings.
        /// </summary>
        /// 
        /// <param name="dvs">
        /// dynamic view settings
        /// </param>
        /// 
        /// <param name="showCenterlines">
        /// where to return TRUE if "ShowCenterlines" is true, FAlSE if not
        /// </param>
        /// 
        /// <returns>0 if successful</returns>
        /// 
        internal unsafe int GetShowCenterlines(Bentley.DgnPlatform.DynamicViewSettings* dvs,
                                               bool* showCenterlines)
        {
            return Module1.ago(dvs, showCenterlines);
        }

        //###############################################################################################
        // Delegate Methods
        //###############################################################################################

        /// <summary>
        /// Hilite datum lines, if any are waiting.
        /// </summary>
        public void DeferHiliteDatum()
        {
            // The pending points are cleared after drawing, so each deferred request is
            // highlighted at most once.
            List<Bentley.GeometryNET.DPoint3d> datumPts = this._deferredDatumPts;
            if (null != datumPts)
            {
                Module1.afx(datumPts);
                this._deferredDatumPts = null;
            }
        }

        /// <summary>
        /// Defer hilites a list of DPoint3D points that represent an Datum plane.
        /// The list should always be contain an even number of points.
        /// </summary>
        /// 
        /// <param name="datumPts">
        /// List of DPoint3D points that represent the Datum plane
        /// </param> 
        ///
        public unsafe void HiliteDatum(List<Bentley.GeometryNET.DPoint3d> datumPts,
                                       bool justClearAll,
                                       bool deferHilite)
        {
            bool trueValue = true;
            // A clear request, or null points, frees the transient element instead of drawing.
            // That happens only when one exists.
            if (trueValue != justClearAll && null != datumPts)
            {
                if (trueValue == deferHilite)
                {
                    // In deferred mode the points are stored and drawn later by the
                    // DEFERHILITEDATUM key-in, which calls DeferHiliteDatum. A second deferred
                    // call made before then replaces the first point list.
                    this._deferredDatumPts = datumPts;
                    KeyInCommand("BMECH DEFERHILITEDATUM");
                }
                else
                    Module1.afx(datumPts);
            }
            else if (0L != Module1.__imp_msTransientElmP.ToInt64())
            {
                Module1.mdlTransient_free(Module1.__imp_msTransientElmP, true);
            }
        }

        //###############################################################################################
        // Other Methods
        //###############################################################################################

        public BMECObject GetConnectedComponent(BMECObject @object, Port port)
        {
            if (null != @object && null != port)
            {
                // Each hop tolerates null. A port with no instance, no connected port or no owner
                // yields null.
                IECInstance portInstance = (null != port.Instance) ? GetConnectedPortInstance(port.Instance) : null;

                IECInstance pComponent = (null != portInstance) ? GetPortOwnerComponent(portInstance) : null;

                return (null != pComponent) ? CreateBMECObjectForInstance(pComponent) : null;
            }
            return null;
        }
        
        /// <summary>
        /// Replace one component with another.
        /// </summary>
        /// 
        /// <param name="newBMECComponent">
        /// new component object
        /// </param>
        /// 
        /// <param name="oldBMECComponent">
        /// old component object
        /// </param>
        /// 
        /// <param name="pivotPt">
        /// pivot optoin
        /// </param>
        /// 
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ReplaceComponentEx(BMECObject newBMECComponent,
                                       BMECObject oldBMECComponent,
                                       int pivotPt)
        {
            // A pipe bend hands its LENGTH_TO_BEND and LENGTH_AFTER_BEND values to the new
            // component and always forces pivot point 2, whatever the caller passed in. Both
            // components must be non-null, since ClassName is read without a check.
            if (oldBMECComponent.ClassName == "PIPE_BEND")
            {
                BMECObject.CopyDoubleValue(oldBMECComponent.Instance, newBMECComponent.Instance, "LENGTH_TO_BEND");
                BMECObject.CopyDoubleValue(oldBMECComponent.Instance, newBMECComponent.Instance, "LENGTH_AFTER_BEND");

                pivotPt = 2;
            }

            // The four-argument overload counts as successful whenever it returns a non-null
            // result.
            return ReplaceComponentEx(newBMECComponent, oldBMECComponent, pivotPt, true) != null;
        }

        /// <summary>
        /// Adds the tap connection instance to the end of the given component instance.
        /// </summary>
        /// 
        /// <param name="component">
        /// ECIntance of component we are adding tap connection to
        /// </param>
        /// 
        /// <param name="tapConnection">
        /// ECInstance of Tap Connection we are adding
        /// </param>
        /// 
        /// <returns>True if successful.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddTapConnectionToComponent(IECInstance component, IECInstance tapConnection)
        {
            ChangeSet changeSet = new ChangeSet();

            bool addedRelationShipToComponent = BMECInstanceManager.Instance.AddRelationBetweenInstances(  changeSet, 
                                                                                                            component,
                                                                                                            tapConnection,
                                                                                                            "PIPING_COMPONENT_HAS_TAP_CONNECTION");
            // The spec is copied, and the change set committed, only when the relationship was
            // added. On failure nothing is persisted and the tap keeps its own SPECIFICATION.
            if (addedRelationShipToComponent)
            {
                // add the same spec to the tap connection...
                tapConnection["SPECIFICATION"].StringValue = component["SPECIFICATION"].StringValue;
                changeSet.Add(tapConnection);
                changeSet.MarkModified(tapConnection);

                Persistence.CommitChangeSet(changeSet);
            }

            // The change set is created just above, so this test is always true. Disposal happens
            // on both the success and failure paths.
            if (null != changeSet)
                changeSet.Dispose();

            return addedRelationShipToComponent;
        }

        /// <summary>
        /// Add a note to a component.
        /// </summary>
        /// 
        /// <param name="component">
        /// piping or equipment component
        /// </param>
        /// 
        /// <param name="attachment">
        /// point or shape (or general note) instance
        /// </param>
        /// 
        /// <returns>True if successful</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddNoteToComponent(IECInstance component, IECInstance attachment)
        {
            ChangeSet changeSet = new ChangeSet();
            bool addedNote;

            BMECApi bmecApi = this;
            string attachmentClassName = attachment.ClassDefinition.Name;   

            // Supports are identified either by the SUPPORT_LOCATION class name or by being
            // defined as SUPPORT. They take DEVICE_HAS_SUPPORT regardless of the component type.
            // Other attachments use DEVICE_HAS_NOTE on equipment and PIPING_COMPONENT_HAS_NOTE on
            // anything else.
            if ((attachmentClassName == "SUPPORT_LOCATION") || bmecApi.InstanceDefinedAsClass(attachment, "SUPPORT", true))
            {
                addedNote = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                      component,
                                                                                      attachment,
                                                                                      "DEVICE_HAS_SUPPORT");
            }
            else
            {
                if (bmecApi.InstanceDefinedAsClass(component, "EQUIPMENT", true))
                {
                    addedNote = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                          component,
                                                                                          attachment,
                                                                                          "DEVICE_HAS_NOTE");
                }
                else
                {
                    addedNote = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                          component,
                                                                                          attachment,
                                                                                          "PIPING_COMPONENT_HAS_NOTE");
                }
            }

            // Commit happens only when the relationship was added, so a failed add leaves the
            // store untouched.
            if (addedNote)
                Persistence.CommitChangeSet(changeSet);

            if (null != changeSet)
                changeSet.Dispose();

            return addedNote;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddFastenerToJoint(IECInstance jointInstance, 
                                       IECInstance fastenerInstance)
        {
            ChangeSet changeSet = new ChangeSet();

            // Joint-fastener link. It is committed only when the relationship is added, and the
            // change set is always disposed.
            bool added = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                  jointInstance,
                                                                                  fastenerInstance,
                                                                                  "JOINT_HAS_FASTENER");
            if (added)
                Persistence.CommitChangeSet(changeSet);

            if (null != changeSet)
                changeSet.Dispose();

            return added;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddSealToJoint(IECInstance jointInstance, 
                                   IECInstance sealInstance)
        {
            ChangeSet changeSet = new ChangeSet();

            // Joint-seal link, with the same commit-on-success and always-dispose pattern as the
            // fastener case.
            bool added = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                  jointInstance,
                                                                                  sealInstance,
                                                                                  "JOINT_HAS_SEAL");
            if (added)
                Persistence.CommitChangeSet(changeSet);

            if (null != changeSet)
                changeSet.Dispose();

            return added;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddOperatorToValve(IECInstance valveInstance, 
                                       IECInstance operatorInstance)
        {
            ChangeSet changeSet = new ChangeSet();

            // Valve-operator link, with the same commit-on-success and always-dispose pattern.
            bool added = BMECInstanceManager.Instance.AddRelationBetweenInstances(changeSet,
                                                                                  valveInstance,
                                                                                  operatorInstance,
                                                                                  "VALVE_HAS_VALVE_OPERATING_DEVICE");
            if (added)
                Persistence.CommitChangeSet(changeSet);

            if (null != changeSet)
                changeSet.Dispose();

            return added;
        }

        /// <summary>
        /// Get component status.
        /// </summary>
        /// 
        /// <param name="object">
        /// piping or equipment BMECObject
        /// </param>
        /// 
        /// <returns>component status</returns>
        public unsafe ComponentStatus GetComponentStatus(BMECObject @object)
        {
            // The order of the checks matters. Reference-file status wins over referenced-out, and
            // referenced-out wins over read-only.
            if (Module1.mdlModelRef_isReference(@object.ModelRef))
                return ComponentStatus.InReferenceFile;

            if (IsECInstanceReferencedOut(@object.Instance)) return ComponentStatus.ReferencedOut;

            return (@object.IsReadOnly) ? ComponentStatus.ReadOnly : ComponentStatus.Normal;
        }

        /// <summary>
        /// Builds the end prep type instance and its geometry script for a port, or returns null
        /// when the port, its END_PREPARATION, the mapped type class or the script info is missing.
        /// Exceptions are logged to the message center and then rethrown.
        /// </summary>
        public EndPrepTypeInfo GetEndPrepTypeInfo(Port port)
        {
            EndPrepTypeInfo endPrepTypeInfo = null;

            try
            {
                // A null port returns null before any work is done. A port whose Instance is null
                // is not checked and fails on the next call.
                if (null == port)
                    return endPrepTypeInfo;

                // get the end prep string from the port instance's END_PREPARATION; 
                //e.g. BUTTWELD,DIN.11852.p44.2007.8.1:"R1.5" or
                //SOCKETWELD,DIN.11852.p47.2007.8.2:"l3.5, l4 " where R1.5 or l3.5, l4 are end prep dimmensions

                IECPropertyValue endPrepPropertyValue = port.Instance.GetPropertyValue("END_PREPARATION");
                // Returning here gives the caller null rather than an exception when the port has
                // no END_PREPARATION property.
                if (null == endPrepPropertyValue)
                    return endPrepTypeInfo;

                // A null END_PREPARATION is replaced with an empty string on the port instance
                // itself, so the lookups below always get a string. This also writes the empty
                // string into the port's property value.
                if (endPrepPropertyValue.IsNull)
                    endPrepPropertyValue.StringValue = "";

                string endPrepDesription = endPrepPropertyValue.StringValue;

                // look up the related end prep type class name,e.g. BUTTWELD_DIN_11852_p44_2007_8_1,
                //from spec's EndPrepTypes.xml file based on the part of port's END_PREPARATION,
                // e.g. DIN.11852.p44.2007.8.1

                // e.g.
                // <mapping ecClassName="BUTTWELD_DIN_11852_p44_2007_8_1">
                // <Type spec="DIN.11852.p44.2007.8.1" />
                // </mapping>

                string endPrepTypeClassName = SchemaUtilities.GetEndPrepTypeClassName(endPrepDesription);
                
                // if we did not find a proper end prep type class name in spec's EndPrepTypes.xml file, return
                if (!String.IsNullOrEmpty(endPrepTypeClassName))
                {
                    // e.g.
                    // endPrepTypePropertyMap's keys  are buttweld end prep type class properties 
                    // END_PREPARATION
                    // WALL_THICKNESS_1
                    // WALL_THICKNESS_2
                    // endPrepTypePropertyMap's values are port class properties that serves the
                    // keys' buttweld end prep type class properties. For some specs, like
                    // isometrix-fra-system, buttweld  end prep types are defined in shared 
                    // product in services\pidsrv\data\eletable.fra and they are shared by
                    // many specs. Specs that share those end prep types will have
                    // X-BUTTWELD_ENDPREP_... set to TRUE. While some buttweld end prep
                    // types are defined specially for spec under IsoCascadedPids/data
                    //
                    // The values are as following:
                    // END_PREPARATION -- "BUTTWELD,DIN.11852.p44.2007.8.1:X"
                    // WALL_THICKNESS_1 -- X-BUTTWELD_ENDPREP_GAP_MAX lower value
                    // WALL_THICKNESS_2 -- X-BUTTWELD_ENDPREP_GAP_MAX upper value
                    Hashtable endPrepTypePropertyMap = SchemaUtilities.GetEndPrepTypePropertyMap(endPrepDesription);

                    // Get "ASSEMBLY_NAME","NAMESPACE", "CLASS_NAME"  from EndPrepScripts.xml and do the following:
                    // <assembly assemblyName="OccEndPrep"/> 
                    // <namespace namespace="OccEndPrepDesignGeom"/>
                    // <class className="Script">
                    Hashtable endPrepScriptAssemblyInfo = SchemaUtilities.GetEndPrepScriptAssemblyInfo(endPrepDesription);

                    IEndPrepScript endPrepScript = null;

                    // Without script assembly info no EndPrepTypeInfo is built, even though a type
                    // class name was found, so the caller receives null.
                    if (null == endPrepScriptAssemblyInfo)
                        return endPrepTypeInfo;

                    // load an endPrepScript which will return a 3D element base on the
                    // end prep description. e.g. BUTTWELD,DIN.11852.p44.2007.8.1:X

                    string assemblyName = (string)endPrepScriptAssemblyInfo["ASSEMBLY_NAME"];
                    string namespaceName = (string)endPrepScriptAssemblyInfo["NAMESPACE"];
                    string className = (string)endPrepScriptAssemblyInfo["CLASS_NAME"];


                    // this will vary if we add some more properties to the buttweld types.
                    // furthermore new end prep types will need to be mapped to a script 
                    // class

                    Assembly scriptAssembly = Assembly.Load(assemblyName);

                    // The type name is built as namespace plus "." plus class name, so both
                    // NAMESPACE and CLASS_NAME must be present in the script info. A null entry
                    // leaves a leading or trailing dot and the type is not found.
                    if (null != scriptAssembly)
                        endPrepScript = (IEndPrepScript)scriptAssembly.CreateInstance(
                            namespaceName + "." + className); // e.g. "OccEndPrepDesignGeom.ButtweldEndPrepScript"

                    BMECApi bmecApi = this;
                    IECInstance endPrepTypeInstance = BMECInstanceManager.Instance.CreateECInstance(endPrepTypeClassName);
                    
                    if (null != endPrepTypeInstance)
                    {
                        // set endPrepTypeInstance values : END_PREPARATION, X-BUTTWELD_ENDPREP_GAP_MAX1,  X-BUTTWELD_ENDPREP_GAP_MAX2(not set for now), 
                        // X-BUTTWELD_ENDPREP_ODTOL_MAX, X-BUTTWELD_ENDPREP_ODTOL_MIN,  X-BUTTWELD_ENDPREP_WALLTHKTOL_MAX, X-BUTTWELD_ENDPREP_WALLTHKTOL_MIN
                        // based on port mapping.
                        
                        IEnumerator propertyNameEnumerator = endPrepTypePropertyMap.Keys.GetEnumerator();

                        // The loop is driven by the keys of the property map, which are property
                        // names on the end prep type class. Each value is the port property that
                        // feeds that key.
                        while (propertyNameEnumerator.MoveNext())
                        {
                            string endPrepTypePropName = (string)propertyNameEnumerator.Current;
                            string endPrepPropName = (string)endPrepTypePropertyMap[endPrepTypePropName];
                            
                            // propInstance is the property of the newly created instance associated with the port.
                            IECPropertyValue propInstance = endPrepTypeInstance.FindPropertyValue(endPrepTypePropName);
                            // The type property is initialized before any port value is copied, so
                            // properties with no matching port attribute still hold a defined
                            // value.
                            BMECInstanceManager.Instance.InitializePropertyValue(propInstance);
                            
                            // pValue1 is the value of port attribute associated with the propInstance.
                            if (null != port.Instance.GetPropertyValue(endPrepPropName))
                            {
                                IECPropertyValue pValue1 = port.Instance.FindPropertyValue(endPrepPropName);
                                // Every mapped port value is copied through its native value, so
                                // string and numeric port properties keep their own type.
                                propInstance.NativeValue = pValue1.NativeValue;
                            }
                        }

                        // Script setup runs only after SourcePort and TypeInstance are assigned,
                        // so Setup sees the fully populated type instance.
                        endPrepTypeInfo = new EndPrepTypeInfo();
                        endPrepTypeInfo.Instance = endPrepTypeInstance;
                        // endPrepScript is assigned only when Assembly.Load returns an assembly
                        // and CreateInstance finds the named type, so if the script class cannot
                        // be created this line throws. The catch below logs the message and stack
                        // trace and then rethrows it to the caller.
                        endPrepScript.SourcePort = port;
                        endPrepScript.TypeInstance = endPrepTypeInstance;
                        endPrepScript.Setup();
                        
                        // set the Script for the newly created instance.
                        endPrepTypeInfo.EndPrepScript = endPrepScript;
                    }
                }
            }
            catch (Exception e)
            {
                SendToMessageCenter(OutputMessagePriority.Info, e.Message);
                SendToMessageCenter(OutputMessagePriority.Info, e.StackTrace);
                throw;
            }

            return endPrepTypeInfo;
        }
        
        public unsafe void ReplaceInstance(string dgnID, IECInstance iecInstance)
        {
            // A null ID or instance is ignored silently. The element ref is resolved from dgnID
            // and passed on without a null check.
            if (null == dgnID)
                return;

            if (null == iecInstance)
                return;

            ElementRefBase* elementRefBase = null;
            DgnModelRef* modelRef;
            string mdlFilename = null;
            GetElementRefInfo(out modelRef, out elementRefBase, out mdlFilename, dgnID);
            ReplaceInstance(elementRefBase, iecInstance);
        }

        /// <summary>
        /// Find an ECInstance on the given ElementRefBase and ModelRef.
        /// </summary>
        /// 
        /// <param name="elementRef">
        /// element ref, base ptr
        /// </param>
        /// 
        /// <param name="modelRef">
        /// model ref ptr
        /// </param>
        /// 
        /// <returns>
        /// first found ECInstance
        /// </returns>
        public unsafe IECInstance FindInstance(ElementRefBase* elementRef, DgnModelRef* modelRef)
        {
            return FindInstance(elementRef, modelRef, Connection);
        }

        public IECInstance GetConnectedComponentInstance(IECInstance portInstance)
        {
            if (null == portInstance)
                return null;

            IECInstance connectedPortInstance = GetConnectedPortInstance(portInstance);
            return (null != connectedPortInstance) ? GetPortOwnerComponent(connectedPortInstance) : null;
        }

        /// <summary>
        /// Get a registered placement tool by name.
        /// </summary>
        /// 
        /// <param name="name">
        /// name of the placement tool, as passed to RegisterPlacementTool
        /// </param>
        /// 
        /// <returns>placement tool or NULL if not found</returns>
        /// 
        public IPlacementTool GetTool(String name)
        {
            if (null == name)
                return null;

            // An unknown name returns null rather than throwing from the indexer.
            if (!this._placementTools.ContainsKey(name))
                return null;

            return (IPlacementTool)_placementTools[name];
        }

        /// <summary>
        /// <para>
        /// Delete related instances from the given instance's relationship list.
        /// </para>
        /// 
        /// <para>
        /// For example, if we know a known part has many handling features, and
        /// we want to delete just the crimping handling features, we could call this function as:
        /// </para>
        /// 
        /// <para>
        /// int result = DeleteRelatedInstance(partInstance, "hasCrimpingModes", RelatedInstanceDirection.Forward);
        /// </para>
        /// 
        /// <para>
        /// where partInstance is an IECInstance to KnownPart, "hasCrimpingModes" is the name of
        /// the relationship between KnownPart and THandlingFeatureCrimping, and
        /// RelatedInstanceDirection.Forward indicates that we are trying to find forward relationships.
        /// </para>
        /// 
        /// <para>
        /// This function returns:
        /// </para>
        ///     32768   on bad input
        ///     0       on success
        /// 
        /// </summary>
        /// 
        /// <param name="instance">
        /// an instance to search for related instances in
        /// </param>
        /// 
        /// <param name="relatedInstance">
        /// the name of the related instance to find
        /// </param>
        /// 
        /// <param name="direction">
        /// direction in which to find related instance.
        /// </param>
        /// 
        /// <returns>0 on success, 32768 on bad input.</returns>
        /// 
        public int DeleteRelatedInstance(IECInstance instance, string relatedInstance, RelatedInstanceDirection direction)
        {
            // Deletes every instance reached through the named relationship in the given
            // direction. Forward uses the relationship's target classes, any other direction uses
            // its source classes.
            if (null != instance && !String.IsNullOrEmpty(relatedInstance))
            {
                IECClass instanceClass = instance.ClassDefinition;
                // relClass is the schema entry cast to IECRelationshipClass. A name that is not a
                // relationship class in the instance's schema leaves it null, and the
                // Target/Source access below then throws.
                IECRelationshipClass relClass = instanceClass.Schema[relatedInstance] as IECRelationshipClass;

                IECRelationshipConstraintClass[] relationshipConstraints;
                if (RelatedInstanceDirection.Forward == direction)
                    relationshipConstraints = relClass.Target.GetClasses();
                else
                    relationshipConstraints = relClass.Source.GetClasses();

                // Only the first constraint class is used as the related class name, so a
                // relationship whose end allows several classes is searched under the first one
                // alone.
                RelatedInstanceArgs args = new RelatedInstanceArgs(instance, relationshipConstraints[0].Class.Name, relatedInstance, direction);
                List<IECInstance> foundInstanceList = FindRelatedInstances(args);

                ChangeSet changeSet = null;

                using (List<IECInstance>.Enumerator instanceListEnumerator = foundInstanceList.GetEnumerator())
                {
                    if (instanceListEnumerator.MoveNext())
                    {
                        do
                        {
                            IECInstance foundInstance = instanceListEnumerator.Current;
                            // The change set is created lazily, so nothing is committed when no
                            // related instances are found. That case still returns 0.
                            if (null == changeSet)
                                changeSet = new ChangeSet();

                            // All found instances are marked for deletion in a single change set
                            // and committed together.
                            changeSet.Add(foundInstance, ChangeSetElementState.Deleted);
                        }
                        while (instanceListEnumerator.MoveNext());
                    }
                }

                if (null != changeSet)
                {
                    try
                    {
                        Persistence.CommitChangeSet(changeSet);
                        return 0;
                    }
                    catch (Exception e)
                    {
                        SendToMessageCenter(OutputMessagePriority.Info, e.Message);
                        SendToMessageCenter(OutputMessagePriority.Info, e.StackTrace);
                        throw;
                    }
                    finally
                    {
                        // The change set is disposed whether the commit succeeds or throws. The
                        // null test is always true at this point.
                        if (null != changeSet)
                            changeSet.Dispose();
                    }
                }
                
                return 0;
            }
            // 32768 is returned only for a null instance or a null or empty relationship name.
            return 32768;
        }
    }
}
