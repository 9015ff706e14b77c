/*
 * Implements a sine-wave steel deck on top of the parametric steel deck base. It stores Depth and
 * WaveLength as EC double properties, registered once in a static property table that every
 * instance shares. The accessors read and write those properties by string name, so the names
 * registered in InitializePropertyHolderInfo must match the ones used in the accessors, the
 * standards check and CopyShadowId. The profile, the standards check and the dimension query all
 * read the same two properties. Explicit 3.0, 4.0 and 5.0 interface members forward to the public
 * members, so every API version gets the same behavior.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmSineWaveSteelDeck :
        IsmParametricSteelDeckImp,
        Api_3_0.IIsmSineWaveSteelDeck,
        Api_4_0.IIsmSineWaveSteelDeck,
        Api_5_0.IIsmSineWaveSteelDeck
    {
        #region private variables

        /// <summary>
        /// Property metadata for this type, returned by PropertyHolderInfo; it must exist before
        /// any instance reads or writes a property, which the static constructor ensures.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;
        #endregion
        #region static methods

        /// <summary>
        /// Runs once per type and builds the shared table; InitializeClass lets callers trigger it
        /// explicitly before the first instance is created.
        /// </summary>
        static IsmSineWaveSteelDeck()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SineWaveSteelDeck, "IsmSineWaveSteelDeck");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
            // calling this method forces the static constructor to be called
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Registers the inherited deck properties first, then adds the two sine-wave
            // dimensions, both editable doubles for API versions V2 through V5.
            IsmParametricSteelDeckImp.InitializePropertyHolderInfo(info);
            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("WaveLength", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        #endregion
        #region constructication

        public IsmSineWaveSteelDeck(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // One millimetre converted into API units, so the 5 to 500 mm limits follow the API's
            // unit; for example, if the API unit were metres, mmInApi would be 0.001 and the
            // accepted range 0.005 to 0.5.
            double mmInApi = IsmUnitConverter.MillimetersToApi(1.0);

            // Each dimension gets a required check and a range check; by its message, the range
            // check is only a warning.
            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckRange("Depth.Range", this, Depth, 5.0 * mmInApi, 500.0 * mmInApi, "Depth is outside of expected range (warning only)");
            checkResults.CheckNonNull("WaveLength.Required", this, WaveLength, "WaveLength must be set.");
            checkResults.CheckRange("WaveLength.Range", this, WaveLength, 5.0 * mmInApi, 500.0 * mmInApi, "WaveLength is outside of expected range (warning only)");
        }

        #endregion
        #region single value methods

        /// <summary>
        /// Hook the base deck code calls to obtain the depth; it returns null when Depth is unset.
        /// </summary>
        protected override double? GetDepth()
        {
            return Depth;
        }

        #endregion
        #region single value properties

        /// <summary>
        /// Gets/sets the depth of the steel deck.
        /// </summary>
        public Double? Depth
        {
            get
            {
                // GetProperty returns an object, and casting it to Double? lets a null result come
                // through as "no value".
                return (Double?)GetProperty("Depth");
            }
            set
            {
                SetProperty("Depth", value);
            }
        }

        /// <summary>
        /// Gets/sets the deck wave length.
        /// </summary>
        public Double? WaveLength
        {
            get
            {
                return (Double?)GetProperty("WaveLength");
            }
            set
            {
                SetProperty("WaveLength", value);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds two parallel lists where tolerances[i] applies to names[i]: Depth and WaveLength
        /// use distanceTolerance, and Thickness uses thicknessTolerance. The two lists must stay
        /// aligned when entries are added or removed.
        /// </summary>
        public bool CopyShadowId(double distanceTolerance, double thicknessTolerance)
        {
            List<string> names = new List<string>();
            List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();
            names.Add("Depth");
            tolerances.Add(ShadowPropertyTolerance.New(distanceTolerance));
            names.Add("WaveLength");
            tolerances.Add(ShadowPropertyTolerance.New(distanceTolerance));
            names.Add("Thickness");
            tolerances.Add(ShadowPropertyTolerance.New(thicknessTolerance));
            return IsmShadowModelUtilities.CopyShadowId(this, names, tolerances);
        }
        #endregion

        #region IIsmSineWaveSteelDeck Members

        /// <summary>
        /// Reports Sine no matter what the property values are.
        /// </summary>
        public override IsmSteelDeckKind? DeckKind
        {
            get { return IsmSteelDeckKind.Sine; }
        }
        protected override IsmCurve2D GetProfile()
        {
            // Passes the nullable dimensions straight to the builder, which decides how an unset
            // value is handled.
            return IsmSteelDeckGeometryBuilder.BuildSineWaveProfile(Depth, WaveLength);
        }

        /// <summary>
        /// Returns true only when both dimensions are set; each missing one comes out as 0.0. For
        /// example, Depth 50 with WaveLength unset gives depth 50, waveLength 0 and a false return.
        /// </summary>
        public override bool GetSineWaveDeckDimensions(out double depth, out double waveLength)
        {
            double? nullableDepth = Depth;
            double? nullableLength = WaveLength;
            bool retval = nullableDepth.HasValue && nullableLength.HasValue;
            depth = nullableDepth ?? 0.0;
            waveLength = nullableLength ?? 0.0;
            return retval;
        }

        #endregion

        #region IIsmSineWaveSteelDeck Members

        /// <summary>
        /// The version-specific sine-wave interface members delegate to the public members so all
        /// API versions stay consistent.
        /// </summary>
        bool Api_3_0.IIsmSineWaveSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
        {
            return CopyShadowId(distanceTolerance, thicknessTolerance);
        }

        double? Api_3_0.IIsmSineWaveSteelDeck.Depth
        {
            get { return Depth; }
            set { Depth = value; }
        }

        double? Api_3_0.IIsmSineWaveSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }

        double? Api_3_0.IIsmSineWaveSteelDeck.WaveLength
        {
            get { return WaveLength; }
            set { WaveLength = value; }
        }


        #endregion

        #region IIsmSineWaveSteelDeck Members

        bool Api_4_0.IIsmSineWaveSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
        {
            return CopyShadowId(distanceTolerance, thicknessTolerance);
        }

        double? Api_4_0.IIsmSineWaveSteelDeck.Depth
        {
            get { return Depth; }
            set { Depth = value; }
        }

        double? Api_4_0.IIsmSineWaveSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }

        double? Api_4_0.IIsmSineWaveSteelDeck.WaveLength
        {
            get { return WaveLength; }
            set { WaveLength = value; }
        }

        #endregion

        #region IIsmSineWaveSteelDeck_5_0 Members

        bool Api_5_0.IIsmSineWaveSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
        {
            return CopyShadowId(distanceTolerance, thicknessTolerance);
        }

        double? Api_5_0.IIsmSineWaveSteelDeck.Depth
        {
            get { return Depth; }
            set { Depth = value; }
        }

        double? Api_5_0.IIsmSineWaveSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }

        double? Api_5_0.IIsmSineWaveSteelDeck.WaveLength
        {
            get { return WaveLength; }
            set { WaveLength = value; }
        }

        #endregion

        #region IIsmParametricSteelDeck_3_0 Members

        /// <summary>
        /// Forwards to the inherited GetStandardDeckDimensions; the initial false is always
        /// overwritten by that call's result.
        /// </summary>
        bool Api_3_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double topWidth_D, out double bottomWidth_D, out double thickness_D, out double flangeHeight_D)
        {
            bool retVal = false;
            retVal = this.GetStandardDeckDimensions(out topWidth_D, out bottomWidth_D, out thickness_D, out flangeHeight_D);
            return retVal;
        }

        #endregion

        #region IIsmSteelDeck_3_0 Members

        /// <summary>
        /// The steel deck interfaces expose Thickness read-only, while the sine-wave interfaces
        /// above allow setting it.
        /// </summary>
        double? Api_3_0.IIsmSteelDeck.Thickness
        {
            get
            {
                return Thickness;
            }
        }
        #endregion

        #region IIsmParametricSteelDeck_4_0 Members

        bool Api_4_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double topWidth_D, out double bottomWidth_D, out double thickness_D, out double flangeHeight_D)
        {
            return this.GetStandardDeckDimensions(out topWidth_D, out bottomWidth_D, out thickness_D, out flangeHeight_D);
        }

        #endregion

        #region IIsmSteelDeck_4_0 Members

        double? Api_4_0.IIsmSteelDeck.Thickness
        {
            get
            {
                return Thickness;
            }
        }
        #endregion
        
        #region IIsmParametricSteelDeck_5_0 Members

        bool Api_5_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double topWidth_D, out double bottomWidth_D, out double thickness_D, out double flangeHeight_D)
        {
            return this.GetStandardDeckDimensions(out topWidth_D, out bottomWidth_D, out thickness_D, out flangeHeight_D);
        } 

        #endregion

        #region IIsmSteelDeck_5_0 Members

        double? Api_5_0.IIsmSteelDeck.Thickness
        {
            get
            {
                return Thickness;
            }
        }
        #endregion
    }
}
