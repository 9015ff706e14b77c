using System;
using System.Collections.Generic;
using Bentley.OpenPlant.Modeler.Api;
using System.Data.SqlClient;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    public partial class ComponentAssemblyInfo : IDisposable
    {
        #region private data
        private ECInstanceList _allComponents;
        private bool _isValidAssembly;
        private List<PortInfo> _inlinePorts;
        #endregion 

        #region constructors and destructors
        /// <summary>
        /// The assembly is scanned only when the list holds at least two instances. Otherwise the
        /// assembly stays invalid and InlineOpenPorts stays empty.
        /// </summary>
        public ComponentAssemblyInfo(ECInstanceList instList)
        {
            _isValidAssembly = false;
            _inlinePorts = new List<PortInfo>();
            _allComponents = instList;

            if (null != instList && instList.Count > 1)
            {
                ScanComponentsInAssembly();
            }
        }
        #endregion

        private void cleanup()
        {
            IDisposable disposableComponents = _allComponents as IDisposable;
            if (disposableComponents != null)
                disposableComponents.Dispose();

            foreach (var portInfo in _inlinePorts)
            {
                if (portInfo.owner != null)  portInfo.owner.Dispose();
                if (portInfo.inlinePort.owner != null) portInfo.inlinePort.owner.Dispose();
            }
            IDisposable disposablePorts = _inlinePorts as IDisposable;
            if (disposablePorts != null)
                disposablePorts.Dispose();
        }
        public bool IsValidInlineComponentAssembly
        {
            get { return _isValidAssembly; }
        }
        public List<PortInfo> InlineOpenPorts { get { return _inlinePorts; } }

        /// <summary>
        /// True when both ends of an inline pair belong to the same component instance. A port with
        /// no inline partner gives false.
        /// </summary>
        public static bool AreInlinePortsOfSameComponent(PortInfo pi)
        {
            PortInfo connected = pi.inlinePort;
            if (null == connected)
                return false;

            BMECObject myBComp = pi.owner;
            BMECObject otherBComp = connected.owner;

            return (myBComp.Instance.InstanceId == otherBComp.Instance.InstanceId);
        }

        /// <summary>
        /// Pairs up the open ports of all non-seal, non-fastener components. The assembly counts as
        /// valid only if at least one pair is found.
        /// </summary>
        private void ScanComponentsInAssembly()
        {
            BMECApi bme = BMECApi.Instance;
            List<PortInfo> allOpenPorts = new List<PortInfo>();

            // go through all components, find all their open ports
            foreach (IECInstance instance in _allComponents)
            {
                // skip seals and fasteners
                if (bme.InstanceDefinedAsClass(instance, "SEAL", true) ||
                    bme.InstanceDefinedAsClass(instance, "FASTENER", true))
                    continue;

                // A component with no ports gets no PortInfo that would own it, so it is disposed
                // right away. Otherwise each of its PortInfo entries keeps it as owner.
                BMECObject bComp = new BMECObject(bme.FindAllInformationOnInstance(instance, true));
                if (null != bComp)
                {
                    List<Bentley.Building.Mechanical.Components.Port> ports = bComp.CreatePortList();
                    if (null != ports && ports.Count > 0)
                    {
                        foreach (Bentley.Building.Mechanical.Components.Port port in ports)
                        {
                            PortInfo pi = new PortInfo();
                            pi.portID = port.ID;
                            pi.owner = bComp;
                            pi.inlinePort = null;
                            // This check has a side effect. A joint leading to a component outside
                            // this list is deleted while the assembly is being built.
                            pi.isOpenPort = !HasConnectedComponent(pi);  // also deletes joint if component is not in assembly file
                            allOpenPorts.Add(pi);
                        }
                        IDisposable disposablePortList = ports as IDisposable;
                        if (disposablePortList != null)
                            disposablePortList.Dispose();
                    }
                    else
                    {
                        ((IDisposable)bComp).Dispose();
                    }
                }
            }
     
            // Setting the partner's link on both sides makes the partner skip this loop later.
            // Only the first port of each pair is added, so every pair is listed once.
            foreach (PortInfo pi1 in allOpenPorts)
            {
                if (pi1.isOpenPort && pi1.inlinePort == null)
                {
                    PortInfo pi3 = FindInlinePort(pi1, allOpenPorts);
                    pi1.inlinePort = pi3;
                    if (null != pi3)
                    {
                        pi3.inlinePort = pi1;
                        _inlinePorts.Add(pi1);
                    }
                }
            }

            IDisposable disposableOpenPorts = allOpenPorts as IDisposable;
            if (disposableOpenPorts != null)
                disposableOpenPorts.Dispose();

            if (_inlinePorts.Count > 0)
                _isValidAssembly = true;
        }

        /// <summary>
        /// Port IDs start at 1, so ID 1 maps to Ports[0].
        /// </summary>
        private bool HasConnectedComponent(PortInfo port)
        {
            BMECApi bme = BMECApi.Instance;
            var bmePort = port.owner.Ports[port.portID - 1];

            IECInstance connected = bme.GetConnectedComponentInstance(bmePort.Instance);
            if (null == connected)
                return false;

            // A connection to an instance not in this list is treated as a bad joint. It is
            // deleted and the port is reported as open.
            if (_allComponents.FindInstance(connected.ClassDefinition.Name, connected.ClassDefinition.Schema, connected.InstanceId) == null)    // error case: joint mismatch
            {
                bme.DeleteJoint(bmePort);
                return false;
            }

            return (true);
        }

        #region IDisposable implementation
        protected virtual void Dispose(bool fromDisposeMethod)
        {
            if (fromDisposeMethod == true)
            {
                cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
