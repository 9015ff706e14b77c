/*
 * Wraps a shape component with a substitute leg name, a collection of leg witnesses and a list of
 * equation strings, and holds the matching logic used to consolidate one component onto another.
 * CompIsEqual rejects components whose element type or required flag differ. For each shape mode
 * it handles, it then reads the witness legs of both components by witness type. When they are
 * compatible, it writes substitute leg names into the incoming component's witnesses and its
 * SubstLegName so they point at this component's legs. The constructor and ClearEquations leave
 * the equation array with one empty entry at index 0, which AddEquation grows by one per call, and
 * CompareEquations matches two such arrays one-to-one ignoring spaces and case without changing
 * either.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Consolidation
{
    /// <summary>
    /// Class:      MyShapeComponent
    /// 
    /// Purpose:    This class is used to hold shape component information
    ///             specific to the company.  It is a wrapper
    ///             for the baseline components (assemblies) which is located
    ///             in the Baseline Cgf.
    /// 
    /// Prod Ver:   7.20
    /// Work Item:  Fab #28987
    /// Date:       August 20, 2012
    /// </summary>
    [Guid(MyShapeComponent.GuidDef)]
    public class MyShapeComponent : ShapeComponent
    {
        #region Declarations - constants

        /// <summary>
        /// Fixed identifier passed to the Guid attribute on the class, giving the type a stable COM
        /// identity; changing it makes COM clients see a different type.
        /// </summary>
        public const string GuidDef = "CD094151-0287-412e-804D-5C43FC5025B1";

        #endregion

        #region Declarations - variables

        /// <summary>
        /// Name of the leg in another component that this component's leg is mapped onto; empty
        /// means no substitution. CompIsEqual called on another component writes this field on the
        /// incoming one.
        /// </summary>
        private string m_SubstLegName;
        /// <summary>
        /// Witness legs looked up by witness type strings such as "Ver" or "Rad"; CompIsEqual reads
        /// them on both components but writes substitute names only into the incoming component's
        /// collection.
        /// </summary>
        private LegWitnessCollection m_Witnesses;
        /// <summary>
        /// Equation strings; ClearEquations leaves index 0 empty, so equations added afterwards
        /// start at index 1.
        /// </summary>
        private string[] m_Equations;

        #endregion

        #region Declarations - Properties

        public string SubstLegName
        {
            get { return m_SubstLegName; }
            set { m_SubstLegName = value; }
        }

        /// <summary>
        /// True only when a substitute name is set and it differs from this component's own
        /// LegName.
        /// </summary>
        public bool IsSubstituted
        {
            get
            {
                // The non-short-circuit & evaluates both comparisons every time. The LegName
                // comparison here is case-sensitive, unlike the LCase comparisons in CompIsEqual,
                // so SubstLegName "a" with LegName "A" counts as substituted here.
                if ((this.SubstLegName != string.Empty) & (this.SubstLegName != this.LegName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Replacing this property swaps the whole collection; the constructor supplies an empty
        /// one so witness lookups on a new component have a collection to query.
        /// </summary>
        public LegWitnessCollection Witnesses
        {
            get { return m_Witnesses; }
            set { m_Witnesses = value; }
        }

        /// <summary>
        /// The setter stores the array reference as given; AddEquation and ClearEquations later
        /// replace m_Equations with a new array instead of writing into the caller's array.
        /// </summary>
        public string[] Equations
        {
            get { return m_Equations; }
            set { m_Equations = value; }
        }

        #endregion

        #region Constructors - public

        /// <summary>
        /// Defaults give an empty substitute name, an empty witness collection and, through
        /// ClearEquations, a one-slot equation array, so IsSubstituted, AddEquation and
        /// CompareEquations can run on a new component straight away.
        /// </summary>
        public MyShapeComponent() : base()
        {
            this.m_SubstLegName = string.Empty;
            this.m_Witnesses = new LegWitnessCollection();
            this.ClearEquations();
        }

        /// <summary>
        /// Chaining to this() sets the defaults above before Copy(NewComp) is called.
        /// </summary>
        public MyShapeComponent(ShapeComponent NewComp) : this()
        {
            this.Copy(NewComp);
        }

        #endregion

        #region Methods - public

        /// <summary>
        /// Method:         CompIsEqual
        /// 
        /// Purpose:        This function is used to test if the passed in
        ///                 component is equal to this one.  if it is then
        ///                 the subst leg names are updated to point from
        ///                 the passed in component to the current one.
        /// 
        /// Parameters: 
        ///     InComp      Incoming component to test
        /// 
        /// Returns:        Boolean
        /// 
        /// Prod Ver:       5.90
        /// Work Item:      Eq #26363
        /// Date:           June 18, 2008
        /// </summary>
        public bool CompIsEqual(MyShapeComponent InComp)
        {
            // Each case assigns only the locals it uses. Every rejection in a case happens before
            // that case's first SetSubstLegName call, so a false result never leaves partial
            // substitutions in the incoming witnesses. The component-level SubstLegName is written
            // only when the method reaches its final true.
            string ShpWtn, ICWtn;
            string LengthLeg, IC_LengthLegName, HeightLeg, IC_HeightLegName;
            string RadiusLeg, IC_RadiusLegName;
            string NumLengthLeg, IC_NumLengthLegName, NumRadiusLeg, IC_NumRadiusLegName;
            string NumTrans, IC_NumTrans, NumFullTrans, IC_NumFullTrans;
            string Spacers, IC_Spacers, SpiralHgt, IC_SpiralHgt;
            string SpiralPtch, IC_SpiralPtch, SpiralHor, IC_SpiralHor, SpiralVer;
            string IC_SpiralVer, SpiralDia, IC_SpiralDia;

            //Tests if the component are different
            if (Strings.LCase(InComp.ElemType) != Strings.LCase(this.ElemType))
            {
                // Element types are compared after LCase, so "Slope" against "slope" passes this
                // test; any other difference in type ends the comparison with no substitution
                // written.
                return false;
            }

            //Tests if the Required properties are different
            if (InComp.IsRequired != this.IsRequired)
            {
                // A required component never matches one that is not required, whatever their legs
                // hold.
                return false;
            }

            //Carry out comp specific tests
            switch (this.ElemType)
            {
                // Slope compares two witness types, "Ver" kept in LengthLeg and "Hor" kept in
                // HeightLeg; these locals are reused by the other cases for whatever witness types
                // they check.
                case ShapeModes.Slope:
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Ver");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Ver");

                    // Rule used by every check in this method: reject only when this component has
                    // no leg for the witness type and the incoming one does. Example: this "" with
                    // incoming "B" returns false; this "A" with incoming "" continues and later
                    // substitutes "A"; both "" continues and compares equal, so nothing is
                    // written.
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        LengthLeg = ShpWtn;
                        IC_LengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Hor");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Hor");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        HeightLeg = ShpWtn;
                        IC_HeightLegName = ICWtn;
                    }

                    // Names are compared after LCase, so "L1" against "l1" writes nothing.
                    // Example: this "A" and incoming "B" set the incoming "Ver" witness's
                    // substitute name to "A".
                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Ver", LengthLeg);
                    }

                    if (Strings.LCase(IC_HeightLegName) != Strings.LCase(HeightLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Hor", HeightLeg);
                    }

                    break;
                // Radius compares "ChrdHgt", "ChrdLen" and "Rad" in that order, all before any
                // substitution, so a rejection on "Rad" leaves the incoming "ChrdHgt" and
                // "ChrdLen" witnesses untouched.
                case ShapeModes.Radius:
                    //'Check to see if the current component and the incoming component have radius
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("ChrdHgt");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("ChrdHgt");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                    return false;
                    }
                    else
                    {
                    LengthLeg = ShpWtn;
                    IC_LengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("ChrdLen");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("ChrdLen");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        HeightLeg = ShpWtn;
                        IC_HeightLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Rad");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Rad");
                    
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        RadiusLeg = ShpWtn;
                        IC_RadiusLegName = ICWtn;
                    }

                    // The three substitutions are independent; only the witness types whose leg
                    // names differ ignoring case receive a substitute name.
                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("ChrdHgt", LengthLeg);
                    }

                    if (Strings.LCase(IC_HeightLegName) != Strings.LCase(HeightLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("ChrdLen", HeightLeg);
                    }

                    if (Strings.LCase(IC_RadiusLegName) != Strings.LCase(RadiusLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Rad", RadiusLeg);
                    }

                    break;
                // Hook135 has a single witness type, "Hk135Ref", so there is one check and at most
                // one substitution.
                case ShapeModes.Hook135:
                    //'Check to see if the current component and the incoming component have the reference leg
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Hk135Ref");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Hk135Ref");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        LengthLeg = ShpWtn;
                        IC_LengthLegName = ICWtn;
                    }

                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Hk135Ref", LengthLeg);
                    }

                    break;
                // Hook180 compares "Hk180PinRef" then "Hk180LenRef"; either can reject before
                // anything is written.
                case ShapeModes.Hook180:
                    //'Check to see if the current component and the incoming component
                    //'  have the pin reference or the length reference
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Hk180PinRef");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Hk180PinRef");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        LengthLeg = ShpWtn;
                        IC_LengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Hk180LenRef");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Hk180LenRef");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        HeightLeg = ShpWtn;
                        IC_HeightLegName = ICWtn;
                    }

                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Hk180PinRef", LengthLeg);
                    }

                    if (Strings.LCase(IC_HeightLegName) != Strings.LCase(HeightLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("Hk180LenRef", HeightLeg);
                    }

                    break;
                // RectangularSpiral compares nine witness types in a fixed order and substitutes
                // only after all nine pass. Its first seven types are the same as the Spiral case,
                // but it ends with "SpirHor" and "SpirVer" where Spiral uses "SpirDia".
                case ShapeModes.RectangularSpiral:
                    //'Move through the witness types for Rectangular Spiral Comps
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("NumLXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumLXTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumLengthLeg = ShpWtn;
                        IC_NumLengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("NumRXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumRXTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumRadiusLeg = ShpWtn;
                        IC_NumRadiusLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("NumTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumTrans = ShpWtn;
                        IC_NumTrans = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("NumXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumXTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumFullTrans = ShpWtn;
                        IC_NumFullTrans = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Spacers");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Spacers");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        Spacers = ShpWtn;
                        IC_Spacers = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirHgt");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirHgt");
                    
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralHgt = ShpWtn;
                        IC_SpiralHgt = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirPtch");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirPtch");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralPtch = ShpWtn;
                        IC_SpiralPtch = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirHor");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirHor");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralHor = ShpWtn;
                        IC_SpiralHor = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirVer");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirVer");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralVer = ShpWtn;
                        IC_SpiralVer = ICWtn;
                    }

                    // Nine independent substitutions follow, one per witness type, each written
                    // only when the two names differ ignoring case.
                    if (Strings.LCase(IC_NumLengthLegName) != Strings.LCase(NumLengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("NumLXTrns", NumLengthLeg);
                    }

                    if (Strings.LCase(IC_NumRadiusLegName) != Strings.LCase(NumRadiusLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("NumRXTrns", NumRadiusLeg);
                    }

                    if (Strings.LCase(IC_NumTrans) != Strings.LCase(NumTrans))
                    {
                        InComp.Witnesses.SetSubstLegName("NumTrns", NumTrans);
                    }

                    if (Strings.LCase(IC_NumFullTrans) != Strings.LCase(NumFullTrans))
                    {
                        InComp.Witnesses.SetSubstLegName("NumXTrns", NumFullTrans);
                    }

                    if (Strings.LCase(IC_Spacers) != Strings.LCase(Spacers))
                    {
                        InComp.Witnesses.SetSubstLegName("Spacers", Spacers);
                    }

                    if (Strings.LCase(IC_SpiralHgt) != Strings.LCase(SpiralHgt))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirHgt", SpiralHgt);
                    }

                    if (Strings.LCase(IC_SpiralPtch) != Strings.LCase(SpiralPtch))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirPtch", SpiralPtch);
                    }

                    if (Strings.LCase(IC_SpiralHor) != Strings.LCase(SpiralHor))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirHor", SpiralHor);
                    }

                    if (Strings.LCase(IC_SpiralVer) != Strings.LCase(SpiralVer))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirVer", SpiralVer);
                    }

                    break;
                // Spiral compares eight witness types. The first four lookups use Witnesses
                // without "this.", which is the same property as this.Witnesses.
                case ShapeModes.Spiral:
                    //'Move through the witness types for Spiral Comps
                    ShpWtn = Witnesses.GetLegNameFromWitnessType("NumLXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumLXTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumLengthLeg = ShpWtn;
                        IC_NumLengthLegName = ICWtn;
                    }

                    ShpWtn = Witnesses.GetLegNameFromWitnessType("NumRXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumRXTrns");
                    
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumRadiusLeg = ShpWtn;
                        IC_NumRadiusLegName = ICWtn;
                    }

                    ShpWtn = Witnesses.GetLegNameFromWitnessType("NumTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumTrans = ShpWtn;
                        IC_NumTrans = ICWtn;
                    }

                    ShpWtn = Witnesses.GetLegNameFromWitnessType("NumXTrns");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("NumXTrns");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        NumFullTrans = ShpWtn;
                        IC_NumFullTrans = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("Spacers");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("Spacers");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        Spacers = ShpWtn;
                        IC_Spacers = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirHgt");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirHgt");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralHgt = ShpWtn;
                        IC_SpiralHgt = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirPtch");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirPtch");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralPtch = ShpWtn;
                        IC_SpiralPtch = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("SpirDia");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("SpirDia");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        SpiralDia = ShpWtn;
                        IC_SpiralDia = ICWtn;
                    }

                    // Substitution for Spiral follows the same order as its checks, with "SpirDia"
                    // last.
                    if (Strings.LCase(IC_NumLengthLegName) != Strings.LCase(NumLengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("NumLXTrns", NumLengthLeg);
                    }

                    if (Strings.LCase(IC_NumRadiusLegName) != Strings.LCase(NumRadiusLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("NumRXTrns", NumRadiusLeg);
                    }

                    if (Strings.LCase(IC_NumTrans) != Strings.LCase(NumTrans))
                    {
                        InComp.Witnesses.SetSubstLegName("NumTrns", NumTrans);
                    }

                    if (Strings.LCase(IC_NumFullTrans) != Strings.LCase(NumFullTrans))
                    {
                        InComp.Witnesses.SetSubstLegName("NumXTrns", NumFullTrans);
                    }

                    if (Strings.LCase(IC_Spacers) != Strings.LCase(Spacers))
                    {
                        InComp.Witnesses.SetSubstLegName("Spacers", Spacers);
                    }

                    if (Strings.LCase(IC_SpiralHgt) != Strings.LCase(SpiralHgt))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirHgt", SpiralHgt);
                    }

                    if (Strings.LCase(IC_SpiralPtch) != Strings.LCase(SpiralPtch))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirPtch", SpiralPtch);
                    }

                    if (Strings.LCase(IC_SpiralDia) != Strings.LCase(SpiralDia))
                    {
                        InComp.Witnesses.SetSubstLegName("SpirDia", SpiralDia);
                    }

                    break;
                // T3 compares "T3Dia" then "T3Lap", kept in LengthLeg and HeightLeg.
                case ShapeModes.T3:
                    //'Check to see if the current component and the incoming component have the diameter
                    //'  and the lap
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("T3Dia");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("T3Dia");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        LengthLeg = ShpWtn;
                        IC_LengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("T3Lap");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("T3Lap");
                    
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        HeightLeg = ShpWtn;
                        IC_HeightLegName = ICWtn;
                    }

                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("T3Dia", LengthLeg);
                    }

                    if (Strings.LCase(IC_HeightLegName) != Strings.LCase(HeightLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("T3Lap", HeightLeg);
                    }

                    break;
                // UBar compares "UDia", "UHgtLng" and "UHgtShrt", kept in LengthLeg, HeightLeg and
                // RadiusLeg.
                case ShapeModes.UBar:
                    //'Check to see if the current component and the incoming component have the diameter
                    //'  the longer height, and the shorter height
                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("UDia");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("UDia");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        LengthLeg = ShpWtn;
                        IC_LengthLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("UHgtLng");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("UHgtLng");

                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        HeightLeg = ShpWtn;
                        IC_HeightLegName = ICWtn;
                    }

                    ShpWtn = this.Witnesses.GetLegNameFromWitnessType("UHgtShrt");
                    ICWtn = InComp.Witnesses.GetLegNameFromWitnessType("UHgtShrt");
                    
                    if ((ShpWtn == string.Empty) & (ICWtn != string.Empty))
                    {
                        return false;
                    }
                    else
                    {
                        RadiusLeg = ShpWtn;
                        IC_RadiusLegName = ICWtn;
                    }

                    if (Strings.LCase(IC_LengthLegName) != Strings.LCase(LengthLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("UDia", LengthLeg);
                    }

                    if (Strings.LCase(IC_HeightLegName) != Strings.LCase(HeightLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("UHgtLng", HeightLeg);
                    }

                    if (Strings.LCase(IC_RadiusLegName) != Strings.LCase(RadiusLeg))
                    {
                        InComp.Witnesses.SetSubstLegName("UHgtShrt", RadiusLeg);
                    }

                    break;
            }

            // Reached by every mode that passed its checks, including element types with no case
            // in the switch, which match on type and required flag alone. The component's own leg
            // is substituted like the witnesses: if the names differ ignoring case, the incoming
            // SubstLegName is set to this LegName.
            if (Strings.LCase(InComp.LegName) != Strings.LCase(this.LegName))
            {
                InComp.SubstLegName = this.LegName;
            }

            // True tells the caller the incoming component corresponds to this one; the mapping is
            // carried by the substitute names written above.
            return true;
        }

        public void AddEquation(string sEquation)
        {
            // Receives the index of the new last slot, one past the current upper bound.
            int LBnd;

            // Example: after ClearEquations the array is [""] with upper bound 0, so LBnd is 1;
            // the array is copied into a new string[2] and the equation goes to index 1. A second
            // call makes a string[3] with the new equation at index 2.
            LBnd = Information.UBound(m_Equations, 1) + 1;
            // CopyArray copies the existing entries into the larger array and the result replaces
            // m_Equations, so earlier equations keep their indices.
            m_Equations = (string[])Utils.CopyArray(m_Equations, new string[LBnd + 1]);
            m_Equations[LBnd] = sEquation;
        }

        /// <summary>
        /// Resets to a one-element array holding an empty string rather than leaving null.
        /// AddEquation takes UBound of this array, and the matching in CompareEquations skips the
        /// empty entry.
        /// </summary>
        public void ClearEquations()
        {
            this.m_Equations = null;
            this.m_Equations = new string[1];
            this.m_Equations[0] = string.Empty;
        }
        
        /// <summary>
        /// Method:         CompareEquations
        /// 
        /// Purpose:        This function compares the equations of the current component
        ///                 to the component it is passed in.  It strips out all spaces and
        ///                 capitalizes everything so that spaces and case will not matter.
        ///                 If all the equations are the same it returns true so those
        ///                 equations will not get copied over to prevent unecessary drawings redraws.
        /// 
        /// Parameters:     Other (MyShapeComponent)
        /// 
        /// Returns:        Boolean
        /// 
        /// Prod Ver:       7.15
        /// Work Item:      Fab #28517
        /// Date:           February 21, 2012
        /// </summary>
        public bool CompareEquations(MyShapeComponent Other)
        {
            // Works on copies of both arrays, so blanking matched entries never changes either
            // component's Equations.
            string sShpEqn;
            string[] aShpEqn = null;
            int i;
            string sOtherEqn;
            string[] aICEqn = null;
            int j;

            sShpEqn = string.Empty;
            sOtherEqn = string.Empty;

            //Copy equations aray
            i = 0;
            j = 0;
            // Starts true, so two components whose arrays hold only empty entries compare as the
            // same.
            bool same = true;

            aShpEqn = null;
            // The copy has the same length as the source array: upper bound plus one for a
            // zero-based array.
            aShpEqn = new string[Information.UBound(this.Equations, 1) + 1];
            this.Equations.CopyTo(aShpEqn, 0);

            aICEqn = null;
            aICEqn = new string[Information.UBound(Other.Equations, 1) + 1];
            Other.Equations.CopyTo(aICEqn, 0);

            //find all similar equations and remove them
            for (i = Information.LBound(aShpEqn, 1); i <= Information.UBound(aShpEqn, 1); i++)
            {
                // Empty entries, such as the slot ClearEquations leaves at index 0, are skipped on
                // both sides and never matched.
                if (aShpEqn[i] != string.Empty)
                {
                    for (j = Information.LBound(aICEqn, 1); j <= Information.UBound(aICEqn, 1); j++)
                    {
                        if (aICEqn[j] != string.Empty)
                        {
                            // Normalising removes every space character and uppercases, so "a + b"
                            // and "A+B" compare equal; other whitespace such as tabs is kept and
                            // still affects the comparison.
                            sShpEqn = aShpEqn[i].Replace(" ", string.Empty).ToUpper();
                            sOtherEqn = aICEqn[j].Replace(" ", string.Empty).ToUpper();

                            if (sShpEqn == sOtherEqn)
                            {
                                //found a similiar equation set them both to nothing then move on
                                //to the next shape comp equation
                                aShpEqn[i] = string.Empty;
                                // Blanking both sides and breaking makes the matching one-to-one,
                                // so one equation here consumes only one copy on the other side.
                                // Example: this ["", "x=1"] and Other ["", "X = 1", "x=1"] match
                                // once, leave "x=1" in Other's copy, and the method returns false.
                                aICEqn[j] = string.Empty;
                                break;
                            }
                        }
                    }
                }
            }

            //Now go through the arrays of eqns and
            //if either shp comp has any equations that dont appear in the other
            //then the equations are not the same
            for (i = Information.LBound(aShpEqn, 1); i <= Information.UBound(aShpEqn, 1); i++)
            {
                // Any entry still non-blank here has no partner in the other list. Trim also
                // treats entries made only of whitespace as empty at this stage.
                if (aShpEqn[i].Trim() != string.Empty)
                {
                    same = false;
                    break;
                }
            }

            // Checking Other's copy as well catches equations that exist only on the other
            // component; when both copies end fully blank, the two lists held the same equations
            // in any order.
            for (j = Information.LBound(aICEqn, 1); j <= Information.UBound(aICEqn, 1); j++)
            {
                if (aICEqn[j].Trim() != string.Empty)
                {
                    same = false;
                    break;
                }
            }

            aShpEqn = null;
            aICEqn = null;

            // True means both components hold the same set of equations, ignoring order, spaces
            // and letter case, counting duplicates one-to-one.
            return same;
        }

        #endregion
    }
}
