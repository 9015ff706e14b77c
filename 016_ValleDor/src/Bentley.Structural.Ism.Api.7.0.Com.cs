/*
 * Adapts nullable properties of Bentley ISM API 7.0 piping objects to the program's own
 * nullable-value interfaces, with one small class per property. Each class keeps the API object it
 * was built with and forwards every call to it. It holds no copy of the value, so reads show the
 * object's current state and writes change that object directly. HasValue reports whether the API
 * property is set, the Value getter returns it or throws System.Exception when it is null, the
 * Value setter stores a non-null value, and Clear stores null. Callers that may meet an unset
 * property should test HasValue before reading Value.
 */
namespace ValleDor {
    
    /// <summary>
    /// Exposes the LoadResistance property of a piping run component as an
    /// INullableIsmLoadResistance. The property is reached through the IIsmMember interface of the
    /// wrapped object, and all state stays on that object.
    /// </summary>
    internal class CIIsmPipingRunComponent_LoadResistance : INullableIsmLoadResistance {
        
        /// <summary>
        /// The wrapped API object, set once in the constructor and never replaced; every member
        /// reads or writes it and nothing is cached here.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
        
        /// <summary>
        /// No null check is made, so a null argument only fails later, with a
        /// NullReferenceException on the first member that touches mOriginal.
        /// </summary>
        public CIIsmPipingRunComponent_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original) {
            mOriginal = Original;
        }
        
        /// <summary>
        /// Round trip: setting a value makes HasValue true and Value returns it; after Clear,
        /// HasValue is false and reading Value throws.
        /// </summary>
        public IsmLoadResistance Value {
            get {
                // The interface cast is a reference conversion, so it throws InvalidCastException
                // at run time if the wrapped object does not implement IIsmMember.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance> current = ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.Value;
                }
                else {
                    // An unset property is reported as a plain System.Exception, not
                    // InvalidOperationException, so a catch that expects the latter will not see
                    // it.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // Wrapping the value in a Nullable means a write through this setter can never clear
            // the property; only Clear stores null.
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance>(value);
            }
        }
        
