/*
 * Declares the two dimension queries a parametric steel deck answers. One is a sine-wave profile,
 * given as depth and wave length. The other is a standard profile, given as depth plus top
 * horizontal, diagonal and bottom horizontal widths. Derived classes implement the public abstract
 * methods once. The 3.0, 4.0 and 5.0 interfaces each implement them explicitly and forward
 * unchanged, since their out parameters are the same double types. Property registration defers to
 * IsmSteelDeck and adds nothing here.
 */
using Bentley.ECObjects.Instance;
using Bentley.Geometry;


using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.Ism.ApiImp
{
    public abstract class IsmParametricSteelDeck : IsmSteelDeck, Bentley.Structural.Ism.Api_3_0.IIsmParametricSteelDeck, Bentley.Structural.Ism.Api_4_0.IIsmParametricSteelDeck, Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck
    {
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSteelDeck.InitializePropertyHolderInfo(info);
        }


        public IsmParametricSteelDeck(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }

        /// <summary>
        /// The derived class alone decides the bool result and the meaning of the out values; every
        /// explicit interface member passes them through untouched.
        /// </summary>
        public abstract bool GetSineWaveDeckDimensions(out double depth, out double waveLength);

        public abstract bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth);

        #region IsmParametricSteelDeck3.0 Explicit Implementation
        /// <summary>
        /// Calling through this resolves to the public abstract member, so the call dispatches to
        /// the derived override rather than back into this explicit member.
        /// </summary>
        bool Api_3_0.IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength)
        {
            return this.GetSineWaveDeckDimensions(out depth, out waveLength);
        }

        bool Api_3_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
        {
            return this.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
        }
        #endregion

        #region IsmParametricSteelDeck4.0 Explicit Implementation
        /// <summary>
        /// Identical to the 3.0 forwarding; the versions differ only in which interface the member
        /// satisfies.
        /// </summary>
        bool Api_4_0.IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength)
        {
            return this.GetSineWaveDeckDimensions(out depth, out waveLength);
        }

        bool Api_4_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
        {
            return this.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
        }
        #endregion

        #region IsmParametricSteelDeck5.0 Explicit Implementation
        bool Api_5_0.IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength)
        {
            return this.GetSineWaveDeckDimensions(out depth, out waveLength);
        }

        bool Api_5_0.IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
        {
            return this.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
        }
        #endregion
    }
}
