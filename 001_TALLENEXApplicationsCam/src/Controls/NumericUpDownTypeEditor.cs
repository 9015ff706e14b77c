/*
 * Shows a NumericUpDown drop-down in the property grid for properties that carry MinMaxAttribute,
 * and writes the chosen number back in the property's own type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TALLENEX.Applications.Cam.Controls
{
	public class NumericUpDownTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				if (!context.PropertyDescriptor.IsReadOnly)
					return UITypeEditorEditStyle.DropDown;
				else
					return UITypeEditorEditStyle.None;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try
			{
				if ((context == null) || (context.Instance == null) || (provider == null))
					return value;

				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService == null)
					return value;

				// Without MinMaxAttribute, no drop-down is shown and the value comes back
				// unchanged.
				var minAttr = (MinMaxAttribute)context.PropertyDescriptor.Attributes[typeof(MinMaxAttribute)];
				if (minAttr != null)
				{
					var control = new NumericUpDown()
					{
						Size = new System.Drawing.Size(60, 120),
						Minimum = minAttr.Min,
						Maximum = minAttr.Max,
						Increment = minAttr.Increment,
						DecimalPlaces = minAttr.DecimalPlaces,
                        Value = minAttr.PutInRange(value)
					};
					editorService.DropDownControl(control);

					context.OnComponentChanged();
					// The decimal goes back through Convert.ChangeType, so an int property such as
					// NumHolesX gets an int.
					return Convert.ChangeType(control.Value, context.PropertyDescriptor.PropertyType); 
				}
			}
			catch
			{
				// suppress error
			}
			// Reached on any exception or when no drop-down was shown, leaving the property value
			// as it was.
			return value;
		}
	}
}
