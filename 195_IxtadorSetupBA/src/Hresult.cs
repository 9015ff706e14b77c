/*
 * Tests whether an HRESULT-style status is non-negative, meaning success.
 */
namespace Ixtador.Setup.BA
{
    class Hresult
    {
        public static bool Succeeded(int status)
        {
            return 0 <= status;
        }
    }
}
