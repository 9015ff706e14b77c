/*
 * Carries a class name in and a yes/no answer out: the constructor sets only the name,
 * InstanceDefinedAsClass starts false, and both members stay writable after construction.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.Building.Mechanical.Components;
using Bentley.OpenPlant.Modeler.Api;

namespace Bentley.OpenPlant.Modeler.Api
{
    class InstanceDefinedAsClassCallbackArgument
    {
        private string _className = null;
        private bool _instanceDefinedAsClass;
        public InstanceDefinedAsClassCallbackArgument(string className)
        {
            _className = className;
        }

        /// <summary>
        /// The U1 marshaling keeps the flag one byte wide for native callers.
        /// </summary>
        public bool InstanceDefinedAsClass { [return: MarshalAs(UnmanagedType.U1)] get { return _instanceDefinedAsClass; } [param: MarshalAs(UnmanagedType.U1)] set { _instanceDefinedAsClass = value; } }

        public string ClassName { get { return _className; } set { _className = value; } }

    }
}
