using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;
using Bentley.DesignSync;
using Bentley.DesignSync.Controls;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// Analytical Synchronizer's specific DifferencingControl class
    /// </summary>
    internal class IsmHostDifferencingControl : IHostAppDifferencingControl
    {
        #region Constants

        /// <summary>
        /// The column name is used both as the user column key and as the name that is reordered
        /// into second place.
        /// </summary>
        private static readonly String COL_SHORT_ID = "ShortId";

        #endregion

        #region Fields
        private IsmApplicationSettings m_settingsInstance;
        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether or not the Always Reject option should be enabled. 
        /// A value of true indicates that it should be enabled; false otherwise.
        /// 
        /// </summary>
        public bool UseAlwaysReject { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// 
        /// </summary>
        public IsmHostDifferencingControl()
        {
            // turn on by default...
            // internal hook for ITE to turn off - this is bad, dependency into ITE!
            UseAlwaysReject = true;
        }

        #endregion

        #region Overrides of IHostAppDifferencingControl

        /// <summary>
        /// Called by the DifferencingControl main to get the text for the object's label in either the object list
        /// or object details views.
        /// This implementation of this function provides a moniker string for objects and will return null for any
        /// other type of object.
        /// 
        /// </summary>
        /// <param name="ecInstance">The EC instance to display</param>
        /// <returns>The string to display for the label of the EC instance</returns>
        public override string GetObjectLabel(IECInstance ecInstance)
        {
            if (ecInstance == null)
            {
                return null;
            }

            // In all other cases, use the logic that constructs the element's moniker name...
            return IsmUiUtilities.ObjectTag(ecInstance); 
        }

        /// <summary>
        /// Called by the DifferencingControl main to get the text for the object's type in either the object list or
        ///    property details views.
        /// 
        /// </summary>
        /// <param name="ecInstance">The EC instance to display</param>
        /// <returns>The string to display for the type of the EC instance</returns>
        public override string GetObjectTypeLabel(IECInstance ecInstance)
        {
            if (ecInstance == null)
            {
                return null;
            }

            string label = IsmUiUtilities.GetUserTypeName(ecInstance);
            return label;
        }

        /// <summary>
        /// Called by the DifferencingControl main to get the text for the label of the property when displayed
        ///    in the object details view.
        /// The purpose of this function is to allow the differencing control to take advantage of host specific information
        ///    for the object when it is relates to the object using a relationship.
        /// The differencing control will first attempt to get the name of the relationship from ECObjects the
        ///    first time it encounters an object so if there is no user interface names defined, this function will
        ///    never be called.  Most implementations of this function will use the information on the object in the
        ///    ecRelationshipInstance parameter to determine if the relationship had a property for either the source or target
        ///    element. In most cases it will make a call to GetObjectLabel to get an user friendly string to identify the
        ///    related object to the user.
        /// 
        /// This implementation provides information about Analytical Server objects where the object in
        ///    the relationship is an element.  In all other cases where the relationship instance is for an element that is
        ///    not part of the Structural schema, the default label displayed is used.
        /// 
        /// </summary>
        /// <param name="ecRelationshipInstance">The EC relationship instance to display</param>
        /// <param name="ecInstance">The EC instance for the element to display</param>
        /// <returns>The string value to display as the label for the property</returns>
        public override string GetRelationshipAsPropertyTypeLabel(IECRelationshipInstance ecRelationshipInstance, IECInstance ecInstance)
        {
            if (ecRelationshipInstance != null && ecInstance != null)
            {
                // The instance is matched to the relationship end by comparing "Id" property
                // strings. If it matches neither end, the base label is used.
                String ecInstanceId = ecInstance["Id"].StringValue;
                string sourceId = ecRelationshipInstance.Source["Id"].StringValue;
                string targetId = ecRelationshipInstance.Target["Id"].StringValue;

                // Descision between DetailsLabelNp and DetailsLabel done in IsmUiUtilities.IsPropertyFor{Source|Target}
                string descriptionNp = null; // non-pluralized
                string description = null; 

                if (sourceId == ecInstanceId)
                {
                    IsmUiUtilities.IsPropertyForSource(ecRelationshipInstance, out descriptionNp, out description);
                }
                else if (targetId == ecInstanceId)
                {
                    IsmUiUtilities.IsPropertyForTarget(ecRelationshipInstance, out descriptionNp, out description);
                }

                // Roll back since GetObjectLabel works for both relationship and non-relationship instances
                // don't do anything here also if description got returned blank (shoudn't)
                if (!string.IsNullOrEmpty(description))
                {
                    return description;
                }
                if (!string.IsNullOrEmpty(descriptionNp))
                {
                    return descriptionNp;
                }
            }

            // Otherwise, display the default label...
            return base.GetRelationshipAsPropertyTypeLabel(ecRelationshipInstance, ecInstance);
        }

        /// <summary>
        /// Called by the DifferencingControl main to get the text value to be displayed for the property
        ///    in either the object list or object details views.
        /// The property value passed in is the related object to the current object being displayed. This value will
        ///    first be passed to the host to give it a chance to display custom text that is not displayable without
        ///    intimate knowledge of the source object. An example would be an object is related by a relationship
        ///    and the display depends on a mix of values on the relationship and both the source and target objects.
        ///    If the host returns null from this function, then the difference control will use the ECObjects API
        ///    to attempt to obtain a label using the "DisplayLabel" and the "Name" properties of the ECInstance. If the
        ///    label is not found this way, then the default InstanceId will be used.
        /// 
        /// This implementation of the function will try to create a generic moniker string for the object.
        /// 
        /// </summary>
        /// <param name="ecInstance">The EC instance for the related element of which to display some custom string value</param>
        /// <returns>The string to display in either the object list or object details views</returns>
        public override string GetRelatedObjectAsPropertyLabel(IECInstance ecInstance)
        {
            if (ecInstance == null)
            {
                return null;
            }

            // Exceptions here are logged and turned into null, which lets the control fall back to
            // its own labeling instead of failing the view.
            try
            {
                string objectLabel = GetObjectLabel(ecInstance);
                if (string.IsNullOrEmpty(objectLabel))
                {
                    objectLabel = GetObjectTypeLabel(ecInstance);
                }
                return objectLabel;
            }
            catch (Exception e)
            {
                IsmLogger.error("Exception in GetRelatedObjectAsPropertyLabel (details below)");
                IsmLogger.error(e);
                return null;
            }
        }
        
        /// <summary>
        /// Called by the DifferencingControl main to get the text value to be displayed for the property
        ///    in either the object list or object details views.
        /// The property value passed in is the the value from the instance's property value. If this instance
        ///    property has no value set in it (null), then the DifferencingControl main expects the host to
        ///    indicate this by returning null.
        ///    The name of the property being requested will need to be retrieved from the IECPropertyValue object
        ///    in order to determine how to return the string to display for this value.
        ///    If the host returns null from this function, then the difference control will use the ECObjects 
        ///    API to attempt to obtain the string value using the appropriate IECValueContainer.GetAsString function.           
        /// 
        /// This implementation of the function will try to create a generic string for the value.
        /// Several special cases are filtered out here:
        ///     - CustomProperties: because there will be a dynamic set of properties
        ///     - User defined Ids: because they can be equal to GUIDs
        /// 
        /// </summary>
        /// <param name="propValue">The EC property value for the instance and property for which to return a string to display</param>
        /// <returns>The string to display for the property</returns>
        public override string GetPropertyObjectValue(IECPropertyValue propValue)
        {
            if (propValue == null)
            {
                return null;
            }

            try
            {
                // Display the default for ALL IECInstances except Structural ones
                if (string.CompareOrdinal(propValue.Instance.ClassDefinition.Schema.Name, IsmSchema.EcSchemaName) != 0)
                {
                    return null;
                }

                // Display the default for some cases
                if (string.CompareOrdinal(propValue.Property.Name, "CustomProperties") == 0)
                {
                    return null;
                }

                if (string.CompareOrdinal(propValue.Property.Name, "SyncId") == 0)
                {
                    return null;
                }

                string nakedValueString = IsmUiUtilities.GetUserValueString(propValue);
                string unitString = IsmUiUtilities.GetUserUnit(propValue.Property);

                if (string.IsNullOrEmpty(unitString))
                {
                    return nakedValueString;
                }

                IECType assocType = propValue.Type;

                bool isPrimitive = 
                    ECTypeHelper.IsPrimitive(assocType) &&
                    !ECTypeHelper.IsArray(assocType) &&
                    !ECTypeHelper.IsCommonGeometry(assocType);

                // A plain primitive gets the unit after a space, for example "12.5 m". Arrays and
                // geometry put the unit in parentheses, for example "(1, 2) (m)".
                string result = String.Format(isPrimitive ? "{0} {1}" : "{0} ({1})", nakedValueString, unitString);
                return result;
            }
            catch (Exception e)
            {
                IsmLogger.error("Exception in GetPropertyObjectValue (details below)");
                IsmLogger.error(e);
                return null;
            }
        }

        /// <summary>
        /// a host shouldn't be able to set this to true if it does not support merging
        /// this is a host technology issue
        /// </summary>
        /// <returns></returns>
        public override bool AllowObjectsSelection()
        {
            //you know, really, there already is checks on this on !IsMergePermitted(), anyway
            return true;
        }

        /// <summary>
        /// a host shouldn't be able to set this to true if it does not support merging
        /// this is a host technology issue
        /// </summary>
        /// <returns></returns>
        public override bool AllowPropertiesSelection()
        {
            //you know, really, there already is checks on this on !IsMergePermitted(), anyway
            return true;
        }

        /// <summary>
        /// This will be eliminated once we figure out how to get the orig diff off the synch id... for now
        /// we need a way to turn it off to prevent duplicate of items in the Accept list we are sending it
        /// back to the hoist app.
        /// </summary>
        /// <returns></returns>
        public override bool AlwaysRejectOptionEnabled()
        {
            return UseAlwaysReject;
        }

        /// <summary>
        /// Gets the display options that will be used by the DifferencingControl.
        /// The control's selection options (operation selection in details, grouping, include
        /// operations, show all objects) are always offered by the built control, so none is set.
        /// </summary>
        /// <returns>the bitmasked list of display options to be used</returns>
        public override DifferencingControlDisplayOptions GetDisplayOptions()
        {
            return DifferencingControlDisplayOptions.None;
        }

        public override IApplicationSettings<string, object> Settings
        {
            get
            {
                // The settings are created lazily on first access, which reads the settings file
                // once.
                return m_settingsInstance ?? (m_settingsInstance = new IsmApplicationSettings());
            }
        }

        /// <summary>
        /// Called by the DifferencingControl main to validate that the objects & properties that have been selected
        /// can be applied together successfully. Each host application may provide their own implementation of this function 
        /// to determine the validity of any selected change display.
        /// 
        /// This implementation of this function will return true for any combination that is checked.
        /// </summary>
        /// <param name="sourceObjectSet">The current selection of objects and properties</param>
        /// <param name="objectStatusCollection">The current DifferencingControl state of changed objects to accept/reject</param>
        /// <param name="invalidInstancesForDisplay">Always set to null</param>
        /// <returns>true if the change is valid; false otherwise.</returns>
        public override bool ValidateSelections(ISourceObjectSet sourceObjectSet, IObjectStatusCollection objectStatusCollection, out IList<IECInstance> invalidInstancesForDisplay)
        {
            invalidInstancesForDisplay = null;

            // We allow any selection combination to be applied and let merge take its time validating...
            return true;
        }

        /// <summary>
        /// Called by the DifferencingControl main to get the order of where columns should be displayed in the
        ///    object details view.  This function allows you to specify a host specific ordering of the columns
        ///    instead of sorting them alphabetically as the default.
        /// 
        /// This version of the function will move the ShortId column to the second position, keeping the
        ///    remaining columns in their given order. If a settings file exists, no order is recommended.
        /// 
        /// </summary>
        /// <param name="columnNames">A list of the ECProperty names verified by ECObjects that are present in the difference results </param>
        /// <param name="hierarchicalGridMode"> </param>
        /// <returns>A list of column names to indicate the display order of the columns</returns>
        public override IList<string> GetObjectGridColumnOrder(IList<string> columnNames, bool hierarchicalGridMode)
        {
            // If there is a settings file then we do not recommend an order
            IsmApplicationSettings settings = (IsmApplicationSettings)this.Settings;
            // A saved settings file is taken to hold the user's column layout, so no order is
            // suggested and null is returned.
            if (settings.SettingsFileExists())
            {
                return null;
            }


            List<String> orderList = new List<string>(columnNames.Count);

            // Move columns to move to beginning of list here...            
            foreach (String columnName in columnNames)
            {
                if (columnName != COL_SHORT_ID)
                {
                    orderList.Add(columnName);
                }
            }

            // Insert(1, ...) needs at least one other column in the list; when ShortId is the only
            // column, or the list is empty, it throws ArgumentOutOfRangeException.
            orderList.Insert(1, COL_SHORT_ID);

            // Return new ordering...
            return orderList;
        }

        /// <summary>
        /// Called by the DifferencingControl main during the creation of the objects grid. This function allows
        /// the host to specify any custom host columns to add to the grid control used to display the
        ///    containers in the objects view.
        /// 
        /// This particular implementation of the function will return a list with the Short ID column.
        /// 
        /// </summary>
        /// <returns>list of system generic IUserGridColumns to add to the grid.</returns>
        public override IList<IUserGridColumn> GetObjectGridUserColumns()
        {
            List<IUserGridColumn> columnsList = new List<IUserGridColumn>();

            UserGridTextBoxColumn c1 = new UserGridTextBoxColumn(COL_SHORT_ID);
            c1.AllowFiltering = true;
            c1.AllowResize = true;
            c1.HeaderText = "Short ID";
            // The width is fixed at 50 while AllowResize is true, so this is only the starting
            // width.
            c1.Width = 50;

            columnsList.Add(c1);

            return columnsList;
        }

        /// <summary>
        /// Called by the DifferencingControl main to get the value to be displayed in the object container view at the specified column and row.
        /// This function will be called on the container returned from GetObjectGridUserColumns to allow the host to display a custom value
        /// in the cell for that container.
        /// 
        /// This implementation returns the short ID of the instance for the Short ID column, and null otherwise.
        /// 
        /// </summary>
        /// <param name="ecInstance">The EC instance to display</param>
        /// <param name="columnName">The name of the column being displayed</param>
        /// <returns>The string value to display for the cell at the specified column and row index</returns>
        public override object GetObjectGridUserValue(IECInstance ecInstance, string columnName)
        {
            if (columnName != COL_SHORT_ID)
            {
                return null;
            }

            string shortId = IsmUiUtilities.ShortId(ecInstance);

            return shortId;
        }
        #endregion

        public void SaveApplicationSettings()
        {
            // Nothing is written unless Settings has been read at least once, so an unused control
            // never creates a settings file.
            if (m_settingsInstance != null)
            {
                m_settingsInstance.Serialize();
            }
        }
    }

    /// <summary>
    /// Stores the differencing control position, grid columns and other UI settings.
    /// </summary>
    internal sealed class IsmApplicationSettings : ApplicationSettings
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettings"/> class.
        /// </summary>
        public IsmApplicationSettings()
            : base()
        {
            // The image service is assigned before Read so it is already in place while the stored
            // settings are loaded.
            ImageService = new IsmImageService();

            Read();
        }
        #endregion
        #region Methods

        public bool SettingsFileExists()
        {
            string settingsPath = GetPreferenceFilePath();

            // Getting the path also creates the settings folder if it is missing, so this check
            // can create a directory as a side effect.
            return File.Exists(settingsPath);

        }

        /// <summary>
        /// Reads and deserializes a preference object from a file.
        /// </summary>
        public void Read()
        {
            // Read from file
            string preferenceFileName = GetPreferenceFilePath();
            if (!File.Exists(preferenceFileName))
            {
                return;
            }

            // An unreadable file keeps the defaults only for serialization and XML errors; I/O and
            // access errors still propagate.
            using (FileStream fs = new FileStream(preferenceFileName, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    ReplaceAll(fs);
                }
                catch (SerializationException)
                {
                    // Unreadable settings file; keep defaults
                }
                catch (XmlException)
                {
                    // Unreadable settings file; keep defaults
                }
            }
        }

        /// <summary>
        /// Serializes and saves a preference object to a file.
        /// </summary>
        public void Serialize()
        {
            // Open file for writing
            string preferenceFileName = GetPreferenceFilePath();

            // FileMode.Create truncates any existing file, so a failure during serialization can
            // leave a partial settings file.
            using (FileStream fs = new FileStream(preferenceFileName, FileMode.Create, FileAccess.Write))
            {
                Serialize(fs);
            }
        }

        public static string GetPreferenceFilePath()
        {
            string directory = GetApplicationsSettingsFolderPath();

            string preferenceFileName = Path.Combine(directory, "ApplicationSettingsPrefsv2.xml");
            return preferenceFileName;
        }

        public static string GetApplicationsSettingsFolderPath()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The folder sits under the per-user roaming application data folder and is created on
            // demand by every call.
            string directory = Path.Combine(appData, "Bentley\\StructuralSynchronizer\\");

            // Make sure directory exists
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        #endregion
    }

    internal class IsmImageService : IImageService
    {
        #region IImageService Members

        public System.Drawing.Icon ApplicationIcon
        {
            get
            {
                return SynchronizerUiUtils.GetIsmIcon();
            }
        }
        #endregion
    }
}
