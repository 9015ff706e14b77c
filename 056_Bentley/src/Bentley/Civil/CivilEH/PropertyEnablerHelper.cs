/*
 * Declares a public class with no members, state or behavior.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.MicroStation.InteropServices;
using Bentley.Properties;

namespace Bentley.Civil.CivilEH
    {
    public class PropertyEnablerHelper
        {
        }
    }
