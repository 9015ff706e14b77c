/*
 * ShapeDataNameWorker extends ShapeDataName with match-time state: a selection preference, a
 * traversal direction and SimpleComps, a reduced component list that each Copy overload rebuilds
 * or copies. Copying from a base name, a Shape or a data row resets the preference and direction
 * and rebuilds SimpleComps from Legs, while copying from another worker carries all three across.
 * The Shape overload also replaces Rules and hands each rule to the components whose leg name it
 * carries. AssignWitnessLegNames finds, through rule equations, which legs hold slope, arc and T3
 * measures, and GetWitnessValues then reads those legs' lengths, so it must run second.
 * LegNameList and LegLgthList build matching comma-separated lists that GeometryMatchString joins.
 */
using System;
// ******************************************************************************
// Imports
// ******************************************************************************
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape.ShapeCompare
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("574136F4-F8E5-4b23-94D7-A3A70F0835F5")]
    [Microsoft.VisualBasic.ComClass("574136F4-F8E5-4b23-94D7-A3A70F0835F5", "13C5C2C2-CB99-4a05-A008-0EA818B8888F", "A8A34485-5AF8-4544-B34A-0C309DBF02D8")]
    public class ShapeDataNameWorker : welvaLix.PC.Shape.ShapeData.ShapeDataName, ShapeDataNameWorker._ShapeDataNameWorker
    {
        // NOTE: the numbers below are GUIDs for COM interfaces
        public const string ClassId = "574136F4-F8E5-4b23-94D7-A3A70F0835F5";
        public const string InterfaceId = "13C5C2C2-CB99-4a05-A008-0EA818B8888F";
        public const string EventsId = "A8A34485-5AF8-4544-B34A-0C309DBF02D8";

        private int m_SelectionPreference;                  // priority when more than one covering shape is possible (0 = don't use)
        private TraverseDirection m_MatchDirection;         // direction of traverse when searching for a match
        private SimpleCompCollection m_SimpleComps;         // reduced list of Legs,Jumps & Wits

        public int SelectionPreference
        {
            get { return m_SelectionPreference; }
            set { m_SelectionPreference = value; }
        }

        public TraverseDirection MatchDirection
        {
            get { return m_MatchDirection; }
            set { m_MatchDirection = value; }
        }

        /// <summary>
        /// Lazy creation means this getter never returns null, and the setter shares the caller's
        /// collection instead of copying it.
        /// </summary>
        public SimpleCompCollection SimpleComps
        {
            get
            {
                if (m_SimpleComps == null)
                {
                    m_SimpleComps = new SimpleCompCollection();
                }

                return m_SimpleComps;
            }
            set { m_SimpleComps = value; }
        }

        /// <summary>
        /// Joins ShpNameKey, the names of non-zero legs and their lengths with colons, in forward
        /// order. For example, key K with legs A=100, B=0 and C=50 gives "K:A,C:100,50". Lengths
        /// come from double.ToString under the current culture, so the decimal separator follows
        /// machine settings.
        /// </summary>
        public string GeometryMatchString
        {
            get { return ShpNameKey + ":" + LegNameList(false).Trim() + ":" + LegLgthList(false).Trim(); }
        }

        #region " IDisposable Support "

        /// <summary>
        /// Set once Dispose(bool) has run; later calls skip the clean-up branch.
        /// </summary>
        private bool disposedValue;

        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The base clean-up runs first, then SimpleComps is disposed and dropped; a
                    // later read of SimpleComps gets a new empty collection from the lazy getter.
                    base.Dispose(disposing);
                    m_SimpleComps.Dispose();
                    m_SimpleComps = null;
                }
            }
            disposedValue = true;
        }
        #endregion

        /// <summary>
        /// For each component in Comps, clears its Rules and re-adds every rule of this name whose
        /// LegName equals the component's LegName once both are upper-cased. For example, rules for
        /// legs "a" and "B" over components A, B and C give A one rule, B one rule and C none. A
        /// rule naming no component is attached nowhere, and one matching several components is
        /// added to each.
        /// </summary>
        private void DistributeRulesToComps()
        {
            welvaLix.PC.Shape.ShapeData.ShapeDataComponent Comp;
            welvaLix.PC.Shape.ShapeData.ShapeDataEq DataEq;

            foreach (welvaLix.PC.Shape.ShapeData.ShapeDataComponent nComp in Comps)
            {
                Comp = nComp;
                Comp.Rules.Clear();
                foreach (welvaLix.PC.Shape.ShapeData.ShapeDataEq nDataEq in Rules)
                {
                    DataEq = nDataEq;
                    if (string.CompareOrdinal(DataEq.LegName.ToUpper(), Comp.LegName.ToUpper()) == 0)
                    {
                        Comp.Rules.Add(DataEq);
                    }
                }
            }
        }

        /// <summary>
        /// SimpleComps is rebuilt after base.Copy, so it comes from Legs as they stand once Other's
        /// data is in place; preference 0 and direction Undefined clear any earlier match state.
        /// </summary>
        public void Copy(welvaLix.PC.Shape.ShapeData.ShapeDataName Other)
        {
            base.Copy(Other);
            SelectionPreference = 0;
            MatchDirection = TraverseDirection.Undefined;

            SimpleComps.Clear();
            SimpleComps.Copy(Legs);
        }

        /// <summary>
        /// A worker argument binds to this overload at compile time rather than the ShapeDataName
        /// one. Preference and direction come across, and Other's SimpleComps are copied instead of
        /// being rebuilt from Legs, so data set on them, such as witness leg names, carries over as
        /// far as SimpleCompCollection.Copy copies it.
        /// </summary>
        public void Copy(ShapeDataNameWorker Other)
        {
            base.Copy(Other);
            ShapeDataNameWorker Other1 = Other as ShapeDataNameWorker;

            SelectionPreference = Other1.SelectionPreference;
            MatchDirection = Other1.MatchDirection;

            SimpleComps.Clear();
            SimpleComps.Copy(Other1.SimpleComps);

            Other1 = null;
        }

        /// <summary>
        /// Runs like the ShapeDataName overload, then replaces Rules with Other's rules.
        /// Distribution must come last, because it clears each component's Rules before matching
        /// them against the new set.
        /// </summary>
        public void Copy(Shape Other)
        {
            base.Copy(Other);
            SelectionPreference = 0;
            MatchDirection = TraverseDirection.Undefined;

            SimpleComps.Clear();
            SimpleComps.Copy(Legs);

            Rules.Clear();
            Rules.Copy(Other.Rules);
            DistributeRulesToComps();
        }

        /// <summary>
        /// Resets match state and rebuilds SimpleComps from Legs like the other non-worker
        /// overloads, but leaves Rules and component rules as base.Copy set them.
        /// </summary>
        public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other)
        {
            base.Copy(Other);
            SelectionPreference = 0;
            MatchDirection = TraverseDirection.Undefined;

            SimpleComps.Clear();
            SimpleComps.Copy(Legs);
        }

        /// <summary>
        /// SimpleComps is created here, and every other constructor chains to this one, so it
        /// exists before their Copy call clears it.
        /// </summary>
        public ShapeDataNameWorker()
        {
            m_SimpleComps = new SimpleCompCollection();
            disposedValue = false;
        }

        public ShapeDataNameWorker(welvaLix.PC.Shape.ShapeData.ShapeDataName Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataNameWorker(ShapeDataNameWorker Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataNameWorker(Shape Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataNameWorker(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// IndexOfEquation locates the rule for the exact equation text; a negative or out-of-range
        /// index gives an empty string, which AssignWitnessLegNames stores as it is.
        /// </summary>
        public string GetLegNameFromRule(string Equation)
        {
            int iPos = 0;
            iPos = Rules.IndexOfEquation(Equation);

            if (iPos >= 0 && iPos <= Rules.Count - 1)
            {
                return Rules[iPos].LegName;
            }

            return string.Empty;

        }

        /// <summary>
        /// Returns the LegName of the first component in Comps whose ElemType equals LegType in an
        /// ordinal, case-sensitive comparison, or an empty string if none does.
        /// </summary>
        public string GetLegNameFromType(string LegType)
        {
            foreach (ShapeData.ShapeDataComponent Comp in Comps)
            {
                if (string.CompareOrdinal(Comp.ElemType, LegType) == 0)
                {
                    return Comp.LegName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// For each simple component, builds equation strings from its own LegName and asks the
        /// rules which leg holds that measure. For example, slope component A takes SlopeRiseLeg
        /// from the rule "VER(DIM[A])" and SlopeRunLeg from "HOR(DIM[A])". ElemType is compared as
        /// stored here, while GetWitnessValues trims it first. Other element types are left
        /// untouched.
        /// </summary>
        public void AssignWitnessLegNames()
        {
            string s_Element_Type;
            SimpleComp Comp;

            foreach (SimpleComp nComp in SimpleComps)
            {
                Comp = nComp;
                s_Element_Type = Comp.ElemType;
                if (string.CompareOrdinal(s_Element_Type, ShapeModes.Slope) == 0)
                {
                    Comp.SlopeRiseLeg = GetLegNameFromRule("VER(DIM[" + Comp.LegName + "])");
                    Comp.SlopeRunLeg = GetLegNameFromRule("HOR(DIM[" + Comp.LegName + "])");
                }
                else if (string.CompareOrdinal(s_Element_Type, ShapeModes.Radius) == 0)
                {
                    Comp.ArcRadiusLeg = GetLegNameFromRule("RAD(DIM[" + Comp.LegName + "])");
                    Comp.ArcChordHeightLeg = GetLegNameFromRule("CHRDHGT(DIM[" + Comp.LegName + "])");
                    Comp.ArcChordLengthLeg = GetLegNameFromRule("CHRDLEN(DIM[" + Comp.LegName + "])");
                }
                else if (string.CompareOrdinal(s_Element_Type, ShapeModes.T3) == 0)
                {
                    Comp.T3DiameterLeg = GetLegNameFromRule("T3DIA(DIM[" + Comp.LegName + "])");
                    Comp.T3LapLeg = GetLegNameFromRule("T3LAP(DIM[" + Comp.LegName + "])");
                }
            }
        }

        /// <summary>
        /// Reads, through GetLegLength, the length of each witness leg recorded by
        /// AssignWitnessLegNames; calling this first leaves the values built from whatever leg
        /// names the components already hold.
        /// </summary>
        public void GetWitnessValues()
        {
            string s_Element_Type;
            SimpleComp Comp;

            foreach (SimpleComp nComp in SimpleComps)
            {
                Comp = nComp;
                s_Element_Type = Comp.ElemType.Trim();
                if (string.CompareOrdinal(s_Element_Type, ShapeModes.Slope) == 0)
                {
                    Comp.SlopeRiseValue = GetLegLength(Comp.SlopeRiseLeg);
                    Comp.SlopeRunValue = GetLegLength(Comp.SlopeRunLeg);
                }
                else if (string.CompareOrdinal(s_Element_Type, ShapeModes.Radius) == 0)
                {
                    Comp.ArcRadiusValue = GetLegLength(Comp.ArcRadiusLeg);
                    Comp.ArcChordLengthValue = GetLegLength(Comp.ArcChordLengthLeg);
                    Comp.ArcChordHeightValue = GetLegLength(Comp.ArcChordHeightLeg);
                }
                else if (string.CompareOrdinal(s_Element_Type, ShapeModes.T3) == 0)
                {
                    Comp.T3DiameterValue = GetLegLength(Comp.T3DiameterLeg);
                    Comp.T3LapValue = GetLegLength(Comp.T3LapLeg);
                }
            }
        }

        /// <summary>
        /// Lists Legs first and then Wits, separated by commas. When IncludeZeroLengthLegs is
        /// false, components whose Length is exactly 0 are skipped. For example, legs A=100 and B=0
        /// with witness W=30 give "A,W" for false and "A,B,W" for true.
        /// </summary>
        public string LegNameList(bool IncludeZeroLengthLegs)
        {
            System.Text.StringBuilder s_LegNameList = new System.Text.StringBuilder();
            welvaLix.PC.Shape.ShapeData.ShapeDataComponent Comp = null;

            for (int i = 0; i <= Legs.Count - 1; i++)
            {
                Comp = Legs[i];
                if (IncludeZeroLengthLegs || Comp.Length != 0)
                {
                    // An empty builder means nothing has been appended yet, so the first included
                    // name gets no leading comma.
                    if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                    {
                        s_LegNameList.Append(",");
                    }
                    s_LegNameList.Append(Comp.LegName);
                }
            }

            for (int i = 0; i <= Wits.Count - 1; i++)
            {
                Comp = Wits[i];
                if (IncludeZeroLengthLegs || Comp.Length != 0)
                {
                    if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                    {
                        s_LegNameList.Append(",");
                    }
                    s_LegNameList.Append(Comp.LegName);
                }
            }

            return s_LegNameList.ToString();
        }

        /// <summary>
        /// Forward matches the one-argument overload. Backward reverses only Legs, while Wits stay
        /// in forward order: legs A, B, C with witness W give "C,B,A,W". Any other direction, such
        /// as Undefined, matches no case and returns an empty string.
        /// </summary>
        public string LegNameList(bool IncludeZeroLengthLegs, TraverseDirection TraverseDirection)
        {
            System.Text.StringBuilder s_LegNameList = new System.Text.StringBuilder();
            welvaLix.PC.Shape.ShapeData.ShapeDataComponent Comp = null;

            switch(TraverseDirection) {
            case TraverseDirection.Forward:
                for (int i = 0; i <= Legs.Count - 1; i++)
                {
                    Comp = Legs[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                        {
                            s_LegNameList.Append(",");
                        }
                        s_LegNameList.Append(Comp.LegName);
                    }
                }
                for (int i = 0; i <= Wits.Count - 1; i++)
                {
                    Comp = Wits[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                        {
                            s_LegNameList.Append(",");
                        }
                        s_LegNameList.Append(Comp.LegName);
                    }
                }
                break;
                
            case TraverseDirection.Backward:
                // Counts down from the last leg index to 0; with no legs the loop body does not
                // run.
                for (int i = Legs.Count - 1; i >= 0; i += -1)
                {
                    Comp = Legs[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                        {
                            s_LegNameList.Append(",");
                        }
                        s_LegNameList.Append(Comp.LegName);
                    }
                }
                for (int i = 0; i <= Wits.Count - 1; i++)
                {
                    Comp = Wits[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegNameList.ToString(), string.Empty) != 0)
                        {
                            s_LegNameList.Append(",");
                        }
                        s_LegNameList.Append(Comp.LegName);
                    }
                }
                break;
            }
            
            return s_LegNameList.ToString();
        }

        /// <summary>
        /// Uses the same order and zero-length filter as LegNameList, so with the same flag the
        /// n-th length belongs to the n-th name; legs A=100 and B=0 with witness W=30 give "100,30"
        /// for false.
        /// </summary>
        public string LegLgthList(bool IncludeZeroLengthLegs)
        {
            System.Text.StringBuilder s_LegLgthList = new System.Text.StringBuilder();
            welvaLix.PC.Shape.ShapeData.ShapeDataComponent Comp = null;

            for (int i = 0; i <= Legs.Count - 1; i++)
            {
                Comp = Legs[i];
                if (IncludeZeroLengthLegs || Comp.Length != 0)
                {
                    if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                    {
                        s_LegLgthList.Append(",");
                    }
                    s_LegLgthList.Append(Comp.Length.ToString());
                }
            }

            for (int i = 0; i <= Wits.Count - 1; i++)
            {
                Comp = Wits[i];
                if (IncludeZeroLengthLegs || Comp.Length != 0)
                {
                    if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                    {
                        s_LegLgthList.Append(",");
                    }
                    s_LegLgthList.Append(Comp.Length.ToString());
                }
            }

            return s_LegLgthList.ToString();
        }

        /// <summary>
        /// Follows the direction overload of LegNameList, with Legs reversed for Backward and Wits
        /// kept forward, so both lists stay aligned. An unmatched direction returns an empty
        /// string.
        /// </summary>
        public string LegLgthList(bool IncludeZeroLengthLegs, TraverseDirection TraverseDirection)
        {
            System.Text.StringBuilder s_LegLgthList = new System.Text.StringBuilder();
            welvaLix.PC.Shape.ShapeData.ShapeDataComponent Comp = null;
            switch (TraverseDirection)
            {
                case TraverseDirection.Forward:
                for (int i = 0; i <= Legs.Count - 1; i++)
                {
                    Comp = Legs[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                        {
                            s_LegLgthList.Append(",");
                        }
                        s_LegLgthList.Append(Comp.Length.ToString());
                    }
                }

                for (int i = 0; i <= Wits.Count - 1; i++)
                {
                    Comp = Wits[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                        {
                            s_LegLgthList.Append(",");
                        }
                        s_LegLgthList.Append(Comp.Length.ToString());
                    }
                }
                break;

                    case TraverseDirection.Backward:
                for (int i = Legs.Count - 1; i >= 0; i += -1)
                {
                    Comp = Legs[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                        {
                            s_LegLgthList.Append(",");
                        }
                        s_LegLgthList.Append(Comp.Length.ToString());
                    }
                }

                for (int i = 0; i <= Wits.Count - 1; i++)
                {
                    Comp = Wits[i];
                    if (IncludeZeroLengthLegs || Comp.Length != 0)
                    {
                        if (string.CompareOrdinal(s_LegLgthList.ToString(), string.Empty) != 0)
                        {
                            s_LegLgthList.Append(",");
                        }
                        s_LegLgthList.Append(Comp.Length.ToString());
                    }
                }
                break;
            }

            return s_LegLgthList.ToString();
        }

        /// <summary>
        /// Each Copy, LegNameList and LegLgthList overload has its own DispId, because COM dispatch
        /// picks members by number rather than by parameter types.
        /// </summary>
        [System.Runtime.InteropServices.Guid("13C5C2C2-CB99-4a05-A008-0EA818B8888F")]
		[System.Runtime.InteropServices.ComVisible(true)]
		public interface _ShapeDataNameWorker
        {
            [System.Runtime.InteropServices.DispId(1)]
            int SelectionPreference {[System.Runtime.InteropServices.DispId(1)] get;[System.Runtime.InteropServices.DispId(1)] set; }
            [System.Runtime.InteropServices.DispId(2)]
            welvaLix.PC.Shape.ShapeCompare.TraverseDirection MatchDirection {[System.Runtime.InteropServices.DispId(2)] get;[System.Runtime.InteropServices.DispId(2)] set; }
            [System.Runtime.InteropServices.DispId(3)]
            welvaLix.PC.Shape.ShapeCompare.SimpleCompCollection SimpleComps {[System.Runtime.InteropServices.DispId(3)] get;[System.Runtime.InteropServices.DispId(3)] set; }
            [System.Runtime.InteropServices.DispId(4)]
            string GeometryMatchString {[System.Runtime.InteropServices.DispId(4)] get; }
            [System.Runtime.InteropServices.DispId(5)]
            void Copy(welvaLix.PC.Shape.ShapeData.ShapeDataName Other);
            [System.Runtime.InteropServices.DispId(6)]
            void Copy(welvaLix.PC.Shape.ShapeCompare.ShapeDataNameWorker Other);
            [System.Runtime.InteropServices.DispId(7)]
            void Copy(Shape Other);
            [System.Runtime.InteropServices.DispId(8)]
            void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other);
            [System.Runtime.InteropServices.DispId(9)]
            string GetLegNameFromRule(string Equation);
            [System.Runtime.InteropServices.DispId(10)]
            string GetLegNameFromType(string LegType);
            [System.Runtime.InteropServices.DispId(11)]
            void AssignWitnessLegNames();
            [System.Runtime.InteropServices.DispId(12)]
            void GetWitnessValues();
            [System.Runtime.InteropServices.DispId(13)]
            string LegNameList(bool IncludeZeroLengthLegs);
            [System.Runtime.InteropServices.DispId(14)]
            string LegNameList(bool IncludeZeroLengthLegs, TraverseDirection TraverseDirection);
            [System.Runtime.InteropServices.DispId(15)]
            string LegLgthList(bool IncludeZeroLengthLegs);
            [System.Runtime.InteropServices.DispId(16)]
            string LegLgthList(bool IncludeZeroLengthLegs, TraverseDirection TraverseDirection);
        }
    }
}
