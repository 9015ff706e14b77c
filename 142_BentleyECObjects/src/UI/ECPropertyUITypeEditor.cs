using System;
using System.ComponentModel;
using System.Drawing.Design;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Base of value editors for EC properties in a property grid. The grid calls the UITypeEditor
    /// methods; they find the property value and descriptor behind the grid context and pass them to the
    /// EC overloads, which derived editors override.
    /// </summary>
    public abstract class ECPropertyUITypeEditor : UITypeEditor
        {
        /// <summary>True if the editor paints a picture of the value. The base paints none.</summary>
        public virtual bool GetPaintValueSupported (ITypeDescriptorContext context, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            return false;
            }

        /// <summary>Paints a picture of the value. The base paints nothing.</summary>
        public virtual void PaintValue (PaintValueEventArgs args, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            }

        /// <summary>Edits the value; returns the new value, or <paramref name="value"/> when unchanged. The base changes nothing.</summary>
        public virtual object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            return value;
            }

        /// <inheritdoc/>
        public override bool GetPaintValueSupported (ITypeDescriptorContext context)
            {
            return GetPaintValueSupported (context, ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor);
            }

        /// <inheritdoc/>
        public override void PaintValue (PaintValueEventArgs e)
            {
            ITypeDescriptorContext context = e.Context;
            PaintValue (e, ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor);
            }

        /// <inheritdoc/>
        public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            return EditValue (context, provider, value, ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor);
            }
        }
    }
