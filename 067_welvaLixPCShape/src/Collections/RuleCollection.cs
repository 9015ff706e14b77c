/*
 * Keeps the ShapeRule objects of a shape in list order and keeps each rule's RuleNum equal to its
 * position. Rules come from a tasShapeEqDataTable or are copied from another RuleCollection.
 * Insert, Remove and the copy constructor then call SynchRuleNumbers, which renumbers by swapping
 * in rebuilt rules and marking the displaced rows deleted. Add does not renumber, so rules
 * appended with Add keep their stored RuleNum until the next sync. Rules can also be found by leg
 * name, and COM clients use the _RuleCollection dispatch interface.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Collections
{
    [Guid("3CEF1350-2F68-4ad6-A80D-7CCD5D3106F4"), ClassInterface(ClassInterfaceType.None)]
    [ComClass(RuleCollection.ClassId, RuleCollection.InterfaceId, RuleCollection.EventsId)]
    public class RuleCollection : CollectionBase, RuleCollection._RuleCollection
    {
        public new const string ClassId = "3CEF1350-2F68-4ad6-A80D-7CCD5D3106F4";
        public new const string InterfaceId = "6B8E801E-29D9-4881-9726-072AE943C02A";
        public new const string EventsId = "E974FBD1-E0CB-4fe4-B892-217A265834A6";
        private welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqDataTable m_ShapeRulesDataTable;
        

        public void Add(ShapeRule value)
        {
            List.Add(value);
        }

        public bool Contains(ShapeRule value)
        {
            return List.Contains(value);
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(ShapeRule Value)
        {
            return List.IndexOf(Value);
        }

        /// <summary>
        /// Compares trimmed, upper-cased names, so " leg a " finds a rule whose LegName is "Leg A".
        /// Returns the position of the first match, or -1 when none matches.
        /// </summary>
        public int IndexOf(string LegName)
        {
            int Index = 0;
            int Result = -1;
            int Count = (int)List.Count - 1;
            for (Index = 0; Index <= Count; Index++)
            {
                if (Operators.CompareString(Strings.Trim(Strings.UCase(((ShapeRule)(List[Index])).LegName)), Strings.Trim(Strings.UCase(LegName)), false) == 0)
                {
                    // string is equal 
                    return Index;
                }
            }
            return Result;
        }

        /// <summary>
        /// An unknown leg name makes IndexOf return -1, and the list access then throws
        /// ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public ShapeRule get_Item(string LegName)
        {
            return (ShapeRule)List[IndexOf(LegName)];
        }

        public ShapeRule get_Item(int Index)
        {
            return (ShapeRule)List[Index];
        }

        public void set_Item(int Index, ShapeRule Value)
        {
            List[Index] = Value;
        }

        [System.Runtime.CompilerServices.IndexerName("Rule")]
        public ShapeRule this[int Index]
        {
            get { return get_Item(Index); }
            set { set_Item(Index, value); }
        }

        public void Insert(int Index, ShapeRule value)
        {
            List.Insert(Index, value);
            SynchRuleNumbers();
        }

        public void Remove(ShapeRule Value)
        {
            List.Remove(Value);
            SynchRuleNumbers();
        }

        /// <summary>
        /// Remove renumbers the remaining rules after this row has been marked, so every later rule
        /// can be rebuilt and its old row marked deleted as well.
        /// </summary>
        public void Delete(ShapeRule Value)
        {
            // mark row for deletion so it will be deleted during update process
            (Value.ShapeRuleRow).Delete();
            this.Remove(Value);
        }

        public RuleCollection(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqDataTable Rules)
        {
            m_ShapeRulesDataTable = new welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqDataTable();
            foreach (welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqRow aRuleRow in Rules)
            {
                this.Add(new ShapeRule(aRuleRow));
            }
        }

        public RuleCollection(RuleCollection Rules)
        {
            m_ShapeRulesDataTable = new welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqDataTable();
            ShapeRule aRule = new ShapeRule();
            foreach (ShapeRule aRule_loopVariable in Rules)
            {
                aRule = aRule_loopVariable;
                this.Add(new ShapeRule(aRule));
            }
            this.SynchRuleNumbers();
        }

        /// <summary>
        /// Walks from the last index down, so inserting and removing at Index never shifts the
        /// positions still to be visited. A rule whose RuleNum differs from its position is
        /// replaced in four steps. A new ShapeRule built from it is inserted at Index, which pushes
        /// the old rule to Index+1. The old rule's row is then marked deleted and the old rule is
        /// removed. Finally the new rule gets RuleNum = Index. Example: RuleNums 0, 2, 5 at
        /// positions 0, 1, 2 become 0, 1, 2, and the two mismatched rules are rebuilt.
        /// </summary>
        public void SynchRuleNumbers()
        {
            ShapeRule aRule = new ShapeRule();
            try
            {
                for (int Index = (int)List.Count - 1; Index >= 0; Index += -1)
                {
                    aRule = get_Item(Index);
                    if (aRule.RuleNum != Index)
                    {
                        List.Insert(Index, new ShapeRule(aRule));
                        (aRule.ShapeRuleRow).Delete();
                        List.Remove(aRule);
                        get_Item(Index).RuleNum = Index;
                    }
                }
            }
            catch (Exception exc)
            {
               

                // Any failure is shown in a message box and the method returns normally. The loop
                // stops at the failing rule, so rules at lower indexes keep their old numbers.
                Interaction.MsgBox((exc.Message + ("\r\n\r\n" + "An error has occurred synchronizing rules and equations.  Update may have failed")), MsgBoxStyle.Critical, "An error occurred");
                
            }
        }

        public void Clear()
        {
            base.Clear();
        }

        public int Count()
        {
            return base.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }

        public RuleCollection()
        {
            m_ShapeRulesDataTable = new welvaLix.PC.Shape.DAL.ShapeDS.tasShapeEqDataTable();
        }
        /// <summary>
        /// DispId -4 is the standard COM enumerator id, which lets late-bound clients iterate the
        /// collection with For Each.
        /// </summary>
        [Guid(InterfaceId), ComVisibleAttribute(true)]
        public interface _RuleCollection
        {
            [DispId(1)]
            void Add(ShapeRule value);
            [DispId(2)]
            bool Contains(ShapeRule value);
            [DispId(3)]
            void CopyTo(System.Array array, int iStartIndex);
            [DispId(4)]
            int IndexOf(ShapeRule Value);
            [DispId(5)]
            int IndexOf(string LegName);
            [DispId(8)]
            void Insert(int Index, ShapeRule value);
            [DispId(9)]
            void Remove(ShapeRule Value);
            [DispId(10)]
            void Delete(ShapeRule Value);
            [DispId(11)]
            void SynchRuleNumbers();
            [DispId(12)]
            void Clear();
            [DispId(13)]
            int Count();
            [DispId(-4)]
            IEnumerator GetEnumerator();
        }

    }

}
