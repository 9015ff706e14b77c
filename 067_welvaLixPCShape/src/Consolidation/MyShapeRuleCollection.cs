/*
 * Holds MyShapeRule entries and answers two questions about their Equation text: whether any rule
 * still has one, and which rule carries a given equation. Both lookups scan in list order and stop
 * at the first hit.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Consolidation
{
    [Guid("2A0558B2-12B1-4709-972C-1E548B98FF74")]
    public class MyShapeRuleCollection : CollectionBase
    {
        public new const string GuidDef = "2A0558B2-12B1-4709-972C-1E548B98FF74";

        public void Add(MyShapeRule value)
        {
            List.Add(value);
        }

        public bool Contains(MyShapeRule value)
        {
            return List.Contains(value);
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(MyShapeRule value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, MyShapeRule value)
        {
            List.Insert(index, value);
        }

        public new MyShapeRule this[int index]
        {
            get
            {
                return (MyShapeRule)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Remove(MyShapeRule value)
        {
            List.Remove(value);
        }

        public MyShapeRuleCollection()
        {
        }

        /// <summary>
        /// Returns true as soon as one rule has a non-empty Equation. An empty collection gives
        /// false, as do rules whose Equation is empty or null, since CompareString treats null as
        /// empty.
        /// </summary>
        public bool UnhandledRuleExists()
        {
            MyShapeRule aRule = null;
            foreach (MyShapeRule aRule_loopVariable in this)
            {
                aRule = aRule_loopVariable;
                if (Operators.CompareString(aRule.Equation, string.Empty, false) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lower-cases both sides before comparing, so "X+Y" finds a rule stored as "x+y". Returns
        /// the first such rule, or null when none matches.
        /// </summary>
        public MyShapeRule GetRuleFromEquation(string Equation)
        {

            MyShapeRule Result = null;

            foreach (MyShapeRule aRule in this)
            {
                if (Operators.CompareString(Strings.LCase(aRule.Equation), Strings.LCase(Equation), false) == 0)
                {
                    Result = aRule;
                    return Result;
                }
            }

            return null;
        }
    }
}
