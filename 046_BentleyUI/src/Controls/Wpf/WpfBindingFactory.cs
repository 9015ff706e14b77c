using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// A static helper library with the functionality of creating Bindings to
    /// properties of an explicitly-specified object.
    /// </summary>
    public static class WpfBindingFactory
        {
        /// <summary>
        /// Create a binding from a property of an object.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        /// <param name="value">The object to retrieve the property from.</param>
        public static Binding CreateToPropertyOfObject (string propertyPath, object value)
            {
            // Setting Source explicitly makes the path resolve against value instead of the
            // target's DataContext.
            return new Binding (propertyPath) { Source = value };
            }

        /// <summary>
        /// Create a binding from a property of an object.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        /// <param name="value">The object to retrieve the property from.</param>
        /// <param name="mode">The binding mode of the binding.</param>
        public static Binding CreateToPropertyOfObject (string propertyPath, object value, BindingMode mode)
            {
            // The mode is applied after construction, overriding the target property's default
            // binding mode.
            Binding newBinding = CreateToPropertyOfObject(propertyPath, value);
            newBinding.Mode = mode;
            return newBinding;
            }

        /// <summary>
        /// Create a binding from a property of an object.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        /// <param name="value">The object to retrieve the property from.</param>
        /// <param name="valueConverter">
        ///     The value converter that will legalize the value of the property
        ///     received from the target.
        /// </param>
        public static Binding CreateToPropertyOfObject (string propertyPath, object value, IValueConverter valueConverter)
            {
            Binding newBinding = CreateToPropertyOfObject(propertyPath, value);
            // A null converter leaves the binding without a converter.
            if (null != valueConverter)
                newBinding.Converter = valueConverter;
            return newBinding;
            }

        /// <summary>
        /// Create a binding from a property of an object.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        /// <param name="value">The object to retrieve the property from.</param>
        /// <param name="valueConverter">
        ///     The value converter that will legalize the value of the property
        ///     received from the target.
        /// </param>
        /// <param name="mode">The binding mode of the binding.</param>
        public static Binding CreateToPropertyOfObject(string propertyPath, object value, IValueConverter valueConverter, BindingMode mode)
            {
            // The converter is attached before the mode is set, and the two settings do not depend
            // on each other.
            Binding newBinding = CreateToPropertyOfObject(propertyPath, value, valueConverter);
            newBinding.Mode = mode;
            return newBinding;
            }

        /// <summary>
        /// Create a binding from a property of an object.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        /// <param name="value">The object to retrieve the property from.</param>
        /// <param name="validationRule">
        ///     The validation rule that will be applied when the target is attempting
        ///     to send a property of the specified type the the source.  Set to null
        ///     (or do not include) for no validation rule.
        /// </param>
        /// <param name="trigger">
        ///     The binding trigger that will cause the binding to occur.  You want
        ///     this to occur either when the value changes (to allow late-binding of
        ///     values that must be changed based on others) or when the control in
        ///     question loses focus and therefore had its all visual-data stabilize.
        /// </param>
        public static Binding CreateToPropertyOfObject (string propertyPath, object value, ValidationRule validationRule, UpdateSourceTrigger trigger)
            {
            Binding newBinding = CreateToPropertyOfObject(propertyPath, value);
            // The trigger is always applied, but the validation rule only when it is non-null.
            // Rules run only on target-to-source updates, so they matter only in TwoWay or
            // OneWayToSource bindings.
            newBinding.UpdateSourceTrigger = trigger;
            if (null != validationRule)
                {
                newBinding.ValidationRules.Add(validationRule);
                }
            return newBinding;
            }

        /// <summary>
        /// Creates a binding to a property of the binding target itself.
        /// </summary>
        /// <param name="propertyPath">The property to bind to.</param>
        public static Binding CreateToSelf (string propertyPath)
            {
            // RelativeSource.Self resolves the path against the element the binding is set on, not
            // against its DataContext.
            return new Binding (propertyPath) { RelativeSource = RelativeSource.Self };
            }
        }
    }