        /// <summary>
        /// This is the only way to test for a stored value without the risk of the exception in the
        /// Value getter.
        /// </summary>
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.HasValue;
            }
        }
        
        /// <summary>
        /// Clearing an already unset property just writes null again, so repeated calls are
        /// harmless.
        /// </summary>
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = null;
        }
    }
    
    /// <summary>
    /// Exposes NominalDiameter through the IIsmPipingComponent interface of a piping run component
    /// as a nullable double. The setter stores any double unchanged, including zero, negatives and
    /// NaN, because no range check is made here.
    /// </summary>
    internal class CIIsmPipingRunComponent_NominalDiameter : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
        
        public CIIsmPipingRunComponent_NominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // The property belongs to IIsmPipingComponent, so the cast picks that interface's
                // member; it throws InvalidCastException if the object does not implement it.
                System.Nullable<double> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).NominalDiameter;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).NominalDiameter.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).NominalDiameter = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).NominalDiameter.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).NominalDiameter = null;
        }
    }
    
    /// <summary>
    /// Exposes StartBranchingType of a piping run component as a nullable branching-type enum. The
    /// property is reached directly on IIsmPipingRunComponent, with no interface cast.
    /// </summary>
    internal class CIIsmPipingRunComponent_StartBranchingType : INullableIsmPipingBranchingType {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
        
        public CIIsmPipingRunComponent_StartBranchingType(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original) {
            mOriginal = Original;
        }
        
        public IsmPipingBranchingType Value {
            get {
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingBranchingType> current = mOriginal.StartBranchingType;
                if (current.HasValue) {
                    return mOriginal.StartBranchingType.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // Any value of the enum type is passed on as it stands; this class does not check that
            // it is a defined member.
            set {
                mOriginal.StartBranchingType = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingBranchingType>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.StartBranchingType.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.StartBranchingType = null;
        }
    }
    
    /// <summary>
    /// Exposes WallThickness through IIsmPipingComponent of a piping run component as a nullable
    /// double. It follows the same get, set and clear contract as NominalDiameter.
    /// </summary>
    internal class CIIsmPipingRunComponent_WallThickness : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent mOriginal;
        
        public CIIsmPipingRunComponent_WallThickness(Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // The read goes through the IIsmPipingComponent interface, so it needs the wrapped
                // object to implement that interface.
                System.Nullable<double> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).WallThickness;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).WallThickness.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).WallThickness = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).WallThickness.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(mOriginal)).WallThickness = null;
        }
    }
    
    /// <summary>
    /// Exposes ComponentWeight of a spring support as a nullable double. The property is read and
    /// written through the IIsmPipingSupport interface, the same member that the IIsmPipingSupport
    /// and tie-link wrappers reach.
    /// </summary>
    internal class CIIsmPipingSpringSupport_ComponentWeight : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // If the wrapped object lacks IIsmPipingSupport, this cast throws
                // InvalidCastException before any value check is made.
                System.Nullable<double> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight = null;
        }
    }
    
    /// <summary>
    /// Exposes DesignMethod of a spring support as a nullable design-method enum, reached directly
    /// on IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_DesignMethod : INullableIsmPipingSpringSupportDesignMethod {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_DesignMethod(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public IsmPipingSpringSupportDesignMethod Value {
            get {
                // A null here means the design method is unset, which the else branch turns into
                // an exception.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSpringSupportDesignMethod> current = mOriginal.DesignMethod;
                if (current.HasValue) {
                    return mOriginal.DesignMethod.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.DesignMethod = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSpringSupportDesignMethod>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.DesignMethod.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.DesignMethod = null;
        }
    }
    
    /// <summary>
    /// Exposes HangerCount of a spring support as a nullable int. Zero and negative counts are
    /// stored as given, since no range check is made here.
    /// </summary>
    internal class CIIsmPipingSpringSupport_HangerCount : CalteRio.INullableInt {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_HangerCount(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public int Value {
            get {
                // For example, a stored count of 2 makes HasValue true and this getter returns 2;
                // a null count makes it throw.
                System.Nullable<int> current = mOriginal.HangerCount;
                if (current.HasValue) {
                    return mOriginal.HangerCount.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.HangerCount = new System.Nullable<int>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.HangerCount.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.HangerCount = null;
        }
    }
    
    /// <summary>
    /// Exposes IsConnectedToGround of a spring support as a nullable bool, through its
    /// IIsmPipingSupport interface.
    /// </summary>
    internal class CIIsmPipingSpringSupport_IsConnectedToGround : CalteRio.INullableBool {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public bool Value {
            get {
                // This gives three states, not two: true, false, or unset. An unset value throws
                // instead of reading as false.
                System.Nullable<bool> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround = new System.Nullable<bool>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround = null;
        }
    }
    
    /// <summary>
    /// Exposes IsDesigned of a spring support as a nullable bool, reached directly on
    /// IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_IsDesigned : CalteRio.INullableBool {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_IsDesigned(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public bool Value {
            get {
                System.Nullable<bool> current = mOriginal.IsDesigned;
                if (current.HasValue) {
                    return mOriginal.IsDesigned.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // Storing false still counts as a value: HasValue becomes true, and reading Value
                // then returns false rather than throwing.
                mOriginal.IsDesigned = new System.Nullable<bool>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.IsDesigned.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.IsDesigned = null;
        }
    }
    
    /// <summary>
    /// Exposes the Load property of a spring support as a nullable double, reached directly on
    /// IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_Load : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_Load(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.Load;
                if (current.HasValue) {
                    return mOriginal.Load.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // A load of 0.0 is a stored value and differs from a cleared one, for which
                // HasValue reports false.
                mOriginal.Load = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.Load.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.Load = null;
        }
    }
    
    /// <summary>
    /// Exposes LoadResistance of a spring support as an INullableIsmLoadResistance, through the
    /// IIsmMember interface. This is the same pattern used for run components and plain supports.
    /// </summary>
    internal class CIIsmPipingSpringSupport_LoadResistance : INullableIsmLoadResistance {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public IsmLoadResistance Value {
            get {
                // This needs the spring support object to implement IIsmMember; otherwise the cast
                // throws InvalidCastException.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance> current = ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = null;
        }
    }
    
    /// <summary>
    /// Exposes LoadVariationRatio of a spring support as a nullable double, stored without any
    /// range check.
    /// </summary>
    internal class CIIsmPipingSpringSupport_LoadVariationRatio : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_LoadVariationRatio(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.LoadVariationRatio;
                if (current.HasValue) {
                    return mOriginal.LoadVariationRatio.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // The ratio is passed through exactly as given; any scaling or limit is left to
                // the API object.
                mOriginal.LoadVariationRatio = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.LoadVariationRatio.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.LoadVariationRatio = null;
        }
    }
    
    /// <summary>
    /// Exposes MaximumVerticalTravelRange of a spring support as a nullable double, reached
    /// directly on IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_MaximumVerticalTravelRange : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_MaximumVerticalTravelRange(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.MaximumVerticalTravelRange;
                if (current.HasValue) {
                    return mOriginal.MaximumVerticalTravelRange.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.MaximumVerticalTravelRange = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.MaximumVerticalTravelRange.HasValue;
            }
        }
        
        /// <summary>
        /// After this call HasValue is false, and a later read of Value throws until a new value is
        /// set.
        /// </summary>
        public void Clear() {
            mOriginal.MaximumVerticalTravelRange = null;
        }
    }
    
    /// <summary>
    /// Exposes MovementDistance of a spring support as a nullable double, reached directly on
    /// IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_MovementDistance : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_MovementDistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.MovementDistance;
                if (current.HasValue) {
                    return mOriginal.MovementDistance.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // A negative distance is stored as given, since the sign is neither checked nor
                // normalised here.
                mOriginal.MovementDistance = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.MovementDistance.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.MovementDistance = null;
        }
    }
    
    /// <summary>
    /// Exposes PipeDiameter of a spring support through its IIsmPipingSupport interface as a
    /// nullable double.
    /// </summary>
    internal class CIIsmPipingSpringSupport_PipeDiameter : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // The cast selects the inherited IIsmPipingSupport member, so a spring support and
                // a plain support share one stored diameter property.
                System.Nullable<double> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).PipeDiameter;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).PipeDiameter.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).PipeDiameter = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).PipeDiameter.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).PipeDiameter = null;
        }
    }
    
    /// <summary>
    /// Exposes SpringType of a spring support through an interface typed on the support hanger-type
    /// enum. The enum type is IsmPipingSupportHangerType even though the property is named
    /// SpringType.
    /// </summary>
    internal class CIIsmPipingSpringSupport_SpringType : INullableIsmPipingSupportHangerType {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_SpringType(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public IsmPipingSupportHangerType Value {
            get {
                // A null SpringType means the type is unset, and the getter then throws rather
                // than returning a default enum member.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSupportHangerType> current = mOriginal.SpringType;
                if (current.HasValue) {
                    return mOriginal.SpringType.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.SpringType = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSupportHangerType>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.SpringType.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.SpringType = null;
        }
    }
    
    /// <summary>
    /// Exposes Stiffness of a spring support as a nullable double, reached directly on
    /// IIsmPipingSpringSupport.
    /// </summary>
    internal class CIIsmPipingSpringSupport_Stiffness : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mOriginal;
        
        public CIIsmPipingSpringSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.Stiffness;
                if (current.HasValue) {
                    return mOriginal.Stiffness.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // Zero stiffness is kept as a real stored value, distinct from the unset state
                // that Clear produces.
                mOriginal.Stiffness = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.Stiffness.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.Stiffness = null;
        }
    }
    
    /// <summary>
    /// Exposes ComponentWeight of a plain piping support as a nullable double. Here the field is
    /// already an IIsmPipingSupport, so no cast is needed.
    /// </summary>
    internal class CIIsmPipingSupport_ComponentWeight : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport mOriginal;
        
        public CIIsmPipingSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // For example, after Value = 12.5 this reads 12.5, and after Clear it is null, so
                // the getter throws.
                System.Nullable<double> current = mOriginal.ComponentWeight;
                if (current.HasValue) {
                    return mOriginal.ComponentWeight.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.ComponentWeight = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.ComponentWeight.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.ComponentWeight = null;
        }
    }
    
    /// <summary>
    /// Exposes IsConnectedToGround of a plain piping support as a nullable bool, reached directly
    /// on IIsmPipingSupport.
    /// </summary>
    internal class CIIsmPipingSupport_IsConnectedToGround : CalteRio.INullableBool {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport mOriginal;
        
        public CIIsmPipingSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport Original) {
            mOriginal = Original;
        }
        
        public bool Value {
            get {
                System.Nullable<bool> current = mOriginal.IsConnectedToGround;
                if (current.HasValue) {
                    return mOriginal.IsConnectedToGround.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // A false value still counts as set, so HasValue becomes true and reads return
                // false.
                mOriginal.IsConnectedToGround = new System.Nullable<bool>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.IsConnectedToGround.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.IsConnectedToGround = null;
        }
    }
    
    /// <summary>
    /// Exposes LoadResistance of a plain piping support through its IIsmMember interface as an
    /// INullableIsmLoadResistance.
    /// </summary>
    internal class CIIsmPipingSupport_LoadResistance : INullableIsmLoadResistance {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport mOriginal;
        
        public CIIsmPipingSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport Original) {
            mOriginal = Original;
        }
        
        public IsmLoadResistance Value {
            get {
                // The support must also implement IIsmMember, or this cast throws
                // InvalidCastException.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance> current = ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmLoadResistance>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(mOriginal)).LoadResistance = null;
        }
    }
    
    /// <summary>
    /// Exposes PipeDiameter of a plain piping support as a nullable double, reached directly on
    /// IIsmPipingSupport.
    /// </summary>
    internal class CIIsmPipingSupport_PipeDiameter : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport mOriginal;
        
        public CIIsmPipingSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.PipeDiameter;
                if (current.HasValue) {
                    return mOriginal.PipeDiameter.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // No check is made on size or sign; the diameter is stored as the caller gives it.
                mOriginal.PipeDiameter = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.PipeDiameter.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.PipeDiameter = null;
        }
    }
    
    /// <summary>
    /// Exposes ComponentWeight of a tie-link support as a nullable double, through its
    /// IIsmPipingSupport interface.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_ComponentWeight : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                // The cast needs the tie-link object to implement IIsmPipingSupport; otherwise the
                // cast throws InvalidCastException.
                System.Nullable<double> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight.HasValue;
            }
        }
        
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).ComponentWeight = null;
        }
    }
    
    /// <summary>
    /// Exposes FrictionCoefficient of a tie-link support as a nullable double, reached directly on
    /// IIsmPipingTieLinkSupport.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_FrictionCoefficient : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_FrictionCoefficient(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.FrictionCoefficient;
                if (current.HasValue) {
                    return mOriginal.FrictionCoefficient.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // A coefficient of 0.0 is a stored value, so HasValue is true afterwards; only
                // Clear makes it unset.
                mOriginal.FrictionCoefficient = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.FrictionCoefficient.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.FrictionCoefficient = null;
        }
    }
    
    /// <summary>
    /// Exposes GapBackward of a tie-link support as a nullable double, separate from GapForward.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_GapBackward : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_GapBackward(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.GapBackward;
                if (current.HasValue) {
                    return mOriginal.GapBackward.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                // This sets only the backward gap; the forward gap has its own wrapper and is not
                // changed here.
                mOriginal.GapBackward = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.GapBackward.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.GapBackward = null;
        }
    }
    
    /// <summary>
    /// Exposes GapForward of a tie-link support as a nullable double, independent of the backward
    /// gap wrapper.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_GapForward : CalteRio.INullableDouble {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_GapForward(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public double Value {
            get {
                System.Nullable<double> current = mOriginal.GapForward;
                if (current.HasValue) {
                    return mOriginal.GapForward.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.GapForward = new System.Nullable<double>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.GapForward.HasValue;
            }
        }
        
        /// <summary>
        /// Clearing the forward gap leaves GapBackward and GapType as they were.
        /// </summary>
        public void Clear() {
            mOriginal.GapForward = null;
        }
    }
    
    /// <summary>
    /// Exposes GapType of a tie-link support as a nullable gap-type enum, reached directly on
    /// IIsmPipingTieLinkSupport.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_GapType : INullableIsmPipingSupportGapType {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_GapType(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public IsmPipingSupportGapType Value {
            get {
                // An unset gap type reads as null here and leads to the exception below, not to a
                // default enum member.
                System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSupportGapType> current = mOriginal.GapType;
                if (current.HasValue) {
                    return mOriginal.GapType.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                mOriginal.GapType = new System.Nullable<Bentley.Structural.Ism.Api_7_0.IsmPipingSupportGapType>(value);
            }
        }
        
        public bool HasValue {
            get {
                return mOriginal.GapType.HasValue;
            }
        }
        
        public void Clear() {
            mOriginal.GapType = null;
        }
    }
    
    /// <summary>
    /// Exposes IsConnectedToGround of a tie-link support through its IIsmPipingSupport interface as
    /// a nullable bool.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_IsConnectedToGround : CalteRio.INullableBool {
        
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;
        
        public CIIsmPipingTieLinkSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original) {
            mOriginal = Original;
        }
        
        public bool Value {
            get {
                // This reads the same inherited member as the plain support wrapper, through a
                // cast that needs the IIsmPipingSupport interface.
                System.Nullable<bool> current = ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround;
                if (current.HasValue) {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround.Value;
                }
                else {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround = new System.Nullable<bool>(value);
            }
        }
        
        public bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround.HasValue;
            }
        }
        
        /// <summary>
        /// Clear stores null, so HasValue then reports false and Value throws until a true or false
        /// is set again.
        /// </summary>
        public void Clear() {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)(mOriginal)).IsConnectedToGround = null;
        }
    }
}
