/*
 * Enumerates rebar detailing design codes, numbered 100 to 1200 in steps of 100 with no gaps.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("42C59F24-5E1C-4476-B321-F564828A1DEA")]
    public enum IsmRebarDetailingCode
    {
        Unset = 0,
        A23_3 = 100,
        Aci318 = 200,
        Aci318Metric = 300,
        AS3600 = 400,
        BS8110 = 500,
        CP65 = 600,
        EuroCode2 = 700,
        /// <summary>
        /// The EuroCode2 national variants follow the base code at 800, 900 and 1000.
        /// </summary>
        EuroCode2Malaysia = 800,
        EuroCode2Singapore = 900,
        EuroCode2UK = 1000,
        GB50010 = 1100,
        IS456 = 1200
    }
}
