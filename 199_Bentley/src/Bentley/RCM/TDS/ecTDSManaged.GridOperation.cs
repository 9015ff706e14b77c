using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public partial class ecTDSManaged
    {
        /// <summary>The managed copy of a native grid operation; null for none.</summary>
        internal static unsafe GridOperation GetManagedGridOperation(ecR5InteropGridControl.Operation_t* pi_opOP)
        {
            if (pi_opOP == null)
                return null;
            return new GridOperation { Row = pi_opOP->Row, Column = pi_opOP->Column, Value = Module1.ReadNativeString(pi_opOP->Value) };
        }
    }
}
