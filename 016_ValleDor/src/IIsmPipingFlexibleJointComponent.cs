/*
 * Adapts each nullable property of an IIsmPipingFlexibleJointComponent into a separate object that
 * tests for a value, returns it, assigns it or clears it. Each wrapper keeps the component
 * reference and goes to the live property on every call, so wrappers over one component share its
 * state and nothing is copied. Reading Value while the property is null throws, so HasValue is the
 * check to make first.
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
    /// Wraps Diameter; for example, after Value is set to 80.0, HasValue is true and Value returns
    /// 80.0, and after Clear, Value throws again.
    /// </summary>
    internal class CIIsmPipingFlexibleJointComponent_Diameter : INullableDouble {
        /// <summary>
        /// Stored without a null check, so a null component only surfaces on the first property
        /// access as a NullReferenceException.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mOriginal;

        public CIIsmPipingFlexibleJointComponent_Diameter (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                // The HasValue test keeps the getter from reaching double?.Value on an empty
                // value, which would raise InvalidOperationException; a System.Exception is thrown
                // instead.
                if (mOriginal.Diameter.HasValue) 
                    return mOriginal.Diameter.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.Diameter = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.Diameter.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.Diameter = null;
        }
    }

    /// <summary>
    /// Gives three states from the bool? IsRigid: no value, true or false; Clear gives the first,
    /// and setting Value to false gives the last.
    /// </summary>
    internal class CIIsmPipingFlexibleJointComponent_IsRigid : INullableBool {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mOriginal;

        public CIIsmPipingFlexibleJointComponent_IsRigid (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent Original) {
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
                mOriginal.IsRigid = null;
        }
    }

    /// <summary>
    /// Wraps LoadResistance, typed as IsmLoadResistance; the value is forwarded unchanged both
    /// ways.
    /// </summary>
    internal class CIIsmPipingFlexibleJointComponent_LoadResistance : INullableIsmLoadResistance {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mOriginal;

        public CIIsmPipingFlexibleJointComponent_LoadResistance (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent Original) {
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
    /// Reads and writes only NominalDiameter, so it does not follow changes made through the
    /// Diameter wrapper.
    /// </summary>
    internal class CIIsmPipingFlexibleJointComponent_NominalDiameter : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mOriginal;

        public CIIsmPipingFlexibleJointComponent_NominalDiameter (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent Original) {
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

    internal class CIIsmPipingFlexibleJointComponent_WallThickness : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mOriginal;

        /// <summary>
        /// Wraps WallThickness; the value is not checked against either diameter, and 0.0 counts as
        /// present while null counts as absent.
        /// </summary>
        public CIIsmPipingFlexibleJointComponent_WallThickness (Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent Original) {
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

    #endregion

    #endregion

    #region CACHE

    #endregion
}
