/*
 * Holds static helpers for the wrapper classes, which call its GetManagedGridOperation to turn
 * native grid operations into managed ones; GetCableFromDevice here returns null for every cable
 * and flag value.
 */
using Bentley.RCM.UI.Common;
using System.Windows.Forms;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public partial class ecTDSManaged
    {
        public ecTDSManaged()
        {
        }

        public static IECInstance GetCableFromDevice(IECInstance cable, bool isFromDevice)
        {
            return null;
        }

        
    }

}
