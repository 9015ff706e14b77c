/*
 * Wraps an unsigned numeric id in a small value type that compares and hashes purely on that
 * number, and publishes a long catalogue of named instances. Each catalogue entry hands a text
 * name to DataParamTypeID.Get and keeps only the number it returns; the name itself is never
 * stored. All the static readonly entries are set once, in the order written, when the type is
 * initialized, so every Get call for the catalogue runs then. Instances can also be built straight
 * from a raw id, which skips the name lookup. Equality, hashing and both operators all reduce to
 * comparing id, so two instances match exactly when they carry the same number, whatever text or
 * field produced them.
 */
using System;

namespace Ixtador
{
    /// <summary>
    /// As a struct it is copied by value on every assignment and parameter pass.
    /// default(DataParamType) and new DataParamType() can always be made without either constructor
    /// here; such an instance holds id 0 and never calls DataParamTypeID.Get. Implementing
    /// IEquatable&lt;DataParamType&gt; lets EqualityComparer&lt;DataParamType&gt;.Default, and so
    /// Dictionary and HashSet, call the typed Equals directly instead of boxing through
    /// Equals(object).
    /// </summary>
    public struct DataParamType : IEquatable<DataParamType>
    {
        /// <summary>
        /// The whole identity of an instance. Only the two constructors assign it and no other
        /// member writes it, so a value keeps its id for life. For the same reason, the hidden copy
        /// C# makes when a member is called on one of the static readonly fields below always holds
        /// the same number as the field itself.
        /// </summary>
        private uint id;

        /// <summary>
        /// Stores the given number as is, without consulting DataParamTypeID, so any uint is
        /// accepted, including one that no catalogue text maps to. An instance rebuilt from a
        /// stored number, as in new DataParamType(eTime.ID), equals eTime because equality looks
        /// only at the number. A non-negative int constant such as new DataParamType(5) also binds
        /// here through the implicit constant conversion, while an int variable needs an explicit
        /// cast.
        /// </summary>
        public DataParamType(uint id)
        {
            // No range check is made: 0 and uint.MaxValue are both kept unchanged.
            this.id = id;
        }

        /// <summary>
        /// Leaves the whole name-to-number mapping to DataParamTypeID.Get and keeps only its
        /// result, so the outcome for a null, empty or unrecognised name is whatever Get does. A
        /// null literal argument binds to this overload because null has no conversion to uint.
        /// Every catalogue field below is built through this constructor.
        /// </summary>
        public DataParamType(string name)
        {
            // The returned value is stored unchecked, so any number Get produces, including one it
            // also returned for a different text, becomes this instance's identity.
            id = DataParamTypeID.Get(name);
        }

        /// <summary>
        /// Exposes the raw number read-only, so callers can persist or compare ids and later
        /// rebuild an equal instance through the uint constructor. The struct offers no way back
        /// from an ID to the text it came from.
        /// </summary>
        public uint ID
        {
            get { return id; }
        }

        /// <summary>
        /// Returns the id reinterpreted as an int. The conversion maps each uint to a different
        /// int, so equal ids always share a hash, as Dictionary and HashSet require, and no two
        /// distinct ids collide. Ids of 2147483648 and above come out negative; in the default
        /// unchecked context the cast keeps the bits, while inside a checked context it would throw
        /// OverflowException for those values.
        /// </summary>
        public override int GetHashCode()
        {
            // Example: id 42 hashes to 42; id 3000000000 hashes to 3000000000 minus 4294967296,
            // which is -1294967296; uint.MaxValue hashes to -1.
            return (int)id;
        }

        /// <summary>
        /// Handles comparisons made through object, such as from non-generic collections or with a
        /// boxed instance. A null argument, or a boxed value of any other type, fails the is test
        /// and yields false. A boxed uint holding the same number is also unequal, because only a
        /// boxed DataParamType passes the test.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The unboxing cast runs only after the is test has succeeded, since && stops at the
            // first false operand, so the cast cannot throw InvalidCastException.
            return obj is DataParamType && Equals((DataParamType)obj);
        }

        /// <summary>
        /// The single place where equality is defined; Equals(object), == and != all forward here,
        /// so a change to what counts as equal needs only this line. Name texts play no part:
        /// entries made from different texts still compare equal if Get returned the same number
        /// for both, and new DataParamType(eTime.ID) equals eTime.
        /// </summary>
        public bool Equals(DataParamType other)
        {
            return id == other.id;
        }

