using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DesignSync.Support;
using Bentley.ECObjects.Standards;
using System.Xml;
using System.Linq;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines the interface for setting application-specific behavior for the differencing control.
   /// </summary>
   abstract public partial class IHostAppDifferencingControl
      {
      #region IHostAppDifferencingControl members

      /// <summary>
      /// Hosts that override both accessors may bypass this field; the base class only stores and
      /// returns it.
      /// </summary>
      private IComponentViewHandler m_componentViewHandler;

      /// <summary>
      /// Gets the application settings shared with the differencing control.
      /// </summary>
      public abstract IApplicationSettings<string, object> Settings { get; }

      /// <summary>
      /// Return the ComponentViewHandler with which the differencing control
      /// will integrate.
      /// </summary>
      /// <returns>An instance of ComponentViewHandler derived class</returns>
      virtual public IComponentViewHandler GetComponentViewHandler()
         {
         return m_componentViewHandler;
         }

      /// <summary>
      /// Assign a view handler to the differencing control.
      /// </summary>
      /// <param name="viewHandler">An instance of ComponentViewHandler</param>
      virtual public void SetComponentViewHandler(IComponentViewHandler viewHandler)
         {
         m_componentViewHandler = viewHandler;
         }

      /// <summary>
      /// Returns a label for the object that is displayed in the top row of
      /// every property group on the left hand column.
      /// </summary>
      /// <param name="ecInstance">The instance (object) whose label is desired</param>
      /// <returns>A label for the given object</returns>
      /// <remarks>
      /// If a derived class does not override this method, then the default implementation
      /// below attempts to use the most appropriate label in order of precedence
      /// (instance label, class name, sync id).
      /// </remarks>
      virtual public string GetObjectLabel(IECInstance ecInstance)
         {
         // A null instance gives an empty label and is never dereferenced.
         String objLabel = String.Empty;
         if (null != ecInstance)
            {
            var ecRelInstance = ecInstance as IECRelationshipInstance;
            if (null != ecRelInstance)
               {
               // Relationship labels are built recursively from both ends, for example "[ Pump 1 ]
               // [ Pipe 7 ]".
               objLabel = String.Format(@"[ {0} ]   [ {1} ]", GetObjectLabel(ecRelInstance.Source), GetObjectLabel(ecRelInstance.Target));
               }
            else
               {
               objLabel = InstanceLabel.Get(ecInstance);   // InstanceLabel.Get() may return IECInstance.ClassDefinition.Name if there are no known labels
               if (objLabel == ecInstance.ClassDefinition.Name)
                  {
                  // The instance itself may have a legitimate label that is the same as the class name, so ensure that this is really a last resort
                  objLabel = ecInstance.InstanceId; // If we get back an EC Class name, the object doesn't have a label by
                  // any standards, so use the sync id instead. While this is unlikely (as sync
                  // ids are meaningless to an end-user), it covers all of our bases.
                  }
               }
            // If final attempt to get Instance Id is still null
            if (String.IsNullOrEmpty(objLabel))
               {
               // If the instance id is empty as well, the class name is used, so a non-null
               // instance never gets an empty label.
               objLabel = ecInstance.ClassDefinition.Name;
               }
            }
         return objLabel;
         }

      /// <summary>
      /// Returns a label for the object that is displayed in the bottom row of
      /// every property group on the left hand column.
      /// </summary>
      /// <param name="ecInstance">The instance (object) whose label is desired</param>
      /// <returns>A label for the given object</returns>
      virtual public string GetObjectTypeLabel(IECInstance ecInstance)
         {
         string type = "";
         if (null != ecInstance)
            {
            // DisplayLabel is preferred; the class name is used only when the display label is
            // null, not when it is empty.
            type = ecInstance.ClassDefinition.DisplayLabel ?? ecInstance.ClassDefinition.Name; // The second choice is to use the ECClass name for the application type
            }
         return type;
         }

      /// <summary>
      /// Returns the label for the given related instance when display mode is set to Review.
      /// Ideally, the returned value is the same as the value returned by GetObjectLabel().
      /// This is used to display the related instance and it's label for the property that refers to this related instance.
      /// </summary>
      /// <param name="ecInstance">The related instance whose label is desired</param>
      /// <returns>A label for the instance</returns>
      virtual public string GetRelatedObjectAsPropertyLabel(IECInstance ecInstance)
         {
         // Unlike GetObjectLabel, this dereferences ecInstance when the label is empty, so a null
         // argument throws here.
         string label = GetObjectLabel(ecInstance);
         if (String.IsNullOrEmpty(label))
            {
            label = ecInstance.ClassDefinition.Name;
            }
         return label;
         }

      /// <summary>
      /// Returns the label for the given relationship instance (traveling forward) when display mode is set to Review.
      /// Ideally, the returned value is the same as the value returned by GetObjectTypeLabel().
      /// This is used to display relationship name in the property category label for the property that refers to this related instance.
      /// </summary>
      /// <param name="ecRelationshipInstance">The relationship instance whose label is desired</param>
      /// <param name="ecInstance">The instance (could be source or target) to be used to display the label</param>
      /// <returns>A label for the instance</returns>
      virtual public string GetRelationshipAsPropertyTypeLabel(IECRelationshipInstance ecRelationshipInstance, IECInstance ecInstance)
         {
         string type = "";
         if (null != ecInstance)
            {
            // The null check is on ecInstance, but the label comes from the relationship's class,
            // so ecRelationshipInstance must not be null.
            type = ecRelationshipInstance.ClassDefinition.DisplayLabel ?? ecRelationshipInstance.ClassDefinition.Name; // The second choice is to use the ECClass name for the application type
            }
         return type;
         }

      /// <summary>
      /// Returns the label of the property object.
      /// </summary>
      /// <param name="ecProperty">The IECProperty object.</param>
      /// <returns>A label for the property object</returns>
      virtual public string GetPropertyObjectName(IECProperty ecProperty)
         {
         return null;
         }

      /// <summary>
      /// Returns the value of the property object.
      /// </summary>
      /// <param name="propValue">The IECPropertyValue object.</param>
      /// <returns>A value for the property object</returns>
      virtual public string GetPropertyObjectValue(IECPropertyValue propValue)
         {
         return null;
         }

      /// <summary>
      /// Returns whether the given property object is expandable i.e. could be displayed in tree view object
      /// for values like ECStructValue, ECComplexValue and ECArrayValue.
      /// </summary>
      /// <param name="propValue">The IECPropertyValue object.</param>
      /// <returns>True if the property object is supported by tree view else false</returns>
      virtual public bool DisplayPropertyObjectInTreeView(IECPropertyValue propValue)
         {
         // Only class-typed values (struct or complex) and arrays are shown as trees; any other
         // type or null gives false.
         if (null == propValue)
            {
            return false;
            }
         else if ((!(propValue.Type is ECClass))
            && (!(propValue.Type is ECArrayType)))
            {
            return false;
            }
         return true;
         }

      /// <summary>
      /// Returns the content for the tree view for the given property object i.e. ECStructValue, ECComplexValue, ECArrayValue.
      /// </summary>
      /// <param name="propValue">The IECPropertyValue object.</param>
      /// <returns>XmlDocument if the property object is supported by tree view else null</returns>
      /// <remarks>An XmlDocument is a special type of XDocument in that it can only have one root node at all times.</remarks>
      virtual public XmlDocument GetPropertyObjectTreeViewContent(IECPropertyValue propValue)
         {
         return null;
         }

      /// <summary>
      /// Return a string value to display for the target side of a ChangeStep.  This can be
      /// used to visually differentiate an added instance from a delete only instance.
      /// </summary>
      /// <returns>String to display for the target side of a ChangeStep</returns>
      /// <remarks>
      /// Return null to not override the default null string property value
      /// </remarks>
      virtual public string GetDefaultNullValueDisplayString()
         {
         return null;
         }

      /// <summary>
      /// Returns a list of column names to add to the settings tab and the file differencing grids.
      /// </summary>
      /// <returns>List of column names to add as user columns</returns>
      virtual public IList<DataGridViewTextBoxColumn> GetUserColumns()
         {
         return null;
         }

      /// <summary>
      /// Return a user column value to display in the settings tab and the file differencing grids.
      /// Application-defined user columns may display any relevant information.
      /// Some columns (such as thumbnail or default label) are handled internally.
      /// </summary>
      /// <param name="ecInstance">The instance the represents the row in the grids</param>
      /// <param name="columnName">The name of the user column</param>
      /// <returns>String to display as the user column value</returns>
      virtual public string GetUserValue(IECInstance ecInstance, string columnName)
         {
         return "";
         }

      /// <summary>
      /// Indicates whether to allow object (instance) selection for differencing.
      /// </summary>
      /// <returns>true if object selection is allowed; otherwise, false</returns>
      virtual public bool AllowObjectsSelection()
         {
         return true;
         }

      /// <summary>
      /// Indicates whether to allow property selection for differencing.
      /// </summary>
      /// <returns>true if property selection is allowed; otherwise, false</returns>
      virtual public bool AllowPropertiesSelection()
         {
         return true;
         }

      /// <summary>
      /// Indicates whether Always Rejected context menu option is enabled.
      /// </summary>
      /// <returns>true if AlwaysRejected option is enabled; otherwise, false</returns>
      virtual public bool AlwaysRejectOptionEnabled()
         {
         return false;
         }

      /// <summary>
      /// Returns the display options for the differencing control. These display options
      /// determine what is displayed in the tree view control.
      /// </summary>
      /// <returns>DifferencingControlDisplayOptions enum</returns>
      virtual public DifferencingControlDisplayOptions GetDisplayOptions()
         {
         return DifferencingControlDisplayOptions.None;
         }

      /// <summary>
      /// Validates the set of selected instances in the source object set
      /// </summary>
      /// <param name="sourceObjectSet">set of objects to validate</param>
      /// <param name="objectStatusCollection">Status collection reference that indicates whether to include object for sync or not</param>
      /// <param name="invalidInstancesForDisplay">The instances that are invalid.</param>
      /// <returns>false if selection set is not valid, true otherwise</returns>
      virtual public bool ValidateSelections(ISourceObjectSet sourceObjectSet, IObjectStatusCollection objectStatusCollection, out IList<IECInstance> invalidInstancesForDisplay)
         {
         // Added relationships whose endpoints would be missing are always checked; deleted ones
         // are checked only in the mode below.
         var validator = new SelectionSetValidator(sourceObjectSet, objectStatusCollection);

         var invalidInstances = validator.GetMissingRelationshipEndPoints();

         // if we are displaying relationships as properties then validation of deleted relationship is different
         if (!DisplayRelationshipsAsProperties())
            {
            // Relationships are cast to IECInstance so both kinds of invalid entry share one list.
            invalidInstances.AddRange(validator.GetMissingDeletedRelationships().Cast<IECInstance>());
            }

         invalidInstancesForDisplay = invalidInstances;
         // When anything is invalid the user is told, and the method returns false whatever the
         // dialog choice.
         if (invalidInstancesForDisplay.Count > 0)
            {
            var chkBoxDlg = new CustomMessageDialog(Resources.ERROR_STRING, Resources.INVALID_INSTANCES_STRING, Resources.SELECT_INVALID_OBJECTS_STRING, MessageIcon.Error);
            chkBoxDlg.ShowDialog();

            // retrieve the state of the check box from the dialog
            if (!chkBoxDlg.CheckBoxCheckedState)  // if the "do not display' option is set, set the instance list to empty
               {
               // Clearing the list removes the instances shown for selection but does not change
               // the false result.
               invalidInstancesForDisplay.Clear();
               }

            return false;
            }

         return true;
         }

      /// <summary>
      /// Returns whether to display the relationship ECInstance as a property for the given instance in Review mode.
      /// The instance parameter is used to decide which side of the relationship (source or target) to use to display the related instance.
      /// </summary>
      /// <param name="instanceKey">The key of the instance which refers to the relationship instance</param>
      /// <param name="relationshipInstance">The relationship instance</param>
      /// <param name="relationshipClass">The ECClass of the ECRelationshipInstance</param>
      /// <returns>True to display the related instance for the instance else false</returns>
      virtual public bool DisplayRelatedInstanceForRelationship(IECKey instanceKey, IECRelationshipInstance relationshipInstance, IECRelationshipClass relationshipClass)
         {
         if ((relationshipInstance == null) || (relationshipClass == null))
            {
            return false;
            }
         // The match is by class name only, so two classes with the same name in different schemas
         // count as equal.
         return (relationshipClass.Name).Equals(relationshipInstance.ClassDefinition.Name);
         }

      #endregion

      #region private member methods

      private bool DisplayRelationshipsAsProperties()
         {
         // The flag is tested with a bitwise mask because GetDisplayOptions may combine several
         // options.
         return (GetDisplayOptions() & DifferencingControlDisplayOptions.DisplayRelationshipsAsProperties) == DifferencingControlDisplayOptions.DisplayRelationshipsAsProperties;
         }
      #endregion

      }
   }
