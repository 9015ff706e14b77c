/*
 * Registers a partial MicroStation add-in class under the task ID given in its attribute; its Run
 * entry point does no work.
 */
using System.Runtime.CompilerServices;
using System.Security;

using Bentley.DesignLinksHandler;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.Memory;
using std;

namespace Bentley.DesignLinksHandler
{
    [Bentley.MicroStation.AddInAttribute(MdlTaskID = "DLinksHandler", Password = "ADDIN_PASSWORD_PLACEHOLDER") ]
    partial class DesignLinksHandler : Bentley.MicroStation.AddIn
    {
        /// <summary>
        /// Ignores the command-line arguments and returns zero.
        /// </summary>
        public override int Run( string[] commandLine )
        {
            return 0;
        }
    }
}
