/*
 * Stores LegWitness entries and looks them up by witness type, ignoring case. The three-argument
 * Add works as an upsert: it updates the leg and substitute leg names of an existing type, or
 * appends a new witness, so that path keeps one entry per type. SetSubstLegName and
 * GetLegNameFromWitnessType then update or read that entry by type. The typed Add and Insert skip
 * this check and can add a second entry for the same type.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Consolidation
{
    [Guid("3219488B-E1AF-4577-B7E1-43A1365572A2")]
    public class LegWitnessCollection : CollectionBase
    {
        public new const string GuidDef = "3219488B-E1AF-4577-B7E1-43A1365572A2";

        public void Add(LegWitness value)
        {
            List.Add(value);
        }

        public bool Contains(LegWitness value)
        {
            return List.Contains(value);
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(LegWitness value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, LegWitness value)
        {
            List.Insert(index, value);
        }

        public new LegWitness this[int index]
        {
            get
            {
                return (LegWitness)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Remove(LegWitness value)
        {
            List.Remove(value);
        }

        public LegWitnessCollection()
        {
        }

        /// <summary>
        /// An empty LegName returns without any change. Null counts as empty here, because
        /// CompareString treats null as empty. An existing witness of that type therefore keeps its
        /// old names. Example: Add("Top","A","B") followed by Add("TOP","C","D") leaves one witness
        /// with LegName C and SubstLegName D.
        /// </summary>
        public void Add(string WitnessType, string LegName, string SubstLegName)
        {
            LegWitness aWitness = null;
            if (Operators.CompareString(LegName, string.Empty, false) == 0)
            {
                // No witness will be found
                return;
            }
            foreach (LegWitness aWitness_loopVariable in this)
            {
                aWitness = aWitness_loopVariable;
                if (Operators.CompareString(Strings.LCase(aWitness.WitnessType), Strings.LCase(WitnessType), false) == 0)
                {
                    // type exists - replace advisory information
                    aWitness.LegName = LegName;
                    aWitness.SubstLegName = SubstLegName;
                    return;
                }
            }
            // type does not exist - add new
            this.Add(new LegWitness(WitnessType, LegName, SubstLegName));
        }

        /// <summary>
        /// Does nothing when no witness has the type; only the first match is updated.
        /// </summary>
        public void SetSubstLegName(string WitnessType, string SubstLegName)
        {
            LegWitness aWitness = null;
            foreach (LegWitness aWitness_loopVariable in this)
            {
                aWitness = aWitness_loopVariable;
                if (Operators.CompareString(Strings.LCase(aWitness.WitnessType), Strings.LCase(WitnessType), false) == 0)
                {
                    // witness found, update the substitutionleg name
                    aWitness.SubstLegName = SubstLegName;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns string.Empty when no witness has the type; otherwise returns the LegName of the
        /// first case-insensitive match.
        /// </summary>
        public string GetLegNameFromWitnessType(string WitnessType)
        {
            LegWitness aWitness = null;
            foreach (LegWitness aWitness_loopVariable in this)
            {
                aWitness = aWitness_loopVariable;
                if (Operators.CompareString(Strings.LCase(aWitness.WitnessType), Strings.LCase(WitnessType), false) == 0)
                {
                    return aWitness.LegName;
                }
            }
            return string.Empty;
        }
    }
}
