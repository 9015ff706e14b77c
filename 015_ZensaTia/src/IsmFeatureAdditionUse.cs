/*
 * Enumerates uses of added features such as plates and stiffeners, numbered in hundreds from 100
 * to 1100.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("1D587114-6865-4E5C-B9B6-0B1EC668C8BF")]
    public enum IsmFeatureAdditionUse
    {
        Unset = 0,
        BasePlate = 100,
        Connector = 200,
        EndPlate = 300,
        FlangeCover = 400,
        GussetPlate = 500,
        Haunch = 600,
        OpeningReinforcement = 700,
        ShearTab = 800,
        Splice = 900,
        WebDoubler = 1000,
        WebStiffener = 1100,
        /// <summary>
        /// Other sits apart at 10000.
        /// </summary>
        Other = 10000
    }
}
