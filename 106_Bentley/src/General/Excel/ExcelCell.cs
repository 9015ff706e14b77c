/*
 * Wraps an Excel cell or range object, its font and its conditional formats in typed classes that
 * read and write properties by name through the helpers inherited from ExcelBase. Each wrapper
 * keeps the underlying object in m_excelObject, which the constructors set. Properties that return
 * another wrapper (Font, EntireRow, EntireColumn, FormatConditions) build a new one on each access
 * around whatever GetProperty returns. ExcelRange extends ExcelCell with range-only members, and
 * ExcelColumn and ExcelRow reuse ExcelRange unchanged.
 */
using System;

namespace Bentley.General.Excel
    {    
    public class ExcelCell : ExcelBase
        {
        internal ExcelCell () { }
        internal ExcelCell (object excelCell)
            {
            m_excelObject = excelCell;
            }
   
        /// <summary>
        /// The getter reads "Value", which comes back as a string, while the setter writes
        /// "Value2".
        /// </summary>
        public string Value
            {
            get {
                return GetStringProperty ("Value", null);
                }
            set {
                SetProperty ("Value2", value);
                }
            }
            
        public ExcelFont Font
            {
            get {
                return new ExcelFont (GetProperty ("Font", null));
                }
            }
            
        public HorizontalAlignment HorizontalAlignment
            {
            get {
                // A null result falls back to Left. A value that does not parse leaves i at 0,
                // which is then cast to the enum as 0.
                object value = GetProperty ("HorizontalAlignment", null);
                if (value == null)
                    return Bentley.General.Excel.HorizontalAlignment.Left;
                int i;
                int.TryParse (value.ToString (), out i);
                return (HorizontalAlignment)i;
                }
            set {
                // The enum is written as its underlying int, so its numbers must match the ones
                // the wrapped object uses.
                SetProperty ("HorizontalAlignment", (int)value);
                }
            }

        public bool WrapText
            {
            get {
                return GetBoolProperty ("WrapText", null);
                }
            set {
                SetProperty ("WrapText", value);
                }
            }

        public string NumberFormat
            {
            get {
                return GetStringProperty ("NumberFormat", null);
                }
            set {
                SetProperty ("NumberFormat", value);
                }
            }
            
        public ExcelRow EntireRow
            {
            get {
                return new ExcelRow (GetProperty ("EntireRow", null));
                }
            }
        
        public ExcelColumn EntireColumn
            {
            get {
                return new ExcelColumn (GetProperty ("EntireColumn", null));
                }
            }
            
        public string Address
            {
            get {
                return GetStringProperty ("Address", null);
                }
            }
            
        public ExcelFormatConditions FormatConditions
            {
            get {
                return new ExcelFormatConditions (GetProperty ("FormatConditions", null));
                }
            }
        }
    
    public class ExcelRange : ExcelCell
        {
        /// <summary>
        /// The parameterless ExcelCell constructor runs first, and then this one stores the wrapped
        /// range.
        /// </summary>
        internal ExcelRange (object excelRange)
            {
            m_excelObject = excelRange;
            }
            
        public bool Hidden
            {
            get {
                return GetBoolProperty ("Hidden", null);
                }
            set {
                SetProperty ("Hidden", value);
                }
            }
            
        public int Count
            {
            get {
                return GetIntProperty ("Count", null);
                }
            }
        
        /// <summary>
        /// The method name is passed exactly as "Autofit".
        /// </summary>
        public void AutoFit ()
            {
            InvokeMethod ("Autofit", null);
            }
        /// <summary>
        /// Unlike the Value setter, this takes any object and writes it to "Value2" without
        /// converting it to a string first.
        /// </summary>
        public void SetValue (object value)
            {
            SetProperty ("Value2", value);
            }
        
        public int Column
            {
            get {
                return GetIntProperty ("Column", null);
                }
            }
            
        public int Row
            {
            get {
                return GetIntProperty ("Row", null);
                }
            }
        }
    
    public class ExcelColumn : ExcelRange
        {
        /// <summary>
        /// Only forwards to ExcelRange, so a column or row is handled exactly like any other range.
        /// </summary>
        internal ExcelColumn (object excelColumn) : base (excelColumn) { }
        }

    public class ExcelRow : ExcelRange
        {
        internal ExcelRow (object excelRow) : base (excelRow) { }
        }
    
    public class ExcelFont : ExcelBase
        {    
        private ExcelFont () { }
        internal ExcelFont (object excelFont) 
            {
            m_excelObject = excelFont;
            }
            
        public bool Bold
            {
            get {
                return GetBoolProperty ("Bold", null);
                }
            set {
                SetProperty ("Bold", value);
                }
            }        
            
        public System.Drawing.Color Color
            {
            get {
                // The colour is one packed int with red in the low byte, then green, then blue.
                // For example, 65280 gives R = 0, G = 255 and B = 0. A null value gives Black.
                object value = GetProperty ("Color", null);
                if (value == null)
                    return System.Drawing.Color.Black;
                int i = 0;
                int.TryParse (value.ToString (), out i);
                return System.Drawing.Color.FromArgb (i % 256, (i / 256) % 256, (i / 256 / 256) % 256);
                }
            set {
                // Packs the colour back as B*65536 + G*256 + R, so alpha is dropped. Red(255,0,0)
                // is stored as 255.
                int value2 = (value.B * 256 * 256) + (value.G * 256) + value.R;
                SetProperty ("Color", value2);
                }
            }
        }
        
    public class ExcelFormatConditions : ExcelBase
        {
        private ExcelFormatConditions () { }
        internal ExcelFormatConditions (object excelConditions)
            {
            m_excelObject = excelConditions;
            }

        public int Count
            {
            get {
                return GetIntProperty ("Count", null);
                }
            }
        public ExcelFormatCondition this[int i]
            {
            get {
                // The index is 1-based and is checked against Count, which reads the property
                // again on every access. Any value outside 1..Count throws before "Item" is
                // called.
                if (i < 1 || i > Count)
                    throw new ArgumentException ("i");
                return new ExcelFormatCondition (InvokeMethod ("Item", i));
                }
            }
        
        public ExcelFormatCondition Add (FormatConditionType type, FormatConditionOperator op, object formula)
            {
            // Both enums are passed as ints and the formula is passed unchanged. The new condition
            // is wrapped from whatever "Add" returns.
            return new ExcelFormatCondition (InvokeMethod ("Add", (int)type, (int) op, formula));
            }
        }
    }
