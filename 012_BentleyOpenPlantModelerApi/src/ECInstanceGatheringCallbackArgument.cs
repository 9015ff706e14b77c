/*
 * Exposes an instance id prefix and an ECInstanceList as read-only properties; the prefix field
 * starts as null.
 */
using Bentley.DgnPlatform;
using Bentley.GeometryNET;
using Bentley.ECObjects.Instance;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    class ECInstanceGatheringCallbackArgument
    {
        private string _instanceIdPrefix = null;
        private ECInstanceList _instanceList;
        public string Prefix { get { return _instanceIdPrefix; } }

        public ECInstanceList InstanceList { get { return _instanceList; } }
    }
}
