/*
 * Handles HVAC component updates driven by a specification, placement validation, end-preparation
 * checks, localized strings, discipline changes and persistence event dispatch for the shared API
 * object. updateHVACComponent is the main path. It filters the changed property and resolves a
 * spec name. It then builds a criteria table from the object's sizes, angles and types, runs a
 * spec query, and picks one result. It copies that result's properties and port properties back
 * onto the object, then restores the values it saved beforehand. InstancePersisted keeps the GUID
 * cache held by the instance manager in step with created, deleted and updated instances, and
 * forwards pre- and post-events to handlers stored on the event manager. Several helpers read or
 * replace entries in the shared tool-state container, keyed by names such as COMPONENT_TYPE and
 * CONNECTION_VALIDATION.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;

using Bentley.ApplicationFramework.Interfaces;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.Building.Mechanical;
using Bentley.GeometryNET;
using System.Windows.Forms;

namespace Bentley.OpenPlant.Modeler.Api
{
    public partial class BMECApi : System.IDisposable
    {
        /// <summary>
        /// Returned by updateHVACComponent when it runs through to its final statement. This
        /// includes the branch where the spec query came back null, so this value alone does not
        /// prove that a spec record was copied.
        /// </summary>
        private const int HvacComponentUpdated = 0;
        /// <summary>
        /// Returned by every early exit of updateHVACComponent. These cover rejected property
        /// changes, a SPEC_FORMULA object, an empty spec name, and an empty query result.
        /// </summary>
        private const int HvacComponentNotUpdated = 32768;

        #region Public Methods
        /// <summary>
        /// Compares by InstanceId, not by reference, so two different wrappers around the same
        /// instance count as contained. An empty list gives false, and the loop stops at the first
        /// match.
        /// </summary>
        public bool ObjectContained(OpenPlant.Modeler.Api.BMECObject connObject, List<BMECObject> objectList)
        {
            bool found = false;
            foreach (Bentley.OpenPlant.Modeler.Api.BMECObject i in objectList)
            {
                if (connObject.Instance.InstanceId == i.Instance.InstanceId)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns true only when the instance's class definition declares a property named
        /// Read_From_Spec. The property's value is never read, so a null or empty value still gives
        /// true. A null instance gives false.
        /// </summary>
        public bool IsSpecDrivenEquip(IECInstance instance)
        {
            bool returnValue = false;
            if (null == instance)
            {
                return false;
            }

            // Walks the property definitions of the class, not the instance's values. The finally
            // block disposes the enumerator even if reading a property throws.
            IEnumerator<IECProperty> enumerator = instance.ClassDefinition.GetEnumerator();
            try
            {
                IECProperty AspectHandlerPerfTestProperty;

                while (enumerator.MoveNext())
                {
                    AspectHandlerPerfTestProperty = enumerator.Current;

                    // The name compare is exact and case-sensitive, and the first match ends the
                    // loop.
                    if ("Read_From_Spec" == AspectHandlerPerfTestProperty.Name)
                    {
                        returnValue = true;

                        break;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// function to validate components to be placed in the view based on the spec
        /// </summary>
        public bool ValidatePlacementCriteria(BMECObject existingComp, Bentley.Building.Mechanical.Components.Port existingCompPort, BMECObject newComp, Bentley.Building.Mechanical.Components.Port newCompPort, int showWarningDialog, bool showJointErrors)
        {
            // If any of the four arguments is null, the placement passes. Missing information
            // never blocks a placement here.
            if (null != existingComp && null != existingCompPort && null != newComp && null != newCompPort)
            {
                //check if joint pruning is turned off
                IToolStateInstance jointTypeValidationState = _toolStateInstanceContainer["CONNECTION_VALIDATION"];
                // Only the literal string "false" in the CONNECTION_VALIDATION tool setting turns
                // validation off. Any other value, or no setting at all, goes on to the joint
                // checks.
                if (null != jointTypeValidationState && "false" == jointTypeValidationState.Value)
                {
                    return true;
                }
                // Components or ports without an underlying EC instance also pass, because the
                // joint validator below works on instances.
                if (null == existingComp.Instance || null == existingCompPort._instance || null == newComp.Instance || null == newCompPort._instance)
                {
                    return true;
                }
                // Only 1 and 2 are passed through as dialog options, and every other value becomes
                // 0. For example, 5 or -1 both map to 0.
                int dialogOption = (1 == showWarningDialog || 2 == showWarningDialog) ? showWarningDialog : 0;
                // The result is whatever the joint validator returns for the two instances and
                // their ports. The sixth argument is always false here, and showJointErrors is
                // forwarded as given.
                return Plant.Utilities.JointValidation.ValidateComponents(existingComp.Instance, existingCompPort._instance, newComp.Instance, newCompPort._instance, (Plant.Utilities.JointValidation.WarningDialogOptions)dialogOption, false, showJointErrors);
            }
            return true;
        }

        /// <summary>
        /// This overload always passes true for showJointErrors.
        /// </summary>
        public bool ValidatePlacementCriteria(BMECObject existingComp, Bentley.Building.Mechanical.Components.Port existingCompPort, BMECObject newComp, Bentley.Building.Mechanical.Components.Port newCompPort, int showWarningDialog)
        {
            return ValidatePlacementCriteria(existingComp, existingCompPort, newComp, newCompPort, showWarningDialog, true);
        }

        /// <summary>
        /// Asks the shared API object for the model reference of the element that backs the
        /// instance, then returns that model's sub-units per master unit ratio.
        /// </summary>
        public unsafe double GetBMechSubUnitsScale(IECInstance instance)
        {
            Bentley.DgnPlatform.DgnModelRef* modelRef;
            String attachmentName;
            ElementRefBase* elementRef = null;
            modelRef = null;
            attachmentName = null;
            Instance.GetElementRefInfo(out modelRef, out elementRef, out attachmentName,instance);
            return mdlModelRef_getSubPerMaster(modelRef);
        }


        /// <summary>
        /// function to call UpdateInstanceFromSpec of SpecProcessor
        /// </summary>
        public IECInstance UpdateInstanceFromSpec(IECInstance Instance)
        {
            // Passes straight through to the spec processor this API holds, with no checks of its
            // own.
            return _specProcessor.UpdateInstanceFromSpec(Instance);
        }

        /// <summary>
        /// function checks if changed value is dimension value
        /// </summary>
        public bool dimensionValueChanged(IECPropertyValue propValue)
        {
            string prop = propValue.Property.Name;
            // Only these four property names count as a dimension change. Run and branch diameters
            // are listed separately by updateHVACComponent.
            if ("MAIN_DIAMETER" == prop ||
                "MAIN_WIDTH" == prop ||
                "MAIN_HEIGHT" == prop ||
                "NOMINAL_DIAMETER" == prop)
                return true;
            else
                return false;
        }
        /// <summary>
        /// function to update HVAC component
        /// </summary>
        /// <param name="changedValue"> changed value</param>
        /// <param name="object"> current Object </param>
        /// <param name="modifyTool"> if update is by using modify tool</param>
        /// <param name="showDialog">show component type selection dialog</param>
        public int updateHVACComponent(IECPropertyValue changedValue, BMECObject @object, bool modifyTool, bool showDialog)
        {
            // if changed value is NOT DUCT_WIDTH and DUCT_HEIGHT
            if (null != changedValue)
            {
                // Changes to DUCT_WIDTH or DUCT_HEIGHT skip to the else branch and leave the
                // fitting as it is.
                if (changedValue.Property.Name != "DUCT_WIDTH" &&
                    changedValue.Property.Name != "DUCT_HEIGHT")
                {
                    // An object that carries a DUCT_WIDTH property at all keeps its component when
                    // MAIN_WIDTH or MAIN_HEIGHT changes.
                    if (null != @object.Instance.GetPropertyValue("DUCT_WIDTH"))
                    {
                        if (changedValue.Property.Name == "MAIN_WIDTH" ||
                            changedValue.Property.Name == "MAIN_HEIGHT")
                            // do not change component if width or height is changed for SDT duct
                            return HvacComponentNotUpdated;
                    }
                    // Angle and type changes force showDialog on, so the spec query below runs
                    // with its dialog enabled even if the caller passed false.
                    if (changedValue.Property.Name == "ANGLE" ||
                        changedValue.Property.Name == "BRANCH1_ANGLE" ||
                        changedValue.Property.Name == "TYPE")
                    {
                        showDialog = true;
                    }
                }
                else
                    // for HVAC ducts if duct width or height is changed, do not change fitting
                    return HvacComponentNotUpdated;
            }
            // Any object that carries a SPEC_FORMULA property is left unchanged, whatever that
            // property holds.
            if (null != @object.Instance.GetPropertyValue("SPEC_FORMULA"))
            {
                return HvacComponentNotUpdated;
            }

            // Instance is the shared BMECApi object, and the current spec name and later helper
            // calls are taken through it.
            BMECApi api = Instance;

            // get the spec number of current object
            string specNumber = @object.GetStringValue("SPECIFICATION");
            // A spec-driven object with an empty SPECIFICATION falls back to the API's current
            // spec name. Any other object with an empty spec stops here without being updated.
            if ((@object.Instance.GetPropertyValue("Read_From_Spec") != null) && (specNumber == ""))
            {
                specNumber = api._currentspecname;
            }
            if (specNumber == "")
                return HvacComponentNotUpdated;

            // get the component class name
            string shape = @object.GetStringValue("COMPONENT_SHAPE");

            // connectionType stays empty unless CONNECTION_TYPE exists, is not null, and the
            // object has no FRAME_WIDTH property. Only a non-empty value is later added to the
            // criteria.
            string connectionType = "";
            IECPropertyValue connPropValue = @object.Instance.GetPropertyValue("CONNECTION_TYPE");
            if (null != connPropValue)
            {
                if (connPropValue.IsNull == false)
                {
                    // not done when FRAME_WIDTH is present, which implies a ducting component
                    if (@object.Instance.GetPropertyValue("FRAME_WIDTH") == null)
                    {
                        // The connection type replaces the shape both locally and on the object.
                        // The shape switch below and the final COMPONENT_SHAPE write therefore
                        // both use it.
                        connectionType = connPropValue.StringValue;
                        shape = connectionType;
                        @object.SetStringValue("COMPONENT_SHAPE", connectionType);

                        // set the connection type in the UI to reset the ECXAttributes
                        connPropValue.StringValue = (connectionType);
                        showDialog = true;
                    }
                }
            }

            // The current COMPONENT_TYPE is saved here and written back after the spec record's
            // properties are copied over the object.
            string currentType = "";
            IECPropertyValue compTypePropValue = @object.Instance.GetPropertyValue("COMPONENT_TYPE");
            if (null != compTypePropValue)
            {
                currentType = compTypePropValue.StringValue;
            }

            // Outside the modify tool, only the listed properties and the four dimension names
            // lead to an update, and they force showDialog on. This path reads
            // changedValue.Property, so callers that pass modifyTool as false must supply a
            // changed value.
            if (modifyTool == false)
            {
                if (changedValue.Property.Name != "CONNECTION_TYPE" &&
                     changedValue.Property.Name != "ANGLE" &&
                     changedValue.Property.Name != "TYPE" &&
                     changedValue.Property.Name != "BRANCH1_ANGLE" &&
                     changedValue.Property.Name != "BRANCH_TYPE" &&
                     changedValue.Property.Name != "RUN_DIAMETER" &&
                     changedValue.Property.Name != "BRANCH_DIAMETER" &&
                     changedValue.Property.Name != "BRANCH1_DIAMETER" &&
                     changedValue.Property.Name != "BRANCH2_DIAMETER" &&
                     dimensionValueChanged(changedValue) != true)
                    return HvacComponentNotUpdated;
                else
                    showDialog = true;
            }

            // Length is saved before the copy and written back later. A zero length becomes -1
            // before that write.
            double length = @object.GetDoubleValueInSpecUnits("LENGTH");
            if (0 == length)
            {
                length = -1;
            }

            // The NUMBER value is saved here so it can be restored after the copy.
            IECPropertyValue ecPropValue = @object.Instance.GetPropertyValue("NUMBER");
            string junction = "";
            if (ecPropValue != null)
            {
                junction = ecPropValue.StringValue;
            }
            // query the OpenPlant specification for the component matching the criteria
            // set criteria
            Hashtable criteriaSet = new Hashtable();

            // Only ROUND, OVAL and RECTANGULAR shapes add size criteria, all in spec units. A
            // round duct adds MAIN_DIAMETER, while oval and rectangular ducts add MAIN_HEIGHT and
            // MAIN_WIDTH. Any other shape, including an empty one, queries without size criteria.
            if ("ROUND" == shape)                     // if round duct
            {
                double mainDiameter = @object.GetDoubleValueInSpecUnits("MAIN_DIAMETER");
                criteriaSet.Add("MAIN_DIAMETER", mainDiameter);
            }
            else if (("OVAL" == shape) ||
                      ("RECTANGULAR" == shape))  // else if oval or rectangular
            {
                criteriaSet.Add("MAIN_HEIGHT", @object.GetDoubleValueInSpecUnits("MAIN_HEIGHT"));
                criteriaSet.Add("MAIN_WIDTH", @object.GetDoubleValueInSpecUnits("MAIN_WIDTH"));
            }
            // Angles are read in degrees, and zero is treated as absent. A 0-degree angle
            // therefore never filters, while a 45-degree angle adds ANGLE with 45.
            double angle = @object.GetDoubleValueInDegrees("ANGLE");
            if (0 != angle)
            {
                criteriaSet.Add("ANGLE", angle);
            }

            angle = @object.GetDoubleValueInDegrees("BRANCH1_ANGLE");
            if (0 != angle)
            {
                criteriaSet.Add("BRANCH1_ANGLE", angle);
            }

            // A round elbow, matched by class or base class, uses its MAIN_DIAMETER as the
            // RUN_DIAMETER criterion. Other classes add the run diameter only when they have no
            // CONNECTION_TYPE property at all.
            double dia = @object.GetDoubleValueInSpecUnits("RUN_DIAMETER");
            if (0 != dia)
            {
                if (api.InstanceDefinedAsClass(@object.Instance, "HVAC_ROUND_ELBOW", true))
                {
                    criteriaSet.Add("RUN_DIAMETER", @object.GetDoubleValueInSpecUnits("MAIN_DIAMETER"));
                }
                else
                {
                    if (null == connPropValue)
                    {
                        criteriaSet.Add("RUN_DIAMETER", dia);
                    }
                }
            }
            // Each branch diameter follows the same rule as the angles: zero means absent and adds
            // no criterion.
            dia = @object.GetDoubleValueInSpecUnits("BRANCH_DIAMETER");
            if (0 != dia)
            {
                criteriaSet.Add("BRANCH_DIAMETER", dia);
            }
            dia = @object.GetDoubleValueInSpecUnits("BRANCH1_DIAMETER");
            if (0 != dia)
            {
                criteriaSet.Add("BRANCH1_DIAMETER", dia);
            }
            dia = @object.GetDoubleValueInSpecUnits("BRANCH2_DIAMETER");
            if (0 != dia)
            {
                criteriaSet.Add("BRANCH2_DIAMETER", dia);
            }

            // TYPE becomes a criterion only when the object has a RISE_OFFSET property. The rise
            // variable is reused to hold the TYPE value.
            IECPropertyValue rise = @object.Instance.GetPropertyValue("RISE_OFFSET");
            if (null != rise)
            {
                rise = @object.Instance.GetPropertyValue("TYPE");
                if (null != rise)
                {
                    criteriaSet.Add("TYPE", rise.StringValue);
                }
            }
            // BRANCH_TYPE is added whenever the property exists, whatever its string value is.
            IECPropertyValue bType = @object.Instance.GetPropertyValue("BRANCH_TYPE");
            if (null != bType)
            {
                criteriaSet.Add("BRANCH_TYPE", bType.StringValue);
            }
            if (connectionType != "")
            {
                criteriaSet.Add("CONNECTION_TYPE", connectionType);
            }
            // Queries the spec for the object's own class with the collected criteria. showDialog
            // carries every forcing applied above.
            ECInstanceList availableComponents = api.RunSpecQuery(@object.Instance.ClassDefinition, criteriaSet, specNumber, showDialog, "");

            using (criteriaSet as System.IDisposable) { }

            if (availableComponents != null)
            {
                // On an empty result, MANUFACTURER, DEVICE_TYPE_CODE, DESCRIPTION and
                // SPECIFICATION are blanked wherever those properties exist, and the object
                // reports not updated.
                if (0 == availableComponents.Count)
                {
                    IECPropertyValue manuf = @object.Instance.GetPropertyValue("MANUFACTURER");
                    if (null != manuf)
                    {
                        manuf.StringValue = "";
                    }

                    IECPropertyValue dtc = @object.Instance.GetPropertyValue("DEVICE_TYPE_CODE");
                    if (null != dtc)
                    {
                        dtc.StringValue = "";
                    }

                    IECPropertyValue desc = @object.Instance.GetPropertyValue("DESCRIPTION");
                    if (null != desc)
                    {
                        desc.StringValue = "";
                    }
                    IECPropertyValue spec = @object.Instance.GetPropertyValue("SPECIFICATION");
                    if (null != spec)
                    {
                        spec.StringValue = "";
                    }
                    return HvacComponentNotUpdated;
                }
                short portIndex = 0;
                IECInstance selectedComp = null;
                double mainHeight = @object.GetDoubleValueInSpecUnits("MAIN_HEIGHT");
                // A single result is used directly. With several, a round shape takes the first
                // one. Other shapes take the result whose MAIN_HEIGHT is nearest the object's. For
                // example, an object height of 250 against candidates of 200, 260 and 300 gives
                // distances of 50, 10 and 50, so 260 wins. Ties keep the earlier candidate because
                // the compare is strict.
                if (1 == availableComponents.Count)
                {
                    selectedComp = availableComponents[0];
                }
                else
                {
                    //choose the one with the closest size
                    double originalMainHeight = mainHeight;
                    double tempMainHeight;
                    // Starting at uint.MaxValue means the first candidate with any realistic
                    // height difference becomes the current best.
                    double minDist = uint.MaxValue;
                    double dist;
                    foreach (IECInstance comp in availableComponents)
                    {
                        if ("ROUND" == shape) // if round duct
                        {
                            selectedComp = comp;
                            break;
                        }
                        // tempMainHeight is reset before each read. mainHeight follows the winning
                        // candidate so its height can be written back after the copy.
                        tempMainHeight = 0;
                        Plant.CommonTools.UnitUtility.GetDoubleValueInSpecUnits(comp, "MAIN_HEIGHT", ref tempMainHeight);
                        dist = Math.Abs(tempMainHeight - originalMainHeight);
                        if (dist < minDist)
                        {
                            selectedComp = comp;
                            minDist = dist;
                            mainHeight = tempMainHeight;
                        }
                    }
                }
                // After the spec record is copied, the values saved earlier are written back over
                // whatever the record carried. These are the chosen main height, shape, junction
                // number, component type and length.
                if (null != selectedComp)
                {
                    // update the selected component instance to have the same value as current object instance
                    CopyInstanceProperties(@object.Instance, selectedComp);

                    // Ports are paired by order. The n-th HVAC_COMPONENT_HAS_PORT relationship on
                    // the spec record feeds the n-th port of the object, so the object needs at
                    // least as many ports as there are such relationships.
                    portIndex = 0;
                    foreach (IECRelationshipInstance rel in selectedComp.GetRelationshipInstances())
                    {
                        if (rel.ClassDefinition.Name == "HVAC_COMPONENT_HAS_PORT")
                        {
                            CopyInstanceProperties(@object.Ports[portIndex++].Instance,
                                       rel.Target);
                        }
                    }

                    // With one result, or for a round shape, mainHeight is still the object's own
                    // height, so this write leaves the height as it was before the copy.
                    @object.SetDoubleValueFromSpecUnits("MAIN_HEIGHT", mainHeight);

                    IECPropertyValue connection = @object.Instance.GetPropertyValue("COMPONENT_SHAPE");

                    if (connection != null)
                    {
                        connection.StringValue = shape;
                    }

                    IECPropertyValue junctionPropValue = @object.Instance.GetPropertyValue("NUMBER");
                    if (junctionPropValue != null)
                    {
                        junctionPropValue.StringValue = junction;
                    }

                    if (@object.Instance.GetPropertyValue("COMPONENT_TYPE") != null)
                    {
                        @object.Instance["COMPONENT_TYPE"].StringValue = currentType;
                    }

                    // If updated component is a round offset, set the length to what was read from the spec
                    // otherwise if length is zero set the length fromt the value read from spec
                    if (api.InstanceDefinedAsClass(@object.Instance, "HVAC_ROUND_OFFSET", true))
                    {
                        // A round offset, matched by class or base class, always gets the saved
                        // length, which is -1 if the length was zero.
                        @object.SetDoubleValueFromSpecUnits("LENGTH", length);
                    }
                    else
                    {
                        // Every other class keeps the copied length unless it is null or zero, in
                        // which case the saved length is written.
                        if (true == BMECObject.IsDoubleValueNullorZero(@object.Instance, "LENGTH"))
                        {
                            @object.SetDoubleValueFromSpecUnits("LENGTH", length);
                        }
                    }
                }
                // The result list is emptied once its chosen record has been applied.
                availableComponents.Clear();

                using (availableComponents as System.IDisposable) { }

            }
            else
            {
                // A null query result only posts the localized ComponentNotFoundInSpec warning,
                // and the method then falls through to the updated return value.
                SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Warning, GetLocalizedString("ComponentNotFoundInSpec"));
            }
            return HvacComponentUpdated;
        }

        /// <summary>
        /// function to get localized string
        /// </summary>
        public string GetLocalizedString(string key)
        {
            // A null key returns null and an empty key returns an empty string, with no resource
            // lookup in either case.
            if (null == key)
            {
                return null;
            }

            if (0 == key.Length)
            {
                return "";
            }

            // The resource manager is created on first use from the LocalizableStrings base name
            // in the executing assembly. It is then cached in _resourceManager for later calls.
            if (null == _resourceManager)
            {
                _resourceManager = new System.Resources.ResourceManager("LocalizableStrings", System.Reflection.Assembly.GetExecutingAssembly());
            }

            string help;
            ResourceManager messages = _resourceManager;
            // A key with no resource comes back wrapped in markers. For example, the key Foo
            // returns XX-Foo-XX, so an untranslated string is easy to spot in the UI.
            if (null == messages)
                return string.Format("XX-{0}-XX", key);
            help = messages.GetString(key);
            return (null != help) ? help : string.Format("XX-{0}-XX", key);
        }

        /// <summary>
        /// function to delete all instances related to the specified instance
        /// </summary>
        public void DeleteAllRelatedObjects(IECInstance instance)
        {
            if (null == instance)
                return;

            // Collects the instances related to the given one, then queues each one whose
            // InstanceId differs from it for deletion. The given instance itself is never deleted
            // here.
            ECInstanceList allInstances = GetAllRelatedInstance(instance, true);

            ChangeSet changeSet = new ChangeSet();
            foreach (IECInstance inst in allInstances)
            {
                if (instance.InstanceId != inst.InstanceId)
                {
                    changeSet.Add(inst, ChangeSetElementState.Deleted);
                }
            }
            // The change set is committed only when something was queued, so an instance with no
            // other related instances makes no persistence call.
            if (changeSet.Count > 0)
                Persistence.CommitChangeSet(changeSet);
            using (changeSet as System.IDisposable) { }
        }

        /// <summary>
        /// function to change discipline
        /// </summary>
        public void ChangeDiscipline(ushort newDiscipline)
        {
            // If nobody will say otherwise, just change the external _currentDiscipline field directly.
            if (null == _eventManager.DisciplineChangeEvent)
            {
                _currentDiscipline = newDiscipline;
            }
            else
            {
                // With a handler attached, a request for the discipline already current raises no
                // event. Otherwise the change happens only if the handler leaves AllowChange true.
                ushort previousDiscipline = _currentDiscipline;
                if (previousDiscipline != newDiscipline)
                {
                    DisciplineChangeEventArgs eventArgs = new DisciplineChangeEventArgs(previousDiscipline, newDiscipline);
                    _eventManager.DisciplineChangeEvent(this, eventArgs);
                    if (eventArgs.AllowChange)
                    {
                        _currentDiscipline = newDiscipline;
                    }
                }
            }
            // NetworkSysInfo is synced to the resulting field in every case, even when the change
            // was refused or nothing changed.
            NetworkSysInfo.Discipline = this._currentDiscipline;
        }

        /// <summary>
        /// function to deffer Start Default Command
        /// </summary>
        public void DeferStartDefaultCommand()
        {
            // Issues the BMECH DEFERDEFAULTCMD key-in through the key-in command helper.
            KeyInCommand("BMECH DEFERDEFAULTCMD");
        }

        /// <summary>
        /// function to get sectional data for supports
        /// </summary>
        public void GetSectionalDataForSupport(IECInstance ecInstance)
        {

        }

        /// <summary>
        ///  get all child classes for the current selected component type
        /// </summary>
        public ArrayList GetChildClassesForSelectedComponent()
        {
            // Child classes are looked up by the value of the COMPONENT_TYPE tool setting. If that
            // setting does not exist, the method returns null.
            IToolStateInstance componentTypeState = _toolStateInstanceContainer["COMPONENT_TYPE"];
            if (null != componentTypeState)
            {
                String componentType = componentTypeState.Value;
                return BMECInstanceManager.Instance.GetChildClasses(componentType);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        ///  set the child class to use for the current selected component type
        /// </summary>
        /// <param name="className">the child class name</param>
        public void SetCurrentChildClass(String className)
        {
            // Stores the chosen child class in a config variable named OPM_ followed by the
            // component type. For example, the component type HVAC_ROUND_ELBOW is stored under
            // OPM_HVAC_ROUND_ELBOW. This requires a COMPONENT_TYPE tool setting to exist.
            IToolStateInstance componentTypeState = _toolStateInstanceContainer["COMPONENT_TYPE"];
            BMECInstanceManager instanceManager = BMECInstanceManager.Instance;
            BMECInstanceManager.SetConfigVariable("OPM_" + componentTypeState.Value, className);
        }

        /// <summary>
        /// get current class selected for placement from COMPONENT_TYPE tool settings
        /// </summary>
        public String GetCurrentClassSelected()
        {
            // Reads the COMPONENT_TYPE tool setting directly, so that setting must exist.
            return _toolStateInstanceContainer["COMPONENT_TYPE"].Value;
        }
        public void SetCurrentClassSelected(String className)
        {
            // Builds a new COMPONENT_TYPE setting that holds className. The old entry is removed
            // first so that Add finds no existing entry under the same key.
            IToolStateInstance toolSettingState = new BMToolStateInstance("COMPONENT_TYPE",
                                              "Elbow selected",
                                              className);
            _toolStateInstanceContainer.Remove("COMPONENT_TYPE");
            _toolStateInstanceContainer.Add("COMPONENT_TYPE", toolSettingState);
        }

        /// <summary>
        /// checks if End Preparation is of type plain ( plain, butt, bevel)
        /// </summary>
        /// <param name="endPrep">End Prep</param>
        /// <returns>true, if end is either plain, butt or bevel, or listed as a custom weld type</returns>
        public bool IsEndPlain(string endPrep)
        {
            // The three built-in names are compared case-sensitively. Any other value is matched
            // without regard to case against the semicolon list in OPM_CUSTOM_WELD_TYPE_END_PREPS.
            // endPrep must not be null here.
            if (endPrep.Equals("PLAIN_END") ||
                endPrep.Equals("BUTT_WELD") ||
                endPrep.Equals("BEVELED_END"))
            {
                return true;
            }

            else
            {
                return CheckUserConfiguration(endPrep, "OPM_CUSTOM_WELD_TYPE_END_PREPS");

            }
        }

        public bool IsEndFlanged(string endPrep)
        {
            // FLANGED and LAP_JOINT_END are built in, and other values are checked against the
            // OPM_CUSTOM_FLANGE_TYPE_END_PREPS list. endPrep must not be null.
            if (endPrep.Equals("FLANGED") ||
                endPrep.Equals("LAP_JOINT_END"))
            {
                return true;
            }
            else
            {
                return CheckUserConfiguration(endPrep, "OPM_CUSTOM_FLANGE_TYPE_END_PREPS");
            }
        }
        public bool IsEndWafered(string endPrep)
        {
            // A null or empty end preparation is never wafered, and the configuration is not
            // consulted in that case.
            if (String.IsNullOrEmpty(endPrep))
            {
                return false;
            }
            if (endPrep.Equals("WAFER"))
            {
                return true;
            }           
            else
                return CheckUserConfiguration(endPrep, "OPM_CUSTOM_WAFER_TYPE_END_PREPS");
        }
        public bool CheckUserConfiguration(string value, string configVariable)
        {
            BMECInstanceManager instanceManager = BMECInstanceManager.Instance;
            // The string returned for the variable is treated as a list separated by semicolons. A
            // missing or empty result means no custom values, so the method returns false.
            string userConfig = BMECInstanceManager.FindConfigVariableName(configVariable);

            if (String.IsNullOrEmpty(userConfig))
            {
                return false;
            }
            char[] delim = { ';' };
            // Empty entries are dropped, and each remaining entry is trimmed and upper-cased
            // before comparing, while the value is only upper-cased. For example, "FW;
            // socket;;Grooved" yields FW, " socket" and Grooved, and the value SOCKET matches the
            // trimmed " socket".
            string[] userConfigArray = userConfig.Split(delim, StringSplitOptions.RemoveEmptyEntries);

            int length = userConfigArray.Length;
            // This happens for a string made only of semicolons, such as ";;".
            if (length == 0)
            {
                return false;
            }
            for (int i = 0; i < length; i++)
            {
                if (userConfigArray[i].Trim().ToUpper().Equals(value.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }
        #region EventHandlers
        /// <summary>
        /// function to handle InstancePersistedEvents and raise corresponding BMECApi InstancePersistedEvent
        /// </summary>
        public void InstancePersisted(IECInstance instance,
                              InstancePersistedReason reason,
                              bool preEvent,
                              InstancePersistedType persistType)
        {
            // Pre-events are only forwarded to the pre-handler for graphical or non-graphical
            // persistence. The GUID cache is changed only on post-events.
            if (preEvent)
            {
                if (InstancePersistedType.Graphical == persistType)
                {
                    if (null != _eventManager.PreGraphicsInstancePersistedEvent)
                    {
                        _eventManager.PreGraphicsInstancePersistedEvent(this, instance, reason);
                    }
                }
                else
                {
                    if (null != _eventManager.PreNonGraphicsInstancePersistedEvent)
                    {
                        _eventManager.PreNonGraphicsInstancePersistedEvent(this, instance, reason);
                    }
                }
            }
            else
            {
                if (InstancePersistedReason.Created == reason)
                {
                    // On creation, the GUID is mapped to the instance id. If adding throws
                    // ArgumentException, a warning is posted only when the existing entry points
                    // to a different instance. Adding the same GUID again for the same id is
                    // silent.
                    IECPropertyValue guidPropValue = instance.GetPropertyValue("GUID");
                    if (null != guidPropValue && !guidPropValue.IsNull)
                    {
                        string guid = guidPropValue.StringValue;
                        try
                        {
                            BMECInstanceManager.Instance.GuidCache.Add(guid, instance.InstanceId);
                        }
                        catch (System.ArgumentException)
                        {
                            if (BMECInstanceManager.Instance.GuidCache[guid] != instance.InstanceId)
                            {
                                string message = "Guid cache already contains - " + instance.ClassDefinition.Name + "[" + guid + "]";
                                SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Warning, message, string.Empty);
                            }
                        }
                    }
                }
                if (InstancePersistedReason.Deleted == reason)
                {
                    // On deletion, a non-empty GUID is removed from the cache. A
                    // KeyNotFoundException from that removal posts a warning that names the class
                    // and the GUID.
                    IECPropertyValue GuidPropValue = instance.GetPropertyValue("GUID");
                    if (null != GuidPropValue && !GuidPropValue.IsNull)
                    {
                        string theGuid = GuidPropValue.StringValue;
                        if (null != theGuid && !String.IsNullOrEmpty(theGuid))
                        {
                            try
                            {
                                BMECInstanceManager instanceManager = BMECInstanceManager.Instance;
                                instanceManager.GuidCache.Remove(theGuid);
                            }
                            catch (System.Collections.Generic.KeyNotFoundException)
                            {
                                string message = "Guid cache Key not found - " + instance.ClassDefinition.Name + "[" + theGuid + "]";
                                SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Warning, message, string.Empty);
                            }
                        }
                    }
                }
                // On update, an entry is re-pointed to this instance only when its GUID is already
                // cached. An unknown GUID is not added here.
                if (InstancePersistedReason.Updated == reason &&
                    null != instance.GetPropertyValue("GUID"))
                {
                    string guid = instance.GetPropertyValue("GUID").StringValue;
                    if (BMECInstanceManager.Instance.GuidCache.ContainsKey(guid))
                    {
                        BMECInstanceManager.Instance.GuidCache[guid] = instance.InstanceId;
                    }
                }

                // The post-handlers run after the cache has been maintained, so they see the cache
                // already in its updated state.
                if (InstancePersistedType.Graphical == persistType)
                {
                    if (null != _eventManager.PostGraphicsInstancePersistedEvent)
                    {
                        _eventManager.PostGraphicsInstancePersistedEvent(this, instance, reason);
                    }
                }
                else
                {
                    if (null != _eventManager.PostNonGraphicsInstancePersistedEvent)
                    {
                        _eventManager.PostNonGraphicsInstancePersistedEvent(this, instance, reason);
                    }
                }
            }
        }


        /// <summary>
        /// The D overloads take the DgnPlatformNET priority type, while the other overload takes
        /// the DgnPlatform type. All of them end in the three-argument SendToMessageCenter.
        /// </summary>
        public void SendToMessageCenterD(Bentley.DgnPlatformNET.OutputMessagePriority action, string briefMessage, string detailedMessage)
        {
            SendToMessageCenter(action, briefMessage, detailedMessage);
        }
        /// <summary>
        /// Passes an empty detailed message.
        /// </summary>
        public void SendToMessageCenterD(Bentley.DgnPlatformNET.OutputMessagePriority action, string briefMessage)
        {
            string Dummy = string.Empty;
            SendToMessageCenter(action, briefMessage, Dummy);
        }
        public void SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority action, string briefMessage)
        {
            SendToMessageCenter(action, briefMessage, string.Empty);
        }
        /// <summary>
        /// The new locator searches the OPM_DIR_SCHEMAS configuration. It is stored in
        /// _schemaFileLocater so that the next call can unregister it before adding a replacement.
        /// </summary>
        public void SetUpSchemaLocator()
        {
            BMECSchemaLocater newSchemaLocater;
            BMECSchemaLocater oldSchemaLocater = _schemaFileLocater;
            if (null != oldSchemaLocater)
            {
                // only one schema locater may be registered at a time
                Bentley.ECObjects.ECObjects.RemoveSchemaLocater(oldSchemaLocater);
            }
            newSchemaLocater = new BMECSchemaLocater("OPM_DIR_SCHEMAS", false);
            _schemaFileLocater = newSchemaLocater;
            Bentley.ECObjects.ECObjects.AddSchemaLocater(newSchemaLocater);
        }
        #endregion
        /// <summary>
        /// function called to display error message in the BMECH message box
        /// </summary>
        public void ShowErrorMessage(string message, string detailedMessage)
        {
            // Posts the message with Error priority, and ShowWarningMessage below does the same
            // with Warning priority.
            SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Error, message, detailedMessage);
        }

         /// <summary>
        /// function called to display Warning message in the BMECH message box
        /// </summary>
        public void ShowWarningMessage(string message, string detailedMessage)
        {
            SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Warning, message, detailedMessage);
        }

        /// <summary>
        /// function to start default command
        /// </summary>
        public void StartDefaultCommand()
        {
            // Clears the current tool state before starting the default command.
            mdlState_clear();
            mdlState_startDefaultCommand();
        }

        /// <summary>
        /// function to raise UpgradeElement event
        /// </summary>
        public unsafe void UpgradeElement(EditElementHandle* elmHandle)
        {
            // The event is raised only when a handler is attached. The event args wrap the raw
            // element handle pointer, which must stay valid while the handler runs.
            if (null != _eventManager.UpgradeElementEvent)
            {
                _eventManager.UpgradeElementEvent(this, new UpgradeElementEventArgs(elmHandle));
            }
        }
        /// <summary>
        /// function to check whether given class or its base classes are related to given class name
        /// </summary>
        /// <param name="ecClass">the class</param>
        /// <param name="className">the class name</param>
        /// <param name="checkBaseClasses">check base classes</param>
        public bool ClassDefinedInParentHierarchy(IECClass ecClass, string className, bool checkBaseClasses)

        {
            // An exact, case-sensitive name match on the class itself returns true at once. When
            // checkBaseClasses is false, only that direct name is checked.
            bool result = false;
            if (ecClass.Name.Equals(className))
                return true;
            if (checkBaseClasses)
            {
                InstanceDefinedAsClassCallbackArgument instanceDefinedAsClass =
                                                    new InstanceDefinedAsClassCallbackArgument(className);
                // The traversal callback records a match on the argument object, and its flag
                // becomes the result once the traversal ends.
                ecClass.TraverseBaseClasses(InstanceDefinedAsClassCallback, true, instanceDefinedAsClass);
                result = instanceDefinedAsClass.InstanceDefinedAsClass;
            }

            return result;
        }
        #endregion
    }
}
