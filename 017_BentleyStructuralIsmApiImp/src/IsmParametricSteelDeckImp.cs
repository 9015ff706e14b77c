/*
 * Implements the parametric steel deck part shared by all profiles. It adds an editable Thickness
 * property, read and written by name through the property holder, and a standards check that warns
 * when thickness falls outside 0.5 to 3 millimetres. The profile-dimension queries raise an
 * invalid-operation error at this level.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <internalonly/>
    public abstract class IsmParametricSteelDeckImp : IsmParametricSteelDeck
        {
        /// <internalonly/>
        new protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
            {
            // Registers the inherited properties first, then adds Thickness as a double for API
            // versions V2 through V5, with the unit tag "L".
            IsmParametricSteelDeck.InitializePropertyHolderInfo (info);
            info.AddEcDoubleProperty ("Thickness", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            }

        /// <internalonly/>
        public IsmParametricSteelDeckImp (Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
            {
            }

        /// <internalonly/>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck(checkResults);
            // f is one millimetre in API units, so the bounds follow the API's unit system; the
            // accepted range is 0.5f to 3f.
            Double f = IsmUnitConverter.MillimetersToApi (1.0);
            // A failed check is recorded as a warning only, so the deck remains usable.
            checkResults.CheckRange ("Thickness.Range", this, Thickness, 0.5*f, 3.00*f,
                                "Thickness is outside of expected range (warning only)");
            }
        /// <summary>
        /// The thickness of the deck. This is usually a design parameter, such as 18 gauge, 0.0464 in.
        /// </summary>
        public Double? Thickness
            {
            get
                {
                return (Double?)GetProperty ("Thickness");
                }
            set
                {
                SetProperty ("Thickness", value);
                }
            }

        /// <internalonly/>
        public override bool GetSineWaveDeckDimensions(out Double depth, out Double waveLength)
            {
            // The out parameters must still be assigned for the method to compile, so zeros and
            // false follow the error call and are what callers get if the helper returns.
            IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on a deck with a sine wave profile");
            depth = waveLength = 0;
            return false;
            } 
        /// <internalonly/>
        public override bool GetStandardDeckDimensions(out Double depth, out Double topHorizontalWidth, out Double diagonalWidth, out Double bottomHorizontalWidth)
            {
            IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on a deck with a standard profile");
            depth = topHorizontalWidth = diagonalWidth = bottomHorizontalWidth = 0;
            return false;
            }

        }
    }
