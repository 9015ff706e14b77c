/*
 * Subclasses ShapeRule, adding a constructor that copies LegName, Equation, ErrorLevel,
 * FormattedEquation, RuleNum and ShpNameKey from an existing rule.
 */
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Consolidation
{
    [Guid("F142B6BD-9566-46b4-BB80-3AEF11028D54")]
    public class MyShapeRule : ShapeRule
    {
        public new const string GuidDef = "F142B6BD-9566-46b4-BB80-3AEF11028D54";

        public MyShapeRule() : base()
        {
        }

        /// <summary>
        /// The base constructor runs first; members not listed below, such as ShapeRuleRow, keep
        /// the values it sets.
        /// </summary>
        public MyShapeRule(ShapeRule NewRule)
            : this()
        {
            this.LegName = NewRule.LegName;
            this.Equation = NewRule.Equation;
            this.ErrorLevel = NewRule.ErrorLevel;
            this.FormattedEquation = NewRule.FormattedEquation;
            this.RuleNum = NewRule.RuleNum;
            this.ShpNameKey = NewRule.ShpNameKey;
        }
    }
}
