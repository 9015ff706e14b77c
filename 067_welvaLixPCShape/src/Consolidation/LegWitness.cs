/*
 * Holds one witness entry: its type code, the leg it belongs to, and an optional substitute leg
 * name. IsSubstituted is derived from the last two. Each field starts as an empty string.
 */
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Consolidation
{
    public class LegWitness
    {
        private string m_WitnessType;
        private string m_LegName;
        private string m_SubstLegName;
        
        public string WitnessType
        {
            get { return m_WitnessType; }
            set { m_WitnessType = value; }
        }
        public string LegName
        {
            get { return m_LegName; }
            set { m_LegName = value; }
        }
        public string SubstLegName
        {
            get { return m_SubstLegName; }
            set { m_SubstLegName = value; }
        }
        public bool IsSubstituted
        {
            get
            {
                // True only when a substitute is set and it names a different leg. The comparison
                // is case-sensitive because textual comparison is off. For example, LegName "A"
                // with SubstLegName "A" or "" gives false, while "B" gives true. The single &
                // evaluates both comparisons.
                if ((Operators.CompareString(SubstLegName, string.Empty, false) != 0) & (Operators.CompareString(SubstLegName, LegName, false) != 0))
                {
                    return true;
                }
                return false;
            }
        }
        public LegWitness() : base()
        {
            m_WitnessType = string.Empty;
            m_LegName = string.Empty;
            m_SubstLegName = string.Empty;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the fields are already empty strings
        /// before the arguments are assigned.
        /// </summary>
        public LegWitness(string WitnessType, string LegName, string SubstLegName) : this()
        {
            this.WitnessType = WitnessType;
            this.LegName = LegName;
            this.SubstLegName = SubstLegName;
        }
    }
}
