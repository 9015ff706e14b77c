/*
 * Declares getting the list of macro names that a machine supports.
 */
using System.Collections.Generic;

namespace ObteVel.Tools
{
    public interface IMacrosSupported
    {
        List<string> GetListOfMacrosSupported();

    }
}
