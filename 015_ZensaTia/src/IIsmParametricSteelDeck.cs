/*
 * Declares a parametric steel deck with two dimension getters, one for standard profiles and one
 * for sine-wave profiles. Each returns a bool and delivers its values through out parameters,
 * which the language requires to be assigned before a normal return.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("6B1C124B-86DD-4C96-8064-5FC13294A951")]
    public interface IIsmParametricSteelDeck : IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck GetInterface();
        bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth);
        bool GetSineWaveDeckDimensions(out double depth, out double waveLength);
    }
}
