using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.Exceptions;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.EC.Presentation.Content;
using Bentley.ECSystem.Session;
using System.Collections.Generic;
using Bentley.EC.Presentation;
using System.Globalization;
using Bentley.ECSystem;
using Bentley.EC.AbstractUI;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// An Editor control that represents an ECPropertyValue instance.  Handles binding the
    /// editor to the ECValue and supports synchonizing value changes between the control
    /// and ECValue.  Controls the appropriate type of editor based on the value type.
    /// </summary>
    public class ECPropertyValueEditorControl : TypeEditorControl, IPropertyProviderTypeDescriptorContext, IDropControlProviderContext
    {
        /// <summary>
        /// Bound property value. It is null until InitializeControl runs, and also after
        /// InitializeControl(Type, object).
        /// </summary>
        IECPropertyValue m_ecPropertyValue;
        /// <summary>
        /// Set while Value writes through to the property value. It stops the re-entrant set, and
        /// the instance's change event, from writing back again.
        /// </summary>
        bool m_updatingValue;
        /// <summary>
        /// Set while the initial value loads, so loading does not write back to the property.
        /// </summary>
        bool m_initializingValue;
        ContentServicePageableContainer m_pageableContainer;
        ECSession m_session;
        FieldDisplayInfo m_fieldDisplayInfo;
        IECInstance m_heavyweightInstance;
        ECPropertyPane m_propPane;
        ContentModelObserver m_observer;
        /// <summary>
        /// Copied onto the field display info of the drop-down pane when it is built.
        /// </summary>
        bool m_readOnlyDropdown;        // true if the dropdown values in the control is read-only
        bool m_allowEditReadOnlyProperties;     // true if we want to bypass the Instance's ReadOnly check.

        #region Events
        /// <summary>
        /// Event raised before the value is changed in the editor.
        /// </summary>
        public event EventHandler<ValueChangeEventArgs> BeforeChange;

        /// <summary>
        /// Event raised after the value is changed in the editor.
        /// </summary>
        public event EventHandler<ValueChangeEventArgs> AfterChange;

        #endregion

        #region -- Initialization --

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ECPropertyValueEditorControl() : base() { }

        /// <summary>
        /// Constructor taking a ECPropertyValue directly.
        /// </summary>
        /// <param name="ecPropertyValue"></param>
        public ECPropertyValueEditorControl(IECPropertyValue ecPropertyValue) : base()
        {
            this.InitializeControl(ecPropertyValue);
        }

        /// <summary>
        /// Contructor for derived classes that want to take the ECPropertyValue directly, but will
        /// provide their own PropertyDescriptor for it.  This is primarily used by the PackedArray
        /// editing control.
        /// </summary>
        /// <param name="ecPropertyValue">The ECPropertyValue property value.</param>
        /// <param name="pd">The PropertyDescriptor to use for the property value.</param>
        protected ECPropertyValueEditorControl(IECPropertyValue ecPropertyValue, PropertyDescriptor pd) : base()
        {
            this.InitializeControl(ecPropertyValue, pd);
        }

        /// <summary>
        /// Constructor for derived classes that want to take the ECPropertyValue directly, but will
        /// provide their own PropertyDescriptor for it.  This constructor initializes the new editor
        /// to copy common state (such as Selection start and lenght) from an existing editor of the
        /// same type.
        /// </summary>
        /// <param name="ecPropertyValue">The ECPropertyValue property value.</param>
        /// <param name="pd">The PropertyDescriptor to use for the property value.</param>
        /// <param name="existing">The editor we're replacing.</param>
        protected ECPropertyValueEditorControl(IECPropertyValue ecPropertyValue, PropertyDescriptor pd, ECPropertyValueEditorControl existing)
            : base()
        {
            this.InitializeControl(ecPropertyValue, pd);
            // When we change editors, copy the selection state to the new editor.
            this.SelectionStart = existing.SelectionStart;
            // Restoring the selection after InitializeControl keeps the new editor's loaded text
            // from resetting it.
            this.SelectionLength = existing.SelectionLength;
        }

        /// <summary>
        /// Initialize the control for use with the provided ECPropertyValue.
        /// </summary>
        /// <param name="ecPropertyValue">ECPropertyValue to bind the editor to.</param>
        /// <param name="session">The current ECSession.</param>
        /// <param name="fieldDisplayInfo">The fieldDisplayInfo of the ECObject whose property is in edit mode.</param>
        /// <param name="heavyweightInstance">The top level ECInstance of the ECObject.</param>
        public void InitializeControl(IECPropertyValue ecPropertyValue, ECSession session, FieldDisplayInfo fieldDisplayInfo, IECInstance heavyweightInstance)
        {
            m_session = session;
            m_fieldDisplayInfo = fieldDisplayInfo;
            m_heavyweightInstance = heavyweightInstance;
            this.InitializeControl(ecPropertyValue);
        }

        /// <summary>
        /// Initialize the control for use with the provided ECPropertyValue.
        /// </summary>
        /// <param name="ecPropertyValue">ECPropertyValue to bind the editor to.</param>
        /// <param name="container">The ContentModelList that ECPropertyValue belongs to.</param>
        /// <param name="fieldDisplayInfo">The fieldDisplayInfo of the ECObject whose property is in edit mode.</param>
        /// <param name="heavyweightInstance">The top level ECInstance of the ECObject.</param>
        public void InitializeControl(IECPropertyValue ecPropertyValue, ContentServicePageableContainer container, FieldDisplayInfo fieldDisplayInfo, IECInstance heavyweightInstance)
        {
            this.InitializeControl(ecPropertyValue, container, fieldDisplayInfo, heavyweightInstance, null);
        }

        /// <summary>
        /// Initialize the control for use with the provided ECPropertyValue.
        /// </summary>
        /// <param name="ecPropertyValue">ECPropertyValue to bind the editor to.</param>
        /// <param name="container">The ContentModelList that ECPropertyValue belongs to.</param>
        /// <param name="fieldDisplayInfo">The fieldDisplayInfo of the ECObject whose property is in edit mode.</param>
        /// <param name="heavyweightInstance">The top level ECInstance of the ECObject.</param>
        /// <param name="pd">The property descriptor for the ecPropertyValue.</param>
        public void InitializeControl(IECPropertyValue ecPropertyValue, ContentServicePageableContainer container, FieldDisplayInfo fieldDisplayInfo, IECInstance heavyweightInstance, PropertyDescriptor pd)
        {
            m_pageableContainer = container;
            // container must not be null, because its session is read here before anything else.
            m_session = container.Session;
            m_fieldDisplayInfo = fieldDisplayInfo;
            m_heavyweightInstance = heavyweightInstance;
            if (pd != null)
            {
                this.InitializeControl(ecPropertyValue, pd);
            }
            else
            {
                this.InitializeControl(ecPropertyValue);
            }
        }

#pragma warning disable 419 // ambiguous reference in cref-attribute
        /// <summary>
        /// Initialize the control with the provided IECProperty instance.  A protected constructor is exposed for the case where you
        /// want to take the IECProperty directly instead of a syncronized ECPropertyValue.  Its protected, so that derived classes that
        /// use it can take responsibility for keeping the values syncronized.  The ECPropertyValueEditor can do this correctly, because it
        /// has the instance that contains the property value and does change notification.
        /// </summary>
        /// <param name="ecProperty">The IECProperty to bind the editor to.</param>
        public void InitializeControl(IECProperty property)
        {
            this.InitializeControl(property, null);
        }

        /// <summary>
        /// Initialize the control with the provided IECProperty instance and an IECClass instance.  IECProperty instances are not related
        /// to an IECInstance like ECPropertyValues are.  As such, IECProperty instances can be shared and reused across multiple types.
        /// When this API is used, a new IECInstance is created from the provided class.  The property value is derived from the instance
        /// for the given ecProperty instance.
        /// </summary>
        /// <param name="ecProperty">The IECProperty to bind the editor to.</param>
        /// <param name="ecClass">The IECClass to bind the editor's ECPropertyValue to.</param>
#pragma warning restore 419
        public void InitializeControl(IECProperty property, IECClass ecClass)
        {
            // Binds to a fresh instance of the class. Edits therefore go to that instance and not
            // to any existing object.
            IECInstance inst;
            // Use the provided ecClass if available, otherwise use the ecProperty's ClassDefinition
            IECClass clsToUse = (ecClass != null) ? ecClass : property.ClassDefinition;
            ECClass prototype = clsToUse as ECClass;
            if (prototype != null)
                inst = prototype.ForceCreateInstance();
            else
                inst = clsToUse.CreateInstance();

            IECPropertyValue pv = inst[property.Name];
            this.InitializeControl(pv);
        }

        /// <summary>
        /// Initialize the control with the provided ECPropertyValue instance.
        /// </summary>
        /// <param name="ecPropertyValue">The ECPropertyValue to bind the editor to.</param>
        public virtual void InitializeControl(IECPropertyValue ecPropertyValue)
        {
            // When no descriptor is found, the control is left bound to whatever it had before.
            PropertyDescriptor pd = PropertyValueUtility.GetPropertyDescriptor(ecPropertyValue, true);
            if (pd != null)
            {
                this.InitializeControl(ecPropertyValue, pd);
            }
        }

        /// <summary>
        /// Initialize the control with a provided PropertyDescriptor.  A protected constructor is exposed for the case where you
        /// want to provide a PropertyDescriptor, but will provide your own syncronization between the PropertyDescriptor values
        /// and what the TypeEditor expected.  Its protected, so that derived classes that use it can take responsibility for keeping
        /// the values syncronized. The ECPropertyValueEditorControl overload of this method can do this correctly, because it has the
        /// instance that contains the property value and does change notification.
        /// </summary>
        /// <param name="ecPropertyValue">The ECPropertyValue to bind the editor to.</param>
        /// <param name="pd">The property descriptor</param>
        protected void InitializeControl(IECPropertyValue ecPropertyValue, PropertyDescriptor pd)
        {
            // The change handler is moved from the previous instance to the new one, so that only
            // the bound value updates the editor.
            if (m_ecPropertyValue != null)
            {
                m_ecPropertyValue.Instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler(this.ECPropertyValueChanged);
                m_ecPropertyValue = null;
            }

            m_ecPropertyValue = ecPropertyValue;
            // This check runs after m_ecPropertyValue is replaced, so a null pd leaves the new
            // value stored without a handler attached.
            if (pd == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("pd"));

            m_initializingValue = true;
            
            try
            {
                object value;
                // if the current value of the pv can be represented by a native value, let's get that value. 
                if (m_ecPropertyValue.IsArray || m_ecPropertyValue.IsStruct || !m_ecPropertyValue.TryGetNativeValue(out value))
                    value = pd.GetValue(m_ecPropertyValue);

                base.InitializeControl(pd, value);
            }
            finally
            {
                m_initializingValue = false;
            }

            // This is attached only after loading succeeds. If base.InitializeControl throws, no
            // handler is attached.
            m_ecPropertyValue.Instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler(this.ECPropertyValueChanged);
        }

        /// <summary>
        /// Initialize the control directly with an editedType and a defaultValue.  This method is provided for cases where you would like an editor
        /// to do something different than what the IECPropertyValue would dictate.  An ECPropertyValue that doesn't represent a native type, could still
        /// have a native control by supplying a type where TypeConverterProvider.CanConvertFromECValue returns true.  For example, ECPoints can be converted
        /// to native Drawing.Point values and thus it's possible to use a PointConverter or a Drawing.Point custom editor (like the color picker).  To use
        /// these type editors, write an appropriate UITypeEditor, a TypeConverterProvider and register the provider with
        /// TypeConverterProviderRegistry.Instance.  Then call InitializeControl( typeof(Drawing.Point), customPoint).  If you're doing this, it probably makes
        /// sense to derive a class from ECPropertyValueEditorControl that can register the appropriate type converters, make the appropriate InitializeControl
        /// calls, etc.  In some scenarios, you may not even want to add it to TypeRegistry if you know that your editor is only used in a specific circumstance.
        /// </summary>
        /// <param name="EditedType">The type of value this editor will be editing.</param>
        /// <param name="defaultValue">An instance of the editedType or null.</param>
        public void InitializeControl(Type editedType, object defaultValue)
        {
            // After this the editor is not bound to a property, so setting Value never writes
            // back.
            if (m_ecPropertyValue != null)
                m_ecPropertyValue.Instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler(this.ECPropertyValueChanged);
            m_ecPropertyValue = null;
            base.InitializeControl(editedType, defaultValue);
        }
        #endregion

        #region -- Properties --
        /// <summary>
        /// Gets or sets a value indicating whether the dropdown values in the control should be changed.
        /// </summary>
        [Description("Controls whether the dropdown values in the control can be changed or not.")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool DropDownReadOnly
        {
            get { return m_readOnlyDropdown; }
            set { m_readOnlyDropdown = value; }
        }

        /// <summary>
        /// Flag for ECInstances that are marked as read-only.  When this is true, we will bypass those instances to allow editing.
        /// Its preferable not to set read-only on the instance.  Instances that represent previous instances should have this
        /// flag set and save us all this pain.
        /// </summary>
        public bool AllowEditReadOnlyProperties
        {
            get { return m_allowEditReadOnlyProperties; }
            set { m_allowEditReadOnlyProperties = value; }
        }
        /// <summary>
        /// Gets the IECPropertyValue that this editor is editing.
        /// </summary>
        public IECPropertyValue PropertyValue
        {
            get { return m_ecPropertyValue; }
        }

        internal FieldDisplayInfo FieldDisplayInfo
        {
            get { return m_fieldDisplayInfo; }
        }

        /// <summary>
        /// Gets a IECInstance that represents the top level ECInstance whose ECPropertyValue is in edit mode.
        /// </summary>
        public IECInstance HeavyweightInstance
        {
            get { return m_heavyweightInstance; }
        }

        /// <summary>
        /// Gets or sets the value of the editor.  Setting it also updates the property value when that is allowed.
        /// </summary>
        public override object Value
        {
            get
            {
                return base.Value;
            }
            // While initializing, the value is only stored. Otherwise it is stored and then
            // written to the property if that is allowed and the value differs. Re-entrant sets
            // during the write are dropped.
            set
            {
                if (m_initializingValue)
                {
                    base.Value = value;
                    return;
                }

                if (!m_updatingValue)
                {
                    m_updatingValue = true;
                    try
                    {
                        base.Value = value;
                        if (ValueShouldBeSet())
                            this.InternalSetValue(this.Value);
                    }
                    finally
                    {
                        m_updatingValue = false;
                    }
                }
            }
        }

        /// <summary>
        /// Return true if we should attempt to set the property value.
        /// </summary>
        /// <returns>True if the property value should be set.</returns>
        bool ValueShouldBeSet()
        {
            // The m_allowEditReadOnlyProperties flag ias been added here so that callers may choose to bypass the ReadOnly checks that normally happen here.
            // This is to allow for exceptions to this simple rule where the property cannot ever attain full ReadOnly status.

            if (this.m_allowEditReadOnlyProperties && m_ecPropertyValue != null && m_ecPropertyValue.Instance != null && m_ecPropertyValue.Instance.IsReadOnly == false)
            {
                if (m_ecPropertyValue != null && this.ValueHasChanged())
                    return true;

            }
            else if (m_ecPropertyValue != null && !m_ecPropertyValue.IsReadOnly && this.ValueHasChanged())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Return true if the value of the editing control is different from the value of the property value
        /// </summary>
        /// <returns>true is the current value is different from the property value</returns>
        private bool ValueHasChanged()
        {
            // m_ecPropertyValue is null before InitializeControl is called.
            if (m_ecPropertyValue.IsNull)
            {
                if (this.Value == null || this.StringValue == null || (0 >= this.StringValue.Length))
                    return false;

                return true;
            }
            else
            {
                try
                {
                    // Use IComparable if either of the values implemenents it.
                    if (this.Value is IComparable || m_ecPropertyValue.NativeValue is IComparable)
                    {
                        // Comparer.Default throws ArgumentException for incomparable values. The
                        // code then falls back to Equals.
                        return (0 != System.Collections.Comparer.Default.Compare(this.Value, m_ecPropertyValue.NativeValue));
                    }
                }
                catch (ArgumentException)
                {
                    // This will be thrown when the value does not implement IComparable - do nothing
                }

                if (this.Value != null)
                    return ! this.Value.Equals(m_ecPropertyValue.NativeValue);

                // Reached only when this.Value is null, so this is true only if the native value
                // is non-null.
                return (this.Value != m_ecPropertyValue.NativeValue);
            }
        }

        private void InternalSetValue(object value)
        {
            this.OnBeforeChange(this.Value, value);

            // Null is never written to the property. Events still fire, and AfterChange reports
            // the property's unchanged value.
            if (value != null)
            {
                try
                {
                    m_ecPropertyValue.NativeValue = value;
                }
                catch (System.Exception ex)
                {
                    // A rejected value is shown to the user and not rethrown. AfterChange then
                    // reports the value the property actually kept.
                    RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            this.OnAfterChange(this.Value, m_ecPropertyValue.IsNull ? null : m_ecPropertyValue.NativeValue);
        }

        /// <summary>
        /// Sync the editor up with the provided ecPropertyValue.  This will only set the value if m_updatingValue is true.  The idea is this is
        /// called when we recieved a change notification from ecPropertyValue.
        /// </summary>
        internal void SyncValue()
        {
            object value;
            // If the current value of the pv can be represented by a native value, let's set that value. 
            if (!m_ecPropertyValue.TryGetNativeValue(out value))
            {
                // There are certain scenarios where PropertyDescriptors (like category PropertyDescriptors) don't carry around the services.  We will have to
                // fall back to ExpandedECPropertyDescriptor to get out the value in those cases.
                if (this.PropertyDescriptor != null)
                    value = this.PropertyDescriptor.GetValue(m_ecPropertyValue);
                else
                    return;
            }

            // Set the editor value directly, bypassing the checks performed for the property value.

            if (m_ecPropertyValue != null && value != this.Value)
                base.Value = value;
        }

        /// <summary>
        /// Gets or sets the value of the ECPropertyValueEditor as a string.
        /// </summary>
        public string StringValue
        {
            get
            {
                return this.ConvertToString(this.Value);
            }
            set
            {
                this.Value = this.ConvertFromString(value);
            }
        }

        /// <summary>
        /// Control to yield to the user for a drop control
        /// </summary>
        public Control DropControl 
        {
            get
            {
                // The pane is created once and reused. Its contents are rebuilt on every access
                // from a new one-row model.
                if (m_propPane == null)
                {
                    m_propPane = new ECPropertyPane(null, null, null, string.Empty, true, true, true, string.Empty, 1000);
                    m_propPane.Width = 200;
                    m_propPane.Height = 100;
                }

                ECInstanceList instanceList = new ECInstanceList();
                IECInstance iecInstance = this.SimulateIECInstance();
                if (iecInstance != null)
                {
                    instanceList.Add(iecInstance);
                    ECInstanceListSet listSet = new ECInstanceListSet();
                    listSet.Add(instanceList);

                    m_propPane.SetInstanceListSet(listSet);
                    foreach (GroupPanel panel in m_propPane.GroupPanels)
                    {
                        panel.DisplayState = GroupDisplayState.Open;
                    }
                    return m_propPane;
                }

                // Returns null when there is no session, so the drop-down has nothing to show.
                return null;
            }
        }

        /// <summary>
        /// Clear the editor.
        /// </summary>
        public void Clear()
        {
            this.Value = null;
        }

        /// <summary>
        /// Convert the value to string.
        /// </summary>
        /// <param name="value">Property value to convert to a string.</param>
        /// <returns>A string representation of the property value.</returns>
        public override string ConvertToString(object value)
        {
            // Prefer ECCustomFormatTypeConverter when possible
            ECCustomFormatTypeConverter effectiveConverter = this.Converter as ECCustomFormatTypeConverter;
            if (effectiveConverter != null)
            {
                IECPropertyValue pv = m_ecPropertyValue;

                // If the property value is an array with one element, get that ecpropertyvalue for the conversion.
                // The primary use-case for this is packed arrays (arrays with a doubleTypeHint).  They should be 
                // treated like scalars.
                if (pv.IsArray)
                {
                    IECArrayValue pvArray = m_ecPropertyValue as IECArrayValue;
                    // A single-element array is formatted as its element. Other arrays are
                    // formatted as the whole array.
                    if (pvArray.Count == 1)
                        pv = pvArray[0];
                }

                return effectiveConverter.ConvertToString(pv, null, 0, CultureInfo.CurrentCulture, value);
            }
            else
            {
                return base.ConvertToString(value);
            }
        }

        /// <summary>
        /// Convert a string to a simple native type.
        /// </summary>
        /// <param name="text">Value of this object object hosted by grid.</param>
        /// <returns>A native object representing the string.</returns>
        public override object ConvertFromString(string text)
        {
            ECCustomFormatTypeConverter effectiveConverter = this.Converter as ECCustomFormatTypeConverter;
            if (effectiveConverter != null)
            {
                //  Because we've already set the value for this property (indirectly retrieved from this), we need
                //  to pass in null for these values.  We were experiencing recursive calls back here before we added
                //  these nulls. (TFS 860030 / TFS 625106)
                return effectiveConverter.ConvertFromString(m_ecPropertyValue, null, 0, CultureInfo.CurrentCulture, text);
            }
            else
            {
                return base.ConvertFromString(text);
            }
        }

        /// <summary>
        /// Override CanConvertFrom to check convert rules before calling base class.
        /// </summary>
        /// <param name="type">Type of the instance we can convert to this type from.</param>
        /// <returns>True if we can convert from the source type.</returns>
        protected override bool CanConvertFrom(Type type)
        {
            ECCustomFormatTypeConverter effectiveConverter = this.Converter as ECCustomFormatTypeConverter;
            if (effectiveConverter != null && type == typeof(string))
            {
                return effectiveConverter.CanConvertFromString(m_ecPropertyValue, null, 0);
            }
            else
            {
                return base.CanConvertFrom(type);
            }
        }

        /// <summary>
        /// Disposes the observer that SimulateIECInstance created for the pane. A new one is made
        /// on each access to DropControl.
        /// </summary>
        protected override void OnDropDownClosed()
        {
            base.OnDropDownClosed();
            if (m_observer != null)
            {
                m_observer.Dispose();
                m_observer = null;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Simulate an IECInstance from property value
        /// </summary>
        /// <returns></returns>
        private IECInstance SimulateIECInstance()
        {
            if (m_session == null)
                return null;

            IECPropertyValue ecPV = m_ecPropertyValue;

            //build a contentgroup
            ContentGroup contentGroup = this.BuildContentGroup(ecPV);

            IECInstance ret;
            //get table content, and observer form content
            List<IECInstance> instances = new List<IECInstance>();
            instances.Add(m_heavyweightInstance);
            InMemoryContentModelAdapter contentTable = new InMemoryContentModelAdapter(contentGroup, m_session, 1, instances);
            m_observer = ContentModelObserverGrid.Observe(contentTable, new ECGridControl());

            //get instances from observer
            ret = m_observer.GetLightweightInstanceFromRowIndex(0);
            if (m_pageableContainer != null)
                m_pageableContainer.AddToChangeSet(m_heavyweightInstance);

            return ret;
        }

        /// <summary>
        /// build content group
        /// </summary>
        /// <param name="ecPropValue">ECPropertyValue to bind the editor to.</param>
        /// <returns>ECGrid's content group.</returns>
        private ContentGroup BuildContentGroup(IECPropertyValue ecPropValue)
        {
            //dummy controller element
            ContentGroup ecGridRoot = new ContentGroup();
            ecGridRoot.Name = "ECgrid";
            ecGridRoot.DisplayType = "FlexibleList";

            //the only field in ECGrid
            ecGridRoot.FieldDisplayInfos = new List<FieldDisplayInfo>();

            // The shared field display info is changed in place, so setting ReadOnly also affects
            // its other users.
            FieldDisplayInfo accessField = m_fieldDisplayInfo;
            if (null == accessField)
            {
                accessField = new FieldDisplayInfo(ecPropValue.Property);
            }
            ecGridRoot.FieldDisplayInfos.Add(accessField);
            accessField.ReadOnly = this.DropDownReadOnly;
            return ecGridRoot;
        }

        /// <summary>
        /// This method is called when the property we're editing gets changed in the IECInstance that contains it.
        /// </summary>
        /// <param name="sender">Sender of the event that triggered this change.</param>
        /// <param name="args">Argument containing IECPropertyValue that was changed.</param>
        private void ECPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            // Events come from the whole instance, so only changes to this exact instance and
            // property are handled.
            bool equalPV = object.ReferenceEquals(m_ecPropertyValue.Instance, args.PropertyValue.Instance)
                        && object.ReferenceEquals(m_ecPropertyValue.Property, args.PropertyValue.Property);

            // If this is the prop value we're editing and we're not currently doing the updating...
            // and we're not syncing values because we're currently updating, then sync the value on this editor.
            if (equalPV && !m_updatingValue && !m_ecPropertyValue.IsNull)
            {
                object value;
                // if the current value of the pv can be represented by a native value, let's set that value.
                // need to use the ECPropertyDescriptor to get the latest value out and format appropriately
                if (!m_ecPropertyValue.TryGetNativeValue(out value))
                {
                    if (this.PropertyDescriptor != null)
                        value = this.PropertyDescriptor.GetValue(m_ecPropertyValue);
                    else
                        return;
                }

                // base.Value is set directly so the change is not written back to the property.
                base.Value = value;

                // Selecting all keeps the text of an externally changed value ready to overwrite
                // while the user is editing.
                if (this.Focused)
                    SelectAllTextBox();
            }
        }

        /// <summary>
        /// This method fires the BeforeChange event.  It should be called after the new value as been set, but prior to the ECPropertyValue
        /// being set.
        /// </summary>
        /// <param name="oldValue">The value of the control before the value was changed.</param>
        /// <param name="newValue">The new value of the control.</param>
        private void OnBeforeChange(object oldValue, object newValue)
        {
            if (this.BeforeChange != null)
                BeforeChange(this, new ValueChangeEventArgs(oldValue, newValue));
        }

        /// <summary>
        /// This method fires the AfterChange event.  it should be called after the ECPropertyValue has been set.
        /// </summary>
        /// <param name="oldValue">The value of the control before the value was changed.</param>
        /// <param name="newValue">The new value of the control.</param>
        private void OnAfterChange(object oldValue, object newValue)
        {
            if (this.AfterChange != null)
                AfterChange(this, new ValueChangeEventArgs(oldValue, newValue));
        }

        #endregion

        /// <summary>
        /// Gets the context that provides a ExpandedECPropertyDescriptor for this controls IECPropertyValue.
        /// </summary>
        #region -- IPropertyProviderTypeDescriptorContext Interface --

        IECPropertyValue IPropertyProviderTypeDescriptorContext.PropertValue
        {
            get { return m_ecPropertyValue; }
        }

        #endregion
    }
}
