/*
 * Adapts each nullable property of an IIsmPipingFlangeComponent into its own small object that can
 * report whether a value is present, return it, set it or clear it. Each wrapper keeps only the
 * component reference given to its constructor and reads or writes the component's property on
 * every call, so nothing is cached here and changes made elsewhere on the same component are
 * visible at once. Two wrappers built over the same component share that state, so clearing
 * through one is seen by the other. Callers are expected to test HasValue before reading Value,
 * because Value throws when the property is null.
 */
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor {
    #region STRUCTS

    #endregion

    #region WRAPPERS

    #region INDIRECT INTERFACES

    #endregion

    #region UNPROJECTED NULLABLES

    /// <summary>
    /// Exposes the component's Diameter through INullableDouble; for example, with Diameter holding
    /// 150.0, HasValue is true and Value returns 150.0, and after Clear, HasValue is false and
    /// Value throws.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_Diameter : INullableDouble {
        /// <summary>
        /// The wrapped component that every member below goes through; it is stored as given
        /// without a null check, so a null reference only shows up as a NullReferenceException on
        /// the first member call.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_Diameter (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                // Presence is tested first because reading Value on an empty double? would throw
                // InvalidOperationException; this path throws a plain System.Exception with its
                // own message instead.
                if (mOriginal.Diameter.HasValue) 
                    return mOriginal.Diameter.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                // The double is lifted to double? on assignment, so the value handed to the
                // property here is never null.
                mOriginal.Diameter = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.Diameter.HasValue;
            }
        }
        public void Clear() { 
                // Assigning null, not zero, is what makes HasValue report false; setting Value to
                // 0.0 would still count as a present value.
                mOriginal.Diameter = null;
        }
    }

    /// <summary>
    /// Same pass-through pattern for FlangeType, typed as IsmPipingFlangeType; the value is
    /// forwarded unchanged, with no check in this wrapper.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_FlangeType : INullableIsmPipingFlangeType {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_FlangeType (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public IsmPipingFlangeType Value {
            get {
                // The property is read twice, once for presence and once for the value, and both
                // reads go to the live component.
                if (mOriginal.FlangeType.HasValue) 
                    return mOriginal.FlangeType.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.FlangeType = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.FlangeType.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.FlangeType = null;
        }
    }

    /// <summary>
    /// Gives three states from the bool? IsRigid property: HasValue false means no answer,
    /// otherwise Value yields true or false, so a missing value must not be read as false without
    /// first checking HasValue.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_IsRigid : INullableBool {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_IsRigid (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public bool Value {
            get {
                if (mOriginal.IsRigid.HasValue) 
                    return mOriginal.IsRigid.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.IsRigid = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.IsRigid.HasValue;
            }
        }
        public void Clear() { 
                // Clearing returns IsRigid to the no-answer state, which is distinct from setting
                // Value to false.
                mOriginal.IsRigid = null;
        }
    }

    /// <summary>
    /// Forwards JointStressIntensificationFactor unchanged; no bounds are enforced here, so a value
    /// such as 0 or a negative number is passed to the component as given.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_JointStressIntensificationFactor : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_JointStressIntensificationFactor (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.JointStressIntensificationFactor.HasValue) 
                    return mOriginal.JointStressIntensificationFactor.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.JointStressIntensificationFactor = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.JointStressIntensificationFactor.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.JointStressIntensificationFactor = null;
        }
    }

    /// <summary>
    /// Wraps the IsmPipingJointType-valued JointType; like the other wrappers it only touches this
    /// one property of the component.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_JointType : INullableIsmPipingJointType {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_JointType (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public IsmPipingJointType Value {
            get {
                if (mOriginal.JointType.HasValue) 
                    return mOriginal.JointType.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.JointType = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.JointType.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.JointType = null;
        }
    }

    /// <summary>
    /// Wraps LoadResistance, typed as IsmLoadResistance, with the same HasValue, Value and Clear
    /// behaviour as the other wrappers in this file.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_LoadResistance : INullableIsmLoadResistance {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_LoadResistance (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public IsmLoadResistance Value {
            get {
                if (mOriginal.LoadResistance.HasValue) 
                    return mOriginal.LoadResistance.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.LoadResistance = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.LoadResistance.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.LoadResistance = null;
        }
    }

    /// <summary>
    /// This wrapper only ever reads or writes NominalDiameter, never Diameter, so keeping the two
    /// values consistent is left to the caller.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_NominalDiameter : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_NominalDiameter (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.NominalDiameter.HasValue) 
                    return mOriginal.NominalDiameter.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.NominalDiameter = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.NominalDiameter.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.NominalDiameter = null;
        }
    }

    /// <summary>
    /// Touches only OffsetAverage; nothing here relates it to OffsetJoint or OffsetMaximum, so any
    /// ordering between the three, if needed, has to be kept by the caller.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_OffsetAverage : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_OffsetAverage (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.OffsetAverage.HasValue) 
                    return mOriginal.OffsetAverage.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.OffsetAverage = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.OffsetAverage.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.OffsetAverage = null;
        }
    }

    /// <summary>
    /// Forwards OffsetJoint unchanged in both directions; a stored 0.0 reads back as a present
    /// value, not as an absent one.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_OffsetJoint : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_OffsetJoint (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.OffsetJoint.HasValue) 
                    return mOriginal.OffsetJoint.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.OffsetJoint = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.OffsetJoint.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.OffsetJoint = null;
        }
    }

    /// <summary>
    /// Wraps OffsetMaximum; it is not compared with OffsetAverage or OffsetJoint when set.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_OffsetMaximum : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_OffsetMaximum (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.OffsetMaximum.HasValue) 
                    return mOriginal.OffsetMaximum.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.OffsetMaximum = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.OffsetMaximum.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.OffsetMaximum = null;
        }
    }

    /// <summary>
    /// Wraps the IsmPipingFlangePlacement-valued Placement; reading Value when Placement is null
    /// throws, so HasValue has to be checked first.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_Placement : INullableIsmPipingFlangePlacement {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_Placement (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public IsmPipingFlangePlacement Value {
            get {
                if (mOriginal.Placement.HasValue) 
                    return mOriginal.Placement.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.Placement = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.Placement.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.Placement = null;
        }
    }

    /// <summary>
    /// Forwards WallThickness unchanged, with no comparison against Diameter or NominalDiameter in
    /// this wrapper.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_WallThickness : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_WallThickness (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.WallThickness.HasValue) 
                    return mOriginal.WallThickness.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.WallThickness = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.WallThickness.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.WallThickness = null;
        }
    }

    /// <summary>
    /// Wraps Weight; the value is stored as given, with no unit conversion or sign check in this
    /// wrapper.
    /// </summary>
    internal class CIIsmPipingFlangeComponent_Weight : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent mOriginal;

        public CIIsmPipingFlangeComponent_Weight (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.Weight.HasValue) 
                    return mOriginal.Weight.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.Weight = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.Weight.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.Weight = null;
        }
    }

    #endregion

    #endregion

    #region CACHE

    #endregion
}