        /// <summary>
        /// C# requires != whenever == is declared, and pairing both with the Equals and GetHashCode
        /// overrides keeps operator, method and collection comparisons in agreement. Both operands
        /// arrive by value, so comparing against a catalogue field copies one uint-sized struct and
        /// makes no Get call.
        /// </summary>
        public static bool operator ==(DataParamType left, DataParamType right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Written as the negation of Equals rather than as its own comparison, so it cannot
        /// disagree with ==: eTime != eTime is false, and new DataParamType(7) != new
        /// DataParamType(8) is true.
        /// </summary>
        public static bool operator !=(DataParamType left, DataParamType right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Start of the named catalogue. Each entry passes its own text to the string constructor
        /// during type initialization, in the order written; the field identifier and the text
        /// often differ, and only the text reaches Get. If any of these Get calls throws, the
        /// runtime wraps the exception in TypeInitializationException, and every later access to
        /// the struct's static fields in that process fails the same way.
        /// </summary>
        public static readonly DataParamType eUndefined = new DataParamType("Undefined");
        /// <summary>
        /// Entries are keyed by the text argument, not the field identifier. This one sends "Node"
        /// to Get, so any code that resolves a name string to a catalogue entry must use "Node".
        /// Renaming the field alone leaves its id untouched, while editing the text changes what
        /// Get is asked for.
        /// </summary>
        public static readonly DataParamType eNodeNum = new DataParamType("Node");
        public static readonly DataParamType eElemNum = new DataParamType("Element");
        /// <summary>
        /// A compound text is an independent name, not a modifier of "Element": the struct holds
        /// only the returned number, so nothing here relates this entry to eElemNum, and code that
        /// needs that link has to keep it itself.
        /// </summary>
        public static readonly DataParamType eElemNumAtGroundSurface = new DataParamType("ElementAtGroundSurface");
        public static readonly DataParamType eElemNodeTableNum = new DataParamType("ElementNode");
        /// <summary>
        /// The three coordinate entries pass one-letter texts while their fields add a Coord
        /// suffix. Equality between eXCoord and a value built later from the text "X" holds only if
        /// Get returns the same number for that text both times.
        /// </summary>
        public static readonly DataParamType eXCoord = new DataParamType("X");
        public static readonly DataParamType eYCoord = new DataParamType("Y");
        public static readonly DataParamType eZCoord = new DataParamType("Z");
        /// <summary>
        /// The field adds a Water prefix that the text lacks. Where a field's identifier and its
        /// text disagree, the text is what decides the id, so read the string, not the identifier.
        /// </summary>
        public static readonly DataParamType eWaterTotalHead = new DataParamType("TotalHead");
        public static readonly DataParamType eElevation = new DataParamType("Elevation");
        public static readonly DataParamType eWaterPressureHead = new DataParamType("PressureHead");
        /// <summary>
        /// The per-axis entries and the combined XY entry are three unrelated ids; this struct
        /// never derives eXYVelocity from the X and Y entries, so holding one of them gives no
        /// access to the others.
        /// </summary>
        public static readonly DataParamType eXVelocity = new DataParamType("XVelocity");
        public static readonly DataParamType eYVelocity = new DataParamType("YVelocity");
        public static readonly DataParamType eXYVelocity = new DataParamType("XYVelocity");
        /// <summary>
        /// The gradient entries follow a pattern used throughout the catalogue: one entry per axis
        /// X, Y and Z, then one without an axis. Each of the four is a separate Get call and a
        /// separate id.
        /// </summary>
        public static readonly DataParamType eWaterGradientX = new DataParamType("WaterGradientX");
        public static readonly DataParamType eWaterGradientY = new DataParamType("WaterGradientY");
        public static readonly DataParamType eWaterGradientZ = new DataParamType("WaterGradientZ");
        public static readonly DataParamType eWaterGradient = new DataParamType("WaterGradient");
        /// <summary>
        /// Water conductivity appears only per axis; no entry in this struct passes the text
        /// "WaterConductivity". The later eWaterPrevIterConductivityX covers a single axis as well.
        /// </summary>
        public static readonly DataParamType eWaterConductivityX = new DataParamType("WaterConductivityX");
        public static readonly DataParamType eWaterConductivityY = new DataParamType("WaterConductivityY");
        public static readonly DataParamType eWaterConductivityZ = new DataParamType("WaterConductivityZ");
        /// <summary>
        /// Identifier and text diverge in spelling here, as they do in many entries below; match
        /// stored names against the texts, never against the field identifiers.
        /// </summary>
        public static readonly DataParamType eVolWC = new DataParamType("VolWaterContent");
        public static readonly DataParamType eDistance = new DataParamType("Distance");
        public static readonly DataParamType eTime = new DataParamType("Time");
        public static readonly DataParamType eTemperature = new DataParamType("Temperature");
        public static readonly DataParamType eConcentration = new DataParamType("Concentration");
        /// <summary>
        /// Solute mass comes here as a rate and a cumulative total, each its own id. eSoluteMass,
        /// for the plain amount, is declared much further down, and position in the list has no
        /// effect on comparisons.
        /// </summary>
        public static readonly DataParamType eSoluteMassRate = new DataParamType("SoluteMassRate");
        public static readonly DataParamType eSoluteCumulativeMass = new DataParamType("SoluteCumulativeMass");
        /// <summary>
        /// The mass flux quartet pairs three axis entries with an axis-free one. The solute
        /// dispersive mass flux entries further down list their axis-free entry first; list order
        /// means nothing to equality or hashing.
        /// </summary>
        public static readonly DataParamType eSoluteMassFluxX = new DataParamType("SoluteMassFluxX");
        public static readonly DataParamType eSoluteMassFluxY = new DataParamType("SoluteMassFluxY");
        public static readonly DataParamType eSoluteMassFluxZ = new DataParamType("SoluteMassFluxZ");
        public static readonly DataParamType eSoluteMassFlux = new DataParamType("SoluteMassFlux");
        /// <summary>
        /// In these texts the axis letter comes after "Concentration", while the field puts it
        /// first, so the field eXConcentrationGradient is reached through the text
        /// "ConcentrationXGradient".
        /// </summary>
        public static readonly DataParamType eXConcentrationGradient = new DataParamType("ConcentrationXGradient");
        public static readonly DataParamType eYConcentrationGradient = new DataParamType("ConcentrationYGradient");
        public static readonly DataParamType eZConcentrationGradient = new DataParamType("ConcentrationZGradient");
        public static readonly DataParamType eConcentrationGradient = new DataParamType("ConcentrationGradient");
        public static readonly DataParamType eAdsorption = new DataParamType("Adsorption");
        /// <summary>
        /// The Peclet and Courant texts add a Number suffix that the field identifiers lack; the
        /// gas variants far below (eGasPeclet, eGasCourant) pass texts without that suffix, so the
        /// two sets do not share a naming rule.
        /// </summary>
        public static readonly DataParamType eXPeclet = new DataParamType("XPecletNumber");
        public static readonly DataParamType eYPeclet = new DataParamType("YPecletNumber");
        public static readonly DataParamType eZPeclet = new DataParamType("ZPecletNumber");
        public static readonly DataParamType ePeclet = new DataParamType("PecletNumber");
        public static readonly DataParamType eXCourant = new DataParamType("XCourantNumber");
        public static readonly DataParamType eYCourant = new DataParamType("YCourantNumber");
        public static readonly DataParamType eZCourant = new DataParamType("ZCourantNumber");
        public static readonly DataParamType eCourant = new DataParamType("CourantNumber");
        /// <summary>
        /// The field identifiers say Dispersion while the texts say Dispersive. The seven entries
        /// are the three diagonal terms, an axis-free entry, then the three cross terms XY, XZ and
        /// YZ, each a separate id.
        /// </summary>
        public static readonly DataParamType eXXDispersionCoef = new DataParamType("XXDispersiveCoef");
        public static readonly DataParamType eYYDispersionCoef = new DataParamType("YYDispersiveCoef");
        public static readonly DataParamType eZZDispersionCoef = new DataParamType("ZZDispersiveCoef");
        public static readonly DataParamType eDispersionCoef = new DataParamType("DispersiveCoef");
        public static readonly DataParamType eXYDispersionCoef = new DataParamType("XYDispersiveCoef");
        public static readonly DataParamType eXZDispersionCoef = new DataParamType("XZDispersiveCoef");
        public static readonly DataParamType eYZDispersionCoef = new DataParamType("YZDispersiveCoef");
        /// <summary>
        /// Displacement has X, Y and Z entries plus an XY entry but no XYZ one, while acceleration
        /// just below has only X, Y and XY. Callers cannot assume that every axis combination
        /// exists for every quantity.
        /// </summary>
        public static readonly DataParamType eXDisplacement = new DataParamType("XDisplacement");
        public static readonly DataParamType eYDisplacement = new DataParamType("YDisplacement");
        public static readonly DataParamType eZDisplacement = new DataParamType("ZDisplacement");
        public static readonly DataParamType eXYDisplacement = new DataParamType("XYDisplacement");
        public static readonly DataParamType eXAcceleration = new DataParamType("XAcceleration");
        public static readonly DataParamType eYAcceleration = new DataParamType("YAcceleration");
        public static readonly DataParamType eXYAcceleration = new DataParamType("XYAcceleration");
        /// <summary>
        /// Boundary force is the one group here with all of X, Y, Z and XY, four ids.
        /// </summary>
        public static readonly DataParamType eXBoundaryForce = new DataParamType("XBoundaryForce");
        public static readonly DataParamType eYBoundaryForce = new DataParamType("YBoundaryForce");
        public static readonly DataParamType eZBoundaryForce = new DataParamType("ZBoundaryForce");
        public static readonly DataParamType eXYBoundaryForce = new DataParamType("XYBoundaryForce");
        /// <summary>
        /// Stress entries mix per-axis values with max, min and mean ones. Each is only a number to
        /// this struct, which computes nothing from the X, Y and Z entries.
        /// </summary>
        public static readonly DataParamType eXTotalStress = new DataParamType("XTotalStress");
        public static readonly DataParamType eYTotalStress = new DataParamType("YTotalStress");
        public static readonly DataParamType eZTotalStress = new DataParamType("ZTotalStress");
        public static readonly DataParamType eMaxTotalStress = new DataParamType("MaxTotalStress");
        public static readonly DataParamType eMinTotalStress = new DataParamType("MinTotalStress");
        public static readonly DataParamType eMeanTotalStress = new DataParamType("MeanTotalStress");
        public static readonly DataParamType eXEffectiveStress = new DataParamType("XEffectiveStress");
        public static readonly DataParamType eYEffectiveStress = new DataParamType("YEffectiveStress");
        public static readonly DataParamType eZEffectiveStress = new DataParamType("ZEffectiveStress");
        public static readonly DataParamType eMaxEffectiveStress = new DataParamType("MaxEffectiveStress");
        public static readonly DataParamType eMinEffectiveStress = new DataParamType("MinEffectiveStress");
        public static readonly DataParamType eMeanEffectiveStress = new DataParamType("MeanEffectiveStress");
        public static readonly DataParamType eNormalEffectiveStress = new DataParamType("NormalEffectiveStress");
        /// <summary>
        /// Shear pairs are XY, YZ and ZX, the last written Z before X in both field and text, and
        /// the shear strain entries below use the same ZX spelling; a text such as "XZShearStress"
        /// is a different name from the one passed here.
        /// </summary>
        public static readonly DataParamType eXYShearStress = new DataParamType("XYShearStress");
        public static readonly DataParamType eYZShearStress = new DataParamType("YZShearStress");
        public static readonly DataParamType eZXShearStress = new DataParamType("ZXShearStress");
        /// <summary>
        /// A plural text is its own name, distinct from every singular entry. Here, and for
        /// "Strains", "Rotations" and "Moments" later, the collective entry is one id with no link
        /// in this struct to the entries it groups.
        /// </summary>
        public static readonly DataParamType eEffectiveStresses = new DataParamType("EffectiveStresses");
        public static readonly DataParamType eMaxShearStress = new DataParamType("MaxShearStress");
        public static readonly DataParamType eDeviatoricStress = new DataParamType("DeviatoricStress");
        /// <summary>
        /// The text carries a Pore prefix that the field lacks. The later
        /// eWaterPressureAtGroundSurface keeps that prefix too, so both texts start with
        /// "PoreWaterPressure" while neither field identifier does.
        /// </summary>
        public static readonly DataParamType eWaterPressure = new DataParamType("PoreWaterPressure");
        public static readonly DataParamType eXStrain = new DataParamType("XStrain");
        public static readonly DataParamType eYStrain = new DataParamType("YStrain");
        public static readonly DataParamType eZStrain = new DataParamType("ZStrain");
        public static readonly DataParamType eXYShearStrain = new DataParamType("XYShearStrain");
        public static readonly DataParamType eYZShearStrain = new DataParamType("YZShearStrain");
        public static readonly DataParamType eZXShearStrain = new DataParamType("ZXShearStrain");
        /// <summary>
        /// "Strains" is distinct both from the singular strain entries around it and from
        /// "StrainIncrements" further down.
        /// </summary>
        public static readonly DataParamType eStrains = new DataParamType("Strains");
        public static readonly DataParamType eMaxStrain = new DataParamType("MaxStrain");
        public static readonly DataParamType eMinStrain = new DataParamType("MinStrain");
        public static readonly DataParamType eMaxShearStrain = new DataParamType("MaxShearStrain");
        public static readonly DataParamType ePeakShearStress = new DataParamType("PeakShearStress");
        public static readonly DataParamType ePeakShearStrain = new DataParamType("PeakShearStrain");
        /// <summary>
        /// From here on, several material-property entries shorten or reorder words in the field
        /// identifier relative to the text; in each case the text is what reaches
        /// DataParamTypeID.Get.
        /// </summary>
        public static readonly DataParamType eEQShearModulus = new DataParamType("EquivalentShearModulus");
        public static readonly DataParamType eEQDampingRatio = new DataParamType("EquivalentDampingRatio");
        public static readonly DataParamType eVolumetricStrain = new DataParamType("VolumetricStrain");
        public static readonly DataParamType eDeviatoricStrain = new DataParamType("DeviatoricStrain");
        public static readonly DataParamType ePoissonsRatio = new DataParamType("PoissonsRatio");
        public static readonly DataParamType eUndrainedShearStrength = new DataParamType("UndrainedShearStrength");
        public static readonly DataParamType eVoidRatio = new DataParamType("VoidRatio");
        /// <summary>
        /// Its text begins "Tangential", while eTanModulusInit further down passes
        /// "TanModulusInit", so these two related fields share no text prefix and prefix matching
        /// on texts would not group them.
        /// </summary>
        public static readonly DataParamType eTanModulus = new DataParamType("TangentialModulusE");
        /// <summary>
        /// The bare "AxialForce" text is separate from the numbered and truss variants later, such
        /// as "AxialForce1" and "AxialForceInTruss"; each is its own name passed to Get.
        /// </summary>
        public static readonly DataParamType eAxialForce = new DataParamType("AxialForce");
        public static readonly DataParamType eShearForce = new DataParamType("ShearForce");
        public static readonly DataParamType eMoment = new DataParamType("Moment");
        public static readonly DataParamType eRotation = new DataParamType("Rotation");
        /// <summary>
        /// Counter-style entries often drop a Num suffix in the text: eStepNum passes "Step", as
        /// eIterationNum and eReviewNum do further down, whereas eSliceNum and eColumnNum keep
        /// "Num" in their texts.
        /// </summary>
        public static readonly DataParamType eStepNum = new DataParamType("Step");
        public static readonly DataParamType ePeriod = new DataParamType("Period");
        public static readonly DataParamType eFrequency = new DataParamType("Frequency");
        /// <summary>
        /// The spectral entries come only for X and Y. The field identifiers shorten words that the
        /// texts write out in full, so the texts are the reliable lookup keys.
        /// </summary>
        public static readonly DataParamType eXSpectralAcc = new DataParamType("XSpectralAcceleration");
        public static readonly DataParamType eYSpectralAcc = new DataParamType("YSpectralAcceleration");
        public static readonly DataParamType eXSpectralVel = new DataParamType("XSpectralVelocity");
        public static readonly DataParamType eYSpectralVel = new DataParamType("YSpectralVelocity");
        public static readonly DataParamType eXSpectralDisp = new DataParamType("XSpectralDisplacement");
        public static readonly DataParamType eYSpectralDisp = new DataParamType("YSpectralDisplacement");
        /// <summary>
        /// The heat flux quartet follows the per-axis-then-axis-free order, four independent ids.
        /// </summary>
        public static readonly DataParamType eHeatFluxX = new DataParamType("HeatFluxX");
        public static readonly DataParamType eHeatFluxY = new DataParamType("HeatFluxY");
        public static readonly DataParamType eHeatFluxZ = new DataParamType("HeatFluxZ");
        public static readonly DataParamType eHeatFlux = new DataParamType("HeatFlux");
        public static readonly DataParamType eThermalConductivity = new DataParamType("ThermalConductivity");
        public static readonly DataParamType eUnfrozenWC = new DataParamType("UnfrozenWaterContent");
        public static readonly DataParamType eVolHeatCapacity = new DataParamType("VolumetricHeatCapacity");
        public static readonly DataParamType eSnowDepth = new DataParamType("SnowDepth");
        /// <summary>
        /// Water flux and velocity entries are interleaved irregularly (flux X, velocity X, flux Y,
        /// flux Z, velocity Y and so on). The sequence only orders the Get calls during type
        /// initialization; sorting these lines changes that call order but not any comparison.
        /// </summary>
        public static readonly DataParamType eWaterFluxX = new DataParamType("WaterFluxX");
        public static readonly DataParamType eWaterVelocityX = new DataParamType("WaterVelocityX");
        public static readonly DataParamType eWaterFluxY = new DataParamType("WaterFluxY");
        public static readonly DataParamType eWaterFluxZ = new DataParamType("WaterFluxZ");
        public static readonly DataParamType eWaterVelocityY = new DataParamType("WaterVelocityY");
        public static readonly DataParamType eWaterVelocityZ = new DataParamType("WaterVelocityZ");
        public static readonly DataParamType eWaterFlux = new DataParamType("WaterFlux");
        public static readonly DataParamType eWaterVelocity = new DataParamType("WaterVelocity");
        /// <summary>
        /// Water mass flux is a separate quartet from the volumetric water flux entries above, with
        /// different texts and so different ids.
        /// </summary>
        public static readonly DataParamType eWaterMassFluxX = new DataParamType("WaterMassFluxX");
        public static readonly DataParamType eWaterMassFluxY = new DataParamType("WaterMassFluxY");
        public static readonly DataParamType eWaterMassFluxZ = new DataParamType("WaterMassFluxZ");
        public static readonly DataParamType eWaterMassFlux = new DataParamType("WaterMassFlux");
        /// <summary>
        /// Three radiation texts exist: "NetRadiation" here, and "NetRadiationFlux" and
        /// "NetRadiationRate" later, each a separate name.
        /// </summary>
        public static readonly DataParamType eNetRad = new DataParamType("NetRadiation");
        public static readonly DataParamType eGasConcentration = new DataParamType("GasConcentration");
        public static readonly DataParamType eGasDiffCoeff = new DataParamType("GasDiffusionCoefficient");
        public static readonly DataParamType eCSR = new DataParamType("CyclicStressRatio");
        /// <summary>
        /// eFlowPath and the four texts that begin with "FlowPath" are five separate ids; the
        /// shared text prefix creates no relationship in this struct.
        /// </summary>
        public static readonly DataParamType eFlowPath = new DataParamType("FlowPath");
        public static readonly DataParamType eFlowPathDist = new DataParamType("FlowPathTravelDistance");
        public static readonly DataParamType eFlowPathWaterFlux = new DataParamType("FlowPathAverageWaterFlux");
        public static readonly DataParamType eFlowPathHeatFlux = new DataParamType("FlowPathAverageHeatFlux");
        public static readonly DataParamType eFlowPathAirFlux = new DataParamType("FlowPathAverageAirFlux");
        public static readonly DataParamType eCamClayHardening = new DataParamType("CamClayHardening");
        public static readonly DataParamType eTanStiffness = new DataParamType("TangentialStiffness");
        /// <summary>
        /// The Obsolete attribute only makes the compiler warn where this field is referenced. The
        /// field is still initialized with the rest of the catalogue, so its Get call still runs,
        /// and because the attribute is not marked as an error, existing references keep compiling.
        /// </summary>
        [Obsolete("eYield will be removed in a future release.")]
        public static readonly DataParamType eYield = new DataParamType("Yield");
        /// <summary>
        /// Plastic state and the yield or failure surface entries below are independent ids,
        /// including the joint surface pair.
        /// </summary>
        public static readonly DataParamType ePlasticState = new DataParamType("PlasticState");
        public static readonly DataParamType eFailureSurface = new DataParamType("FailureSurface");
        public static readonly DataParamType eCapSurface = new DataParamType("CapSurface");
        public static readonly DataParamType eShearSurface = new DataParamType("ShearSurface");
        public static readonly DataParamType eTensionSurface = new DataParamType("TensionSurface");
        public static readonly DataParamType eJointShearSurface = new DataParamType("JointSHearSurface");
        public static readonly DataParamType eJointTensionSurface = new DataParamType("JointTensionSurface");
        public static readonly DataParamType eLiquefied = new DataParamType("Liquefied");
        public static readonly DataParamType eKModifier = new DataParamType("KModifier");
        /// <summary>
        /// The air block mirrors much of the water block: head, pressure, mass rate, mass,
        /// cumulative mass, per-axis flux and velocity, mass flux and gradient quartets, density
        /// and per-axis conductivity, each an independent id.
        /// </summary>
        public static readonly DataParamType eAirTotalHead = new DataParamType("AirTotalHead");
        public static readonly DataParamType eAirPressure = new DataParamType("AirPressure");
        public static readonly DataParamType eAirMassRate = new DataParamType("AirMassRate");
        public static readonly DataParamType eAirMass = new DataParamType("AirMass");
        public static readonly DataParamType eAirCumulativeMass = new DataParamType("AirCumulativeMass");
        public static readonly DataParamType eAirFluxX = new DataParamType("AirFluxX");
        public static readonly DataParamType eAirVelocityX = new DataParamType("AirVelocityX");
        public static readonly DataParamType eAirFluxY = new DataParamType("AirFluxY");
        public static readonly DataParamType eAirVelocityY = new DataParamType("AirVelocityY");
        public static readonly DataParamType eAirFluxZ = new DataParamType("AirFluxZ");
        public static readonly DataParamType eAirVelocityZ = new DataParamType("AirVelocityZ");
        public static readonly DataParamType eAirFlux = new DataParamType("AirFlux");
        public static readonly DataParamType eAirVelocity = new DataParamType("AirVelocity");
        public static readonly DataParamType eAirMassFluxX = new DataParamType("AirMassFluxX");
        public static readonly DataParamType eAirMassFluxY = new DataParamType("AirMassFluxY");
        public static readonly DataParamType eAirMassFluxZ = new DataParamType("AirMassFluxZ");
        public static readonly DataParamType eAirMassFlux = new DataParamType("AirMassFlux");
        public static readonly DataParamType eAirGradientX = new DataParamType("AirGradientX");
        public static readonly DataParamType eAirGradientY = new DataParamType("AirGradientY");
        public static readonly DataParamType eAirGradientZ = new DataParamType("AirGradientZ");
        public static readonly DataParamType eAirGradient = new DataParamType("AirGradient");
        public static readonly DataParamType eAirDensity = new DataParamType("AirDensity");
        public static readonly DataParamType eAirConductivityX = new DataParamType("AirConductivityX");
        public static readonly DataParamType eAirConductivityY = new DataParamType("AirConductivityY");
        public static readonly DataParamType eAirConductivityZ = new DataParamType("AirConductivityZ");
        public static readonly DataParamType eAirVolumetricContent = new DataParamType("AirVolumetricContent");
        public static readonly DataParamType eMatricSuction = new DataParamType("MatricSuction");
        /// <summary>
        /// Water quantities come as a rate, an amount and a cumulative amount, for volume and for
        /// mass, six ids. The heat, gas and air entries elsewhere use the same rate, amount and
        /// cumulative pattern under their own texts.
        /// </summary>
        public static readonly DataParamType eWaterRate = new DataParamType("WaterRate");
        public static readonly DataParamType eWaterVolume = new DataParamType("WaterVolume");
        public static readonly DataParamType eWaterCumulativeVolume = new DataParamType("WaterCumulativeVolume");
        public static readonly DataParamType eWaterMassRate = new DataParamType("WaterMassRate");
        public static readonly DataParamType eWaterMass = new DataParamType("WaterMass");
        public static readonly DataParamType eWaterCumulativeMass = new DataParamType("WaterCumulativeMass");
        public static readonly DataParamType eWaterDensity = new DataParamType("WaterDensity");
        public static readonly DataParamType eHeatRate = new DataParamType("HeatRate");
        public static readonly DataParamType eHeatTransfer = new DataParamType("HeatTransfer");
        public static readonly DataParamType eHeatCumulativeTransfer = new DataParamType("HeatCumulativeTransfer");
        public static readonly DataParamType eGasRate = new DataParamType("GasRate");
        /// <summary>
        /// The thermal gradient quartet uses the same per-axis-then-axis-free order as the water
        /// and air gradients.
        /// </summary>
        public static readonly DataParamType eThermalGradientX = new DataParamType("ThermalGradientX");
        public static readonly DataParamType eThermalGradientY = new DataParamType("ThermalGradientY");
        public static readonly DataParamType eThermalGradientZ = new DataParamType("ThermalGradientZ");
        public static readonly DataParamType eThermalGradient = new DataParamType("ThermalGradient");
        /// <summary>
        /// Peak motion entries exist only for X and Y, with no Z or combined entry.
        /// </summary>
        public static readonly DataParamType eXPeakAcceleration = new DataParamType("XPeakAcceleration");
        public static readonly DataParamType eYPeakAcceleration = new DataParamType("YPeakAcceleration");
        public static readonly DataParamType eXPeakVelocity = new DataParamType("XPeakVelocity");
        public static readonly DataParamType eYPeakVelocity = new DataParamType("YPeakVelocity");
        public static readonly DataParamType eXPeakDisplacement = new DataParamType("XPeakDisplacement");
        public static readonly DataParamType eYPeakDisplacement = new DataParamType("YPeakDisplacement");
        public static readonly DataParamType eGaussPointNum = new DataParamType("GaussPoint");
        public static readonly DataParamType ePWP_Excess = new DataParamType("ExcessPWP");
        /// <summary>
        /// The field identifier names an axis that the text does not contain: eYInitialEffective
        /// passes "InitialEffectiveStress", so a text search for a Y-prefixed name will not find
        /// it.
        /// </summary>
        public static readonly DataParamType eYInitialEffective = new DataParamType("InitialEffectiveStress");
        /// <summary>
        /// The text adds "Element" to the name, and the plain eVolume further down passes "Volume";
        /// these are two separate ids.
        /// </summary>
        public static readonly DataParamType eSoilVolume = new DataParamType("SoilElementVolume");
        /// <summary>
        /// The truss entries rename freely: the texts end in "InTruss", eAxialIncForce passes
        /// "AxialForceInTruss", and eNodePairNum passes "TrussID". Code that derives texts from
        /// field identifiers by rule would get these wrong; use the literal strings.
        /// </summary>
        public static readonly DataParamType eAxialStress = new DataParamType("AxialStressInTruss");
        public static readonly DataParamType eAxialStrain = new DataParamType("AxialStrainInTruss");
        public static readonly DataParamType eAxialIncForce = new DataParamType("AxialForceInTruss");
        public static readonly DataParamType ePreForce = new DataParamType("PreforceInTruss");
        public static readonly DataParamType eNodePairNum = new DataParamType("TrussID");
        public static readonly DataParamType eBeamGaussNum = new DataParamType("BeamGaussNum");
        public static readonly DataParamType ePWPRatio = new DataParamType("PWPRatio");
        public static readonly DataParamType eModifierFactor = new DataParamType("ModifierFactor");
        public static readonly DataParamType eLeafAreaIndex = new DataParamType("LeafAreaIndex");
        public static readonly DataParamType eLimitingFactor = new DataParamType("LimitingFactor");
        public static readonly DataParamType eGasFlux = new DataParamType("GasFlux");
        /// <summary>
        /// Boundary stress has per-axis entries plus normal and tangential ones instead of an
        /// axis-free entry, and eTanBoundaryStress keeps the short Tan form in its text as well.
        /// </summary>
        public static readonly DataParamType eXBoundaryStress = new DataParamType("XBoundaryStress");
        public static readonly DataParamType eYBoundaryStress = new DataParamType("YBoundaryStress");
        public static readonly DataParamType eZBoundaryStress = new DataParamType("ZBoundaryStress");
        public static readonly DataParamType eNormalBoundaryStress = new DataParamType("NormalBoundaryStress");
        public static readonly DataParamType eTanBoundaryStress = new DataParamType("TanBoundaryStress");
        public static readonly DataParamType eFluidBoundaryElevation = new DataParamType("FluidBoundaryElevation");
        /// <summary>
        /// The cyclic entries here and the ratio entries that follow each pass a full text of their
        /// own; none is computed from another in this struct.
        /// </summary>
        public static readonly DataParamType eCyclicNumber = new DataParamType("CyclicNumber");
        public static readonly DataParamType eGGMaxRatio = new DataParamType("GGMaxRatio");
        public static readonly DataParamType eKalpha = new DataParamType("Kalpha");
        public static readonly DataParamType eKsigma = new DataParamType("Ksigma");
        public static readonly DataParamType eProbability = new DataParamType("Probability");
        public static readonly DataParamType eEModulus = new DataParamType("EModulus");
        public static readonly DataParamType eGmax = new DataParamType("Gmax");
        public static readonly DataParamType eVolume = new DataParamType("Volume");
        public static readonly DataParamType eMass = new DataParamType("Mass");
        public static readonly DataParamType eShearStressRatio = new DataParamType("ShearStressRatio");
        public static readonly DataParamType eCyclicNumberRatio = new DataParamType("CyclicNumberRatio");
        public static readonly DataParamType eCyclicShearStrain = new DataParamType("CyclicShearStrain");
        public static readonly DataParamType eOverburdenPressure = new DataParamType("OverburdenPressure");
        public static readonly DataParamType eInclination = new DataParamType("Inclination");
        public static readonly DataParamType eDegSaturation = new DataParamType("DegSaturation");
        public static readonly DataParamType eAirCumulativeVolume = new DataParamType("AirCumulativeVolume");
        public static readonly DataParamType eAirRate = new DataParamType("AirRate");
        public static readonly DataParamType eAirVolume = new DataParamType("AirVolume");
        /// <summary>
        /// Several cohesion entries exist under different texts: "TotalCohesion" and
        /// "EffectiveCohesion" here, "BaseCohesion", "CohesionPrime" for eSlopeCohesion, and plain
        /// "Cohesion" and "JointEffectiveCohesion" later. Each is a distinct name, so code that
        /// treats them alike must compare against each one.
        /// </summary>
        public static readonly DataParamType eTotalCohesion = new DataParamType("TotalCohesion");
        public static readonly DataParamType eEffectiveCohesion = new DataParamType("EffectiveCohesion");
        public static readonly DataParamType eEffectivePhi = new DataParamType("EffectivePhi");
        public static readonly DataParamType eTanModulusInit = new DataParamType("TanModulusInit");
        public static readonly DataParamType ePx = new DataParamType("Px");
        public static readonly DataParamType eLoadPath = new DataParamType("LoadPath");
        public static readonly DataParamType eTensionSig3 = new DataParamType("TensionSig3");
        public static readonly DataParamType eMaxDeviatoricStress = new DataParamType("MaxDeviatoricStress");
        public static readonly DataParamType eIncVolStrain = new DataParamType("IncVolumetricStrain");
        public static readonly DataParamType eAccVolStrain = new DataParamType("AccVolumetricStrain");
        public static readonly DataParamType eRecModulus = new DataParamType("RecModulus");
        public static readonly DataParamType eDiffusionCoef = new DataParamType("DiffusionCoefficient");
        public static readonly DataParamType eNormalStress = new DataParamType("NormalStress");
        public static readonly DataParamType eShearStress = new DataParamType("ShearStress");
        public static readonly DataParamType eGammaCC = new DataParamType("Gamma");
        /// <summary>
        /// For relative motion the texts put "Rel" before the axis ("RelXVelocity") while the
        /// fields put the axis first; the relative displacement entries below and the relative
        /// acceleration entries later follow the same split.
        /// </summary>
        public static readonly DataParamType eXRelVelocity = new DataParamType("RelXVelocity");
        public static readonly DataParamType eYRelVelocity = new DataParamType("RelYVelocity");
        public static readonly DataParamType eXYRelVelocity = new DataParamType("RelXYVelocity");
        public static readonly DataParamType eFS_Liquifaction = new DataParamType("FSLiquifaction");
        public static readonly DataParamType eXRelDisplacement = new DataParamType("RelXDisplacement");
        public static readonly DataParamType eYRelDisplacement = new DataParamType("RelYDisplacement");
        public static readonly DataParamType eXYRelDisplacement = new DataParamType("RelXYDisplacement");
        /// <summary>
        /// Word order flips between field and text for these three strength components; the
        /// combined eShearStrength and the eShearMob entry that follow are further separate ids.
        /// </summary>
        public static readonly DataParamType eStrengthCohesive = new DataParamType("CohesiveStrength");
        public static readonly DataParamType eStrengthFrictional = new DataParamType("FrictionalStrength");
        public static readonly DataParamType eStrengthSuction = new DataParamType("SuctionStrength");
        public static readonly DataParamType eShearStrength = new DataParamType("ShearStrength");
        public static readonly DataParamType eShearMob = new DataParamType("ShearMob");
        /// <summary>
        /// The base friction entries here have InDegree counterparts further down, each passing its
        /// own text; nothing in this struct converts between them.
        /// </summary>
        public static readonly DataParamType eBaseCohesion = new DataParamType("BaseCohesion");
        public static readonly DataParamType eBasePhi = new DataParamType("BasePhi");
        public static readonly DataParamType eBasePhiB = new DataParamType("BasePhiB");
        public static readonly DataParamType eBaseNormalStress = new DataParamType("BaseNormalStress");
        /// <summary>
        /// Interslice force texts shorten Force to a trailing F, unlike the intercolumn texts
        /// below, which spell Force in full.
        /// </summary>
        public static readonly DataParamType eIntersliceNormalForce = new DataParamType("IntersliceNormalF");
        public static readonly DataParamType eIntersliceShearForce = new DataParamType("IntersliceShearF");
        /// <summary>
        /// Intercolumn forces come in X, Z and axis-free forms for each of normal, vertical shear
        /// and horizontal shear, nine ids, with no Y direction in this group.
        /// </summary>
        public static readonly DataParamType eIntercolumnNormalForceX = new DataParamType("IntercolumnNormalForceX");
        public static readonly DataParamType eIntercolumnVerticalShearForceX = new DataParamType("IntercolumnVerticalShearForceX");
        public static readonly DataParamType eIntercolumnHorizontalShearForceX = new DataParamType("IntercolumnHorizontalShearForceX");
        public static readonly DataParamType eIntercolumnNormalForceZ = new DataParamType("IntercolumnNormalForceZ");
        public static readonly DataParamType eIntercolumnVerticalShearForceZ = new DataParamType("IntercolumnVerticalShearForceZ");
        public static readonly DataParamType eIntercolumnHorizontalShearForceZ = new DataParamType("IntercolumnHorizontalShearForceZ");
        public static readonly DataParamType eIntercolumnNormalForce = new DataParamType("IntercolumnNormalForce");
        public static readonly DataParamType eIntercolumnVerticalShearForce = new DataParamType("IntercolumnVerticalShearForce");
        public static readonly DataParamType eIntercolumnHorizontalShearForce = new DataParamType("IntercolumnHorizontalShearForce");
        public static readonly DataParamType eIntersliceAppliedFn = new DataParamType("IntersliceAppliedFn");
        public static readonly DataParamType eIntersliceSpecifiedFn = new DataParamType("IntersliceSpecifiedFn");
        /// <summary>
        /// The text begins with a lowercase letter and is handed to Get with exactly that casing;
        /// the later eTopAlphaX and eBotAlphaX pass capitalised texts, so all three are different
        /// names.
        /// </summary>
        public static readonly DataParamType emAlphaX = new DataParamType("mAlphaX");
        public static readonly DataParamType eStabilityFactor = new DataParamType("StabilityFactor");
        public static readonly DataParamType eSliceNum = new DataParamType("SliceNum");
        public static readonly DataParamType eIntersliceNum = new DataParamType("IntersliceNum");
        public static readonly DataParamType eColumnNum = new DataParamType("ColumnNum");
        public static readonly DataParamType eIntercolumnNum = new DataParamType("IntercolumnNum");
        public static readonly DataParamType eFinalDisplacementNorm = new DataParamType("FinalDispNorm");
        public static readonly DataParamType eSlipNum = new DataParamType("SlipNum");
        /// <summary>
        /// The field identifier adds Raw, but the text is just "SlipFOS". The statistics that
        /// follow and eViewSlipFOS further down pass distinct texts that contain "SlipFOS", each
        /// its own id.
        /// </summary>
        public static readonly DataParamType eRawSlipFOS = new DataParamType("SlipFOS");
        public static readonly DataParamType eSlipVolume = new DataParamType("SlipVolume");
        public static readonly DataParamType eSlipWeight = new DataParamType("SlipWeight");
        /// <summary>
        /// Resisting and activating moments and forces each have an axis-free, an X and a Z entry,
        /// twelve ids in all, again with no Y direction.
        /// </summary>
        public static readonly DataParamType eResistingMoment = new DataParamType("ResistingMoment");
        public static readonly DataParamType eResistingMomentX = new DataParamType("ResistingMomentX");
        public static readonly DataParamType eResistingMomentZ = new DataParamType("ResistingMomentZ");
        public static readonly DataParamType eActivatingMoment = new DataParamType("ActivatingMoment");
        public static readonly DataParamType eActivatingMomentX = new DataParamType("ActivatingMomentX");
        public static readonly DataParamType eActivatingMomentZ = new DataParamType("ActivatingMomentZ");
        public static readonly DataParamType eResistingForce = new DataParamType("ResistingForce");
        public static readonly DataParamType eResistingForceX = new DataParamType("ResistingForceX");
        public static readonly DataParamType eResistingForceZ = new DataParamType("ResistingForceZ");
        public static readonly DataParamType eActivatingForce = new DataParamType("ActivatingForce");
        public static readonly DataParamType eActivatingForceX = new DataParamType("ActivatingForceX");
        public static readonly DataParamType eActivatingForceZ = new DataParamType("ActivatingForceZ");
        /// <summary>
        /// Unlike the moment and force groups above, the shear force unit vector has a Y entry, so
        /// this trio covers all three axes.
        /// </summary>
        public static readonly DataParamType eShearForceUnitVectorX = new DataParamType("ShearForceUnitVectorX");
        public static readonly DataParamType eShearForceUnitVectorY = new DataParamType("ShearForceUnitVectorY");
        public static readonly DataParamType eShearForceUnitVectorZ = new DataParamType("ShearForceUnitVectorZ");
        public static readonly DataParamType eSlipFOSMean = new DataParamType("SlipFOSMean");
        public static readonly DataParamType eSlipFOSMin = new DataParamType("SlipFOSMin");
        public static readonly DataParamType eSlipFOSMax = new DataParamType("SlipFOSMax");
        public static readonly DataParamType eSlipFOSStdDev = new DataParamType("SlipFOSStdDev");
        public static readonly DataParamType eSlipReliabilityIndex = new DataParamType("SlipReliabilityIndex");
        public static readonly DataParamType eSlipProbOfFailure = new DataParamType("SlipProbOfFailure");
        public static readonly DataParamType eSlipOutlinePointNum = new DataParamType("SlipOutlinePointNum");
        public static readonly DataParamType eCurrentSlipSurfUINum = new DataParamType("CurrentSlipSurfUINum");
        public static readonly DataParamType eQkeXDisplacement = new DataParamType("QkeXDisplacement");
        public static readonly DataParamType eQkeYDisplacement = new DataParamType("QkeYDisplacement");
        public static readonly DataParamType eQkeXYDisplacement = new DataParamType("QkeXYDisplacement");
        /// <summary>
        /// eBaseNormalizedAngle passes "BaseAngle", and its degree counterpart further down passes
        /// "BaseAngleInDegree", so the texts pair up even though Normalized appears only in the
        /// field identifiers.
        /// </summary>
        public static readonly DataParamType eBaseNormalizedAngle = new DataParamType("BaseAngle");
        public static readonly DataParamType eModifier = new DataParamType("Modifier");
        public static readonly DataParamType eDegreeOfUtilization = new DataParamType("DegreeOfUtilization");
        public static readonly DataParamType eXRelAcceleration = new DataParamType("RelXAcceleration");
        public static readonly DataParamType eYRelAcceleration = new DataParamType("RelYAcceleration");
        public static readonly DataParamType eXYRelAcceleration = new DataParamType("RelXYAcceleration");
        public static readonly DataParamType eQPRatio = new DataParamType("QPRatio");
        public static readonly DataParamType eEtaOverMu = new DataParamType("EtaOverMu");
        public static readonly DataParamType eParentElementId = new DataParamType("ParentElementId");
        public static readonly DataParamType eRelativeId = new DataParamType("RelativeElementId");
        public static readonly DataParamType eWaterPrevIterConductivityX = new DataParamType("WaterPrevIterConductivityX");
        public static readonly DataParamType eUnitWeight = new DataParamType("UnitWeight");
        /// <summary>
        /// The slope strength fields pass texts ending in Prime rather than texts containing Slope,
        /// so these field identifiers cannot be turned into their texts by any renaming rule.
        /// </summary>
        public static readonly DataParamType eSlopeCohesion = new DataParamType("CohesionPrime");
        public static readonly DataParamType eSlopePhi = new DataParamType("PhiPrime");
        /// <summary>
        /// Nine numbered custom slots, numbered from 1 in both field and text. The number is part
        /// of the text, so each slot is a wholly separate name, and the list stops at 9.
        /// </summary>
        public static readonly DataParamType eCustomParam1 = new DataParamType("CustomParam1");
        public static readonly DataParamType eCustomParam2 = new DataParamType("CustomParam2");
        public static readonly DataParamType eCustomParam3 = new DataParamType("CustomParam3");
        public static readonly DataParamType eCustomParam4 = new DataParamType("CustomParam4");
        public static readonly DataParamType eCustomParam5 = new DataParamType("CustomParam5");
        public static readonly DataParamType eCustomParam6 = new DataParamType("CustomParam6");
        public static readonly DataParamType eCustomParam7 = new DataParamType("CustomParam7");
        public static readonly DataParamType eCustomParam8 = new DataParamType("CustomParam8");
        public static readonly DataParamType eCustomParam9 = new DataParamType("CustomParam9");
        public static readonly DataParamType eRelSurfaceAngle = new DataParamType("RelativeSurfaceAngle");
        public static readonly DataParamType eRelBaseAngle = new DataParamType("RelativeBaseAngle");
        /// <summary>
        /// eXZCoord keeps Coord in its text, unlike eXCoord, whose text is only "X"; the two
        /// coordinate styles cannot be matched by one rule.
        /// </summary>
        public static readonly DataParamType eXZCoord = new DataParamType("XZCoord");
        /// <summary>
        /// The axis letter moves to the end of the text: eYGroundSurface passes "GroundSurfaceY".
        /// </summary>
        public static readonly DataParamType eYGroundSurface = new DataParamType("GroundSurfaceY");
        public static readonly DataParamType eRatio = new DataParamType("Ratio");
        /// <summary>
        /// Seismic force has X, Y and Z entries plus an XZ one. The axis-free surcharge, point and
        /// reinforcement forces come much later, under texts such as "SurfacePressureForce" and
        /// "PointForce".
        /// </summary>
        public static readonly DataParamType eSeismicForceX = new DataParamType("SeismicForceX");
        public static readonly DataParamType eSeismicForceY = new DataParamType("SeismicForceY");
        public static readonly DataParamType eSeismicForceZ = new DataParamType("SeismicForceZ");
        public static readonly DataParamType eSeismicForceXZ = new DataParamType("SeismicForceXZ");
        public static readonly DataParamType eSurchargeForceX = new DataParamType("SurchargeForceX");
        public static readonly DataParamType eSurchargeForceY = new DataParamType("SurchargeForceY");
        public static readonly DataParamType eSurchargeForceZ = new DataParamType("SurchargeForceZ");
        public static readonly DataParamType ePointForceX = new DataParamType("PointForceX");
        public static readonly DataParamType ePointForceY = new DataParamType("PointForceY");
        public static readonly DataParamType ePointForceZ = new DataParamType("PointForceZ");
        public static readonly DataParamType eReinforcementForceX = new DataParamType("ReinforcementForceX");
        public static readonly DataParamType eReinforcementForceY = new DataParamType("ReinforcementForceY");
        public static readonly DataParamType eReinforcementForceZ = new DataParamType("ReinforcementForceZ");
        /// <summary>
        /// Reinforcement shear force is a separate per-axis trio from the reinforcement force trio
        /// just above.
        /// </summary>
        public static readonly DataParamType eReinforcementShearForceX = new DataParamType("ReinforcementShearForceX");
        public static readonly DataParamType eReinforcementShearForceY = new DataParamType("ReinforcementShearForceY");
        public static readonly DataParamType eReinforcementShearForceZ = new DataParamType("ReinforcementShearForceZ");
        public static readonly DataParamType eKMax = new DataParamType("KMax");
        public static readonly DataParamType eBaseLength = new DataParamType("BaseLength");
        public static readonly DataParamType eBaseArea = new DataParamType("BaseArea");
        public static readonly DataParamType eColumnArea = new DataParamType("ColumnArea");
        public static readonly DataParamType eColumnWidth = new DataParamType("ColumnWidth");
        /// <summary>
        /// Although the field identifier reads like a boundary marker, this is an ordinary entry
        /// built from the text "SliceWidth". The struct compares ids only for equality, with no
        /// ordering or range operators, so it treats this entry exactly like eColumnWidth above.
        /// </summary>
        public static readonly DataParamType eStart_Of_Solver_Internal_Params = new DataParamType("SliceWidth");
        /// <summary>
        /// Top and bottom alpha entries come only for X and Z, four ids with no Y direction.
        /// </summary>
        public static readonly DataParamType eTopAlphaX = new DataParamType("TopAlphaX");
        public static readonly DataParamType eTopAlphaZ = new DataParamType("TopAlphaZ");
        public static readonly DataParamType eBotAlphaX = new DataParamType("BotAlphaX");
        public static readonly DataParamType eBotAlphaZ = new DataParamType("BotAlphaZ");
        public static readonly DataParamType eColumnDipAngle = new DataParamType("ColumnDipAngle");
        public static readonly DataParamType eColumnDipDirection = new DataParamType("ColumnDipDirection");
        public static readonly DataParamType eIsMidPlaneColumn = new DataParamType("IsMidPlaneColumn");
        /// <summary>
        /// The lambda entries pair an axis-free value with X, Z and XZ forms, plus an entry number
        /// and an axis direction; stage-specific lambda texts appear further down as separate
        /// names.
        /// </summary>
        public static readonly DataParamType eLambdaEntryNum = new DataParamType("LambdaEntryNum");
        public static readonly DataParamType eLambda = new DataParamType("Lambda");
        public static readonly DataParamType eLambdaX = new DataParamType("LambdaX");
        public static readonly DataParamType eLambdaZ = new DataParamType("LambdaZ");
        public static readonly DataParamType eLambdaXZ = new DataParamType("LambdaXZ");
        public static readonly DataParamType eLambdaAxisDirection = new DataParamType("LambdaAxisDirection");
        /// <summary>
        /// The FOS entries split by axis (X, Z) and by method (force, moment), each a separate
        /// text.
        /// </summary>
        public static readonly DataParamType eFOSX = new DataParamType("FOSX");
        public static readonly DataParamType eFOSZ = new DataParamType("FOSZ");
        public static readonly DataParamType eMobilizedShearDirectionNum = new DataParamType("MobilizedShearDirectionNum");
        public static readonly DataParamType eFOSByForce = new DataParamType("FOSByForce");
        public static readonly DataParamType eFOSByMoment = new DataParamType("FOSByMoment");
        /// <summary>
        /// The eight Y entries cover every back or front, bottom or top, left or right combination,
        /// 2 × 2 × 2 = 8, alongside the four left, right, front and back entries just above them.
        /// </summary>
        public static readonly DataParamType eXLeft = new DataParamType("XLeft");
        public static readonly DataParamType eXRight = new DataParamType("XRight");
        public static readonly DataParamType eZFront = new DataParamType("ZFront");
        public static readonly DataParamType eZBack = new DataParamType("ZBack");
        public static readonly DataParamType eYBackBotLeft = new DataParamType("YBackBotLeft");
        public static readonly DataParamType eYBackBotRight = new DataParamType("YBackBotRight");
        public static readonly DataParamType eYBackTopLeft = new DataParamType("YBackTopLeft");
        public static readonly DataParamType eYBackTopRight = new DataParamType("YBackTopRight");
        public static readonly DataParamType eYFrontBotLeft = new DataParamType("YFrontBotLeft");
        public static readonly DataParamType eYFrontBotRight = new DataParamType("YFrontBotRight");
        public static readonly DataParamType eYFrontTopLeft = new DataParamType("YFrontTopLeft");
        public static readonly DataParamType eYFrontTopRight = new DataParamType("YFrontTopRight");
        /// <summary>
        /// Six neighbour-column texts, each ending in "ColumnId"; they are plain catalogue entries
        /// and hold no column number themselves.
        /// </summary>
        public static readonly DataParamType eLeftColumnId = new DataParamType("LeftColumnId");
        public static readonly DataParamType eRightColumnId = new DataParamType("RightColumnId");
        public static readonly DataParamType eBackColumnId = new DataParamType("BackColumnId");
        public static readonly DataParamType eFrontColumnId = new DataParamType("FrontColumnId");
        public static readonly DataParamType eNextColumnId = new DataParamType("NextColumnId");
        public static readonly DataParamType ePrevColumnId = new DataParamType("PrevColumnId");
        public static readonly DataParamType eAxisXZ = new DataParamType("AxisXZ");
        /// <summary>
        /// Slip centre and radius come per axis, with one extra axis-free radius; slip rotation has
        /// only per-axis entries.
        /// </summary>
        public static readonly DataParamType eSlipCenterX = new DataParamType("SlipCenterX");
        public static readonly DataParamType eSlipCenterY = new DataParamType("SlipCenterY");
        public static readonly DataParamType eSlipCenterZ = new DataParamType("SlipCenterZ");
        public static readonly DataParamType eSlipRadius = new DataParamType("SlipRadius");
        public static readonly DataParamType eSlipRadiusX = new DataParamType("SlipRadiusX");
        public static readonly DataParamType eSlipRadiusY = new DataParamType("SlipRadiusY");
        public static readonly DataParamType eSlipRadiusZ = new DataParamType("SlipRadiusZ");
        public static readonly DataParamType eSlipRotationX = new DataParamType("SlipRotationX");
        public static readonly DataParamType eSlipRotationY = new DataParamType("SlipRotationY");
        public static readonly DataParamType eSlipRotationZ = new DataParamType("SlipRotationZ");
        public static readonly DataParamType eSlipNExponent = new DataParamType("SlipNExponent");
        /// <summary>
        /// The slip search point has only X and Z entries.
        /// </summary>
        public static readonly DataParamType eSlipSearchPtX = new DataParamType("SlipSearchPtX");
        public static readonly DataParamType eSlipSearchPtZ = new DataParamType("SlipSearchPtZ");
        public static readonly DataParamType eTotalActiveColumns = new DataParamType("TotalActiveColumns");
        public static readonly DataParamType eTotalSlidingSurfaceArea = new DataParamType("TotalSlidingSurfaceArea");
        public static readonly DataParamType eProjectedFailureSurfaceArea = new DataParamType("ProjectedFailureSurfaceArea");
        public static readonly DataParamType eProjectedFailureSurfaceCentroidX = new DataParamType("ProjectedFailureSurfaceCentroidX");
        public static readonly DataParamType eProjectedFailureSurfaceCentroidZ = new DataParamType("ProjectedFailureSurfaceCentroidZ");
        public static readonly DataParamType eSlipMaximumDepth = new DataParamType("SlipMaximumDepth");
        public static readonly DataParamType eSlipAspectRatioY = new DataParamType("SlipAspectRatioY");
        public static readonly DataParamType eSlipAspectRatioZ = new DataParamType("SlipAspectRatioZ");
        public static readonly DataParamType eTangentPlaneElevation = new DataParamType("TangentPlaneElevation");
        /// <summary>
        /// The field identifier and the text share no words here: eYTopLayer passes
        /// "MaterialDepth".
        /// </summary>
        public static readonly DataParamType eYTopLayer = new DataParamType("MaterialDepth");
        public static readonly DataParamType eAverageAcceleration = new DataParamType("AverageAcceleration");
        public static readonly DataParamType eYieldAcceleration = new DataParamType("YieldAcceleration");
        public static readonly DataParamType eVelocity = new DataParamType("Velocity");
        public static readonly DataParamType eDeformation = new DataParamType("Deformation");
        /// <summary>
        /// Four column weight texts exist: "ColumnWeight", "ColumnBbarWeight",
        /// "ColumnWeightWithSeismic" here and "ColumnWeightUnfactored" further down, each its own
        /// id.
        /// </summary>
        public static readonly DataParamType eColumnWeight = new DataParamType("ColumnWeight");
        public static readonly DataParamType eColumnBbarWeight = new DataParamType("ColumnBbarWeight");
        public static readonly DataParamType eColumnWeightWithSeismic = new DataParamType("ColumnWeightWithSeismic");
        /// <summary>
        /// These are the axis-free forces. eSurchargeForce passes "SurfacePressureForce", which
        /// shares no prefix with the "SurchargeForceX/Y/Z" texts above, so pairing it with those
        /// must go through the literal texts.
        /// </summary>
        public static readonly DataParamType ePoreWaterForce = new DataParamType("PoreWaterForce");
        public static readonly DataParamType eAirForce = new DataParamType("AirForce");
        public static readonly DataParamType eBaseNormalForce = new DataParamType("BaseNormalForce");
        public static readonly DataParamType eShearMobForce = new DataParamType("ShearMobForce");
        public static readonly DataParamType ePointForce = new DataParamType("PointForce");
        public static readonly DataParamType eReinforcementForce = new DataParamType("ReinforcementForce");
        public static readonly DataParamType eReinforcementShearForce = new DataParamType("ReinforcementShearForce");
        public static readonly DataParamType eSurchargeForce = new DataParamType("SurfacePressureForce");
        public static readonly DataParamType eSliceMidHeight = new DataParamType("SliceMidHeight");
        /// <summary>
        /// Eight numbered local-node entries, numbered from 1; this catalogue has no LocalNode0 or
        /// LocalNode9 name.
        /// </summary>
        public static readonly DataParamType eLocalNode1 = new DataParamType("LocalNode1");
        public static readonly DataParamType eLocalNode2 = new DataParamType("LocalNode2");
        public static readonly DataParamType eLocalNode3 = new DataParamType("LocalNode3");
        public static readonly DataParamType eLocalNode4 = new DataParamType("LocalNode4");
        public static readonly DataParamType eLocalNode5 = new DataParamType("LocalNode5");
        public static readonly DataParamType eLocalNode6 = new DataParamType("LocalNode6");
        public static readonly DataParamType eLocalNode7 = new DataParamType("LocalNode7");
        public static readonly DataParamType eLocalNode8 = new DataParamType("LocalNode8");
        public static readonly DataParamType eIntegrationOrder = new DataParamType("IntegrationOrder");
        public static readonly DataParamType eBasePhiInDegree = new DataParamType("BasePhiInDegree");
        public static readonly DataParamType eBaseNormalizedAngleInDegree = new DataParamType("BaseAngleInDegree");
        public static readonly DataParamType eBasePhiBInDegree = new DataParamType("BasePhiBInDegree");
        /// <summary>
        /// The text writes out "RunNumber" where the field ends in Num; compare eStepNum, whose
        /// text drops the suffix entirely.
        /// </summary>
        public static readonly DataParamType eRunNum = new DataParamType("RunNumber");
        /// <summary>
        /// Convergence bookkeeping for each solved field comes as a Delta text and a ConvSigDigits
        /// text; with the UnconvNodes entries further down they form per-field sets, but each name
        /// is still resolved on its own.
        /// </summary>
        public static readonly DataParamType ePressureHeadDelta = new DataParamType("PressureHeadDelta");
        public static readonly DataParamType ePressureHeadConvSigDigits = new DataParamType("PressureHeadConvSigDigits");
        public static readonly DataParamType eTemperatureDelta = new DataParamType("TemperatureDelta");
        public static readonly DataParamType eTemperatureConvSigDigits = new DataParamType("TemperatureConvSigDigits");
        public static readonly DataParamType eAirPressureDelta = new DataParamType("AirPressureDelta");
        public static readonly DataParamType eAirPressureConvSigDigits = new DataParamType("AirPressureConvSigDigits");
        /// <summary>
        /// Marked obsolete like the other Obsolete fields in this list, so only references to it
        /// warn. The convergence entries around it are unaffected, and an instance rebuilt from its
        /// ID still equals it.
        /// </summary>
        [Obsolete("eXYDisplacementDelta will be removed in a future release.")]
        public static readonly DataParamType eXYDisplacementDelta = new DataParamType("XYDisplacementDelta");
        public static readonly DataParamType eConcentrationDelta = new DataParamType("ConcentrationDelta");
        public static readonly DataParamType eConcentrationConvSigDigits = new DataParamType("ConcentrationConvSigDigits");
        public static readonly DataParamType eReviewStatus = new DataParamType("ReviewStatus");
        /// <summary>
        /// Iteration counters: "Iteration" and "ConvIteration" are single numbers, while the
        /// "...IterationCount" texts each name a count for one solved field; all are independent
        /// ids.
        /// </summary>
        public static readonly DataParamType eIterationNum = new DataParamType("Iteration");
        public static readonly DataParamType eStepIterationCount = new DataParamType("StepIterationCount");
        public static readonly DataParamType eTotalIterationCount = new DataParamType("TotalIterationCount");
        public static readonly DataParamType eSampleCount = new DataParamType("SampleCount");
        public static readonly DataParamType eReviewNum = new DataParamType("Review");
        public static readonly DataParamType eConvIterationNum = new DataParamType("ConvIteration");
        public static readonly DataParamType ePressureHeadUnconvNodes = new DataParamType("PressureHeadUnconvNodes");
        public static readonly DataParamType eTemperatureUnconvNodes = new DataParamType("TemperatureUnconvNodes");
        public static readonly DataParamType eWaterIterationCount = new DataParamType("WaterIterationCount");
        public static readonly DataParamType eHeatIterationCount = new DataParamType("HeatIterationCount");
        public static readonly DataParamType eAirIterationCount = new DataParamType("AirIterationCount");
        public static readonly DataParamType eSoluteIterationCount = new DataParamType("SoluteIterationCount");
        public static readonly DataParamType eXYDisplacementUnconvNodes = new DataParamType("XYDisplacementUnconvNodes");
        public static readonly DataParamType eConcentrationUnconvNodes = new DataParamType("ConcentrationUnconvNodes");
        public static readonly DataParamType eAirPressureUnconvNodes = new DataParamType("AirPressureUnconvNodes");
        /// <summary>
        /// The climate input entries each pass a full text, some of which, such as "Evaporation",
        /// are distinct from the water-prefixed balance texts later.
        /// </summary>
        public static readonly DataParamType eAirTemperature = new DataParamType("AirTemperature");
        public static readonly DataParamType eWindSpeed = new DataParamType("WindSpeed");
        public static readonly DataParamType eVegetationHeight = new DataParamType("VegetationHeight");
        public static readonly DataParamType eEvaporation = new DataParamType("Evaporation");
        public static readonly DataParamType eConvectiveCoefficient = new DataParamType("ConvectiveCoefficient");
        public static readonly DataParamType eSolarRadiationFlux = new DataParamType("SolarRadiationFlux");
        public static readonly DataParamType eNetRadiationFlux = new DataParamType("NetRadiationFlux");
        /// <summary>
        /// eTimeDelta passes "DeltaTime", with Delta first, unlike the trailing Delta of the
        /// convergence texts above such as "TemperatureDelta".
        /// </summary>
        public static readonly DataParamType eTimeDelta = new DataParamType("DeltaTime");
        public static readonly DataParamType eAlbedo = new DataParamType("Albedo");
        public static readonly DataParamType eViewSlipFOS = new DataParamType("ViewSlipFOS");
        public static readonly DataParamType eInsituYTotalStress = new DataParamType("InsituYTotalStress");
        public static readonly DataParamType eInsituPWP = new DataParamType("InsituPWP");
        public static readonly DataParamType eMaterialID = new DataParamType("MaterialID");
        public static readonly DataParamType eMaterialModel = new DataParamType("MaterialModel");
        public static readonly DataParamType eTransPWP = new DataParamType("TransPWP");
        /// <summary>
        /// The primary boundary slots are numbered from 0, four in all, unlike the custom and state
        /// parameter slots, which start at 1; code that builds these texts from a counter has to
        /// start at 0 here.
        /// </summary>
        public static readonly DataParamType ePrimaryBoundary0 = new DataParamType("PrimaryBoundary0");
        public static readonly DataParamType ePrimaryBoundary1 = new DataParamType("PrimaryBoundary1");
        public static readonly DataParamType ePrimaryBoundary2 = new DataParamType("PrimaryBoundary2");
        public static readonly DataParamType ePrimaryBoundary3 = new DataParamType("PrimaryBoundary3");
        /// <summary>
        /// The stored forcing texts drop the Boundary word found in the field identifiers; the gas
        /// variant further down does the same, while the stress variants later keep Boundary in
        /// their texts.
        /// </summary>
        public static readonly DataParamType eHeatBoundaryStoredForcing = new DataParamType("HeatStoredForcing");
        public static readonly DataParamType eWaterBoundaryStoredForcing = new DataParamType("WaterStoredForcing");
        public static readonly DataParamType eAirBoundaryStoredForcing = new DataParamType("AirStoredForcing");
        public static readonly DataParamType eSoluteBoundaryStoredForcing = new DataParamType("SoluteStoredForcing");
        public static readonly DataParamType eOffset = new DataParamType("Offset");
        public static readonly DataParamType eGasSourceConcentration = new DataParamType("GasSourceConcentration");
        public static readonly DataParamType eColumnWeightUnfactored = new DataParamType("ColumnWeightUnfactored");
        public static readonly DataParamType eMobilizedShearDirection = new DataParamType("MobilizedShearDirection");
        public static readonly DataParamType eSlidingDirection = new DataParamType("SlidingDirection");
        public static readonly DataParamType eTanPhi = new DataParamType("TanPhi");
        public static readonly DataParamType eColumnInclination = new DataParamType("ColumnInclination");
        public static readonly DataParamType ePorosity = new DataParamType("Porosity");
        public static readonly DataParamType eWaterStorageCoefficient = new DataParamType("WaterStorageCoefficient");
        /// <summary>
        /// The coupled lambda texts name a pair of fields in a fixed order, so
        /// "WaterCoupledAirLambda" and "AirCoupledWaterLambda" are two different names.
        /// </summary>
        public static readonly DataParamType eWaterCoupledAirLambda = new DataParamType("WaterCoupledAirLambda");
        public static readonly DataParamType eWaterCoupledHeatLambda = new DataParamType("WaterCoupledHeatLambda");
        public static readonly DataParamType eWaterCoupledStressLambda = new DataParamType("WaterCoupledStressLambda");
        public static readonly DataParamType eAirCoupledHeatLambda = new DataParamType("AirCoupledHeatLambda");
        public static readonly DataParamType eAirCoupledWaterLambda = new DataParamType("AirCoupledWaterLambda");
        public static readonly DataParamType eVolHeatCapacityWater = new DataParamType("VolHeatCapacityWater");
        public static readonly DataParamType eVolHeatCapacityAir = new DataParamType("VolHeatCapacityAir");
        public static readonly DataParamType eFrozenSoilMatricSuction = new DataParamType("FrozenSoilMatricSuction");
        public static readonly DataParamType eDryDensity = new DataParamType("DryDensity");
        public static readonly DataParamType eDecayConstant = new DataParamType("DecayConstant");
        public static readonly DataParamType eSoluteMass = new DataParamType("SoluteMass");
        public static readonly DataParamType eVolWaterContentChordSlope = new DataParamType("VolWaterContentChordSlope");
        /// <summary>
        /// The unit gradient flux group lists its axis-free entry before the per-axis ones.
        /// </summary>
        public static readonly DataParamType eWaterUnitGradientFlux = new DataParamType("WaterUnitGradientFlux");
        public static readonly DataParamType eWaterUnitGradientFluxX = new DataParamType("WaterUnitGradientFluxX");
        public static readonly DataParamType eWaterUnitGradientFluxY = new DataParamType("WaterUnitGradientFluxY");
        public static readonly DataParamType eWaterUnitGradientFluxZ = new DataParamType("WaterUnitGradientFluxZ");
        /// <summary>
        /// The gas block follows the water and air pattern: mass rate, mass, cumulative mass, mass
        /// flux quartet, concentration gradient quartet, then Peclet and Courant values, each a
        /// separate id.
        /// </summary>
        public static readonly DataParamType eGasMassRate = new DataParamType("GasMassRate");
        public static readonly DataParamType eGasMass = new DataParamType("GasMass");
        public static readonly DataParamType eGasCumulativeMass = new DataParamType("GasCumulativeMass");
        public static readonly DataParamType eGasMassFlux = new DataParamType("GasMassFlux");
        public static readonly DataParamType eGasMassFluxX = new DataParamType("GasMassFluxX");
        public static readonly DataParamType eGasMassFluxY = new DataParamType("GasMassFluxY");
        public static readonly DataParamType eGasMassFluxZ = new DataParamType("GasMassFluxZ");
        public static readonly DataParamType eGasConcentrationGradientX = new DataParamType("GasConcentrationGradientX");
        public static readonly DataParamType eGasConcentrationGradientY = new DataParamType("GasConcentrationGradientY");
        public static readonly DataParamType eGasConcentrationGradientZ = new DataParamType("GasConcentrationGradientZ");
        public static readonly DataParamType eGasConcentrationGradient = new DataParamType("GasConcentrationGradient");
        public static readonly DataParamType eGasPeclet = new DataParamType("GasPeclet");
        public static readonly DataParamType eGasIterationCount = new DataParamType("GasIterationCount");
        public static readonly DataParamType eGasCourant = new DataParamType("GasCourant");
        public static readonly DataParamType eEquivalentDiffusionPorosity = new DataParamType("EquivalentDiffusionPorosity");
        public static readonly DataParamType eSolubilityCoefficient = new DataParamType("SolubilityCoefficient");
        public static readonly DataParamType eGasDecayConstant = new DataParamType("GasDecayConstant");
        public static readonly DataParamType eReactionRate = new DataParamType("ReactionRate");
        public static readonly DataParamType eGasPecletX = new DataParamType("GasPecletX");
        public static readonly DataParamType eGasPecletY = new DataParamType("GasPecletY");
        public static readonly DataParamType eGasPecletZ = new DataParamType("GasPecletZ");
        public static readonly DataParamType eGasCourantX = new DataParamType("GasCourantX");
        public static readonly DataParamType eGasCourantY = new DataParamType("GasCourantY");
        public static readonly DataParamType eGasCourantZ = new DataParamType("GasCourantZ");
        /// <summary>
        /// Vapour flux and vapour mass flux are two separate quartets, each with three axis entries
        /// followed by an axis-free one.
        /// </summary>
        public static readonly DataParamType eVapourFluxX = new DataParamType("VapourFluxX");
        public static readonly DataParamType eVapourFluxY = new DataParamType("VapourFluxY");
        public static readonly DataParamType eVapourFluxZ = new DataParamType("VapourFluxZ");
        public static readonly DataParamType eVapourFlux = new DataParamType("VapourFlux");
        public static readonly DataParamType eVapourMassFluxX = new DataParamType("VapourMassFluxX");
        public static readonly DataParamType eVapourMassFluxY = new DataParamType("VapourMassFluxY");
        public static readonly DataParamType eVapourMassFluxZ = new DataParamType("VapourMassFluxZ");
        public static readonly DataParamType eVapourMassFlux = new DataParamType("VapourMassFlux");
        public static readonly DataParamType eVapourDensity = new DataParamType("VapourDensity");
        public static readonly DataParamType eGasConcentrationDelta = new DataParamType("GasConcentrationDelta");
        public static readonly DataParamType eGasConcentrationUnconvNodes = new DataParamType("GasConcentrationUnconvNodes");
        public static readonly DataParamType eGasConcentrationConvSigDigits = new DataParamType("GasConcentrationConvSigDigits");
        /// <summary>
        /// Dissolved gas has its own concentration and dispersion names; the "GasDissolved" prefix
        /// keeps every one of them apart from the plain gas texts.
        /// </summary>
        public static readonly DataParamType eGasDissolvedConcentration = new DataParamType("GasDissolvedConcentration");
        public static readonly DataParamType eGasXXDispersionCoef = new DataParamType("GasXXDispersiveCoef");
        public static readonly DataParamType eGasYYDispersionCoef = new DataParamType("GasYYDispersiveCoef");
        public static readonly DataParamType eGasZZDispersionCoef = new DataParamType("GasZZDispersiveCoef");
        public static readonly DataParamType eGasDispersionCoef = new DataParamType("GasDispersiveCoef");
        public static readonly DataParamType eGasXYDispersionCoef = new DataParamType("GasXYDispersiveCoef");
        public static readonly DataParamType eGasXZDispersionCoef = new DataParamType("GasXZDispersiveCoef");
        public static readonly DataParamType eGasYZDispersionCoef = new DataParamType("GasYZDispersiveCoef");
        /// <summary>
        /// The dissolved-gas dispersion entries repeat the seven-entry layout of the gas dispersion
        /// entries above (three diagonal, axis-free, three cross terms) under the GasDissolved
        /// prefix.
        /// </summary>
        public static readonly DataParamType eGasDissolvedXXDispersionCoef = new DataParamType("GasDissolvedXXDispersiveCoef");
        public static readonly DataParamType eGasDissolvedYYDispersionCoef = new DataParamType("GasDissolvedYYDispersiveCoef");
        public static readonly DataParamType eGasDissolvedZZDispersionCoef = new DataParamType("GasDissolvedZZDispersiveCoef");
        public static readonly DataParamType eGasDissolvedDispersionCoef = new DataParamType("GasDissolvedDispersiveCoef");
        public static readonly DataParamType eGasDissolvedXYDispersionCoef = new DataParamType("GasDissolvedXYDispersiveCoef");
        public static readonly DataParamType eGasDissolvedXZDispersionCoef = new DataParamType("GasDissolvedXZDispersiveCoef");
        public static readonly DataParamType eGasDissolvedYZDispersionCoef = new DataParamType("GasDissolvedYZDispersiveCoef");
        public static readonly DataParamType eGasDissolvedPeclet = new DataParamType("GasDissolvedPeclet");
        public static readonly DataParamType eGasDissolvedCourant = new DataParamType("GasDissolvedCourant");
        public static readonly DataParamType eGasDissolvedPecletX = new DataParamType("GasDissolvedPecletX");
        public static readonly DataParamType eGasDissolvedPecletY = new DataParamType("GasDissolvedPecletY");
        public static readonly DataParamType eGasDissolvedPecletZ = new DataParamType("GasDissolvedPecletZ");
        public static readonly DataParamType eGasDissolvedCourantX = new DataParamType("GasDissolvedCourantX");
        public static readonly DataParamType eGasDissolvedCourantY = new DataParamType("GasDissolvedCourantY");
        public static readonly DataParamType eGasDissolvedCourantZ = new DataParamType("GasDissolvedCourantZ");
        public static readonly DataParamType eGasDissolvedDiffusionCoefficient = new DataParamType("GasDissolvedDiffusionCoefficient");
        public static readonly DataParamType eRelativeHumidity = new DataParamType("RelativeHumidity");
        public static readonly DataParamType eNormRootDensity = new DataParamType("NormRootDensity");
        public static readonly DataParamType eNormRootDepth = new DataParamType("NormRootDepth");
        public static readonly DataParamType eSoilCoverFraction = new DataParamType("SoilCoverFraction");
        public static readonly DataParamType eRootDepthMagnitude = new DataParamType("RootDepthMagnitude");
        /// <summary>
        /// The text adds Rainfall to the name, so this entry is "PrecipitationRainfall", separate
        /// from the "WaterRainfall" balance entries below.
        /// </summary>
        public static readonly DataParamType ePrecipitation = new DataParamType("PrecipitationRainfall");
        public static readonly DataParamType eIsothermalVapourMassFluxX = new DataParamType("IsothermalVapourMassFluxX");
        public static readonly DataParamType eIsothermalVapourMassFluxY = new DataParamType("IsothermalVapourMassFluxY");
        public static readonly DataParamType eIsothermalVapourMassFluxZ = new DataParamType("IsothermalVapourMassFluxZ");
        public static readonly DataParamType eIsothermalVapourMassFlux = new DataParamType("IsothermalVapourMassFlux");
        public static readonly DataParamType eStressDeviatoricPlasticStrain = new DataParamType("StressDeviatoricPlasticStrain");
        public static readonly DataParamType ePhaseChangeTemperature = new DataParamType("PhaseChangeTemperature");
        /// <summary>
        /// The dispersive mass flux groups for solute and gas list the axis-free entry first, then
        /// X, Y and Z.
        /// </summary>
        public static readonly DataParamType eSoluteDispersiveMassFlux = new DataParamType("SoluteDispersiveMassFlux");
        public static readonly DataParamType eSoluteDispersiveMassFluxX = new DataParamType("SoluteDispersiveMassFluxX");
        public static readonly DataParamType eSoluteDispersiveMassFluxY = new DataParamType("SoluteDispersiveMassFluxY");
        public static readonly DataParamType eSoluteDispersiveMassFluxZ = new DataParamType("SoluteDispersiveMassFluxZ");
        public static readonly DataParamType eGasDispersiveMassFlux = new DataParamType("GasDispersiveMassFlux");
        public static readonly DataParamType eGasDispersiveMassFluxX = new DataParamType("GasDispersiveMassFluxX");
        public static readonly DataParamType eGasDispersiveMassFluxY = new DataParamType("GasDispersiveMassFluxY");
        public static readonly DataParamType eGasDispersiveMassFluxZ = new DataParamType("GasDispersiveMassFluxZ");
        /// <summary>
        /// The domain balance entries for water come as mass and volume, each with change,
        /// cumulative change and total forms.
        /// </summary>
        public static readonly DataParamType eWaterDomainMassChange = new DataParamType("WaterDomainMassChange");
        public static readonly DataParamType eWaterCumulativeDomainMassChange = new DataParamType("WaterCumulativeDomainMassChange");
        public static readonly DataParamType eWaterDomainMass = new DataParamType("WaterDomainMass");
        public static readonly DataParamType eWaterDomainVolumeChange = new DataParamType("WaterDomainVolumeChange");
        /// <summary>
        /// Field and text order differ here: the field reads WaterDomainCumulative while the text
        /// reads WaterCumulativeDomain, following the text pattern of
        /// eWaterCumulativeDomainMassChange rather than this field's own identifier.
        /// </summary>
        public static readonly DataParamType eWaterDomainCumulativeVolumeChange = new DataParamType("WaterCumulativeDomainVolumeChange");
        public static readonly DataParamType eWaterDomainVolume = new DataParamType("WaterDomainVolume");
        public static readonly DataParamType eSoluteDomainDissolvedMass = new DataParamType("SoluteDomainDissolvedMass");
        public static readonly DataParamType eSoluteDomainAdsorbedMass = new DataParamType("SoluteDomainAdsorbedMass");
        /// <summary>
        /// The surface water balance is listed as triplets of flux, amount and cumulative amount
        /// for rainfall, snow melt, evaporation, runoff, net infiltration, potential evaporation
        /// and transpiration, 21 ids, followed by two error entries.
        /// </summary>
        public static readonly DataParamType eWaterRainfallFlux = new DataParamType("WaterRainfallFlux");
        public static readonly DataParamType eWaterRainfall = new DataParamType("WaterRainfall");
        public static readonly DataParamType eWaterCumulativeRainfall = new DataParamType("WaterCumulativeRainfall");
        public static readonly DataParamType eWaterSnowMeltFlux = new DataParamType("WaterSnowMeltFlux");
        public static readonly DataParamType eWaterSnowMelt = new DataParamType("WaterSnowMelt");
        public static readonly DataParamType eWaterCumulativeSnowMelt = new DataParamType("WaterCumulativeSnowMelt");
        public static readonly DataParamType eWaterEvaporativeFlux = new DataParamType("WaterEvaporativeFlux");
        public static readonly DataParamType eWaterEvaporation = new DataParamType("WaterEvaporation");
        public static readonly DataParamType eWaterCumulativeEvaporation = new DataParamType("WaterCumulativeEvaporation");
        public static readonly DataParamType eWaterRunoffFlux = new DataParamType("WaterRunoffFlux");
        public static readonly DataParamType eWaterRunoff = new DataParamType("WaterRunoff");
        public static readonly DataParamType eWaterCumulativeRunoff = new DataParamType("WaterCumulativeRunoff");
        public static readonly DataParamType eWaterNetInfiltrationFlux = new DataParamType("WaterNetInfiltrationFlux");
        public static readonly DataParamType eWaterNetInfiltration = new DataParamType("WaterNetInfiltration");
        public static readonly DataParamType eWaterCumulativeNetInfiltration = new DataParamType("WaterCumulativeNetInfiltration");
        public static readonly DataParamType eWaterPotentialEvapFlux = new DataParamType("WaterPotentialEvapFlux");
        public static readonly DataParamType eWaterPotentialEvap = new DataParamType("WaterPotentialEvap");
        public static readonly DataParamType eWaterCumulativePotentialEvap = new DataParamType("WaterCumulativePotentialEvap");
        public static readonly DataParamType eWaterTranspirationFlux = new DataParamType("WaterTranspirationFlux");
        public static readonly DataParamType eWaterTranspiration = new DataParamType("WaterTranspiration");
        public static readonly DataParamType eWaterCumulativeTranspiration = new DataParamType("WaterCumulativeTranspiration");
        public static readonly DataParamType eWaterBalanceError = new DataParamType("WaterBalanceError");
        public static readonly DataParamType eWaterRelativeBalanceError = new DataParamType("WaterRelativeBalanceError");
        public static readonly DataParamType eAirUnitWeight = new DataParamType("AirUnitWeight");
        public static readonly DataParamType eAirPressureHead = new DataParamType("AirPressureHead");
        public static readonly DataParamType eWaterUnitWeight = new DataParamType("WaterUnitWeight");
        public static readonly DataParamType eVapourDeltaMassPerTotalVolume = new DataParamType("VapourDeltaMassPerTotalVolume");
        public static readonly DataParamType eGasBoundaryStoredForcing = new DataParamType("GasStoredForcing");
        /// <summary>
        /// Each balance term also has a Rate entry and a Corrected Rate entry, seven of each, with
        /// eNetRadiationRate between them; "Corrected" follows the Water prefix in every one of
        /// those texts.
        /// </summary>
        public static readonly DataParamType eWaterRainfallRate = new DataParamType("WaterRainfallRate");
        public static readonly DataParamType eWaterSnowMeltRate = new DataParamType("WaterSnowMeltRate");
        public static readonly DataParamType eWaterEvaporativeRate = new DataParamType("WaterEvaporativeRate");
        public static readonly DataParamType eWaterRunoffRate = new DataParamType("WaterRunoffRate");
        public static readonly DataParamType eWaterNetInfiltrationRate = new DataParamType("WaterNetInfiltrationRate");
        public static readonly DataParamType eWaterPotentialEvapRate = new DataParamType("WaterPotentialEvapRate");
        public static readonly DataParamType eWaterTranspirationRate = new DataParamType("WaterTranspirationRate");
        public static readonly DataParamType eNetRadiationRate = new DataParamType("NetRadiationRate");
        public static readonly DataParamType eWaterCorrectedRainfallRate = new DataParamType("WaterCorrectedRainfallRate");
        public static readonly DataParamType eWaterCorrectedSnowMeltRate = new DataParamType("WaterCorrectedSnowMeltRate");
        public static readonly DataParamType eWaterCorrectedEvaporativeRate = new DataParamType("WaterCorrectedEvaporativeRate");
        public static readonly DataParamType eWaterCorrectedRunoffRate = new DataParamType("WaterCorrectedRunoffRate");
        public static readonly DataParamType eWaterCorrectedNetInfiltrationRate = new DataParamType("WaterCorrectedNetInfiltrationRate");
        public static readonly DataParamType eWaterCorrectedPotentialEvapRate = new DataParamType("WaterCorrectedPotentialEvapRate");
        public static readonly DataParamType eWaterCorrectedTranspirationRate = new DataParamType("WaterCorrectedTranspirationRate");
        /// <summary>
        /// Daily minimum and maximum pairs for air temperature and relative humidity, separate from
        /// the single-value entries of the same quantities above.
        /// </summary>
        public static readonly DataParamType eAirTemperatureDailyMin = new DataParamType("AirTemperatureDailyMin");
        public static readonly DataParamType eAirTemperatureDailyMax = new DataParamType("AirTemperatureDailyMax");
        public static readonly DataParamType eRelativeHumidityDailyMin = new DataParamType("RelativeHumidityDailyMin");
        public static readonly DataParamType eRelativeHumidityDailyMax = new DataParamType("RelativeHumidityDailyMax");
        public static readonly DataParamType eWaterSurfaceNodalRunoffRate = new DataParamType("WaterSurfaceNodalRunoffRate");
        public static readonly DataParamType eWaterSurfaceNodalEvaporativeRate = new DataParamType("WaterSurfaceNodalEvaporativeRate");
        /// <summary>
        /// Global node and element numbers are separate names from the plain "Node" and "Element"
        /// entries at the top of the catalogue.
        /// </summary>
        public static readonly DataParamType eGlobalNodeNum = new DataParamType("GlobalNodeNum");
        public static readonly DataParamType eGlobalElemNum = new DataParamType("GlobalElemNum");
        public static readonly DataParamType eBulkModulusSoilSkeleton = new DataParamType("BulkModulusSoilSkeleton");
        public static readonly DataParamType eEquivalentBulkModulusPoreFluid = new DataParamType("EquivalentBulkModulusPoreFluid");
        public static readonly DataParamType eEffectiveSaturation = new DataParamType("EffectiveSaturation");
        public static readonly DataParamType ePotEvapotranspiration = new DataParamType("PotEvapotranspiration");
        public static readonly DataParamType eMeshThickness = new DataParamType("MeshThickness");
        /// <summary>
        /// The words swap places: eAirAbsolutePressure passes "AbsoluteAirPressure", a different
        /// name from "AirPressure".
        /// </summary>
        public static readonly DataParamType eAirAbsolutePressure = new DataParamType("AbsoluteAirPressure");
        /// <summary>
        /// These four texts repeat the field identifier with its leading lowercase e, unlike the
        /// other entries, whose texts do not begin with a lowercase e; code that makes texts by
        /// dropping the e would produce a different name for these four.
        /// </summary>
        public static readonly DataParamType eCommonNodeNum = new DataParamType("eCommonNodeNum");
        public static readonly DataParamType eCommonGaussPointNum = new DataParamType("eCommonGaussPointNum");
        public static readonly DataParamType eCommonElemNum = new DataParamType("eCommonElemNum");
        public static readonly DataParamType eCommonElemNodeNum = new DataParamType("eCommonElemNodeNum");
        public static readonly DataParamType eOverconsolidationRatio = new DataParamType("OverconsolidationRatio");
        public static readonly DataParamType eApparentVolumetricHeatCapacity = new DataParamType("ApparentVolumetricHeatCapacity");
        /// <summary>
        /// Stage-numbered lambda entries are numbered 0 and 1 for each of the axis-free, X, Z and
        /// XZ forms, eight ids.
        /// </summary>
        public static readonly DataParamType eLambdaStage0 = new DataParamType("LambdaStage0");
        public static readonly DataParamType eLambdaStage1 = new DataParamType("LambdaStage1");
        public static readonly DataParamType eLambdaXStage0 = new DataParamType("LambdaXStage0");
        public static readonly DataParamType eLambdaXStage1 = new DataParamType("LambdaXStage1");
        public static readonly DataParamType eLambdaZStage0 = new DataParamType("LambdaZStage0");
        public static readonly DataParamType eLambdaZStage1 = new DataParamType("LambdaZStage1");
        public static readonly DataParamType eLambdaXZStage0 = new DataParamType("LambdaXZStage0");
        public static readonly DataParamType eLambdaXZStage1 = new DataParamType("LambdaXZStage1");
        /// <summary>
        /// Displacement and rotation increments are quartets of X, Y, Z and an axis-free entry; the
        /// plain rotation entries just below follow the same layout, ending in the plural
        /// "Rotations".
        /// </summary>
        public static readonly DataParamType eXDisplacementIncrement = new DataParamType("XDisplacementIncrement");
        public static readonly DataParamType eYDisplacementIncrement = new DataParamType("YDisplacementIncrement");
        public static readonly DataParamType eZDisplacementIncrement = new DataParamType("ZDisplacementIncrement");
        public static readonly DataParamType eDisplacementIncrement = new DataParamType("DisplacementIncrement");
        public static readonly DataParamType eXRotationIncrement = new DataParamType("XRotationIncrement");
        public static readonly DataParamType eYRotationIncrement = new DataParamType("YRotationIncrement");
        public static readonly DataParamType eZRotationIncrement = new DataParamType("ZRotationIncrement");
        public static readonly DataParamType eRotationIncrement = new DataParamType("RotationIncrement");
        public static readonly DataParamType eXRotation = new DataParamType("XRotation");
        public static readonly DataParamType eYRotation = new DataParamType("YRotation");
        public static readonly DataParamType eZRotation = new DataParamType("ZRotation");
        public static readonly DataParamType eRotations = new DataParamType("Rotations");
        public static readonly DataParamType eUnbalancedEnergy = new DataParamType("UnbalancedEnergy");
        public static readonly DataParamType eTolerableRelativeErrorStress = new DataParamType("TolerableRelativeErrorStress ");
        public static readonly DataParamType eRelativeUnbalancedEnergyError = new DataParamType("RelativeUnbalancedEnergyError");
        public static readonly DataParamType eRelativeDisplacementError = new DataParamType("RelativeDisplacementError");
        public static readonly DataParamType eRelativeResidualForceError = new DataParamType("RelativeResidualForceError");
        /// <summary>
        /// Fifty numbered state parameter slots follow, numbered 1 to 50 in both field and text.
        /// Each is a separate Get call during type initialization, so this block alone makes fifty
        /// of them.
        /// </summary>
        public static readonly DataParamType eStateParam1 = new DataParamType("StateParam1");
        public static readonly DataParamType eStateParam2 = new DataParamType("StateParam2");
        public static readonly DataParamType eStateParam3 = new DataParamType("StateParam3");
        public static readonly DataParamType eStateParam4 = new DataParamType("StateParam4");
        public static readonly DataParamType eStateParam5 = new DataParamType("StateParam5");
        public static readonly DataParamType eStateParam6 = new DataParamType("StateParam6");
        public static readonly DataParamType eStateParam7 = new DataParamType("StateParam7");
        public static readonly DataParamType eStateParam8 = new DataParamType("StateParam8");
        public static readonly DataParamType eStateParam9 = new DataParamType("StateParam9");
        public static readonly DataParamType eStateParam10 = new DataParamType("StateParam10");
        public static readonly DataParamType eStateParam11 = new DataParamType("StateParam11");
        public static readonly DataParamType eStateParam12 = new DataParamType("StateParam12");
        public static readonly DataParamType eStateParam13 = new DataParamType("StateParam13");
        public static readonly DataParamType eStateParam14 = new DataParamType("StateParam14");
        public static readonly DataParamType eStateParam15 = new DataParamType("StateParam15");
        public static readonly DataParamType eStateParam16 = new DataParamType("StateParam16");
        public static readonly DataParamType eStateParam17 = new DataParamType("StateParam17");
        public static readonly DataParamType eStateParam18 = new DataParamType("StateParam18");
        public static readonly DataParamType eStateParam19 = new DataParamType("StateParam19");
        public static readonly DataParamType eStateParam20 = new DataParamType("StateParam20");
        public static readonly DataParamType eStateParam21 = new DataParamType("StateParam21");
        public static readonly DataParamType eStateParam22 = new DataParamType("StateParam22");
        public static readonly DataParamType eStateParam23 = new DataParamType("StateParam23");
        public static readonly DataParamType eStateParam24 = new DataParamType("StateParam24");
        public static readonly DataParamType eStateParam25 = new DataParamType("StateParam25");
        public static readonly DataParamType eStateParam26 = new DataParamType("StateParam26");
        public static readonly DataParamType eStateParam27 = new DataParamType("StateParam27");
        public static readonly DataParamType eStateParam28 = new DataParamType("StateParam28");
        public static readonly DataParamType eStateParam29 = new DataParamType("StateParam29");
        public static readonly DataParamType eStateParam30 = new DataParamType("StateParam30");
        public static readonly DataParamType eStateParam31 = new DataParamType("StateParam31");
        public static readonly DataParamType eStateParam32 = new DataParamType("StateParam32");
        public static readonly DataParamType eStateParam33 = new DataParamType("StateParam33");
        public static readonly DataParamType eStateParam34 = new DataParamType("StateParam34");
        public static readonly DataParamType eStateParam35 = new DataParamType("StateParam35");
        public static readonly DataParamType eStateParam36 = new DataParamType("StateParam36");
        public static readonly DataParamType eStateParam37 = new DataParamType("StateParam37");
        public static readonly DataParamType eStateParam38 = new DataParamType("StateParam38");
        public static readonly DataParamType eStateParam39 = new DataParamType("StateParam39");
        public static readonly DataParamType eStateParam40 = new DataParamType("StateParam40");
        public static readonly DataParamType eStateParam41 = new DataParamType("StateParam41");
        public static readonly DataParamType eStateParam42 = new DataParamType("StateParam42");
        public static readonly DataParamType eStateParam43 = new DataParamType("StateParam43");
        public static readonly DataParamType eStateParam44 = new DataParamType("StateParam44");
        public static readonly DataParamType eStateParam45 = new DataParamType("StateParam45");
        public static readonly DataParamType eStateParam46 = new DataParamType("StateParam46");
        public static readonly DataParamType eStateParam47 = new DataParamType("StateParam47");
        public static readonly DataParamType eStateParam48 = new DataParamType("StateParam48");
        public static readonly DataParamType eStateParam49 = new DataParamType("StateParam49");
        public static readonly DataParamType eStateParam50 = new DataParamType("StateParam50");
        /// <summary>
        /// Force and moment bookkeeping comes as quartets of X, Y, Z and an axis-free entry for
        /// assembled, residual-increment and first-iteration residual values; the axis-free entry
        /// always comes last in each quartet.
        /// </summary>
        public static readonly DataParamType eXAssembledForceIncrement = new DataParamType("XAssembledForceIncrement");
        public static readonly DataParamType eYAssembledForceIncrement = new DataParamType("YAssembledForceIncrement");
        public static readonly DataParamType eZAssembledForceIncrement = new DataParamType("ZAssembledForceIncrement");
        public static readonly DataParamType eAssembledForceIncrement = new DataParamType("AssembledForceIncrement");
        public static readonly DataParamType eXAssembledMomentIncrement = new DataParamType("XAssembledMomentIncrement");
        public static readonly DataParamType eYAssembledMomentIncrement = new DataParamType("YAssembledMomentIncrement");
        public static readonly DataParamType eZAssembledMomentIncrement = new DataParamType("ZAssembledMomentIncrement");
        public static readonly DataParamType eAssembledMomentIncrement = new DataParamType("AssembledMomentIncrement");
        public static readonly DataParamType eXResidualForceIncrement = new DataParamType("XResidualForceIncrement");
        public static readonly DataParamType eYResidualForceIncrement = new DataParamType("YResidualForceIncrement");
        public static readonly DataParamType eZResidualForceIncrement = new DataParamType("ZResidualForceIncrement");
        public static readonly DataParamType eResidualForceIncrement = new DataParamType("ResidualForceIncrement");
        public static readonly DataParamType eXResidualFirstIteration = new DataParamType("XResidualFirstIteration");
        public static readonly DataParamType eYResidualFirstIteration = new DataParamType("YResidualFirstIteration");
        public static readonly DataParamType eZResidualFirstIteration = new DataParamType("ZResidualFirstIteration");
        public static readonly DataParamType eResidualFirstIteration = new DataParamType("ResidualFirstIteration");
        public static readonly DataParamType eXResidualMomentFirstIteration = new DataParamType("XResidualMomentFirstIteration");
        public static readonly DataParamType eYResidualMomentFirstIteration = new DataParamType("YResidualMomentFirstIteration");
        public static readonly DataParamType eZResidualMomentFirstIteration = new DataParamType("ZResidualMomentFirstIteration");
        public static readonly DataParamType eResidualMomentFirstIteration = new DataParamType("ResidualMomentFirstIteration");
        public static readonly DataParamType eXResidualMomentIncrement = new DataParamType("XResidualMomentIncrement");
        public static readonly DataParamType eYResidualMomentIncrement = new DataParamType("YResidualMomentIncrement");
        public static readonly DataParamType eZResidualMomentIncrement = new DataParamType("ZResidualMomentIncrement");
        public static readonly DataParamType eResidualMomentIncrement = new DataParamType("ResidualMomentIncrement");
        /// <summary>
        /// Plain force and moment quartets mirror the increment quartets; "Moments" is plural while
        /// "Force" is not, and both differ from the earlier "Moment" entry.
        /// </summary>
        public static readonly DataParamType eXForceIncrement = new DataParamType("XForceIncrement");
        public static readonly DataParamType eYForceIncrement = new DataParamType("YForceIncrement");
        public static readonly DataParamType eZForceIncrement = new DataParamType("ZForceIncrement");
        public static readonly DataParamType eForceIncrement = new DataParamType("ForceIncrement");
        public static readonly DataParamType eXForce = new DataParamType("XForce");
        public static readonly DataParamType eYForce = new DataParamType("YForce");
        public static readonly DataParamType eZForce = new DataParamType("ZForce");
        public static readonly DataParamType eForce = new DataParamType("Force");
        public static readonly DataParamType eXMomentIncrement = new DataParamType("XMomentIncrement");
        public static readonly DataParamType eYMomentIncrement = new DataParamType("YMomentIncrement");
        public static readonly DataParamType eZMomentIncrement = new DataParamType("ZMomentIncrement");
        public static readonly DataParamType eMomentIncrement = new DataParamType("MomentIncrement");
        public static readonly DataParamType eXMoment = new DataParamType("XMoment");
        public static readonly DataParamType eYMoment = new DataParamType("YMoment");
        public static readonly DataParamType eZMoment = new DataParamType("ZMoment");
        public static readonly DataParamType eMoments = new DataParamType("Moments");
        /// <summary>
        /// Linear and gravity force increments come only per axis, with no axis-free entry for
        /// either.
        /// </summary>
        public static readonly DataParamType eXLinearForceIncrement = new DataParamType("XLinearForceIncrement");
        public static readonly DataParamType eYLinearForceIncrement = new DataParamType("YLinearForceIncrement");
        public static readonly DataParamType eZLinearForceIncrement = new DataParamType("ZLinearForceIncrement");
        public static readonly DataParamType eXGravityForceIncrement = new DataParamType("XGravityForceIncrement");
        public static readonly DataParamType eYGravityForceIncrement = new DataParamType("YGravityForceIncrement");
        public static readonly DataParamType eZGravityForceIncrement = new DataParamType("ZGravityForceIncrement");
        public static readonly DataParamType eStressIterationCount = new DataParamType("StressIterationCount");
        /// <summary>
        /// Strain increments list the X, Y and Z entries, then the plural "StrainIncrements", then
        /// the shear pairs, which keep the ZX spelling.
        /// </summary>
        public static readonly DataParamType eXStrainIncrement = new DataParamType("XStrainIncrement");
        public static readonly DataParamType eYStrainIncrement = new DataParamType("YStrainIncrement");
        public static readonly DataParamType eZStrainIncrement = new DataParamType("ZStrainIncrement");
        public static readonly DataParamType eStrainIncrements = new DataParamType("StrainIncrements");
        public static readonly DataParamType eXYShearStrainIncrement = new DataParamType("XYShearStrainIncrement");
        public static readonly DataParamType eYZShearStrainIncrement = new DataParamType("YZShearStrainIncrement");
        public static readonly DataParamType eZXShearStrainIncrement = new DataParamType("ZXShearStrainIncrement");
        public static readonly DataParamType eFluidPressureIncrement = new DataParamType("FluidPressureIncrement");
        /// <summary>
        /// Unlike the heat and water stored forcing texts, these keep Boundary in the text and add
        /// per-axis moment entries.
        /// </summary>
        public static readonly DataParamType eStressBoundaryStoredForcingX = new DataParamType("StressBoundaryStoredForcingX");
        public static readonly DataParamType eStressBoundaryStoredForcingY = new DataParamType("StressBoundaryStoredForcingY");
        public static readonly DataParamType eStressBoundaryStoredForcingZ = new DataParamType("StressBoundaryStoredForcingZ");
        public static readonly DataParamType eStressBoundaryStoredMomentX = new DataParamType("StressBoundaryStoredMomentX");
        public static readonly DataParamType eStressBoundaryStoredMomentY = new DataParamType("StressBoundaryStoredMomentY");
        public static readonly DataParamType eStressBoundaryStoredMomentZ = new DataParamType("StressBoundaryStoredMomentZ");
        /// <summary>
        /// Principal total stress, effective stress and strain each come as three numbered entries,
        /// 1 to 3, with no axis-free entry.
        /// </summary>
        public static readonly DataParamType ePrincipalTotalStress1 = new DataParamType("PrincipalTotalStress1");
        public static readonly DataParamType ePrincipalTotalStress2 = new DataParamType("PrincipalTotalStress2");
        public static readonly DataParamType ePrincipalTotalStress3 = new DataParamType("PrincipalTotalStress3");
        public static readonly DataParamType ePrincipalEffectiveStress1 = new DataParamType("PrincipalEffectiveStress1");
        public static readonly DataParamType ePrincipalEffectiveStress2 = new DataParamType("PrincipalEffectiveStress2");
        public static readonly DataParamType ePrincipalEffectiveStress3 = new DataParamType("PrincipalEffectiveStress3");
        public static readonly DataParamType ePrincipalStrain1 = new DataParamType("PrincipalStrain1");
        public static readonly DataParamType ePrincipalStrain2 = new DataParamType("PrincipalStrain2");
        public static readonly DataParamType ePrincipalStrain3 = new DataParamType("PrincipalStrain3");
        /// <summary>
        /// Nine direction components named by two digits, 11 through 33, listed with the first
        /// digit changing slowest: 3 × 3 = 9 entries.
        /// </summary>
        public static readonly DataParamType ePrincipalDirection11 = new DataParamType("PrincipalDirection11");
        public static readonly DataParamType ePrincipalDirection12 = new DataParamType("PrincipalDirection12");
        public static readonly DataParamType ePrincipalDirection13 = new DataParamType("PrincipalDirection13");
        public static readonly DataParamType ePrincipalDirection21 = new DataParamType("PrincipalDirection21");
        public static readonly DataParamType ePrincipalDirection22 = new DataParamType("PrincipalDirection22");
        public static readonly DataParamType ePrincipalDirection23 = new DataParamType("PrincipalDirection23");
        public static readonly DataParamType ePrincipalDirection31 = new DataParamType("PrincipalDirection31");
        public static readonly DataParamType ePrincipalDirection32 = new DataParamType("PrincipalDirection32");
        public static readonly DataParamType ePrincipalDirection33 = new DataParamType("PrincipalDirection33");
        public static readonly DataParamType eVolumetricStrainIncrement = new DataParamType("VolumetricStrainIncrement");
        public static readonly DataParamType eVolumetricStrainOnSolve = new DataParamType("VolumetricStrainOnSolve");
        public static readonly DataParamType eVoidRatioIncrementOnSolve = new DataParamType("VoidRatioIncrementOnSolve");
        public static readonly DataParamType eDeviatoricStrainIncrement = new DataParamType("DeviatoricStrainIncrement");
        /// <summary>
        /// Total stress increments come only per axis.
        /// </summary>
        public static readonly DataParamType eXTotalStressIncrement = new DataParamType("XTotalStressIncrement");
        public static readonly DataParamType eYTotalStressIncrement = new DataParamType("YTotalStressIncrement");
        public static readonly DataParamType eZTotalStressIncrement = new DataParamType("ZTotalStressIncrement");
        public static readonly DataParamType eIsUndrainedResponse = new DataParamType("IsUndrainedResponse");
        /// <summary>
        /// Another field identifier that reads like a marker over an ordinary entry: the text is
        /// "IsActivated", and the entries after it are built exactly like those before, so nothing
        /// in this struct separates the two sides.
        /// </summary>
        public static readonly DataParamType eEnd_Of_UI_Params = new DataParamType("IsActivated");
        public static readonly DataParamType eActivationState = new DataParamType("ActivationState");
        /// <summary>
        /// Plain cohesion, friction and dilation angle entries; the joint variants below pass texts
        /// containing "Effective" for cohesion and friction but not for dilation.
        /// </summary>
        public static readonly DataParamType eCohesion = new DataParamType("Cohesion");
        public static readonly DataParamType eFrictionAngle = new DataParamType("FrictionAngle");
        public static readonly DataParamType eDilationAngle = new DataParamType("DilationAngle");
        public static readonly DataParamType eWaterPressureAtGroundSurface = new DataParamType("PoreWaterPressureAtGroundSurface");
        public static readonly DataParamType eMatrixTensileStrength = new DataParamType("MatrixTensileStrength");
        public static readonly DataParamType eJointCohesion = new DataParamType("JointEffectiveCohesion");
        public static readonly DataParamType eJointFrictionAngle = new DataParamType("JointEffectiveFrictionAngle");
        public static readonly DataParamType eJointDilationAngle = new DataParamType("JointDilationAngle");
        public static readonly DataParamType eJointTensileStrength = new DataParamType("JointTensileStrength");
        /// <summary>
        /// The joint normal direction quartet again puts the axis-free entry after X, Y and Z.
        /// </summary>
        public static readonly DataParamType eXJointNormalDirection = new DataParamType("XJointNormalDirection");
        public static readonly DataParamType eYJointNormalDirection = new DataParamType("YJointNormalDirection");
        public static readonly DataParamType eZJointNormalDirection = new DataParamType("ZJointNormalDirection");
        public static readonly DataParamType eJointNormalDirection = new DataParamType("JointNormalDirection");
        /// <summary>
        /// Four deviatoric plastic strain entries split by shear, tension and their joint
        /// counterparts.
        /// </summary>
        public static readonly DataParamType eDeviatoricPlasticStrainShear = new DataParamType("DeviatoricPlasticStrainShear");
        public static readonly DataParamType eDeviatoricPlasticStrainTension = new DataParamType("DeviatoricPlasticStrainTension");
        public static readonly DataParamType eDeviatoricPlasticStrainJointShear = new DataParamType("DeviatoricPlasticStrainJointShear");
        public static readonly DataParamType eDeviatoricPlasticStrainJointTension = new DataParamType("DeviatoricPlasticStrainJointTension");
        /// <summary>
        /// In these entries the field puts the index before the quantity (e1AxialStrain) while the
        /// text puts it after ("AxialStrain1"). The index is part of the text, so "AxialStrain1"
        /// and "AxialStrain3" are unrelated names to this struct.
        /// </summary>
        public static readonly DataParamType e1AxialStrain = new DataParamType("AxialStrain1");
        public static readonly DataParamType e1AxialForce = new DataParamType("AxialForce1");
        public static readonly DataParamType e2AxialStrain = new DataParamType("AxialStrain2");
        public static readonly DataParamType e2AxialForce = new DataParamType("AxialForce2");
        public static readonly DataParamType eTorsionalStrain = new DataParamType("TorsionalStrain");
        public static readonly DataParamType e11BendingStrain = new DataParamType("BendingStrain11");
        public static readonly DataParamType e11BendingMoment = new DataParamType("BendingMoment11");
        public static readonly DataParamType e22BendingStrain = new DataParamType("BendingStrain22");
        public static readonly DataParamType e22BendingMoment = new DataParamType("BendingMoment22");
        public static readonly DataParamType e12ShearStrain = new DataParamType("ShearStrain12");
        public static readonly DataParamType e12ShearForce = new DataParamType("ShearForce12");
        public static readonly DataParamType e13ShearStrain = new DataParamType("ShearStrain13");
        public static readonly DataParamType e13ShearForce = new DataParamType("ShearForce13");
        public static readonly DataParamType e23ShearStrain = new DataParamType("ShearStrain23");
        public static readonly DataParamType e23ShearForce = new DataParamType("ShearForce23");
        public static readonly DataParamType e3BendingStrain = new DataParamType("BendingStrain3");
        public static readonly DataParamType e3BendingMoment = new DataParamType("BendingMoment3");
        public static readonly DataParamType e2BendingStrain = new DataParamType("BendingStrain2");
        public static readonly DataParamType e2BendingMoment = new DataParamType("BendingMoment2");
        public static readonly DataParamType e3AxialStrain = new DataParamType("AxialStrain3");
        public static readonly DataParamType e3AxialForce = new DataParamType("AxialForce3");
        /// <summary>
        /// Beam and membrane variants insert Beam or Membrane before the index in the text, as in
        /// "AxialStrainBeam1", keeping them apart from the plain indexed names above.
        /// </summary>
        public static readonly DataParamType e1AxialStrainBeam = new DataParamType("AxialStrainBeam1");
        public static readonly DataParamType e1AxialForceBeam = new DataParamType("AxialForceBeam1");
        public static readonly DataParamType e3AxialStrainBeam = new DataParamType("AxialStrainBeam3");
        public static readonly DataParamType e3AxialForceBeam = new DataParamType("AxialForceBeam3");
        public static readonly DataParamType e12ShearForceBeam = new DataParamType("ShearForceBeam12");
        public static readonly DataParamType e3BendingMomentBeam = new DataParamType("BendingMomentBeam3");
        public static readonly DataParamType e2BendingMomentBeam = new DataParamType("BendingMomentBeam2");
        public static readonly DataParamType e12ShearStrainBeam = new DataParamType("ShearStrainBeam12");
        public static readonly DataParamType e3BendingStrainBeam = new DataParamType("BendingStrainBeam3");
        public static readonly DataParamType e2BendingStrainBeam = new DataParamType("BendingStrainBeam2");
        /// <summary>
        /// The parameter suffixes are lowercase m, s and a in the field identifiers but uppercase
        /// M, S and A in the texts, and the underscore before each suffix is dropped; the texts are
        /// what Get receives.
        /// </summary>
        public static readonly DataParamType eGeneralizedHoekBrownParameter_Sigci = new DataParamType("GeneralizedHoekBrownParameterSigci");
        public static readonly DataParamType eGeneralizedHoekBrownParameter_m = new DataParamType("GeneralizedHoekBrownParameterM");
        public static readonly DataParamType eGeneralizedHoekBrownParameter_s = new DataParamType("GeneralizedHoekBrownParameterS");
        public static readonly DataParamType eGeneralizedHoekBrownParameter_a = new DataParamType("GeneralizedHoekBrownParameterA");
        public static readonly DataParamType eGradientOfTheYieldSurface = new DataParamType("GradientOfTheYieldSurface");
        public static readonly DataParamType eGradientOfThePlasticPotential = new DataParamType("GradientOfThePlasticPotential");
        public static readonly DataParamType eSizeOfYieldSurface = new DataParamType("SizeOfYieldSurface");
        public static readonly DataParamType eNorSandStateParam = new DataParamType("NorSandStateParam");
        public static readonly DataParamType eImageM = new DataParamType("ImageM");
        public static readonly DataParamType ePartialMaterialFactor = new DataParamType("PartialMaterialFactor");
        /// <summary>
        /// Obsolete like the earlier marked fields; references warn at compile time, but the entry
        /// still takes part in type initialization and equality like any other.
        /// </summary>
        [Obsolete("eNormalizedDomainStiffness will be removed in a future release.")]
        public static readonly DataParamType eNormalizedDomainStiffness = new DataParamType("NormalizedDomainStiffness");
        public static readonly DataParamType eVectorNormDisplacements = new DataParamType("VectorNormDisplacements");
        public static readonly DataParamType e1AxialStrainMembrane = new DataParamType("AxialStrainMembrane1");
        public static readonly DataParamType e3AxialStrainMembrane = new DataParamType("AxialStrainMembrane3");
        public static readonly DataParamType e1AxialForceMembrane = new DataParamType("AxialForceMembrane1");
        public static readonly DataParamType e3AxialForceMembrane = new DataParamType("AxialForceMembrane3");
        /// <summary>
        /// The directional force texts each start with "Directional", so they stay apart from the
        /// undirected force names above.
        /// </summary>
        public static readonly DataParamType eDirectionalBaseShearMobForce = new DataParamType("DirectionalBaseShearMobForce");
        public static readonly DataParamType eDirectionalSeismicForceX = new DataParamType("DirectionalSeismicForce");
        public static readonly DataParamType eDirectionalPressLineForce = new DataParamType("DirectionalPressLineForce");
        public static readonly DataParamType eDirectionalPointForceX = new DataParamType("DirectionalPointForceX");
        public static readonly DataParamType eDirectionalReinfForceX = new DataParamType("DirectionalReinfForceX");
        public static readonly DataParamType eDirectionalSurchargeForceX = new DataParamType("DirectionalSurchargeForceX");
        public static readonly DataParamType eDirectionalReinfShearForceX = new DataParamType("DirectionalReinfShearForceX");
        public static readonly DataParamType eDirectionalLeftIntersliceShearForce = new DataParamType("DirectionalLeftIntersliceShearForce");
        public static readonly DataParamType eDirectionalRightIntersliceShearForce = new DataParamType("DirectionalRightIntersliceShearForce");
        /// <summary>
        /// Left and right interslice ids are catalogue entries like the rest; they name the
        /// quantity, not any particular interslice.
        /// </summary>
        public static readonly DataParamType eLeftIntersliceID = new DataParamType("LeftIntersliceID");
        public static readonly DataParamType eRightIntersliceID = new DataParamType("RightIntersliceID");
        /// <summary>
        /// The surcharge water and load forces put the axis first in both field and text
        /// ("XSurchargeWaterForce"), unlike the "SurchargeForceX" texts earlier.
        /// </summary>
        public static readonly DataParamType eXSurchargeWaterForce = new DataParamType("XSurchargeWaterForce");
        public static readonly DataParamType eYSurchargeWaterForce = new DataParamType("YSurchargeWaterForce");
        public static readonly DataParamType eZSurchargeWaterForce = new DataParamType("ZSurchargeWaterForce");
        public static readonly DataParamType eXSurchargeLoadForce = new DataParamType("XSurchargeLoadForce");
        public static readonly DataParamType eYSurchargeLoadForce = new DataParamType("YSurchargeLoadForce");
        public static readonly DataParamType eZSurchargeLoadForce = new DataParamType("ZSurchargeLoadForce");
        /// <summary>
        /// The grid row, grid column and safety map grid entries close the catalogue; any entry
        /// added after them simply runs its Get call last during type initialization.
        /// </summary>
        public static readonly DataParamType eGridRowId = new DataParamType("GridRowId");
        public static readonly DataParamType eGridColumnId = new DataParamType("GridColumnId");
        public static readonly DataParamType eSlipSafetyMapGridNum = new DataParamType("SlipSafetyMapGridNum");
    }
}
