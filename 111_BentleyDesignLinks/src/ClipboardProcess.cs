/*
 * Callback signature receiving a file name, tree name, moniker instances and a caller-supplied
 * argument.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks
{
    public delegate void ClipboardProcessDelegate(string fileName, string treeName, ECInstanceList monikerInstanceListIn, object userArgIn);
}
