/*
 * Adapts nullable fields of ISM API objects to the program's own nullable-value interfaces, with
 * one small class per field. The objects covered are section properties, shear stud zones,
 * sine-wave steel decks and single rebars. Each adapter keeps a reference to the wrapped object
 * and reads or writes the field on every call, so it stores no copy and reflects whatever the
 * object currently holds. HasValue tests the field against null, and Value returns the unwrapped
 * number or throws when the field is null. Some adapters pass writes and Clear through to the
 * object; the rest throw on any write attempt, so callers must know which fields accept changes
 * and should test HasValue before reading.
 */
namespace ZensaTia
{
    /// <summary>
    /// Read-only adapter over SectionModulus_VV_Min: reads go to the wrapped object, while both the
    /// setter and Clear throw.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_VV_Min : WellaNor.INullableDouble
    {
        /// <summary>
        /// The constructor stores this reference without a null check, so a null argument only
        /// surfaces as a NullReferenceException on the first HasValue, Value or Clear call.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_VV_Min(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        /// <summary>
        /// The getter reads the field once for the null test and again for the result. If the field
        /// holds 250.0 it returns 250.0; if it holds null it throws a plain System.Exception, which
        /// a catch for a narrower type such as InvalidOperationException will not stop. The setter
        /// throws whatever value is passed.
        /// </summary>
        public double Value { get { var ret = mOriginal.SectionModulus_VV_Min; if (ret != null) return mOriginal.SectionModulus_VV_Min.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        /// <summary>
        /// Check this before reading Value to avoid the "Doesn't have value" exception; it compares
        /// the wrapped field to null and nothing else.
        /// </summary>
        public bool HasValue { get { return mOriginal.SectionModulus_VV_Min != null; } }
        /// <summary>
        /// Clear cannot empty a read-only field, so it throws the same exception as the setter. A
        /// loop that clears every INullableDouble it holds will stop at this adapter.
        /// </summary>
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Same read-only pattern as the adapter above, applied to SectionModulus_VV_MinU; only the
    /// wrapped field differs.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_VV_MinU : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_VV_MinU(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_VV_MinU; if (ret != null) return mOriginal.SectionModulus_VV_MinU.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_VV_MinU != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_XX_Max. Reads are live, so a field that is null now
    /// and filled in later reports HasValue true on the next call without rebuilding the adapter.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_XX_Max : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_XX_Max(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        /// <summary>
        /// A null field throws here rather than returning zero or NaN, so an absent value can never
        /// be mistaken for a computed 0.0.
        /// </summary>
        public double Value { get { var ret = mOriginal.SectionModulus_XX_Max; if (ret != null) return mOriginal.SectionModulus_XX_Max.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_XX_Max != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_XX_MaxY, following the same null test and
    /// throw-on-write rules.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_XX_MaxY : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_XX_MaxY(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_XX_MaxY; if (ret != null) return mOriginal.SectionModulus_XX_MaxY.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_XX_MaxY != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_XX_Min; constructing it only stores the reference and
    /// does not touch the field.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_XX_Min : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_XX_Min(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_XX_Min; if (ret != null) return mOriginal.SectionModulus_XX_Min.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_XX_Min != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_XX_MinY; the field is not read until HasValue or Value
    /// is called.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_XX_MinY : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_XX_MinY(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_XX_MinY; if (ret != null) return mOriginal.SectionModulus_XX_MinY.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_XX_MinY != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_YY_Max.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_YY_Max : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_YY_Max(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        /// <summary>
        /// For example, a YY_Max of 12.5 makes HasValue true and Value 12.5; a null makes HasValue
        /// false, and Value throws instead of returning a default.
        /// </summary>
        public double Value { get { var ret = mOriginal.SectionModulus_YY_Max; if (ret != null) return mOriginal.SectionModulus_YY_Max.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_YY_Max != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_YY_MaxX.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_YY_MaxX : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_YY_MaxX(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_YY_MaxX; if (ret != null) return mOriginal.SectionModulus_YY_MaxX.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_YY_MaxX != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_YY_Min.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_YY_Min : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_YY_Min(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_YY_Min; if (ret != null) return mOriginal.SectionModulus_YY_Min.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_YY_Min != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SectionModulus_YY_MinX, the last of the section-modulus fields
    /// handled here.
    /// </summary>
    class CIIsmSectionProperties_SectionModulus_YY_MinX : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_YY_MinX(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SectionModulus_YY_MinX; if (ret != null) return mOriginal.SectionModulus_YY_MinX.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SectionModulus_YY_MinX != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over ShearArea_X; writing or clearing it throws "It's readonly".
    /// </summary>
    class CIIsmSectionProperties_ShearArea_X : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ShearArea_X(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.ShearArea_X; if (ret != null) return mOriginal.ShearArea_X.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.ShearArea_X != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over ShearArea_Y; it has the same two-read getter as its X counterpart.
    /// </summary>
    class CIIsmSectionProperties_ShearArea_Y : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ShearArea_Y(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.ShearArea_Y; if (ret != null) return mOriginal.ShearArea_Y.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.ShearArea_Y != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over ShearCenter_X. The number is passed through unchanged; no unit or
    /// sign conversion happens in this class.
    /// </summary>
    class CIIsmSectionProperties_ShearCenter_X : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ShearCenter_X(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.ShearCenter_X; if (ret != null) return mOriginal.ShearCenter_X.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.ShearCenter_X != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over ShearCenter_Y, paired with the X adapter above.
    /// </summary>
    class CIIsmSectionProperties_ShearCenter_Y : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ShearCenter_Y(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.ShearCenter_Y; if (ret != null) return mOriginal.ShearCenter_Y.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.ShearCenter_Y != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over StiffnessTorsionConstant.
    /// </summary>
    class CIIsmSectionProperties_StiffnessTorsionConstant : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_StiffnessTorsionConstant(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.StiffnessTorsionConstant; if (ret != null) return mOriginal.StiffnessTorsionConstant.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.StiffnessTorsionConstant != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over StressTorsionConstant, a separate field from StiffnessTorsionConstant
    /// with its own null state.
    /// </summary>
    class CIIsmSectionProperties_StressTorsionConstant : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_StressTorsionConstant(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.StressTorsionConstant; if (ret != null) return mOriginal.StressTorsionConstant.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.StressTorsionConstant != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over TanAngleXtoU; the stored number is returned as is, with no
    /// trigonometric conversion here.
    /// </summary>
    class CIIsmSectionProperties_TanAngleXtoU : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_TanAngleXtoU(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.TanAngleXtoU; if (ret != null) return mOriginal.TanAngleXtoU.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.TanAngleXtoU != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over WarpingConstant, the last section-property field in this set.
    /// </summary>
    class CIIsmSectionProperties_WarpingConstant : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_WarpingConstant(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.WarpingConstant; if (ret != null) return mOriginal.WarpingConstant.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.WarpingConstant != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Writable adapter over a shear stud zone's StudCount, exposed as INullableInt. Unlike the
    /// section-property adapters, its setter and Clear are passed through to the wrapped object.
    /// </summary>
    class CIIsmShearStudZone_StudCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mOriginal;
        public CIIsmShearStudZone_StudCount(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone Original) { mOriginal = Original; }
        /// <summary>
        /// Setting Value to 12 assigns 12 to StudCount through the implicit int to int? conversion.
        /// A later HasValue reports whatever the wrapped object then returns for the field.
        /// </summary>
        public int Value { get { var ret = mOriginal.StudCount; if (ret != null) return mOriginal.StudCount.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.StudCount = value; } }
        public bool HasValue { get { return mOriginal.StudCount != null; } }
        /// <summary>
        /// Clear assigns null to StudCount; if the object keeps that null, HasValue becomes false
        /// and Value throws until a new value is set.
        /// </summary>
        public void Clear() { mOriginal.StudCount = null; }
    }
    /// <summary>
    /// Writable adapter over StudDiameter. The setter forwards any double unchecked, including
    /// zero, negatives or NaN; any limits are left to the wrapped object.
    /// </summary>
    class CIIsmShearStudZone_StudDiameter : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mOriginal;
        public CIIsmShearStudZone_StudDiameter(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone Original) { mOriginal = Original; }
        /// <summary>
        /// The double is widened implicitly to double? on assignment, so after setting 0.75 the
        /// field holds 0.75 rather than null.
        /// </summary>
        public double Value { get { var ret = mOriginal.StudDiameter; if (ret != null) return mOriginal.StudDiameter.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.StudDiameter = value; } }
        public bool HasValue { get { return mOriginal.StudDiameter != null; } }
        public void Clear() { mOriginal.StudDiameter = null; }
    }
    /// <summary>
    /// Writable adapter over StudLength, with the same pass-through setter and Clear.
    /// </summary>
    class CIIsmShearStudZone_StudLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mOriginal;
        public CIIsmShearStudZone_StudLength(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.StudLength; if (ret != null) return mOriginal.StudLength.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.StudLength = value; } }
        public bool HasValue { get { return mOriginal.StudLength != null; } }
        public void Clear() { mOriginal.StudLength = null; }
    }
    /// <summary>
    /// Writable adapter over StudTensileStrength; Clear stores null rather than zero.
    /// </summary>
    class CIIsmShearStudZone_StudTensileStrength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mOriginal;
        public CIIsmShearStudZone_StudTensileStrength(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.StudTensileStrength; if (ret != null) return mOriginal.StudTensileStrength.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.StudTensileStrength = value; } }
        public bool HasValue { get { return mOriginal.StudTensileStrength != null; } }
        public void Clear() { mOriginal.StudTensileStrength = null; }
    }
    /// <summary>
    /// Writable adapter over the zone's ZoneLength.
    /// </summary>
    class CIIsmShearStudZone_ZoneLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone mOriginal;
        public CIIsmShearStudZone_ZoneLength(Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.ZoneLength; if (ret != null) return mOriginal.ZoneLength.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.ZoneLength = value; } }
        public bool HasValue { get { return mOriginal.ZoneLength != null; } }
        public void Clear() { mOriginal.ZoneLength = null; }
    }
    /// <summary>
    /// Read-only adapter over a sine-wave deck's CoverageWidth. On this deck some fields are
    /// writable and some are not, so the choice is made per field, not per wrapped type.
    /// </summary>
    class CIIsmSineWaveSteelDeck_CoverageWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.CoverageWidth; if (ret != null) return mOriginal.CoverageWidth.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.CoverageWidth != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over DeckKind, implementing INullableIsmSteelDeckKind so Value returns the
    /// program's IsmSteelDeckKind rather than a number.
    /// </summary>
    class CIIsmSineWaveSteelDeck_DeckKind : INullableIsmSteelDeckKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        /// <summary>
        /// The API enum value is converted by an explicit cast, which keeps its underlying integer.
        /// A member numbered 2 in the API becomes whichever IsmSteelDeckKind member is numbered 2,
        /// and a number with no matching member is still returned without error.
        /// </summary>
        public IsmSteelDeckKind Value { get { var ret = mOriginal.DeckKind; if (ret != null) return (IsmSteelDeckKind)mOriginal.DeckKind.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.DeckKind != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Writable adapter over Depth, unlike the width fields around it; the setter and Clear change
    /// the wrapped deck itself.
    /// </summary>
    class CIIsmSineWaveSteelDeck_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.Depth; if (ret != null) return mOriginal.Depth.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.Depth = value; } }
        public bool HasValue { get { return mOriginal.Depth != null; } }
        public void Clear() { mOriginal.Depth = null; }
    }
    /// <summary>
    /// Read-only adapter over OverlapWidth.
    /// </summary>
    class CIIsmSineWaveSteelDeck_OverlapWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_OverlapWidth(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.OverlapWidth; if (ret != null) return mOriginal.OverlapWidth.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.OverlapWidth != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over SheetWidth; HasValue and Value behave as for CoverageWidth.
    /// </summary>
    class CIIsmSineWaveSteelDeck_SheetWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_SheetWidth(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.SheetWidth; if (ret != null) return mOriginal.SheetWidth.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.SheetWidth != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Writable adapter over Thickness; an assigned value goes straight to the deck object with no
    /// validation in this class.
    /// </summary>
    class CIIsmSineWaveSteelDeck_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.Thickness; if (ret != null) return mOriginal.Thickness.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.Thickness = value; } }
        public bool HasValue { get { return mOriginal.Thickness != null; } }
        public void Clear() { mOriginal.Thickness = null; }
    }
    /// <summary>
    /// Writable adapter over WaveLength. After Clear, HasValue depends on whether the deck keeps
    /// the null it was given.
    /// </summary>
    class CIIsmSineWaveSteelDeck_WaveLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mOriginal;
        public CIIsmSineWaveSteelDeck_WaveLength(Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.WaveLength; if (ret != null) return mOriginal.WaveLength.Value; else throw new System.Exception("Doesn't have value"); } set { mOriginal.WaveLength = value; } }
        public bool HasValue { get { return mOriginal.WaveLength != null; } }
        public void Clear() { mOriginal.WaveLength = null; }
    }
    /// <summary>
    /// Read-only INullableInt adapter over a single rebar's AutoBarCount; the setter and Clear
    /// throw.
    /// </summary>
    class CIIsmSingleRebar_AutoBarCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original) { mOriginal = Original; }
        /// <summary>
        /// A count of 0 is a real value here: HasValue is true and Value returns 0. Only null makes
        /// the getter throw.
        /// </summary>
        public int Value { get { var ret = mOriginal.AutoBarCount; if (ret != null) return mOriginal.AutoBarCount.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.AutoBarCount != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over AutoDetailedLength; the value comes from the wrapped rebar and cannot
    /// be set through this class.
    /// </summary>
    class CIIsmSingleRebar_AutoDetailedLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original) { mOriginal = Original; }
        public double Value { get { var ret = mOriginal.AutoDetailedLength; if (ret != null) return mOriginal.AutoDetailedLength.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.AutoDetailedLength != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
    /// <summary>
    /// Read-only adapter over AutoGroupBarWeight. As with the other rebar fields here, reads are
    /// passed through and writes throw.
    /// </summary>
    class CIIsmSingleRebar_AutoGroupBarWeight : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original) { mOriginal = Original; }
        /// <summary>
        /// The getter reads the field twice, once for the null test and once for the result, so a
        /// value that changes between the two reads is returned as the second read finds it.
        /// </summary>
        public double Value { get { var ret = mOriginal.AutoGroupBarWeight; if (ret != null) return mOriginal.AutoGroupBarWeight.Value; else throw new System.Exception("Doesn't have value"); } set { throw new System.Exception("It's readonly"); } }
        public bool HasValue { get { return mOriginal.AutoGroupBarWeight != null; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
}
