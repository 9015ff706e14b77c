/*
 * Decides whether two shape definitions are identical, similar or different by comparing their
 * legs, the turn angles between the legs and their dimension equations. LoadBLLCollections first
 * wraps the inherited Components into MyComponents and splits them into MyLegs and MyWits. Compare
 * then resets both shapes, rejects cheap mismatches and runs AnalyzeRules on each to turn the
 * inherited Rules into witness links and per-component equations. CompareLegs tries several leg
 * alignments using the arrays built by CalculateAnglesForward and CalculateAnglesBackward. The
 * other shape's ApplySubstitutions then rewrites its equations, and CompareEquations checks them
 * against this shape's. Every step writes into the working collections of both objects, so
 * ClearTempValues runs at the start of each Compare.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.MiscFunctions;

namespace welvaLix.PC.Shape.Consolidation
{
    [Guid("81A005FF-6F14-470a-AA19-7CFE9416FA63")]
    public class MyShapeName : Shape
    {
        /// <summary>
        /// GuidDef repeats the value of the Guid attribute above as a string constant; if either
        /// changes, change both so they stay identical.
        /// </summary>
        public const string GuidDef = "81A005FF-6F14-470a-AA19-7CFE9416FA63";

        private string m_BldgCodeID;
        private string m_BldgCodeVerID;
        private string m_JobID;

        //Total number of relational component in Standards Library
        private int m_RelUseCount;
        //Total number of library component in Standards Library
        private int m_LibUseCount;
        /// <summary>
        /// Holds a wrapper for each inherited component, filled by LoadBLLCollections; the
        /// constructor starts it empty.
        /// </summary>
        private MyShapeComponentCollection m_MyComponents;
        /// <summary>
        /// Holds the components classed as legs by ParseComponentsToLegsAndWitnesses, in that
        /// order; the angle arrays and every CompareLegs walk depend on this order.
        /// </summary>
        private MyShapeComponentCollection m_MyLegs;
        /// <summary>
        /// Holds the components classed as witnesses; they receive equations and substitute names
        /// like legs, but take no part in the angle checks.
        /// </summary>
        private MyShapeComponentCollection m_MyWits;
        /// <summary>
        /// Working rule list that AnalyzeRules rebuilds from Rules on each run; a rule whose
        /// Equation has been set to empty counts as consumed by the later passes.
        /// </summary>
        private MyShapeRuleCollection m_MyRules;
        /// <summary>
        /// Used here only to measure the angle between two legs and to get the direction multiplier
        /// of a hook leg.
        /// </summary>
        private welvaLix.PC.Shape.Graphics.ShapeGraphics m_MyGraphics;

        public string BldgCodeID
        {
            get { return m_BldgCodeID; }
            set { m_BldgCodeID = value; }
        }

        public string BldgCodeVerID
        {
            get { return m_BldgCodeVerID; }
            set { m_BldgCodeVerID = value; }
        }

        public string JobID
        {
            get { return m_JobID; }
            set { m_JobID = value; }
        }

        public int RelUseCount
        {
            get { return m_RelUseCount; }
            set { m_RelUseCount = value; }
        }
        public int LibUseCount
        {
            get { return m_LibUseCount; }
            set { m_LibUseCount = value; }
        }

        public MyShapeComponentCollection MyComponents
        {
            get { return m_MyComponents; }
            set { m_MyComponents = value; }
        }

        public MyShapeComponentCollection MyLegs
        {
            get { return m_MyLegs; }
            set { m_MyLegs = value; }
        }

        public MyShapeComponentCollection MyWits
        {
            get { return m_MyWits; }
            set { m_MyWits = value; }
        }

        public MyShapeRuleCollection MyRules
        {
            get { return m_MyRules; }
            set { m_MyRules = value; }
        }
        public MyShapeName()
        {
            // Every string starts empty and every collection starts empty rather than null, so the
            // loops below run without null checks even on a shape that was never loaded.
            m_BldgCodeID = string.Empty;
            m_BldgCodeVerID = string.Empty;
            m_JobID = string.Empty;

            m_RelUseCount = 0;
            m_LibUseCount = 0;

            m_MyComponents = new MyShapeComponentCollection();
            m_MyLegs = new MyShapeComponentCollection();
            m_MyWits = new MyShapeComponentCollection();
            m_MyRules = new MyShapeRuleCollection();
            m_MyGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
        }

        // Gets the collections
        public void LoadBLLCollections()
        {
            // Adds to the collections without clearing them first, so a second call would add
            // every component again. Compare depends on this having run on both shapes, because
            // nothing else fills MyLegs and MyWits.
            ShapeComponent MyComp = null;

            ComponentCollection InLegs = null;
            ComponentCollection InWits = null;

            InLegs = new ComponentCollection();
            InWits = new ComponentCollection();

            foreach (ShapeComponent MyComp_loopVariable in Components)
            {
                MyComp = MyComp_loopVariable;
                MyComponents.Add(new MyShapeComponent(MyComp));
            }

            // The inherited ParseComponentsToLegsAndWitnesses fills InLegs and InWits; their order
            // carries straight into MyLegs and MyWits.
            ParseComponentsToLegsAndWitnesses(ref InLegs, ref InWits);

            foreach (ShapeComponent MyComp_loopVariable in InLegs)
            {
                MyComp = MyComp_loopVariable;
                MyLegs.Add(new MyShapeComponent(MyComp));
            }

            foreach (ShapeComponent MyComp_loopVariable in InWits)
            {
                MyComp = MyComp_loopVariable;
                MyWits.Add(new MyShapeComponent(MyComp));
            }
        }

        /// <summary>
        /// Looks up the rule whose whole equation equals Equation, for example "Ver(Dim[B])" for
        /// slope leg B. If it exists, the rule's own leg is recorded as a witness of Leg under
        /// WitnessType. With no such rule nothing changes.
        /// </summary>
        private void AddWitnessAndClearRule(ref MyShapeComponent Leg, string WitnessType, string Equation)
        {
            ShapeRule MyRule = null;
            MyRule = MyRules.GetRuleFromEquation(Equation);
            if (MyRule == null)
            {
                return;
            }

            Leg.Witnesses.Add(WitnessType, MyRule.LegName, string.Empty);
            // Emptying the equation consumes the rule, so the later passes in AnalyzeRules do not
            // also attach it to its own leg as an ordinary equation.
            MyRule.Equation = string.Empty;
        }
        /// <summary>
        /// Turns Rules into witness links and component equations in three passes. The order
        /// matters because each pass only sees rules whose Equation the earlier passes left
        /// non-empty.
        /// </summary>
        private void AnalyzeRules()
        {
            string ElemType;
            MyShapeComponent MyComp = null;

            ElemType = string.Empty;
            MyShapeRule MyShpRule;
            ShapeRule MyRule = null;

            MyShpRule = null;

            // Clearing first lets repeated calls start from the full rule set instead of one
            // already consumed.
            MyRules.Clear();
            foreach (ShapeRule MyRule_loopVariable in Rules)
            {
                MyRule = MyRule_loopVariable;
                MyRules.Add(new MyShapeRule(MyRule));
            }

            // Pass one looks, for each leg, only for the listed function forms of that leg's own
            // dimension. A Slope leg B, for instance, claims only rules written exactly as
            // "Ver(Dim[B])" and "Hor(Dim[B])"; any other spelling falls through to the later
            // passes. Legs of a type not listed, such as Hook90, gain no witnesses here.
            foreach (MyShapeComponent MyComp_loopVariable in MyLegs)
            {
                MyComp = MyComp_loopVariable;
                ElemType = MyComp.ElemType;
                if (ElemType == ShapeModes.Slope)
                {
                    AddWitnessAndClearRule(ref MyComp, "Ver", "Ver(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "Hor", "Hor(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.Radius)
                {
                    AddWitnessAndClearRule(ref MyComp, "ChrdHgt", "ChrdHgt(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "ChrdLen", "ChrdLen(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "Rad", "Rad(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.Hook135)
                {
                    AddWitnessAndClearRule(ref MyComp, "Hk135Ref", "Hk135Ref(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.Hook180)
                {
                    AddWitnessAndClearRule(ref MyComp, "Hk180PinRef", "Hk180PinRef(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "Hk180LenRef", "Hk180LenRef(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.RectangularSpiral)
                {
                    AddWitnessAndClearRule(ref MyComp, "NumLXTrns", "NumLXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumRXTrns", "NumRXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumTrns", "NumTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumXTrns", "NumXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "Spacers", "Spacers(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirHgt", "SpirHgt(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirPtch", "SpirPtch(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirHor", "SpirHor(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirVer", "SpirVer(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.Spiral)
                {
                    AddWitnessAndClearRule(ref MyComp, "NumLXTrns", "NumLXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumRXTrns", "NumRXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumTrns", "NumTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "NumXTrns", "NumXTrns(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "Spacers", "Spacers(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirHgt", "SpirHgt(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirPtch", "SpirPtch(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "SpirDia", "SpirDia(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.T3)
                {
                    AddWitnessAndClearRule(ref MyComp, "T3Dia", "T3Dia(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "T3Lap", "T3Lap(Dim[" + MyComp.LegName + "])");
                }
                else if (ElemType == ShapeModes.UBar)
                {
                    AddWitnessAndClearRule(ref MyComp, "UDia", "UDia(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "UHgtLng", "UHgtLng(Dim[" + MyComp.LegName + "])");
                    AddWitnessAndClearRule(ref MyComp, "UHgtShrt", "UHgtShrt(Dim[" + MyComp.LegName + "])");
                }
            }

            // Pass two attaches each remaining rule to the first leg with the same LegName and
            // then consumes it, so a rule ends up on at most one component.
            foreach (MyShapeComponent MyComp_loopVariable in MyLegs)
            {
                MyComp = MyComp_loopVariable;
                foreach (ShapeRule MyRule_loopVariable in MyRules)
                {
                    MyRule = MyRule_loopVariable;
                    // The & operator evaluates both sides, but with two bools the result equals
                    // that of && here.
                    if (MyRule.LegName == MyComp.LegName & !string.IsNullOrEmpty(MyRule.Equation))
                    {
                        MyComp.AddEquation(MyRule.Equation);
                        MyRule.Equation = string.Empty;
                    }
                }
            }

            // Pass three does the same for witnesses. Rules still non-empty after this match no
            // leg or witness name and stay in MyRules with their equation.
            foreach (MyShapeComponent MyComp_loopVariable in MyWits)
            {
                MyComp = MyComp_loopVariable;
                foreach (ShapeRule MyRule_loopVariable in MyRules)
                {
                    MyRule = MyRule_loopVariable;
                    if (MyRule.LegName == MyComp.LegName & !string.IsNullOrEmpty(MyRule.Equation))
                    {
                        MyComp.AddEquation(MyRule.Equation);
                        MyRule.Equation = string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Fills Angles with one snapped turn angle for each neighbouring pair of legs, walking
        /// from the first leg to the last. Angles[0] is never written and stays 0, and Angles[k]
        /// holds the angle between legs k-1 and k. Three legs therefore give {0, a01, a12}.
        /// </summary>
        private void CalculateAnglesForward(ref int[] Angles)
        {
            int Angle, Multiplier;
            int i = 0;
            int j = 0;

            Angle = 0;
            Multiplier = 0;
            string ElemTypeI;
            string ElemTypeJ = string.Empty;
            ElemTypeI = string.Empty;

            // Whatever array the caller passed in is dropped and a new one is assigned.
            Angles = null;

            // An empty leg list still yields a one-element array, so the Information.UBound calls
            // in CompareLegs get 0 and their loops do nothing.
            if (MyLegs.Count > 0)
                Angles = new int[MyLegs.Count - 1 + 1];
            else
                Angles = new int[1];

            j = 1;

            for (i = 0; i <= (MyLegs.Count - 2); i++)
            {
                ElemTypeI = MyLegs[i].ElemType;
                ElemTypeJ = MyLegs[i + 1].ElemType;

                // Multiplier stays 0 unless IsHookType accepts one of the pair; when both legs are
                // hooks, the first leg's direction is used.
                Multiplier = 0;

                if (ShapeModes.IsHookType(ElemTypeI))
                    Multiplier = m_MyGraphics.GetDirectionAngleMultiplier(MyLegs[i].Direction);
                else if (ShapeModes.IsHookType(ElemTypeJ))
                    Multiplier = m_MyGraphics.GetDirectionAngleMultiplier(MyLegs[i + 1].Direction);

                // Measures the raw angle in the XY plane from leg i to leg i+1, with the inherited
                // Components passed along.
                Angle = m_MyGraphics.GetAngleBetweenLegs(MyLegs[i], MyLegs[i + 1], Components, "XY");

                // Folds values above 180 into a signed range, so 270 becomes -90 and left and
                // right turns differ in sign.
                if (Angle > 180)
                    Angle = Angle - 360;

                bool _7 = true;
                // _7 is always true, so each test reduces to the bracketed condition. Branches are
                // tried in order: a pair with a Radius leg snaps to ±90 even if the other leg is a
                // slope or hook, and a zero angle stays 0. Hook pairs keep only the sign of
                // Multiplier, so a Hook135 pair with a negative multiplier gives -135 and one with
                // multiplier 0 gives 0. Pairs of other types keep the folded measured angle.
                if (_7 == (ElemTypeI == ShapeModes.Radius | ElemTypeJ == ShapeModes.Radius))
                {
                    if (Angle > 0)
                        Angle = 90;

                    if (Angle < 0)
                        Angle = -90;
                }
                else if (_7 == (ElemTypeI == ShapeModes.Slope | ElemTypeJ == ShapeModes.Slope))
                {
                    // Slope pairs snap to a diagonal band: 30 gives 45, 120 gives 135, -10 gives
                    // -45 and -100 gives -135. A value below -180 matches no case and is kept as
                    // measured.
                    switch (Angle)
                    {
                        case var @case when 0 <= @case && @case <= 90:
                            Angle = 45;
                            break;
                        case var case1 when 91 <= case1 && case1 <= 180:
                            Angle = 135;
                            break;
                        case var case2 when -90 <= case2 && case2 <= -1:
                            Angle = -45;
                            break;
                        case var case3 when -180 <= case3 && case3 <= -91:
                            Angle = -135;
                            break;
                    }
                }
                else if (_7 == (ElemTypeI == ShapeModes.Hook135 | ElemTypeJ == ShapeModes.Hook135))
                    Angle = 135 * System.Math.Sign(Multiplier);

                else if (_7 == (ElemTypeI == ShapeModes.Hook90 | ElemTypeJ == ShapeModes.Hook90))
                    Angle = 90 * System.Math.Sign(Multiplier);

                else if (_7 == (ElemTypeI == ShapeModes.Hook180 | ElemTypeJ == ShapeModes.Hook180))
                    Angle = 180 * System.Math.Sign(Multiplier);

                // j runs one ahead of i, which is why index 0 is never filled.
                Angles[j] = Angle;
                j += 1;
            }

        }

        /// <summary>
        /// Uses the same snapping as CalculateAnglesForward but walks from the last leg back to the
        /// first, so Angles[1] is the turn from the last leg to the one before it. With no legs it
        /// returns a zero-length array, whose UBound of -1 also makes the CompareLegs loops skip.
        /// </summary>
        public void CalculateAnglesBackward(ref int[] Angles)
        {
            int Angle, Multiplier;
            int i = 0;
            int j = 0;

            Angle = 0;
            Multiplier = 0;
            string ElemTypeI;
            string ElemTypeJ = string.Empty;
            ElemTypeI = string.Empty;

            Angles = null;

            Angles = new int[MyLegs.Count - 1 + 1];

            j = 1;

            // The pair order is reversed as well (leg i, then leg i-1), so the measured turn is
            // the one met when walking backwards.
            for (i = MyLegs.Count - 1; i >= 1; i += -1)
            {
                ElemTypeI = MyLegs[i].ElemType;
                ElemTypeJ = MyLegs[i - 1].ElemType;

                Multiplier = 0;

                if (ShapeModes.IsHookType(ElemTypeI))
                    Multiplier = m_MyGraphics.GetDirectionAngleMultiplier(MyLegs[i].Direction);
                else if (ShapeModes.IsHookType(ElemTypeJ))
                    Multiplier = m_MyGraphics.GetDirectionAngleMultiplier(MyLegs[i - 1].Direction);

                Angle = m_MyGraphics.GetAngleBetweenLegs(MyLegs[i], MyLegs[i - 1], Components, "XY");

                if (Angle > 180)
                    Angle = Angle - 360;

                bool _7 = true;
                // Keep these rules in step with the forward method, because CompareLegs compares
                // the outputs of the two methods with each other.
                if (_7 == (ElemTypeI == ShapeModes.Radius | ElemTypeJ == ShapeModes.Radius))
                {
                    if (Angle > 0)
                        Angle = 90;

                    if (Angle < 0)
                        Angle = -90;
                }
                else if (_7 == (ElemTypeI == ShapeModes.Slope | ElemTypeJ == ShapeModes.Slope))
                {
                    switch (Angle)
                    {
                        case var @case when 0 <= @case && @case <= 90:
                            Angle = 45;
                            break;
                        case var case1 when 91 <= case1 && case1 <= 180:
                            Angle = 135;
                            break;
                        case var case2 when -90 <= case2 && case2 <= -1:
                            Angle = -45;
                            break;
                        case var case3 when -180 <= case3 && case3 <= -91:
                            Angle = -135;
                            break;
                    }
                }
                else if (_7 == (ElemTypeI == ShapeModes.Hook135 | ElemTypeJ == ShapeModes.Hook135))
                    Angle = 135 * System.Math.Sign(Multiplier);

                else if (_7 == (ElemTypeI == ShapeModes.Hook90 | ElemTypeJ == ShapeModes.Hook90))
                    Angle = 90 * System.Math.Sign(Multiplier);

                else if (_7 == (ElemTypeI == ShapeModes.Hook180 | ElemTypeJ == ShapeModes.Hook180))
                    Angle = 180 * System.Math.Sign(Multiplier);
                Angles[j] = Angle;
                j += 1;
            }
        }

        /// <summary>
        /// Tries eight alignments of the other shape's legs against this shape's and returns true
        /// at the first one where both the components and the angles match. There are four leg
        /// walks: both from the start, this from the start and the other from the end, this from
        /// the end and the other from the start, and both from the end. Each walk is tried once
        /// with this shape's angles as they are and once with them negated.
        /// </summary>
        private bool CompareLegs(MyShapeName InShapeName)
        {
            int[] FAnglesF, FAnglesBF, AnglesF, AnglesBF;
            bool AreEqual;
            int i = 0;
            int j = 0;
            AreEqual = false;

            // The other shape may have fewer legs. Then only the first or last
            // InShapeName.MyLegs.Count legs of this shape are checked, which lets a shorter shape
            // match the start or end of a longer one. More legs always fail.
            if (InShapeName.MyLegs.Count > MyLegs.Count)
                return false;
            FAnglesF = new int[1];
            FAnglesBF = new int[1];
            AnglesF = new int[1];
            AnglesBF = new int[1];

            // The F-prefixed arrays belong to this shape and the others to InShapeName; each call
            // replaces the one-element array it is handed.
            CalculateAnglesForward(ref FAnglesF);
            CalculateAnglesBackward(ref FAnglesBF);
            InShapeName.CalculateAnglesForward(ref AnglesF);
            InShapeName.CalculateAnglesBackward(ref AnglesBF);

            // Before every attempt, the other shape's legs are reset through ClearSubstLegNames,
            // so a failed attempt leaves nothing that affects the next one.
            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            i = 0;
            // Attempt one compares this leg i with other leg j, both counting up. With legs A, B,
            // C here and X, Y there, it checks A with X and B with Y.
            for (j = 0; j <= (InShapeName.MyLegs.Count - 1); j++)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i += 1;
            }

            if (AreEqual == true)
            {
                // Index 0 is skipped because it is never filled. The bound comes from the other
                // shape's array, which is no longer than this one's. In the example above, only
                // FAnglesF[1], the A-B turn, is compared with AnglesF[1], the X-Y turn.
                for (i = 1; i <= Information.UBound(AnglesF, 1); i++)
                {
                    if (FAnglesF[i] != AnglesF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            // If the other shape has no legs, both loops above are empty and this first attempt
            // already returns true.
            if (AreEqual == true)
            {
                return true;
            }

            InShapeName.MyLegs.ClearSubstLegNames();

            AreEqual = true;
            i = 0;
            // Attempt two walks this shape from its first leg and the other from its last, so the
            // other shape's backward angles are used.
            for (j = (InShapeName.MyLegs.Count - 1); j >= 0; j += -1)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i += 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesBF, 1); i++)
                {
                    if (FAnglesF[i] != AnglesBF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            InShapeName.MyLegs.ClearSubstLegNames();

            AreEqual = true;
            // Attempt three walks this shape from its last leg and the other from its first, so
            // this shape's backward angles are used.
            i = MyLegs.Count - 1;
            for (j = 0; j <= (InShapeName.MyLegs.Count - 1); j++)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i -= 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesF, 1); i++)
                {
                    if (FAnglesBF[i] != AnglesF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            // Attempt four walks both shapes from their last leg and compares the two backward
            // arrays.
            i = MyLegs.Count - 1;
            for (j = (InShapeName.MyLegs.Count - 1); j >= 0; j += -1)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i -= 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesBF, 1); i++)
                {
                    if (FAnglesBF[i] != AnglesBF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            // Attempts five to eight repeat the four walks with this shape's angles negated, so a
            // shape turning left where the other turns right still matches; 90 becomes -90 and a
            // straight 0 stays 0.
            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            i = 0;
            for (j = 0; j <= (InShapeName.MyLegs.Count - 1); j++)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i += 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesF, 1); i++)
                {
                    if (0 - FAnglesF[i] != AnglesF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            i = 0;
            for (j = InShapeName.MyLegs.Count - 1; j >= 0; j += -1)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i += 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesBF, 1); i++)
                {
                    if (0 - FAnglesF[i] != AnglesBF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            i = MyLegs.Count - 1;
            for (j = 0; j <= (InShapeName.MyLegs.Count - 1); j++)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i -= 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesF, 1); i++)
                {
                    if (0 - FAnglesBF[i] != AnglesF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            InShapeName.MyLegs.ClearSubstLegNames();
            AreEqual = true;
            i = MyLegs.Count - 1;
            for (j = (InShapeName.MyLegs.Count - 1); j >= 0; j += -1)
            {
                if (!MyLegs[i].CompIsEqual(InShapeName.MyLegs[j]))
                {
                    AreEqual = false;
                    break;
                }
                i -= 1;
            }

            if (AreEqual == true)
            {
                for (i = 1; i <= Information.UBound(AnglesBF, 1); i++)
                {
                    if (0 - FAnglesBF[i] != AnglesBF[i])
                    {
                        AreEqual = false;
                        break;
                    }
                }
            }

            if (AreEqual == true)
                return true;

            // Reached only when all eight attempts fail.
            return false;
        }

        /// <summary>
        /// Rewrites every equation of this shape into substitute leg names; Compare runs it on the
        /// other shape just before CompareEquations. First, witness records marked IsSubstituted
        /// push their SubstLegName onto the leg and witness components with the same LegName. Next,
        /// each substituted component's "Dim[name]" references are renamed across all equations.
        /// Last, the "~" markers are stripped.
        /// </summary>
        private void ApplySubstitutions()
        {
            MyShapeComponent MyCompI, MyCompJ;
            int MyValue;
            LegWitness MyWit = null;

            MyValue = 0;

            foreach (MyShapeComponent MyCompI_loopVariable in MyLegs)
            {
                MyCompI = MyCompI_loopVariable;
                foreach (LegWitness MyWit_loopVariable in MyCompI.Witnesses)
                {
                    MyWit = MyWit_loopVariable;
                    if (MyWit.IsSubstituted == true)
                    {
                        // If the same LegName occurs among both legs and witnesses, the first
                        // match in each collection receives the name.
                        foreach (MyShapeComponent MyCompJ_loopVariable in MyLegs)
                        {
                            MyCompJ = MyCompJ_loopVariable;
                            if (MyCompJ.LegName == MyWit.LegName)
                            {
                                MyCompJ.SubstLegName = MyWit.SubstLegName;
                                break;
                            }
                        }
                        foreach (MyShapeComponent MyCompJ_loopVariable in MyWits)
                        {
                            MyCompJ = MyCompJ_loopVariable;
                            if (MyCompJ.LegName == MyWit.LegName)
                            {
                                MyCompJ.SubstLegName = MyWit.SubstLegName;
                                break;
                            }
                        }
                    }
                }
            }

            // Repeats the propagation for witness records held by witness components.
            foreach (MyShapeComponent MyCompI_loopVariable in MyWits)
            {
                MyCompI = MyCompI_loopVariable;
                foreach (LegWitness MyWit_loopVariable in MyCompI.Witnesses)
                {
                    MyWit = MyWit_loopVariable;
                    if (MyWit.IsSubstituted == true)
                    {
                        foreach (MyShapeComponent MyCompJ_loopVariable in MyLegs)
                        {
                            MyCompJ = MyCompJ_loopVariable;
                            if (MyCompJ.LegName == MyWit.LegName)
                            {
                                MyCompJ.SubstLegName = MyWit.SubstLegName;
                                break;
                            }
                        }
                        foreach (MyShapeComponent MyCompJ_loopVariable in MyWits)
                        {
                            MyCompJ = MyCompJ_loopVariable;
                            if (MyCompJ.LegName == MyWit.LegName)
                            {
                                MyCompJ.SubstLegName = MyWit.SubstLegName;
                                break;
                            }
                        }
                    }
                }
            }

            string MyEquation;
            MyEquation = string.Empty;

            // Each reference is written as "Dim[~new]" so that a later rename cannot catch one
            // already renamed. With A renamed to B and B to A, "Dim[A]+Dim[B]" becomes
            // "Dim[~B]+Dim[B]" and then "Dim[~B]+Dim[~A]", because "Dim[B]" no longer matches
            // "Dim[~B]". The final passes turn it into "Dim[B]+Dim[A]".
            foreach (MyShapeComponent MyCompI_loopVariable in MyLegs)
            {
                MyCompI = MyCompI_loopVariable;
                if (MyCompI.IsSubstituted)
                {
                    foreach (MyShapeComponent MyCompJ_loopVariable in MyLegs)
                    {
                        MyCompJ = MyCompJ_loopVariable;
                        for (MyValue = Information.LBound(MyCompJ.Equations, 1); MyValue <= Information.UBound(MyCompJ.Equations, 1); MyValue++)
                        {
                            MyEquation = MyCompJ.Equations[MyValue];
                            // Strings.Replace starting at position 1 with count -1 replaces every
                            // occurrence, and CompareMethod.Binary makes the match case-sensitive.
                            // Empty entries are skipped and written back unchanged.
                            if (MyEquation != string.Empty)
                                MyEquation = Strings.Replace(MyEquation, "Dim[" + MyCompI.LegName + "]", "Dim[~" + MyCompI.SubstLegName + "]", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                            MyCompJ.Equations[MyValue] = MyEquation;
                        }
                    }

                    foreach (MyShapeComponent MyCompJ_loopVariable in MyWits)
                    {
                        MyCompJ = MyCompJ_loopVariable;
                        for (MyValue = Information.LBound(MyCompJ.Equations, 1); MyValue <= Information.UBound(MyCompJ.Equations, 1); MyValue++)
                        {
                            MyEquation = MyCompJ.Equations[MyValue];
                            if (MyEquation != string.Empty)
                                MyEquation = Strings.Replace(MyEquation, "Dim[" + MyCompI.LegName + "]", "Dim[~" + MyCompI.SubstLegName + "]", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                            MyCompJ.Equations[MyValue] = MyEquation;
                        }
                    }
                }
            }

            // Applies the same renaming for substituted witness components, across the equations
            // of both legs and witnesses.
            foreach (MyShapeComponent MyCompI_loopVariable in MyWits)
            {
                MyCompI = MyCompI_loopVariable;
                if (MyCompI.IsSubstituted)
                {
                    foreach (MyShapeComponent MyCompJ_loopVariable in MyLegs)
                    {
                        MyCompJ = MyCompJ_loopVariable;
                        for (MyValue = Information.LBound(MyCompJ.Equations, 1); MyValue <= Information.UBound(MyCompJ.Equations, 1); MyValue++)
                        {
                            MyEquation = MyCompJ.Equations[MyValue];
                            if (MyEquation != string.Empty)
                                MyEquation = Strings.Replace(MyEquation, "Dim[" + MyCompI.LegName + "]", "Dim[~" + MyCompI.SubstLegName + "]", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                            MyCompJ.Equations[MyValue] = MyEquation;
                        }
                    }

                    foreach (MyShapeComponent MyCompJ_loopVariable in MyWits)
                    {
                        MyCompJ = MyCompJ_loopVariable;
                        for (MyValue = Information.LBound(MyCompJ.Equations, 1); MyValue <= Information.UBound(MyCompJ.Equations, 1); MyValue++)
                        {
                            MyEquation = MyCompJ.Equations[MyValue];
                            if (MyEquation != string.Empty)
                                MyEquation = Strings.Replace(MyEquation, "Dim[" + MyCompI.LegName + "]", "Dim[~" + MyCompI.SubstLegName + "]", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                            MyCompJ.Equations[MyValue] = MyEquation;
                        }
                    }
                }
            }

            // Every "~" in the equations is removed here, not just the markers added above.
            foreach (MyShapeComponent MyCompI_loopVariable in MyWits)
            {
                MyCompI = MyCompI_loopVariable;
                for (MyValue = Information.LBound(MyCompI.Equations, 1); MyValue <= Information.UBound(MyCompI.Equations, 1); MyValue++)
                {
                    MyEquation = MyCompI.Equations[MyValue];
                    if (MyEquation != string.Empty)
                        MyEquation = Strings.Replace(MyEquation, "~", string.Empty, 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                    MyCompI.Equations[MyValue] = MyEquation;
                }
            }

            foreach (MyShapeComponent MyCompI_loopVariable in MyLegs)
            {
                MyCompI = MyCompI_loopVariable;
                for (MyValue = Information.LBound(MyCompI.Equations, 1); MyValue <= Information.UBound(MyCompI.Equations, 1); MyValue++)
                {
                    MyEquation = MyCompI.Equations[MyValue];
                    if (MyEquation != string.Empty)
                        MyEquation = Strings.Replace(MyEquation, "~", string.Empty, 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
                    MyCompI.Equations[MyValue] = MyEquation;
                }
            }
        }

        /// <summary>
        /// Finds the component of this shape that stands for a component of another shape. It
        /// searches by SubstLegName when that is set and by LegName otherwise, looks in legs before
        /// witnesses, and returns the first match or null. For example, ("X", "B") looks for B,
        /// while ("X", "") looks for X.
        /// </summary>
        private MyShapeComponent GetEquivalentComponent(string LegName, string SubstLegName)
        {
            MyShapeComponent MyComp = null;

            MyShapeComponent MyEquivComp;
            string LookTemp = LegName;
            if (!string.IsNullOrEmpty(SubstLegName))
                LookTemp = SubstLegName;

            foreach (MyShapeComponent MyComp_loopVariable in MyLegs)
            {
                MyComp = MyComp_loopVariable;
                if (MyComp.LegName == LookTemp)
                {
                    MyEquivComp = MyComp;
                    return MyEquivComp;
                }
            }

            foreach (MyShapeComponent MyComp_loopVariable in MyWits)
            {
                MyComp = MyComp_loopVariable;
                if (MyComp.LegName == LookTemp)
                {
                    MyEquivComp = MyComp;
                    return MyEquivComp;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks that each leg and witness of Other has a counterpart here with equal equations.
        /// The lookup uses Other's substitute names as leg names of this shape. Components of this
        /// shape with no counterpart in Other are not checked, so a shorter Other can still pass.
        /// </summary>
        private bool CompareEquations(MyShapeName Other)
        {
            MyShapeComponent MyComp, MyComp2;

            foreach (MyShapeComponent MyComp_loopVariable in Other.MyLegs)
            {
                MyComp = MyComp_loopVariable;
                MyComp2 = GetEquivalentComponent(MyComp.LegName, MyComp.SubstLegName);
                // A missing counterpart makes the shapes different at once, before any equations
                // are compared.
                if (MyComp2 == null)
                    return false;
                if (MyComp.CompareEquations(MyComp2) == false)
                    return false;
            }
            foreach (MyShapeComponent MyComp_loopVariable in Other.MyWits)
            {
                MyComp = MyComp_loopVariable;
                MyComp2 = GetEquivalentComponent(MyComp.LegName, MyComp.SubstLegName);
                if (MyComp2 == null)
                    return false;
                if (MyComp.CompareEquations(MyComp2) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the substitute names, equations and witnesses that a previous Compare left on the
        /// legs and witnesses. MyRules is not touched here because AnalyzeRules clears it itself.
        /// </summary>
        private void ClearTempValues()
        {
            MyLegs.ClearSubstLegNames();
            MyLegs.ClearEquations();
            MyLegs.ClearWitnesses();

            MyWits.ClearSubstLegNames();
            MyWits.ClearEquations();
            MyWits.ClearWitnesses();
        }

        /// <summary>
        /// Returns ShapeIsIdentical, ShapeIsSimilar or ShapeIsDifferent for InShapeName measured
        /// against this shape. It relies on MyLegs and MyWits already being filled on both shapes.
        /// It is not symmetric: InShapeName may have fewer legs and is the only shape whose
        /// equations get rewritten.
        /// </summary>
        public ShapeEquality Compare(MyShapeName InShapeName)
        {
            // Both shapes are reset first, because every later step writes into their working
            // collections.
            ClearTempValues();
            InShapeName.ClearTempValues();

            // A matching key returns before any analysis, leaving both shapes in their cleared
            // state.
            if (InShapeName.ShpNameKey == ShpNameKey)
                return ShapeEquality.ShapeIsIdentical;

            // The | and & operators evaluate both operands, but on bools they give the same result
            // as || and && here.
            if (InShapeName.Components.Count() == 0 | Components.Count() == 0)
                return ShapeEquality.ShapeIsDifferent;

            // quick evaluation
            if (InShapeName.Components.Count() == 1 & !(Components.Count() == 1))
                return ShapeEquality.ShapeIsDifferent;

            // reject all shapenames of type 'TP'
            if (InShapeName.ShpTypeID == "TP" | ShpTypeID == "TP")
                return ShapeEquality.ShapeIsDifferent;

            // AnalyzeRules fills the witnesses and equations that ApplySubstitutions and
            // CompareEquations read later.
            AnalyzeRules();
            InShapeName.AnalyzeRules();

            // Any unhandled rule on either side makes the shapes different.
            if (MyRules.UnhandledRuleExists() | InShapeName.MyRules.UnhandledRuleExists())
                return ShapeEquality.ShapeIsDifferent;
            if (!CompareLegs(InShapeName))
                return ShapeEquality.ShapeIsDifferent;
            // Runs only after a successful CompareLegs attempt, so the substitute names left on
            // InShapeName's legs are those of that attempt.
            InShapeName.ApplySubstitutions();
            if (!CompareEquations(InShapeName))
                return ShapeEquality.ShapeIsDifferent;

            // Any substitution on the other shape gives only a similar result. Without
            // substitutions, equal leg and witness counts give identical, and a shorter shape that
            // matched part of this one gives similar.
            if (InShapeName.MyLegs.CompsAreSubstituted | InShapeName.MyWits.CompsAreSubstituted)
                    return ShapeEquality.ShapeIsSimilar;
            else if (InShapeName.MyLegs.Count == MyLegs.Count & InShapeName.MyWits.Count == MyWits.Count)
                        return ShapeEquality.ShapeIsIdentical;
            else
                        return ShapeEquality.ShapeIsSimilar;
        }
    }
}
