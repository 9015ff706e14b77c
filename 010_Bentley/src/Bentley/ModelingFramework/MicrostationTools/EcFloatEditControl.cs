/*
 * Shows a floating point EC instance property as an editable text sprite and writes edits back to
 * that property. Each constructor reads the property's double for the base class, stores the
 * instance and property name, then calls GetValueString once only to load m_value from the
 * instance. GetValueString and SetValueString look up the schema unit and display unit on every
 * call rather than using the base class's cached unit fields. On an edit, EditTextSymbol shows a
 * modal FloatEditor and passes a changed value to SetValueString. SetValueString converts the
 * value from the display unit to the stored unit and writes it into the instance.
 */
using System;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.MstnPlatformNET;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Instance;
using System.Globalization;

using ECNet2 = Bentley.ECObjects;
using UnitsNet2 = Bentley.Units.Core;
using ECInstanceNet2 = Bentley.ECObjects.Instance;

using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// Overrides the base editing and formatting so the value lives in an EC instance property. The
    /// base m_unitSpec and m_displayUnitSpec are not set here and stay null from Init.
    /// </summary>
    public class EcFloatEditControl : FloatEditControl
    {
        //This control is for editing floating point values in EC Instances.
        //Consumers provide the underlying EC Instance and the property name to prepare this object
        private ECInstanceNet2.IECInstance m_instance;
        private string m_propertyName;

        /// <summary>
        /// Shows a modal FloatEditor seeded with m_value and returns true only if the user left it
        /// with a different number. The event pointer is not read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool EditTextSymbol(Bentley.DgnPlatform.DgnButtonEvent* ev)
        {
            bool edited = false;

            FloatEditor editor = new FloatEditor();
            // After construction, GetValueString has left m_value in the display unit when one
            // exists, so the editor starts from the number the user sees on screen.
            editor.PropertyValue = this.m_value;
            //Get the editor to show where the mouse is !
            System.Drawing.Point loc = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point currLoc = System.Windows.Forms.Control.MousePosition;
            // Places the editor at the current cursor position, using the X and Y of two reads of
            // Control.MousePosition.
            System.Drawing.Point editorLoc = new System.Drawing.Point(currLoc.X, loc.Y);
            editor.globalLocation = editorLoc;
            // ShowDialog blocks until the editor closes, so the comparison below sees its final
            // value.
            editor.ShowDialog();

            // This is an exact double comparison. Closing the editor without altering the number
            // leaves the instance untouched and returns false.
            if (editor.PropertyValue != this.m_value)
            {
                double currValue = editor.PropertyValue;
                this.m_value = currValue;
                // m_value is first set to the display-unit value. SetValueString then replaces it
                // with the stored-unit value whenever the property has a unit.
                this.SetValueString(currValue);
                // Nothing in this method clears the flag again, so it stays true after the first
                // accepted change.
                this.m_valueChanged = true;
                edited = true;
            }
            return edited;
        }

        //Constructors
        public EcFloatEditControl(int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, string userPrefix, ECInstanceNet2.IECInstance instance)
        : base(0, userType, textPlanePoint, textOrigin, textDirectionVector, userPrefix, instance[propertyName].DoubleValue)
        {
            // The property is read with instance[propertyName].DoubleValue inside the base-call
            // arguments, before this try starts. An exception from that read therefore propagates
            // without reaching the finally below.
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                // The returned string is discarded. The call only loads m_value from the property,
                // converting it to the display unit when one is defined.
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                // Runs only if a statement in the try threw, releasing the base manipulator before
                // the exception leaves the constructor.
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 1 EcFloatEditControl

        /// <summary>
        /// Same as the constructor above, but passes an empty prefix and user ID 0 to the base.
        /// </summary>
        public EcFloatEditControl(int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, ECInstanceNet2.IECInstance instance)
        : base(0, userType, textPlanePoint, textOrigin, textDirectionVector, "", instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 1.2 EcFloatEditControl

        /// <summary>
        /// Passes the given user ID with an empty prefix; the base stores the user ID and type
        /// after its own base call.
        /// </summary>
        public EcFloatEditControl(int userID, int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, ECInstanceNet2.IECInstance instance)
        : base(userID, userType, textPlanePoint, textOrigin, textDirectionVector, "", instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 2 EcFloatEditControl

        /// <summary>
        /// The only overload here that passes a user ID, user type, prefix and color together.
        /// </summary>
        public EcFloatEditControl(int userID, int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, string userPrefix, int colorIndex, ECInstanceNet2.IECInstance instance)
        : base(userID, userType, textPlanePoint, textOrigin, textDirectionVector, userPrefix, colorIndex, instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 3 EcFloatEditControl

        /// <summary>
        /// Goes to the base overload that takes precision, user ID and justification. Without it,
        /// precision keeps the base default of 3.
        /// </summary>
        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, string userPrefix, int colorIndex, ECInstanceNet2.IECInstance instance, int percision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textPlanePoint, textOrigin, textDirectionVector, userPrefix, colorIndex, instance[propertyName].DoubleValue, percision, userID, just)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 4 EcFloatEditControl

        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, int colorIndex, ECInstanceNet2.IECInstance instance, int percision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textPlanePoint, textOrigin, textDirectionVector, colorIndex, instance[propertyName].DoubleValue, percision, userID, just)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 5 EcFloatEditControl

        /// <summary>
        /// Passes color index 3, the same as the base Init default.
        /// </summary>
        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, ECInstanceNet2.IECInstance instance, int percision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textPlanePoint, textOrigin, textDirectionVector, 3, instance[propertyName].DoubleValue, percision, userID, just)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 6 EcFloatEditControl

        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, string userPrefix, int colorIndex, ECInstanceNet2.IECInstance instance)
        : base(textPlanePoint, textOrigin, textDirectionVector, userPrefix, colorIndex, instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 7 EcFloatEditControl

        /// <summary>
        /// No prefix is passed, so the base keeps the empty prefix set by Init.
        /// </summary>
        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, int colorIndex, ECInstanceNet2.IECInstance instance)
        : base(textPlanePoint, textOrigin, textDirectionVector, colorIndex, instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 8 EcFloatEditControl

        /// <summary>
        /// Color index 3 is passed explicitly along with the prefix.
        /// </summary>
        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, string userPrefix, ECInstanceNet2.IECInstance instance)
        : base(textPlanePoint, textOrigin, textDirectionVector, userPrefix, 3, instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 9 EcFloatEditControl

        public EcFloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string propertyName, ECInstanceNet2.IECInstance instance)
        : base(textPlanePoint, textOrigin, textDirectionVector, 3, instance[propertyName].DoubleValue)
        {
            bool nonRetValue = false;
            try
            {
                m_propertyName = propertyName;
                m_instance = instance;
                this.GetValueString(0);
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 10 EcFloatEditControl

        /// <summary>
        /// Builds the label from the live property value, not from dValue. dValue is formatted only
        /// when the instance or property name is null. Side effect: m_value is overwritten with the
        /// property value, in the display unit if one exists.
        /// </summary>
        protected override string GetValueString(double dValue)
        {
            string valStr;
            if (null != this.m_instance && null != this.m_propertyName)
            {
                ECInstanceNet2.IECPropertyValue propVal = this.m_instance.GetPropertyValue(this.m_propertyName);
                // A null, non-double or null-valued property falls through to formatting the
                // current m_value with no unit.
                if (null != propVal && !propVal.IsNull && propVal.Type == Bentley.ECObjects.ECObjects.DoubleType)
                {
                    m_value = propVal.DoubleValue;
                    // The unit comes from the units manager of the instance's schema and is looked
                    // up again on each call.
                    UnitsNet2.UnitSpecification unitSpec = Bentley.ECObjects.Units.ECSchemaUnitsManager.GetManagerForSchema(m_instance.ClassDefinition.Schema).GetUnitSpecification(propVal);
                    if (null != unitSpec && null != unitSpec.Unit)
                    {
                        UnitsNet2.DisplayUnitSpecification displayUnitSpec = Bentley.ECObjects.Units.UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propVal, unitSpec, CultureInfo.CurrentCulture);
                        if (null != displayUnitSpec)
                        {
                            if (null != displayUnitSpec.DisplayUnit)
                            {
                                // Converts the stored value into the display unit. Example: a
                                // stored unit of metres with a millimetre display unit turns a
                                // stored 1.5 into 1500, and m_value keeps that 1500.
                                m_value = displayUnitSpec.DisplayUnit.ConvertFrom(m_value, unitSpec.Unit);
                            }
                            double vs = m_value;
                            // The display spec's format string controls digits here;
                            // m_displayPrecision is not used.
                            valStr = vs.ToString(displayUnitSpec.DisplayFormatString, CultureInfo.CurrentCulture);
                        }
                        else//If we do not get back a display spec - just use the actual value
                        {
                            double vs = this.m_value;
                            // With no display spec, the default ToString is used, but a unit label
                            // is still appended below.
                            valStr = vs.ToString();
                        }

                        valStr += " ";//Appending space for pretty appearence

                        // The label follows the number actually shown: the display unit's label if
                        // the value was converted, otherwise the stored unit's label.
                        if (null != displayUnitSpec && null != displayUnitSpec.DisplayUnit)
                        {
                            valStr += displayUnitSpec.DisplayUnit.ShortLabel;
                        }
                        else
                        {
                            valStr += unitSpec.Unit.ShortLabel;
                        }

                        return valStr;
                    }
                    else
                    {
                        // The property has no unit, so the bare number is returned without a
                        // label.
                        double fp = this.m_value;
                        return fp.ToString();
                    }
                }
                else
                {
                    double ev = this.m_value;
                    return ev.ToString();
                }
            }
            else
            {
                // Only reached when the instance or property name is null, which the constructors
                // never leave.
                double dValue1 = dValue;
                return dValue1.ToString();
            }
        }

        /// <summary>
        /// Takes dValue in the display unit and writes it to the property in the stored unit.
        /// Example: with stored metres and displayed millimetres, dValue 1500 stores 1.5 and leaves
        /// m_value at 1.5. Nothing is written, and m_value is unchanged, when the instance,
        /// property name or value is null or not a double.
        /// </summary>
        public virtual void SetValueString(double dValue)
        {
            if (null != this.m_instance && null != this.m_propertyName)
            {
                ECInstanceNet2.IECPropertyValue propVal = this.m_instance.GetPropertyValue(this.m_propertyName);
                // Unlike GetValueString, a null-valued property is still written here.
                if (null != propVal && propVal.Type == Bentley.ECObjects.ECObjects.DoubleType)
                {
                    UnitsNet2.UnitSpecification unitSpec = Bentley.ECObjects.Units.ECSchemaUnitsManager.GetManagerForSchema(m_instance.ClassDefinition.Schema).GetUnitSpecification(propVal);
                    // With no unit, the number is stored as given and m_value is left as the
                    // caller set it.
                    if (null == unitSpec || null == unitSpec.Unit)
                    {
                        propVal.DoubleValue = dValue;
                        return;
                    }
                    propVal.DoubleValue = dValue;
                    UnitsNet2.DisplayUnitSpecification displayUnitSpec = Bentley.ECObjects.Units.UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propVal, unitSpec, CultureInfo.CurrentCulture);
                    if (null != displayUnitSpec && null != displayUnitSpec.DisplayUnit)
                    {
                        // Converts from the display unit back to the stored unit, the inverse of
                        // the conversion in GetValueString.
                        m_value = unitSpec.Unit.ConvertFrom(dValue, displayUnitSpec.DisplayUnit);
                    }
                    else
                    {
                        // When no display unit exists, dValue is already in the stored unit and
                        // is taken as is.
                        m_value = dValue;
                    }
                    propVal.DoubleValue = m_value;
                }
            }
        }

        /// <summary>
        /// Both branches end in base.Dispose with the same flag. The try/finally only ensures the
        /// base call runs after the early return.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    return;
                }
                finally
                {
                    base.Dispose(A_0);
                }
            }
            base.Dispose(false);
        }
    }
}
