/*
 * Holds one equation rule as five plain values and moves them between three forms: a shape key, a
 * leg name, a rule number, an error level and the equation text. Each Copy overload, and the
 * constructor that calls it, reads the five values from another instance, a ShapeRule or a
 * tasShapeEqRow of the typed ShapeDS data set. Save goes the other way and adds a fresh row to
 * that data set's tasShapeEq table. COM clients see the class only through the nested _ShapeDataEq
 * interface, whose members mirror the public ones here.
 */
using System;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.DAL;

namespace welvaLix.PC.Shape.ShapeData
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so clients reach the
    /// object only through _ShapeDataEq. The three ids given to ComClass repeat the ClassId,
    /// InterfaceId and EventsId constants below, so any change must be made in both places.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), System.Runtime.InteropServices.Guid("DDFAB98F-B123-40a7-AD99-F48490088EF4"), Microsoft.VisualBasic.ComClass("DDFAB98F-B123-40a7-AD99-F48490088EF4", "64F06E07-C742-488e-913B-CA6510FBAB04", "7154196B-270C-4db7-AA32-B5E8EE52F630")]
    public class ShapeDataEq : ShapeDataEq._ShapeDataEq
    {

        #region  GUIDs 

        public const string ClassId = "DDFAB98F-B123-40a7-AD99-F48490088EF4";
        public const string InterfaceId = "64F06E07-C742-488e-913B-CA6510FBAB04";
        public const string EventsId = "7154196B-270C-4db7-AA32-B5E8EE52F630";

        #endregion 

        #region  Private Variables 

        /// <summary>
        /// These fields keep their defaults, zero for the ints and null for the strings, until a
        /// setter or Copy fills them, because the parameterless constructor sets nothing.
        /// </summary>
        private int m_ShpNameKey;
        private string m_LegName;
        private int m_RuleNum;
        private string m_ErrorLevel;
        private string m_Equation;

        #endregion 

        #region  Properties 

        public int ShpNameKey
        {
            get
            {
                return m_ShpNameKey;
            }
            set
            {
                m_ShpNameKey = value;
            }
        }

        public string LegName
        {
            get
            {
                return m_LegName;
            }
            set
            {
                m_LegName = value;
            }
        }

        public int RuleNum
        {
            get
            {
                return m_RuleNum;
            }
            set
            {
                m_RuleNum = value;
            }
        }

        public string ErrorLevel
        {
            get
            {
                return m_ErrorLevel;
            }
            set
            {
                m_ErrorLevel = value;
            }
        }

        public string Equation
        {
            get
            {
                return m_Equation;
            }
            set
            {
                m_Equation = value;
            }
        }

        #endregion 

        #region  Methods 

        /// <summary>
        /// Every Copy overload overwrites all five fields, reading each source property once. A
        /// null source throws NullReferenceException on the first read, before any field changes.
        /// Since the values are ints and strings, the copy shares no mutable state with its source.
        /// </summary>
        public void Copy(ShapeDataEq Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            RuleNum = source.RuleNum;
            ErrorLevel = source.ErrorLevel;
            Equation = source.Equation;
        }

        public void Copy(ShapeRule Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            RuleNum = source.RuleNum;
            ErrorLevel = source.ErrorLevel;
            Equation = source.Equation;
        }

        public void Copy(ShapeDS.tasShapeEqRow Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            RuleNum = source.RuleNum;
            ErrorLevel = source.ErrorLevel;
            Equation = source.Equation;
        }

        public ShapeDataEq() : base()
        {
            
        }

        /// <summary>
        /// Each copy constructor runs the empty default constructor first and then the matching
        /// Copy, so the new object starts with the source's five values.
        /// </summary>
        public ShapeDataEq(ShapeDataEq Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataEq(ShapeRule Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataEq(ShapeDS.tasShapeEqRow Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Each call adds exactly one row. NewtasShapeEqRow builds a detached row with the table's
        /// schema, all five values are written into it, and only then does AddtasShapeEqRow attach
        /// it. The row must come from the same table it is added to, which is why both calls go
        /// through ShapeDataSet.tasShapeEq. Saving the same object twice gives two rows, because
        /// nothing looks for an existing row to update.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            ShapeDS.tasShapeEqRow NewRow = default;
            NewRow = ShapeDataSet.tasShapeEq.NewtasShapeEqRow();
            {
                var withBlock = NewRow;
                withBlock.ShpNameKey = ShpNameKey;
                withBlock.LegName = LegName;
                withBlock.RuleNum = RuleNum;
                withBlock.ErrorLevel = ErrorLevel;
                withBlock.Equation = Equation;
            }
            ShapeDataSet.tasShapeEq.AddtasShapeEqRow(NewRow);
        }

        #endregion

        #region  Interfaces 

        /// <summary>
        /// Late-bound COM callers dispatch by these DispId numbers, and a property's getter and
        /// setter share its id. Renumbering or reusing an id sends existing callers to a different
        /// member.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("64F06E07-C742-488e-913B-CA6510FBAB04")]
        public interface _ShapeDataEq
        {
            #region  Public Properties 
            [System.Runtime.InteropServices.DispId(1)]
            int ShpNameKey { [System.Runtime.InteropServices.DispId(1)] get; [System.Runtime.InteropServices.DispId(1)] set; }
            [System.Runtime.InteropServices.DispId(2)]
            string LegName { [System.Runtime.InteropServices.DispId(2)] get; [System.Runtime.InteropServices.DispId(2)] set; }
            [System.Runtime.InteropServices.DispId(3)]
            int RuleNum { [System.Runtime.InteropServices.DispId(3)] get; [System.Runtime.InteropServices.DispId(3)] set; }
            [System.Runtime.InteropServices.DispId(4)]
            string ErrorLevel { [System.Runtime.InteropServices.DispId(4)] get; [System.Runtime.InteropServices.DispId(4)] set; }
            [System.Runtime.InteropServices.DispId(5)]
            string Equation { [System.Runtime.InteropServices.DispId(5)] get; [System.Runtime.InteropServices.DispId(5)] set; }
            #endregion 

            #region  Public Methods 
            [System.Runtime.InteropServices.DispId(6)]
            void Copy(ShapeDataEq Other);
            [System.Runtime.InteropServices.DispId(7)]
            void Copy(ShapeRule Other);
            [System.Runtime.InteropServices.DispId(8)]
            void Copy(ShapeDS.tasShapeEqRow Other);
            [System.Runtime.InteropServices.DispId(9)]
            void Save(ShapeDS ShapeDataSet);
            #endregion 
        }

        #endregion
    }

}
