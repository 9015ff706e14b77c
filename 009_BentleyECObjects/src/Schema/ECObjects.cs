using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Schema;
using System.Collections.ObjectModel;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Options that control the way that the ECObjects API orchestrates "API change commands".
    /// </summary>
    /// <remarks>
    /// <para>
    /// The nature of a "change command" is that it is an action/verb that is used to make a "Change". An example
    /// of a change command is: Rename. The means by which those API changes are enacted can vary, however, which these options provide the operational framework.
    /// </para>
    /// <para>
    /// Instances of this class (or of classes derived from this type) are passed to the ECObjects so that the 
    /// ECObjects API can provide materially different semantics for the same API function. In other words, by 
    /// passing these options to some function, the effect on the contents of a Schema would vary.
    /// </para>
    /// <para>
    /// Why is this type stateful? In other words, instead of passing flags to a method, Boolean (or otherwise) values are
    /// "stored" within a ChangeOptions object. We've not decided whether this will be the only time that options will
    /// be passed, but for the sake of consistency, we should not modify it only to change it again later.
    /// </para>
    /// </remarks>
    public class ChangeOptions
        {   
        [DebuggerStepThrough]
        public ChangeOptions()
            {
            AttributeOptions = CustomAttributeOptions.Default; 
            }
        
        /// <summary>
        /// The copy constructor chains to the default constructor first, then overwrites every
        /// flag. AttributeOptions is replaced with its own copy, so changing the copy never changes
        /// the source's attribute options.
        /// </summary>
        public ChangeOptions (ChangeOptions options) : this()
            {
            if (null == options)
                throw ThrowingPolicy.Apply (new ArgumentNullException("options"));

            StopRelabelOnFirstPropertyOverrideWithADifferentLabel = options.StopRelabelOnFirstPropertyOverrideWithADifferentLabel;
            ChangeBase = options.ChangeBase;
            ChangeDerived = options.ChangeDerived;
            LeavePropertyOverrides = options.LeavePropertyOverrides;
            BreakInheritanceChain = options.BreakInheritanceChain;
            LocalChange = options.LocalChange;
            LeaveRelationshipClassEndpoints = options.LeaveRelationshipClassEndpoints;
            LeavePropertiesUsingStructAsType = options.LeavePropertiesUsingStructAsType;
            
            // Custom option entries are copied one by one into a new dictionary, but the values
            // themselves are shared references. An AttributeSaveLocation set on the source appears
            // in the copy as the same object.
            foreach (var kvp in options.CustomOptions)
                this[kvp.Key] = kvp.Value;
                
            AttributeOptions = new CustomAttributeOptions (options.AttributeOptions);
            }
        /// <summary>
        /// Each read builds a new instance, so callers may mutate the result without affecting
        /// other callers.
        /// </summary>
        public static ChangeOptions Default { [DebuggerStepThrough]get { return new ChangeOptions(); } }

        /// <summary>
        /// Options to make ECOM files behave the way they used to.
        /// </summary>
        public static ChangeOptions V8iBehavior 
            { 
            [DebuggerStepThrough]get 
                { 
                // Building on Default gives a fresh object. The nested AttributeOptions mutations
                // below therefore touch only this instance.
                var options = ChangeOptions.Default;
                options.LeavePropertyOverrides = true;
                options.LeaveRelationshipClassEndpoints = true;
                // These three attribute options are turned off here because the attribute defaults
                // set them to true. RemoveCustomAttributesIfPropertyRemoved already defaults to
                // false.
                options.AttributeOptions.RemoveCustomAttributePropertyValues = false;
                options.AttributeOptions.RemoveCustomAttributesIfClassRemoved = false;
                options.AttributeOptions.UpdateCustomAttributeReferences = false;
                
                return options; 
                }
            }

        /// <summary>
        /// A convenience method to make it more discoverable that you could have changes propagate downward by using these options.
        /// </summary>
        public static ChangeOptions IncludeBase { [DebuggerStepThrough]get { return Default.With(null, true, null, null, null, null, null, null, null, null, null); } }

        /// <summary>
        /// A convenience method to make it more discoverable that you could have changes propagate upward by using these options.
        /// </summary>
        public static ChangeOptions IncludeDerived  { [DebuggerStepThrough]get { return Default.With(null, null, true, null, null, null, null, null, null, null, null); } }
        
        /// <summary>
        /// A convenience method to make it more discoverable that you could have changes propagate upward and downward by using these options.
        /// </summary>
        public static ChangeOptions IncludeBaseAndDerived { [DebuggerStepThrough]get { return Default.With(null, true, true, null, null, null, null, null, null, null, null); } }

        /// <summary>
        /// Create a new ChangeOptions with customizeable settings.
        /// </summary>
        public ChangeOptions NewWith (bool? stopRelabelOnFirstPropertyOverrideWithADifferentLabel = null, bool? changeBase = null, bool? changeDerived = null, 
                        bool? leavePropertyOverrides = null, bool? breakInheritanceChain = null, bool? localChange = null, 
                        bool? leaveRelationshipClassEndpoints = null,
                        bool? updateCustomAttributeReferences = null, bool? removeCustomAttributePropertyValues = null,
                        bool? removeCustomAttributesIfClassRemoved = null, bool? removeCustomAttributesIfPropertyRemoved = null)
            {
            // NewWith copies first so the receiver is left unchanged, while With mutates and
            // returns the same object.
            var newChangeOptions = new ChangeOptions (this);
            return newChangeOptions.With(stopRelabelOnFirstPropertyOverrideWithADifferentLabel, changeBase, changeDerived, leavePropertyOverrides, breakInheritanceChain, localChange, leaveRelationshipClassEndpoints, updateCustomAttributeReferences, removeCustomAttributePropertyValues, removeCustomAttributesIfClassRemoved, removeCustomAttributesIfPropertyRemoved);
            }
        
        /// <summary>
        /// Only used internally on a new ChangeOptions object. Not for public consumption.
        /// </summary>
        public ChangeOptions With (bool? stopRelabelOnFirstPropertyOverrideWithADifferentLabel = null, bool? changeBase = null, bool? changeDerived = null, 
                        bool? leavePropertyOverrides = null, bool? breakInheritanceChain = null, bool? localChange = null, 
                        bool? leaveRelationshipClassEndpoints = null,
                        bool? updateCustomAttributeReferences = null, bool? removeCustomAttributePropertyValues = null,
                        bool? removeCustomAttributesIfClassRemoved = null, bool? removeCustomAttributesIfPropertyRemoved = null)

            {
            // Each null argument leaves the current value in place. Only arguments with a value
            // overwrite, and the last four write into AttributeOptions.
            if (stopRelabelOnFirstPropertyOverrideWithADifferentLabel.HasValue)
                StopRelabelOnFirstPropertyOverrideWithADifferentLabel = stopRelabelOnFirstPropertyOverrideWithADifferentLabel.Value;

            if (changeBase.HasValue)
                ChangeBase = changeBase.Value;
            
            if (changeDerived.HasValue)
                ChangeDerived = changeDerived.Value;
                    
            if (leavePropertyOverrides.HasValue)
                LeavePropertyOverrides = leavePropertyOverrides.Value;

            if (breakInheritanceChain.HasValue)
                BreakInheritanceChain = breakInheritanceChain.Value;

            if (localChange.HasValue)
                LocalChange = localChange.Value;
                                
            if (leaveRelationshipClassEndpoints.HasValue)
                LeaveRelationshipClassEndpoints = leaveRelationshipClassEndpoints.Value;
                
            if (updateCustomAttributeReferences.HasValue)
                AttributeOptions.UpdateCustomAttributeReferences = updateCustomAttributeReferences.Value;
                
            if (removeCustomAttributePropertyValues.HasValue)
                AttributeOptions.RemoveCustomAttributePropertyValues = removeCustomAttributePropertyValues.Value;
                
            if (removeCustomAttributesIfClassRemoved.HasValue)
                AttributeOptions.RemoveCustomAttributesIfClassRemoved = removeCustomAttributesIfClassRemoved.Value;
                    
            if (removeCustomAttributesIfPropertyRemoved.HasValue)
                AttributeOptions.RemoveCustomAttributesIfPropertyRemoved = removeCustomAttributesIfPropertyRemoved.Value;

            // Returning this allows chaining. The result is the receiver itself, not a copy.
            return this;
            }

        /// <summary>
        /// Most changes are verifiable that the operation will succeed before committing any changes to the objects. This flag
        /// will determine if that verification if there is success and at least one faulure when trying to rename properties 
        /// that are overriden but not derived from the property being renamed. When this flag is true, all property changes
        /// are stopped on the first failure. When this flag is false, a failure causes that specific property change request
        /// to not be done, and all other overriden properties are checked for failure.
        /// </summary>
        /// <example>
        /// BaseClass_A
        ///     --Relationship... Causes "overrides" to BaseClass_B --Relationship...
        ///        ^                      ^
        ///        ^ Derives              ^ Derives
        ///ClassToChange
        ///     -Relationship... As you rename "ClassToChange" to "Foo", "BaseClass_B's Relationship... property must be changed.
        ///     Note: the propertyName is mangled due to the overloaded inherited relationship property.
        ///     If the maximum cardinality of "Foo -- Relationship... => BaseClass_B -- Relationship...Etc." is M-N, and if the maximum cardinality of "ClassToChange -- Relationship... => BaseClass_B -- Relationship...Etc." is 1-N, then
        ///     there is a potential change failure, because changing the name of ClassToChange to Foo causes a change to BaseClass_B.
        ///     that will would then potentially fail (on M).
        /// </example>
        public bool StopRelabelOnFirstPropertyOverrideWithADifferentLabel { get;set; }
        
        /// <summary>
        /// This flag is meant to indicate the scope of the change. The default behavior is of course to change only what was asked to be changed. Some changes imply that
        /// other changes should occur to complete them "properly". Setting this boolean to true causes that additional/derived change to occur.
        /// </summary>
        public bool ChangeBase    { get;set; }

        /// <summary>
        /// This flag is meant to indicate the scope of the change. The default behavior is of course to change only what was asked to be changed. Some changes imply that
        /// other changes should occur to complete them "properly". Setting this boolean to true causes that additional/derived change to occur.
        /// </summary>
        public bool ChangeDerived { get;set; }

        /// <summary>
        /// Most changes require "overrides" to changed along with the original change. By setting this to true, changes to overrides are skipped unless otherwise instructed.
        /// </summary>
        public bool LeavePropertyOverrides { get;set; }
        
        /// <summary>
        /// This option specifies that any derived links are to be broken (and what they are derived from remains unchanged).
        /// </summary>
        /// <remarks>
        /// This is a special-case way complex operation: for each derived class/relationship/property, we need to copy everything from each class in the base class to the derived class, and
        /// then remove that derived class from the base list.  We do this from the top down. (Copied from ECObjectsManague.cs's ECOM_breakInherictance())
        /// For simplicity, the order for removing dependency seems to be:
        /// For every ECClass in SourceSchema.ECClasses
        ///   if it has derived classes, for each derived class,
        ///     for each entity/relationship/property/ customAttribute in the current class, copy it into the derived class (do the same as ECM_copyClass)
        ///     if that copied item was a relationship,
        ///       for every other class in the schema, find the GetAsRelationship ==  source class or derived list contains source class, remove the source or derived class.
        /// For every ECClass in SourceSchema.ECClasses
        ///   Clear Derivatives
        /// </remarks>
        public bool BreakInheritanceChain { get;set; }       

        /// <summary>
        /// The LocalChange setting causes that there are not any lasting changes done to the underlying data. It's also implied to mean that the LeavePropertyOverrides 
        /// setting is true.
        /// </summary>
        public bool LocalChange { get; internal set; }

        /// <remarks>
        /// This flag can be used to leave the relationship class to break the relationship instead of the EntityClass endpoints. This is needed when you need to remove many relationships and don't want to update each EntityClass endpoints.
        /// </remarks>
        public bool LeaveRelationshipClassEndpoints { get;set; }

        /// <summary>
        /// LeavePropertiesUsingStructAsType is copied by the copy constructor but has no parameter
        /// in With or NewWith.
        /// </summary>
        public bool LeavePropertiesUsingStructAsType { get; set; }

        /// <summary>
        /// Control how CustomAttributes may be affected by an operation outside the Customattribute itself.
        /// </summary>
        public CustomAttributeOptions AttributeOptions { get; private set; }
        
        
        /// <summary>
        /// Keys use the default string comparer, so they are case-sensitive.
        /// </summary>
        private Dictionary<string, object> m_extendedOptions = new Dictionary<string, object>();
        
        /// <summary>
        /// This is provided as an extensiblity mechanism. This will allow an implementation of ECObjects to pass anything they want as long as they don't conflict with any other custom options. 
        /// This could also be implemented as a derived class; however, we're not sure how that will work with interop yet... so it's like this (for now).
        /// </summary>
        public object this [string customOptionKey]
            {
            get
                {
                object value;
                // A missing key returns null instead of throwing, so callers cannot tell an absent
                // key from one stored with a null value.
                m_extendedOptions.TryGetValue(customOptionKey, out value);
                return value;
                }
            
            set
                {
                // Setting a key overwrites any existing entry. A null key makes the dictionary
                // throw.
                m_extendedOptions[customOptionKey] = value;
                }
                    
            }

        /// <summary>
        /// This exposes the live dictionary as a read-only sequence. Iterating it while an entry is
        /// being set can throw.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> CustomOptions { get { return m_extendedOptions; } }
        }
  
    /// <example>
    ///         CustomAttributeOptions options = new CustomAttributeOptions();
    ///         options.UpdateCustomAttributeReferences = true;
    ///         
    ///         IECSchema schema = m_nullContext.CreateSchema("Test", "tst", 1, 1, 1);
    ///         
    ///         IECClass classa = schema.CreateClass("ClassA");
    ///         IECClass classb = schema.CreateClass("ClassB");
    ///         IECClass classc = schema.CreateClass("ClassC");
    ///         
    ///         // create ECAttributeClass
    ///         IECClass    attributeClass  =  schema.CreateClass ("CustomAttribute", true);
    ///         IECProperty property        =  attributeClass.CreatePrimitiveProperty ("Title", PrimitiveType.String);
    ///         
    ///         // create custom attribute for "ClassA"
    ///         IECInstance customAttribute             = attributeClass.CreateCustomAttribute ();
    ///         ((IECClass)customAttribute).Name        = "";
    ///         
    ///         // set the value "TestTitle" to the instance.
    ///         customAttribute.SetValue ("Title", new ECValue("TestTitle"));
    ///         
    ///         // set the value to the property
    ///         classa.SetCustomAttribute (customAttribute);
    ///         classb.SetCustomAttribute (customAttribute);
    ///                 
    ///         // derive classb from classa (which has custom attribute).
    ///         classb.BaseClass = classa;
    ///         
    ///         Assert.IsNull (classc.GetCustomAttribute("CustomAttribute"));
    ///         
    ///         // change the target of the customattribute to classc --> classa,b CusomAttributes are changed to have a reference to ClassC.
    ///         IECClass cc = classa.GetCustomAttribute (NullContext.Instance, "CustomAttribute");
    ///         
    ///         // success
    ///         Assert.IsNotNull (cc);
    ///         Assert.AreEqual ("ClassC", classc.Name);
    ///         
    ///         options.UpdateCustomAttributeReferences = false;
    ///         ((IECInstance)(IECClass)customAttribute).SetValue ("Class", new ECValue(NullContext.Instance.CreateClassReference(classc)));
    ///         
    ///         classc.BaseClass = classb;
    ///         
    ///         // fail... the custom attribute is still on class a, and it was not changed. It refers to no class.
    ///         Assert.IsNull (classb.GetCustomAttribute ("CustomAttribute"));
    ///         Assert.AreEqual ("ClassA", classa.GetValue ("Title"));
    ///         
    ///         options.UpdateCustomAttributeReferences = true;
    ///         options.RemoveCustomAttributePropertyValues = false;
    ///         
    ///         ((IECInstance)(IECClass)customAttribute).SetValue ("Class", new ECValue(NullContext.Instance.CreateClassReference(classc)));
    ///         
    ///         success
    ///         Assert.IsNotNull (classa.GetCustomAttribute("CustomAttribute"));
    ///         classa[propertyName] Assert.AreEqual ("ClassA", classa.GetValue ("Title"));
    /// </example>
    public class CustomAttributeOptions
        {
        [DebuggerStepThrough]
        public CustomAttributeOptions()
            {
            // RemoveCustomAttributesIfPropertyRemoved is not assigned, so it defaults to false
            // while the other three default to true.
            UpdateCustomAttributeReferences = true;
            RemoveCustomAttributesIfClassRemoved = true;
            RemoveCustomAttributePropertyValues = true;
            }

        /// <summary>
        /// This copies all four flags, unlike the default constructor, which sets only three of
        /// them.
        /// </summary>
        public CustomAttributeOptions (CustomAttributeOptions options)
            {
            if (null == options)
                throw ThrowingPolicy.Apply (new ArgumentNullException("options"));
            
            UpdateCustomAttributeReferences = options.UpdateCustomAttributeReferences;
            RemoveCustomAttributePropertyValues = options.RemoveCustomAttributePropertyValues;
            RemoveCustomAttributesIfClassRemoved = options.RemoveCustomAttributesIfClassRemoved;
            RemoveCustomAttributesIfPropertyRemoved = options.RemoveCustomAttributesIfPropertyRemoved;
            }

        /// <summary>
        /// Each read returns a new instance, so the ChangeOptions constructor gets its own mutable
        /// copy.
        /// </summary>
        public static CustomAttributeOptions Default { [DebuggerStepThrough]get { return new CustomAttributeOptions(); } }
    
        /// <summary>
        /// Update references to classes that were moved to a different schema, or renamed to new  capitolization... etc. (basically anything that would case the reference to be broken).
        /// </summary>
        /// <example>        
        /// ECOM_change_class_name() does this;
        /// ECOM_move_class (), for every custom attribute that refers to that class, update and resolve the reference to the new fully qualified class name.
        /// </example>
        public bool UpdateCustomAttributeReferences { get;set; }
        
        /// <summary>
        /// When a property is removed or renamed, the old (and now broken) property value references are fixed (removed). 
        /// </summary>
        /// <example>
        /// ECOM_del_property() does this
        /// If has v 8 legacy, it needs to update all value accessors...
        /// </example>
        public bool RemoveCustomAttributePropertyValues { get;set; }
        
        /// <summary>
        /// If this schema is a supplemental schema, then when a class or relationship is removed, the supplimental attribute is
        /// also removed/updated. 
        /// </summary>
        /// <example>
        /// ECOM_del_class() does this
        /// </example>
        public bool RemoveCustomAttributesIfClassRemoved { get;set; }
        
        /// <summary>
        /// When a property or navigationProperty (relationship member) is removed, also remove/uodated the custom attributes associated with it too. If false, the dweeb has to 
        /// /UpdateCustomAttributeReferences, and/or /RemoveCustomAttributePropertyValues.
        /// </summary>
        public bool RemoveCustomAttributesIfPropertyRemoved { get; set; }
        }


    /// <summary>
    /// A collection of Classes.
    /// </summary>
    public class ClassCollection : KeyedCollection<IECClass, IECClass>
        {
        /// <summary>
        /// If the schema is not a key of the collection, use the value itself.
        /// </summary>
        protected override IECClass GetKeyForItem (IECClass item)
            {
            // Each class is its own key, so the collection's lookup and duplicate checks use the
            // key type's own equality, not the class name.
            return item;
            }
        }
    }
