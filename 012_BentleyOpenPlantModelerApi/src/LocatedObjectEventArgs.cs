/*
 * Wraps a located BMECObject with an AllowLocate flag that starts true and is the only writable
 * member, so receivers can turn it off.
 */
using System;

using Bentley.ECObjects.Instance;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;
using System.Runtime.InteropServices;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class LocatedObjectEventArgs
    {
        private BMECObject _object;
        private bool _allowLocate;

        /// <summary>
        /// The @ prefix lets the C# keyword object serve as the parameter name.
        /// </summary>
        public LocatedObjectEventArgs(BMECObject @object)
        {
            _object = @object;
            _allowLocate = true;
        }

        public BMECObject Object { get { return _object; } }

        public bool AllowLocate { [return: MarshalAs(UnmanagedType.U1)] get { return _allowLocate; } [param: MarshalAs(UnmanagedType.U1)] set { _allowLocate = value; } }
    }
}
