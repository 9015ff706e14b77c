using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using static Bentley.ECObjects.ECObjects;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Event arguments for ClashResults' status changed events.
    /// </summary>
    public class ClashStatusChangedEventArgs : EventArgs
    {
        private InterferenceStatus m_newStatus;
        private IECInstance m_ecInstance;

        /// <summary>
        /// Creates a new instance for the specified ClashResults instance and new status.
        /// </summary>
        /// <param name="ecInstance">ECInstance whose status has changed.</param>
        /// <param name="newStatus">New status.</param>
        internal ClashStatusChangedEventArgs (IECInstance ecInstance, InterferenceStatus newStatus)
        {
            m_newStatus = newStatus;
            m_ecInstance = ecInstance;
        }

        /// <summary>
        /// Returns the ECInstance for which the status was changed.
        /// </summary>
        internal IECInstance Instance
        {
            get { return m_ecInstance; }
        }

        /// <summary>
        /// Returns the new status.
        /// </summary>
        internal InterferenceStatus Status
        {
            get { return m_newStatus; }
        }
    }

    /// <summary>
    /// Base class for interference results. 
    /// </summary>
    public abstract class InterferenceResultBase : INamedClash, IDumpableClash
    {
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string ImageMonikerPropertyName = "ImageMoniker";

        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string NamePropertyName = "Name";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string DescriptionPropertyName = "Description";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string StatusPropertyName = "Status";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string MarkupsPropertyName = "Markups";

        /// <summary>
        /// ECProperty raised if the instance of the ClashResults changes.
        /// This event is passed through from the underlying ECInstance's event.
        /// </summary>
        public event        ECPropertyValueChangedHandler   PropertyValueChanged;

        /// <summary>
        /// Event raised when the status of a ClashResults changes.
        /// </summary>
        public event        ClashStatusChangedEventHandler  StatusChanged;

        /// <summary>
        /// ECSchema ECClass name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string ECClassName = "InterferenceResultBase";

        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string AcceptedOnPropertyName = "AcceptedOn";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string AcceptedByPropertyName = "AcceptedBy";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string AssignedToPropertyName = "AssignedTo";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string AssignedOnPropertyName = "AssignedOn";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string AssignedByPropertyName = "AssignedBy";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal const string ResolvedOnPropertyName = "ResolvedOn";

        private IECInstance m_ecInstance;
        private object m_referenceObject;        

        /// <summary>
        /// Sets the name of this ClashResults.
        /// </summary>
        /// <param name="name">New name.</param>
        public virtual void SetName(string name)
        {
            m_ecInstance[NamePropertyName].StringValue = name;
        }

        /// <summary>
        /// Returns the name of this ClashResults instance.
        /// </summary>
        /// <returns>Name of the ClashResults</returns>
        public virtual string GetName ()
        {
            IECPropertyValue v = m_ecInstance[NamePropertyName];

            // A missing value and a null value both read as no name.
            if ( null!=v && !v.IsNull )
                return v.StringValue;

            return null;
        }

        /// <summary>
        /// Sets the status on this ClashResults.
        /// </summary>
        /// <param name="status">New status.</param>
        public virtual void SetStatus (InterferenceStatus status)
        {
            InterferenceStatus  currStatus = this.GetStatus ();

            // Writing the Status property raises ECPropertyValueChanged, which reaches
            // OnStatusChanged and refreshes the dependent properties. An unchanged value raises no
            // event, so the else branch calls the update directly. Setting the same status again
            // therefore still restamps its date and user.
            if (currStatus != status)
            {
                // Setting the status will cause the update of the properties that are dependant on the status
                m_ecInstance[StatusPropertyName].IntValue = (int)status;
            }
            else
            {
                // If the status didn't change we still need to update the dependent properties
                UpdateStatusDependentProperties (currStatus);
            }
        }

        /// <summary>
        /// Returns the status of this ClashResults instance.
        /// </summary>
        /// <returns>Status of the ClashResults.</returns>
        public InterferenceStatus GetStatus()
        {
            IECPropertyValue v = m_ecInstance.GetPropertyValue (StatusPropertyName);

            // A missing or null status reads as Unknown, and Unknown clears every dependent
            // property in UpdateStatusDependentProperties.
            if (null!=v && !v.IsNull)
                return (InterferenceStatus)v.IntValue;

            return InterferenceStatus.Unknown;
        }

        /// <summary>
        /// Sets the assignedTo property of this ClashResults.
        /// </summary>
        /// <param name="assignedTo">Name of the new assignee.</param>
        public void SetAssignedTo (string assignedTo)
        {
            m_ecInstance[AssignedToPropertyName].StringValue = assignedTo;
        }

        /// <summary>
        /// Returns the assigned to person of this ClashResults.
        /// </summary>
        /// <returns>Assigned to person's name.</returns>
        public string GetAssignedTo()
        {
            IECPropertyValue  v = m_ecInstance.GetPropertyValue (AssignedToPropertyName);

            if (null!=v && !v.IsNull)
                return v.StringValue;

            return null;
        }

        /// <summary>
        /// Gets the underlying ECInstance of this ClashResults instance.
        /// </summary>
        /// <returns>ECInstance of this ClashResults.</returns>
        public IECInstance GetECInstance ()
        {
            return m_ecInstance;
        }

        /// <summary>
        /// dumps the results of this interference to a specific stream
        /// </summary>
        /// <param name="output">Text stream</param>
        /// <param name="linePrefix">line prefix (for seperator lines)</param>
        public abstract void Dump(TextWriter output, string linePrefix);

        /// <summary>
        /// Returns the static ECClass object for this class
        /// </summary>
        /// <returns>Static ECClass instance.</returns>
        public static IECClass GetECClass ()
        {
            return InterferenceSchemaHelper.GetECSchema()[ECClassName];
        }

        /// <summary>
        /// Creates and adds the ECClass for this class to the specified ECSchema
        /// </summary>
        /// <param name="ecSchema">ECSchema to which to add the ECClass.</param>
        /// <returns>Created and added ECClass.</returns>
        internal static IECClass CreateECClass (IECSchema ecSchema)
        {
            // The Name property also becomes the instance label, so a renamed result is displayed
            // under its new name.
            IECClass    ecClass = new ECClass (InterferenceResultBase.ECClassName);
            InterferenceSchemaHelper.AddProperty(ecClass, InterferenceResultBase.ImageMonikerPropertyName, "ImageMonikerPropertyDisplayLabel", StringType);
            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.NamePropertyName, "NamePropertyDisplayLabel", StringType);
            new InstanceLabelSpecification (InterferenceResultBase.NamePropertyName).ApplyTo (ecClass);

            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.DescriptionPropertyName, "DescriptionPropertyDisplayLabel", StringType);
            AddStatusProperty (ecClass);

            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.AssignedToPropertyName, "AssignedToPropertyDisplayLabel", StringType);
            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.AssignedByPropertyName, "AssignedByPropertyDisplayLabel", StringType);
            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.AssignedOnPropertyName, "AssignedOnPropertyDisplayLabel", DateTimeType);

            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.AcceptedByPropertyName, "AcceptedByPropertyDisplayLabel", StringType);
            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.AcceptedOnPropertyName, "AcceptedOnPropertyDisplayLabel", DateTimeType);

            InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.ResolvedOnPropertyName, "ResolvedOnPropertyDisplayLabel", DateTimeType);

            // AddMarkupProperty adds the MarkupDefinition struct class to the schema before this
            // class is added. The Markups array property refers to that struct.
            AddMarkupProperty (ecSchema, ecClass);

            ecSchema.AddClass (ecClass);

            return ecClass;
        }

        /// <summary>
        /// Returns the static structure object which defines a markup definition.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const string    MarkupDefinitionStructName = "MarkupDefinition";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const string    MarkupDefinitionIsOwnerPropertyName = "IsOwner";
        /// <summary>
        /// ECProperty name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const string    MarkupDefinitionModelIdPropertyName = "ModelId";

        /// <summary>
        /// Adds a MarkupDefinition to the markup array property for the class
        /// </summary>
        /// <param name="modelId">Model id of the owned markup.</param>
        internal void SetMarkup (int modelId)
        {
            AddMarkup (modelId, true);
        }

        /// <summary>
        /// Returns whether this ClashResults instance has markups.
        /// </summary>
        /// <returns>True if the ClashResults instance has markups. False otherwise.</returns>
        internal bool HasMarkups ()
        {
            IECArrayValue markups = m_ecInstance.GetPropertyValue (MarkupsPropertyName) as IECArrayValue;
            // A missing, null or empty Markups array all count as no markups.
            if (null == markups || markups.IsNull || 0 == markups.Count)
                return false;

            return true;
        }

        /// <summary>
        /// Gets the markups associated with this instance of ClashResults.
        /// </summary>
        /// <param name="ownedMarkupIds">Returns the model ids of the markups owned by this results. NOTE: This list will be empty if there are not owned markups.</param>
        /// <param name="inheritedMarkupIds">Returns the model ids of the markups owned by another results that we inherited
        /// from a merge.</param>
        /// <returns>True if the results has markups; otherwise, false.</returns>
        internal bool GetMarkups (out List<int> ownedMarkupIds, out List<int> inheritedMarkupIds)
        {
            // Both lists stay null when the Markups value is missing or null, and the method
            // returns false. An empty but present array returns true with two empty lists.
            ownedMarkupIds = null;
            inheritedMarkupIds = null;

            IECArrayValue markups = m_ecInstance.GetPropertyValue (MarkupsPropertyName) as IECArrayValue;
            if (null != markups && !markups.IsNull)
            {
                ownedMarkupIds = new List<int>();
                inheritedMarkupIds = new List<int>();

                foreach (IECPropertyValue mv in markups)
                {
                    // Each entry is expected to be a MarkupDefinition struct with IsOwner set. A
                    // null IsOwner would fail the bool cast.
                    IECStructValue  markup = mv as IECStructValue;
                    IECPropertyValue pv1 = markup.GetPropertyValue (MarkupDefinitionModelIdPropertyName);
                    bool isOwner = (bool)markup.GetPropertyValue (MarkupDefinitionIsOwnerPropertyName).NativeValue;

                    int modelId = pv1.IntValue;

                    if (isOwner)
                        ownedMarkupIds.Add (modelId);
                    else
                        inheritedMarkupIds.Add (modelId);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the object that is "referencing" this object.
        /// </summary>
        internal object ReferenceObject
        {
            get { return m_referenceObject;  }
            set { m_referenceObject = value; }
        }

        /// <summary>
        /// Sets the ECInstance for this ClashResults instance.
        /// </summary>
        /// <param name="ecInstance">ECInstance to set.</param>
        protected virtual void SetECInstance (IECInstance ecInstance)
        {
            // The instance's ReferenceObject points back to this wrapper. The handler routes the
            // instance's property changes through this class, which keeps status-dependent
            // properties in step.
            m_ecInstance = ecInstance;
            // Set the reference to this object.
            ecInstance.ReferenceObject = this;
            m_ecInstance.ECPropertyValueChanged += new ECPropertyValueChangedHandler (OnPropertyValueChanged);

            // This runs last, so an override of SetupImageMoniker already sees m_ecInstance and
            // the event hookup.
            SetupImageMoniker ();
        }

        /// <summary>
        /// Override to setup a view markup.
        /// </summary>
        protected abstract void SetupImageMoniker();

        /// <summary>
        /// Called when the status of this interference result changes.
        /// Raises the StatusChanged event.
        /// </summary>
        protected virtual void OnStatusChanged ()
        {
            // Dependent properties are updated before StatusChanged listeners run, so those
            // listeners see consistent assignment, acceptance and resolution fields.
            InterferenceStatus  status = GetStatus ();
            UpdateStatusDependentProperties (status);

            IECInstance ecInstance = m_ecInstance;
            // The handler is copied to a local so that a listener unsubscribing on another thread
            // cannot null it between the check and the call.
            ClashStatusChangedEventHandler handler = StatusChanged;
            if (null != handler)
                handler (this, new ClashStatusChangedEventArgs (ecInstance, status));
        }

        /// <summary>
        /// Called when the underlying ECInstance raises an ECPropertyValueChanged event.
        /// We need to re-raise the event AS this ClashResults... passing through would
        /// be bad.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnPropertyValueChanged (object sender, ECPropertyValueChangedEventArgs args)
        {
            IECPropertyValue    pv = args.PropertyValue;
            string              propertyName = pv.Property.Name;

            // string.Compare here is culture-sensitive and case-sensitive.
            if (0 == string.Compare (propertyName, StatusPropertyName))
            {
                // Status changed... need to do some addition stuff.
                OnStatusChanged ();
            }
            else if (0 == string.Compare(propertyName, AssignedToPropertyName) && !pv.IsNull)
            {
                string assignTo = pv.StringValue;

                // An empty string does not trigger assignment.
                if (null != assignTo && assignTo.Length > 0)
                    SetStatus (InterferenceStatus.Assigned);
            }

            // Always pass the ECEvent to our listeners.
            ECPropertyValueChangedHandler handler = PropertyValueChanged;
            if (null != handler)
                handler (sender, args);
        }

        private static void AddStatusProperty (IECClass resultClass)
        {
            IECProperty     property = InterferenceSchemaHelper.AddProperty (resultClass, InterferenceResultBase.StatusPropertyName, "ResultStatusPropertyDisplayLabel", IntegerType);
            IECInstance     extType = ECPropertyPane.CreateExtendedType ("InterferenceStatus");
            ECPropertyPane.SetExtendedTypeTypeConverter (extType, typeof (ClashStatusTypeConverter));
            ECPropertyPane.SetExtendedType (property, extType);
        }

        private void UpdateStatusDependentProperties (InterferenceStatus status)
        {
            IECInstance ecInstance = m_ecInstance;

            // Each status keeps only its own stamp. Assigned records when and by whom (UTC and the
            // OS user name) and clears Accepted and Resolved. AssignedTo is left as is, because
            // setting it is what can lead here.
            if (status == InterferenceStatus.Assigned)
            {
                DateTime now = DateTime.UtcNow;
                ecInstance[AssignedOnPropertyName].NativeValue = now;
                ecInstance[AssignedByPropertyName].StringValue = System.Environment.UserName;

                ecInstance[AcceptedOnPropertyName].SetToNull ();
                ecInstance[AcceptedByPropertyName].SetToNull ();
                ecInstance[ResolvedOnPropertyName].SetToNull ();
            }
            else if (status == InterferenceStatus.Accepted)
            {
                // Accepted clears all assignment fields, including the assignee, and stamps the
                // acceptance.
                ecInstance[AssignedOnPropertyName].SetToNull ();
                ecInstance[AssignedByPropertyName].SetToNull ();
                ecInstance[AssignedToPropertyName].SetToNull ();

                DateTime now = DateTime.UtcNow;
                ecInstance[AcceptedOnPropertyName].NativeValue = now;
                ecInstance[AcceptedByPropertyName].StringValue = System.Environment.UserName;

                ecInstance[ResolvedOnPropertyName].SetToNull ();
            }
            else if (status == InterferenceStatus.Resolved)
            {
                // Resolved clears both assignment and acceptance and keeps only ResolvedOn.
                ecInstance[AssignedOnPropertyName].SetToNull ();
                ecInstance[AssignedByPropertyName].SetToNull ();
                ecInstance[AssignedToPropertyName].SetToNull ();

                ecInstance[AcceptedOnPropertyName].SetToNull ();
                ecInstance[AcceptedByPropertyName].SetToNull ();

                DateTime now = DateTime.UtcNow;
                ecInstance[ResolvedOnPropertyName].NativeValue = now;
            }
            else
            {
                // Any other status, including Unknown, clears every dependent field.
                ecInstance[AssignedOnPropertyName].SetToNull ();
                ecInstance[AssignedByPropertyName].SetToNull ();
                ecInstance[AssignedToPropertyName].SetToNull ();

                ecInstance[AcceptedOnPropertyName].SetToNull ();
                ecInstance[AcceptedByPropertyName].SetToNull ();
                ecInstance[ResolvedOnPropertyName].SetToNull ();
            }
        }

        private static void AddMarkupProperty (IECSchema ecSchema, IECClass ecClass)
        {
            // The true argument creates the class as a struct, which is needed for it to serve as
            // the Markups array element type.
            IECClass            structType = new ECClass (MarkupDefinitionStructName, true);
            structType.Description = Utility.GetLocalizedString ("MarkupDefinitionClassDisplayLabel");

            InterferenceSchemaHelper.AddProperty(structType, InterferenceResultBase.MarkupDefinitionModelIdPropertyName, "MarkupDefinitionModelIdPropertyDisplayLabel", IntegerType);
            InterferenceSchemaHelper.AddProperty(structType, InterferenceResultBase.MarkupDefinitionIsOwnerPropertyName, "MarkupDefinitionIsOwnerPropertyDisplayLabel", BooleanType);

            ecSchema.AddClass (structType);

            IECArrayType        arrayType = new ECArrayType (structType);
            IECProperty         property = InterferenceSchemaHelper.AddProperty (ecClass, InterferenceResultBase.MarkupsPropertyName, "MarkupsPropertyDisplayLabel", arrayType);
            IECInstance         extType;

            extType = ECPropertyPane.CreateExtendedType ("ShowModelIdAsName");
            ECPropertyPane.SetExtendedTypeTypeConverter (extType, typeof (MarkupModelNameTypeConverter));

            // The extended type makes the property pane show each markup's model id through
            // MarkupModelNameTypeConverter.
            ECPropertyPane.SetArrayBehavior (property, true, true);
            ECPropertyPane.SetExtendedType (property, extType);
        }

        internal virtual void AddMarkup (int modelId, bool isOwner)
        {
            // This throws if the Markups value is not an array value.
            IECStructValue  markup = (m_ecInstance[MarkupsPropertyName] as IECArrayValue).Add () as IECStructValue;
            markup[MarkupDefinitionModelIdPropertyName].IntValue = modelId;
            markup[MarkupDefinitionIsOwnerPropertyName].NativeValue = isOwner;
        }
    }
}
