using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.ECXAttributes
{
#region SafeHandles
#endregion SafeHandles
} // Bentley.ECXAttributes
