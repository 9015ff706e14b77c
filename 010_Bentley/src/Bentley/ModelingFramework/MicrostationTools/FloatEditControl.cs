/*
 * Holds one editable double shown as a text sprite manipulator at a plane point and direction,
 * with optional EC unit handling. Constructors call Init for defaults and then overwrite only the
 * fields they are given, so unit specs always start null. SetUnitsFromECProperty fills the unit
 * and display-unit specs from an EC property. After that, m_value is kept in the stored unit and
 * converted to and from the display unit by GetDisplayValue, SetFromDisplayValue and
 * GetValueString. EditTextSymbol shows the display value in a modal FloatEditor and converts an
 * edited number back. Callers can read the result raw, as millimetres or as UORs.
 */
using System;
using System.Linq;
using System.Globalization;

using ECNet2 = Bentley.ECObjects;
using UnitsNet2 = Bentley.Units.Core;
using ECInstanceNet2 = Bentley.ECObjects.Instance;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.MstnPlatformNET;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.ECObjects.Schema;
using System.Windows.Forms;

namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// Base text-sprite manipulator for a double value; EcFloatEditControl overrides its editing
    /// and formatting to work directly on an EC instance.
    /// </summary>
    public class FloatEditControl : BaseManipulator
    {
        //This control holds an editable floating point value, meaning a scale factor, distance, superelevation, nominal speed etc.
        // that is displayed in a Textsprite close to the model. Each
        // such TextSprite is displayed at a plane-point and has a direction vector to indicate orientation.

        protected Bentley.GeometryNET.DPoint3d m_textPlanePoint;
        /// <summary>
        /// Stored as given. Only VectorOfLocation reads the plane point.
        /// </summary>
        protected Bentley.GeometryNET.DVector3d m_textDirectionVector;

        //Data values from and to be transfered to the instance or object
        protected double m_value;

        //A flag indicating if the value has actually changed during the edit operation
        // can be set by an instance of this class
        protected bool m_valueChanged;
        /// <summary>
        /// Number of decimals for the fixed format in GetValueString when no display spec exists.
        /// It is also passed to the FloatEditor; Init sets it to 3.
        /// </summary>
        protected int m_displayPrecision;
        protected Bentley.DgnPlatform.TextElementJustification m_justification;
        /// <summary>
        /// Backing field for the ColorIndex property; Init sets it to 3.
        /// </summary>
        protected int ColorIndexValue;
        protected string m_userPrefix;//A user prefix to be displayed before the value part

        /// <summary>
        /// Stored-unit spec; null until SetUnitsFromECProperty finds one. While null, no conversion
        /// happens anywhere in this class.
        /// </summary>
        protected UnitsNet2.UnitSpecification m_unitSpec;
        /// <summary>
        /// Display-unit spec; it can be null even when m_unitSpec is set, and then values are shown
        /// in the stored unit.
        /// </summary>
        protected UnitsNet2.DisplayUnitSpecification m_displayUnitSpec;

        /// <summary>
        /// Edits in the display unit while m_value stays in the stored unit. The editor is seeded
        /// with GetDisplayValue(m_value), and a changed result is converted back through
        /// SetFromDisplayValue.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal virtual unsafe bool EditTextSymbol(Bentley.DgnPlatform.DgnButtonEvent* ev)
        {
            bool edited = false;

            // The editor receives the display precision, unlike the editor created in
            // EcFloatEditControl.
            FloatEditor editor = new FloatEditor(m_displayPrecision);
            editor.PropertyValue = this.GetDisplayValue(m_value);
            //Get the editor to show where the mouse is !
            System.Drawing.Point loc = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point currLoc = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point editorLoc = new System.Drawing.Point(currLoc.X, loc.Y);
            editor.globalLocation = editorLoc;
            // Modal: control returns only after the editor closes, so PropertyValue holds the
            // user's final entry.
            editor.ShowDialog();

            double currValue = this.GetDisplayValue(m_value);
            // The editor holds a display-unit value, so currValue is converted to the display unit
            // before the two are compared.
            if (currValue != editor.PropertyValue)
            {
                // Example: stored metres, displayed millimetres, user enters 2500, so m_value
                // becomes 2.5.
                SetFromDisplayValue(editor.PropertyValue);
                m_valueChanged = true;
                edited = true;
            }
            return edited;
        }

        /// <summary>
        /// Unit vector pointing from m_textPlanePoint to the manipulator origin; it is recomputed
        /// on every read.
        /// </summary>
        protected Bentley.GeometryNET.DVector3d VectorOfLocation
        {
            get
            {
                Bentley.GeometryNET.DPoint3d manipulatorOrigin = this.ManipulatorOrigin;
                Bentley.GeometryNET.DVector3d locVector = new Bentley.GeometryNET.DVector3d(m_textPlanePoint, manipulatorOrigin);
                locVector.NormalizeInPlace();
                return locVector;
            }
        }

        /// <summary>
        /// Expects dValue in the stored unit and converts it to the display unit before formatting.
        /// The result is the number, a space and the unit label when a unit exists, otherwise just
        /// the number.
        /// </summary>
        protected virtual string GetValueString(double dValue)
        {
            string valStr;
            // Builds a composite format item body. With a precision of 3, fmt is "0:F3", so the
            // pattern becomes "{0:F3}" and 2.5 formats as "2.500".
            string fmt = string.Format("0:F{0:D}", m_displayPrecision);


            if (null != m_unitSpec && null != m_unitSpec.Unit)
            {
                if (null != m_displayUnitSpec && null != m_displayUnitSpec.DisplayUnit)
                {
                    // Converts only when both specs carry a unit. A display spec without a
                    // DisplayUnit leaves the value in the stored unit.
                    dValue = m_displayUnitSpec.DisplayUnit.ConvertFrom(dValue, m_unitSpec.Unit);
                }
                // A unit with no display spec uses the fixed format from m_displayPrecision.
                if (null == m_displayUnitSpec)//We cannot get a display unit specification for the super elevation prop though it has a UnitSpecification
                {
                    valStr = string.Format("{" + fmt + "}", dValue);
                }
                else
                {
                    // When a display spec exists, its format string replaces m_displayPrecision.
                    valStr = dValue.ToString(m_displayUnitSpec.DisplayFormatString, CultureInfo.CurrentCulture);
                }
                valStr += " ";//Append space to give better apearence
                // Picks the label of the unit the number is actually in after the conversion step
                // above.
                if (null != m_displayUnitSpec && null != m_displayUnitSpec.DisplayUnit)
                {
                    valStr += m_displayUnitSpec.DisplayUnit.ShortLabel;
                }
                else
                {
                    valStr += m_unitSpec.Unit.ShortLabel;
                }
                return valStr;
            }
            // Without a stored unit, no label is added.
            return string.Format("{" + fmt + "}", dValue);
        }

        /// <summary>
        /// Converts a stored-unit value to the display unit; it returns the input unchanged unless
        /// both a stored unit and a display unit exist.
        /// </summary>
        protected double GetDisplayValue(double dValue)
        {
            if (null != m_unitSpec && null != m_unitSpec.Unit)
            {
                if (null != m_displayUnitSpec && null != m_displayUnitSpec.DisplayUnit)
                {
                    dValue = m_displayUnitSpec.DisplayUnit.ConvertFrom(dValue, m_unitSpec.Unit);
                }
                return dValue;
            }
            return dValue;
        }

        /// <summary>
        /// Prepare the object or instance to set itself from a given 'display value'. This means
        /// the acceptable value as per the display unit specification - if it exists
        /// Convert the provided display value into a system unit (as defined by the unit specification)
        /// and set it in 'm_value' for later transfer to the instance or object
        /// </summary>
        /// <param name="dValue"></param>
        protected void SetFromDisplayValue(double dValue)
        {
            // Without a stored unit, the number is taken as is, matching GetDisplayValue's
            // pass-through, so a round trip does not change the value.
            if (null == m_unitSpec || null == m_unitSpec.Unit)
            {
                m_value = dValue;
                return;
            }
            // Only reached with a stored unit, so m_unitSpec.Unit can be dereferenced below.
            if (null != m_displayUnitSpec && null != m_displayUnitSpec.DisplayUnit)
            {
                // This is the inverse of the conversion in GetDisplayValue, from the display unit
                // back to the stored unit.
                dValue = m_unitSpec.Unit.ConvertFrom(dValue, m_displayUnitSpec.DisplayUnit);
            }
            m_value = dValue;
        }

        /// <summary>
        /// Called first in every constructor, so each field a constructor does not set keeps these
        /// defaults.
        /// </summary>
        protected void Init()
        {
            m_valueChanged = false;

            m_value = 0.0;
            // Constructors without a precision argument keep 3 decimals.
            m_displayPrecision = 3;
            m_justification = Bentley.DgnPlatform.TextElementJustification.CenterBaseline;
            ColorIndexValue = 3;
            m_userPrefix = "";

            m_unitSpec = null;
            m_displayUnitSpec = null;

        }//End Init


        //Constructors and Destructors
        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, int colorIndex, double editValue, int precision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textOrigin, userID)
        {
            // The base receives the text origin and user ID; the rest of the state is copied after
            // Init.
            bool nonRetValue = false;
            try
            {
                // Must run before the assignments below, otherwise its defaults would overwrite
                // the arguments.
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                m_justification = just;
                ColorIndexValue = colorIndex;
                m_userPrefix = userPrefix;
                nonRetValue = true;
            }
            finally
            {
                // Runs only when something in the try threw; the base part is disposed before the
                // exception propagates.
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 1 FloatEditControl

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, int colorIndex, double editValue, int precision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textOrigin, userID)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                m_justification = just;
                ColorIndexValue = colorIndex;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 2 FloatEditControl

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, double editValue, int precision, int userID, Bentley.DgnPlatform.TextElementJustification just)
        : base(textOrigin, userID)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                m_justification = just;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of constructor 3 FloatEditControl

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, int colorIndex, double editValue, int precision)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                ColorIndexValue = colorIndex;
                m_userPrefix = userPrefix;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }//End of Constructor 4 FloatEditControl

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, int colorIndex, double editValue, int precision)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                ColorIndexValue = colorIndex;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 5

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, double editValue, int precision)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_displayPrecision = precision;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 6

        /// <summary>
        /// This base call takes no user ID, so the ID and type are set through properties
        /// afterwards.
        /// </summary>
        public FloatEditControl(int userID, int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, int colorIndex, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                ColorIndexValue = colorIndex;
                m_userPrefix = userPrefix;
                // Set after base(textOrigin) because that overload is not given the ID.
                this.UserID = userID;
                this.UserType = userType;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 7

        public FloatEditControl(int userID, int userType, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_userPrefix = userPrefix;
                this.UserID = userID;
                this.UserType = userType;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 8

        public FloatEditControl(int userID, Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_userPrefix = userPrefix;
                this.UserID = userID;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 9

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, int colorIndex, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                ColorIndexValue = colorIndex;
                m_userPrefix = userPrefix;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 10

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, int colorIndex, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                ColorIndexValue = colorIndex;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 11

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, string userPrefix, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                m_userPrefix = userPrefix;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 12

        public FloatEditControl(Bentley.GeometryNET.DPoint3d textPlanePoint, Bentley.GeometryNET.DPoint3d textOrigin, Bentley.GeometryNET.DVector3d textDirectionVector, double editValue)
        : base(textOrigin)
        {
            bool nonRetValue = false;
            try
            {
                Init();
                m_textPlanePoint = textPlanePoint;
                m_textDirectionVector = textDirectionVector;
                m_value = editValue;
                nonRetValue = true;
            }
            finally
            {
                if (!nonRetValue)
                    base.Dispose(true);
            }
        }  //End of Constructor 13

        /// <summary>
        /// Both paths forward the flag to base.Dispose; the finally makes the disposing path call
        /// it despite the return.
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

        /// <summary>
        /// Marks this manipulator as a text sprite.
        /// </summary>
        public override ManipulatorKind ManipulatorType()
        {
             return ManipulatorKind.TEXT_SPRITE;
        }

        /// <summary>
        /// Caches the stored-unit and display-unit specs for propVal. It returns true only when
        /// both were found. A non-double property leaves the existing specs untouched.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetUnitsFromECProperty(ECInstanceNet2.IECInstance instance, ECInstanceNet2.IECPropertyValue propVal)
        {
            if (null != propVal && propVal.Type == Bentley.ECObjects.ECObjects.DoubleType)
            {
                // Assigned even if it has no unit, in which case later conversions are skipped.
                this.m_unitSpec = Bentley.ECObjects.Units.ECSchemaUnitsManager.GetManagerForSchema(instance.ClassDefinition.Schema).GetUnitSpecification(propVal);
                if (null != this.m_unitSpec && null != this.m_unitSpec.Unit)
                {
                    this.m_displayUnitSpec = Bentley.ECObjects.Units.UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propVal, this.m_unitSpec, CultureInfo.CurrentCulture);
                    // A false return here still leaves m_unitSpec set, so the label uses the
                    // stored unit.
                    return null != this.m_displayUnitSpec;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Sets m_value from millimetres in the stored unit. It returns false, leaving m_value
        /// unchanged, when there is no unit or the unit is not convertible with millimetres.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetValueFromMM(double mmValue)
        {
            if (null != this.m_unitSpec && null != this.m_unitSpec.Unit)
            {
                if (this.m_unitSpec.Unit.CanConvertBetween(UnitsNet2.StandardUnits.MILLIMETRE))
                {
                    // Example: a stored unit of metres and an mmValue of 2500 give m_value 2.5.
                    this.m_value = this.m_unitSpec.Unit.ConvertFrom(mmValue, UnitsNet2.StandardUnits.MILLIMETRE);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns m_value in millimetres, or 0.0 when there is no convertible unit. Callers cannot
        /// tell that case from a real zero.
        /// </summary>
        public double GetValueAsMM()
        {
            if (null != this.m_unitSpec && null != this.m_unitSpec.Unit)
            {
                if (this.m_unitSpec.Unit.CanConvertBetween(UnitsNet2.StandardUnits.MILLIMETRE))
                {
                    // Example: m_value 2.5 in metres returns 2500.
                    return UnitsNet2.StandardUnits.MILLIMETRE.ConvertFrom(this.m_value, this.m_unitSpec.Unit);
                }
                else
                    return 0.0;
            }
            else
                return 0.0;
        }

        /// <summary>
        /// Same path as GetValueAsMM, then converts millimetres to UORs. It also returns 0.0 when
        /// the unit is missing or not convertible.
        /// </summary>
        public double GetValueAsUOR()
        {
            if (null != this.m_unitSpec && null != this.m_unitSpec.Unit)
            {
                if (this.m_unitSpec.Unit.CanConvertBetween(UnitsNet2.StandardUnits.MILLIMETRE))
                {
                    double valueInMM = UnitsNet2.StandardUnits.MILLIMETRE.ConvertFrom(this.m_value, this.m_unitSpec.Unit);
                    // The UOR scale comes from DgnECInstance.GetUORFromMM.
                    return DgnECInstance.GetUORFromMM(valueInMM);
                }
                else
                    return 0.0;
            }
            else
                return 0.0;
        }


        //High Level Functions
        public double PropertyValue { get { return m_value; } set { m_value = value; } }
        /// <summary>
        /// Set true only by EditTextSymbol after a changed edit, or by subclasses. Init clears it
        /// at construction.
        /// </summary>
        public bool ValueChanged { [return: MarshalAs(UnmanagedType.U1)]get { return this.m_valueChanged; } [param: MarshalAs(UnmanagedType.U1)]protected set { this.m_valueChanged = value; } }
        /// <summary>
        /// Exposes ColorIndexValue directly; nothing in this class redraws on set.
        /// </summary>
        public int ColorIndex { get { return ColorIndexValue; } set { ColorIndexValue = value; } }
    }
}
