/*
 * Wraps one tasShapeEqRow that holds a shape rule: its shape key, rule number, leg name, error
 * level and equation. Each property reads and writes that row directly. Constructors either adopt
 * a caller's row or create a detached row from a temporary table. Shape's Save copies a detached
 * row into its dataset and then repoints ShapeRuleRow at the new row.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.DAL.ShapeDSTableAdapters;

namespace welvaLix.PC.Shape
{
    [ClassInterface(ClassInterfaceType.None), Guid("F3598E07-CD46-4261-AA49-39F53948876C"), ComClass(ShapeRule.ClassId, ShapeRule.InterfaceId, ShapeRule.EventsId)]
    public class ShapeRule : ShapeRule._ShapeRule
    {
        #region "COM GUIDs"
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "F3598E07-CD46-4261-AA49-39F53948876C";
        public const string InterfaceId = "F12E9288-8D9E-4a12-A160-7A0F27D22AF2";
        public const string EventsId = "1361E254-8787-4c80-ADE2-9511D6405ECC";
        #endregion

        #region "Member Variables"
        string strErrorLevel;
        /// <summary>
        /// The only data store for the rule. Replacing it through ShapeRuleRow changes which row
        /// every property reads and writes.
        /// </summary>
        ShapeDS.tasShapeEqRow m_ShapeRuleData;
        #endregion

        #region "Properties"

        public int ShpNameKey
        {
            get { return m_ShapeRuleData.ShpNameKey; }
            set { m_ShapeRuleData.ShpNameKey = value; }
        }

        public int RuleNum
        {
            get { return m_ShapeRuleData.RuleNum; }
            set { m_ShapeRuleData.RuleNum = value; }
        }

        public string LegName
        {
            get { return m_ShapeRuleData.LegName; }
            set { m_ShapeRuleData.LegName = value; }
        }

        public string ErrorLevel
        {
            get { return m_ShapeRuleData.ErrorLevel; }
            set { m_ShapeRuleData.ErrorLevel = value; }
        }

        public string Equation
        {
            get { return m_ShapeRuleData.Equation; }
            set { m_ShapeRuleData.Equation = value; }
        }
        /// <summary>
        /// LegName "A" with Equation "B+C" gives "Dim[A]=B+C". The setter discards its value, so
        /// this text changes only through LegName and Equation.
        /// </summary>
        public string FormattedEquation
        {
            get
            {
                var tempLoopVar_str = new StringBuilder();
                tempLoopVar_str.Append("Dim[");
                tempLoopVar_str.Append(LegName);
                tempLoopVar_str.Append("]=");
                tempLoopVar_str.Append(Equation);
                return tempLoopVar_str.ToString();
            }
            set
            {
            }
        }
        #endregion

        #region "Constructors"
        public ShapeRule()
        {

            // The row comes from a standalone table that is disposed right after. Its
            // Table.DataSet is null, which Save uses to treat the rule as new.
            ShapeDS.tasShapeEqDataTable dt = new ShapeDS.tasShapeEqDataTable();
            m_ShapeRuleData = dt.NewtasShapeEqRow();

            strErrorLevel = " ";
            dt.Dispose()
;
        }

        public ShapeRule(ShapeDS.tasShapeEqRow RuleInfo)
        {
            // Adopts the caller's row without copying it. Edits through this rule change that row
            // and any dataset that holds it.
            m_ShapeRuleData = RuleInfo;
        }

        public ShapeRule(ShapeRule RuleInfo)
        {

            // Copies the five column values into a fresh detached row, so the copy and RuleInfo
            // can change independently.
            ShapeDS.tasShapeEqDataTable dt = new ShapeDS.tasShapeEqDataTable();
            m_ShapeRuleData = dt.NewtasShapeEqRow();

            ShapeRule tempRefParam = RuleInfo;
            ShpNameKey = tempRefParam.ShpNameKey;
            LegName = tempRefParam.LegName;
            RuleNum = tempRefParam.RuleNum;
            ErrorLevel = tempRefParam.ErrorLevel;
            Equation = tempRefParam.Equation;

            dt.Dispose()
;
        }

        public ShapeRule(int ShpNameKey, int RuleNum, string LegName, string ErrorLevel, string Equation)
        {

            // Like the parameterless constructor, this builds a detached row and then fills it
            // from the arguments.
            ShapeDS.tasShapeEqDataTable dt = new ShapeDS.tasShapeEqDataTable();
            m_ShapeRuleData = dt.NewtasShapeEqRow();

            this.ShpNameKey = ShpNameKey;
            this.RuleNum = RuleNum;
            this.LegName = LegName;
            this.ErrorLevel = ErrorLevel;
            this.Equation = Equation;
            dt.Dispose()
;
        }
        #endregion

        /// <summary>
        /// Shape's Save reads the row through this property and replaces it with the row added to
        /// tasShapeEq.
        /// </summary>
        protected internal ShapeDS.tasShapeEqRow ShapeRuleRow
        {
            get { return m_ShapeRuleData; }
            set { m_ShapeRuleData = value; }
        }

        [Guid(InterfaceId), ComVisible(true)]
        public interface _ShapeRule
        {

            /// <summary>
            /// The DispIds fix the dispatch numbers that COM clients use. ShapeRuleRow is not
            /// exposed.
            /// </summary>
            [DispId(1)]
            int ShpNameKey { get; set; }

            [DispId(2)]
            int RuleNum { get; set; }

            [DispId(3)]
            string LegName { get; set; }

            [DispId(4)]
            string ErrorLevel { get; set; }

            [DispId(5)]
            string Equation { get; set; }

            [DispId(6)]
            string FormattedEquation { get; set; }
        }

    }
}
