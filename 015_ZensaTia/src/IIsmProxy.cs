/*
 * COM-facing contract for a proxy object holding a type string and a list of 3D geometry.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("0ABFA9E2-ED7B-4043-B82C-8AE714758C81")]
    public interface IIsmProxy : ZensaTia.IIsmObject
    {
        string ProxyType { get; set; }

        ZensaTia.IList_IIsmGeometric3D_ Geometry { get; set; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmProxy GetInterface();

        /// <summary>
        /// Takes a single geometric object, whereas the Geometry property works with a list.
        /// </summary>
        void SetGeometry(ZensaTia.IIsmGeometric3D geometry);
    }
}
