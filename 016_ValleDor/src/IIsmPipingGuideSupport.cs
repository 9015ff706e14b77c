/*
 * Adapts each nullable property of an IIsmPipingGuideSupport into its own object that can report
 * whether a value is set, return it, assign it or clear it. Every wrapper holds only the support
 * reference passed to its constructor and reads or writes the live property on each call, so no
 * value is cached and several wrappers over one support see each other's changes. The gap,
 * friction and weight values pass through unchanged in both directions, with no check in the
 * wrappers. Reading Value while the property is null throws a System.Exception, so callers test
 * HasValue first.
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
    /// Wraps ComponentWeight; for example, with 42.0 stored, HasValue is true and Value returns
    /// 42.0, and after Clear, HasValue is false and Value throws.
    /// </summary>
    internal class CIIsmPipingGuideSupport_ComponentWeight : INullableDouble {
        /// <summary>
        /// The support that every member below reads or writes; it is stored without a null check,
        /// so a null reference surfaces only on first use as a NullReferenceException.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_ComponentWeight (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                // Presence is checked before reading so that an empty double? throws this
                // System.Exception rather than InvalidOperationException from Nullable.Value.
                if (mOriginal.ComponentWeight.HasValue) 
                    return mOriginal.ComponentWeight.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.ComponentWeight = value;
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
    /// Wraps FrictionCoefficient; no range is enforced here, so a value above 1 or below 0 is
    /// forwarded as given.
    /// </summary>
    internal class CIIsmPipingGuideSupport_FrictionCoefficient : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_FrictionCoefficient (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.FrictionCoefficient.HasValue) 
                    return mOriginal.FrictionCoefficient.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.FrictionCoefficient = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.FrictionCoefficient.HasValue;
            }
        }
        public void Clear() { 
                // Null, not 0.0, marks the coefficient as absent; a stored 0.0 still reports
                // HasValue true.
                mOriginal.FrictionCoefficient = null;
        }
    }

    /// <summary>
    /// Wraps GapDown; each of the four directional gaps has its own wrapper and property, and none
    /// of them reads the others.
    /// </summary>
    internal class CIIsmPipingGuideSupport_GapDown : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_GapDown (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.GapDown.HasValue) 
                    return mOriginal.GapDown.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.GapDown = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.GapDown.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.GapDown = null;
        }
    }

    /// <summary>
    /// Wraps GapLeft independently of GapRight, so setting one leaves the other's HasValue as it
    /// was.
    /// </summary>
    internal class CIIsmPipingGuideSupport_GapLeft : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_GapLeft (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.GapLeft.HasValue) 
                    return mOriginal.GapLeft.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.GapLeft = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.GapLeft.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.GapLeft = null;
        }
    }

    /// <summary>
    /// Wraps GapRight; any consistency with GapLeft or with GapType is left to the caller, since
    /// this wrapper checks neither.
    /// </summary>
    internal class CIIsmPipingGuideSupport_GapRight : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_GapRight (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.GapRight.HasValue) 
                    return mOriginal.GapRight.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.GapRight = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.GapRight.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.GapRight = null;
        }
    }

    /// <summary>
    /// Wraps GapType, typed as IsmPipingSupportGapType; setting it does not set or clear any of the
    /// directional gap values.
    /// </summary>
    internal class CIIsmPipingGuideSupport_GapType : INullableIsmPipingSupportGapType {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_GapType (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public IsmPipingSupportGapType Value {
            get {
                if (mOriginal.GapType.HasValue) 
                    return mOriginal.GapType.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.GapType = value;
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
    /// Wraps GapUp, following the same read, assign and clear pattern as GapDown.
    /// </summary>
    internal class CIIsmPipingGuideSupport_GapUp : INullableDouble {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_GapUp (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.GapUp.HasValue) 
                    return mOriginal.GapUp.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.GapUp = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.GapUp.HasValue;
            }
        }
        public void Clear() { 
                mOriginal.GapUp = null;
        }
    }

    /// <summary>
    /// Gives three states from the bool? IsConnectedToGround: no value, true or false, so a missing
    /// value is not the same as false.
    /// </summary>
    internal class CIIsmPipingGuideSupport_IsConnectedToGround : INullableBool {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_IsConnectedToGround (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
            mOriginal = Original;
        }

        public bool Value {
            get {
                if (mOriginal.IsConnectedToGround.HasValue) 
                    return mOriginal.IsConnectedToGround.Value;
                else 
                    throw new System.Exception("Doesn't have value");
            }
            set {
                mOriginal.IsConnectedToGround = value;
            }
        }
        public bool HasValue {
            get {
                return mOriginal.IsConnectedToGround.HasValue;
            }
        }
        public void Clear() { 
                // Clearing returns the flag to the no-value state, which differs from setting
                // Value to false.
                mOriginal.IsConnectedToGround = null;
        }
    }

    /// <summary>
    /// Wraps LoadResistance, typed as IsmLoadResistance, with the same HasValue check before Value
    /// is read.
    /// </summary>
    internal class CIIsmPipingGuideSupport_LoadResistance : INullableIsmLoadResistance {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;

        public CIIsmPipingGuideSupport_LoadResistance (Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) {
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

    #endregion

    #endregion

    #region CACHE

    #endregion
}
