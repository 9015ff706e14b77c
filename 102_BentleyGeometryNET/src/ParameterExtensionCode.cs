/*
 * Parameter extension choices whose values combine as bits, so Extend01 (3) is Extend0 (1)
 * together with Extend1 (2).
 */
namespace Bentley.GeometryNET
{
    public enum ParameterExtensionCode
    {
        ExtendNone  = 0,
        None        = ExtendNone,
        Extend0     = 1,
        Extend1     = 2,
        Extend01    = 3,

    }
}
