/*
 * COM-facing contract for a reaction at a point, with read-write location, force and moment
 * vectors.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("2812AC55-B4B0-489E-B7A7-4B2B6CC16100")]
    public interface IIsmPointReaction : ZensaTia.IIsmReaction
    {
        ZensaTia.IIsmPoint3D Location { get; set; }
        ZensaTia.IIsmPoint3D Force { get; set; }
        ZensaTia.IIsmPoint3D Moment { get; set; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPointReaction GetInterface();

        /// <summary>
        /// Takes a single tolerance.
        /// </summary>
        bool CopyShadowId(double tolerance);
    }
}
