// Stands in for the plant host's component ports (Bentley.Building.Mechanical.Components): a port is an EC instance of a
// port class owned by a component, with its order on the component and the id of the port it is connected to; lengths
// are read from and written to the port instance's properties (millimetres; one unit of resolution a millimetre).
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Building.Mechanical.Components
{
    public partial class Port : IDisposable
    {
        public IECInstance _instance;
        public int ID;
        public int Order;

        public IECInstance Instance { get { return _instance; } set { _instance = value; } }
        public string Name { get { return null == _instance ? null : _instance.ClassDefinition.Name; } }

        /// <summary>The instance id of the connected port; null when the port is open.</summary>
        public string ConnectedTo { get { return GetString("CONNECTED_TO"); } set { SetValue("CONNECTED_TO", value); } }
        public bool IsConnected { get { return !string.IsNullOrEmpty(ConnectedTo); } }
        public string EndPreparation { get { return GetString("END_PREPARATION"); } }

        /// <summary>The port of that port class; a plain port for a class of no known kind.</summary>
        public static Port createPort(string className)
        {
            switch (className)
            {
                case "FLUID_PORT": return new FluidPort();
                case "TRAY_PORT": return new TrayPort();
                case "TAP_PORT": return new TapPort();
                case "ROUND_GAS_PORT": return new RoundGasPort();
                case "RECTANGULAR_GAS_PORT": return new RectangularGasPort();
                case "OVAL_GAS_PORT": return new OvalGasPort();
            }
            return new Port();
        }

        public double GetDoubleValueInUors(string propName) { return GetDouble(propName); }
        public double GetDoubleValueInSpecLengthUnits(string propName) { return GetDouble(propName); }
        public void SetDoubleValueFromUors(string propName, double value) { SetValue(propName, value); }

        protected double GetDouble(string propName)
        {
            IECPropertyValue v = null == _instance ? null : _instance.FindPropertyValue(propName, false, false, false);
            return (null == v || v.IsNull) ? 0.0 : Convert.ToDouble(v.NativeValue);
        }

        protected string GetString(string propName)
        {
            IECPropertyValue v = null == _instance ? null : _instance.FindPropertyValue(propName, false, false, false);
            return (null == v || v.IsNull) ? null : v.StringValue;
        }

        protected void SetValue(string propName, object value)
        {
            IECPropertyValue v = null == _instance ? null : _instance.FindPropertyValue(propName, false, false, false);
            if (null != v)
                v.NativeValue = value;
        }

        public void Dispose() { _instance = null; }
    }

    public partial class FluidPort : Port
    {
        public double DiameterInMM { get { return GetDouble("OUTSIDE_DIAMETER"); } set { SetValue("OUTSIDE_DIAMETER", value); } }
        public double DiameterInUors { get { return DiameterInMM; } }
        public double NominalDiameterInSpecUnits { get { return GetDouble("NOMINAL_DIAMETER"); } set { SetValue("NOMINAL_DIAMETER", value); } }
        public double WidthInMM { get { return GetDouble("WIDTH"); } }
        public double HeightInMM { get { return GetDouble("DEPTH"); } }
    }

    public partial class TrayPort : Port
    {
        public double WidthInMM { get { return GetDouble("WIDTH"); } }
        public double HeightInMM { get { return GetDouble("DEPTH"); } }
    }
    public partial class TapPort : Port { }
    public partial class RoundGasPort : Port
    {
        public double DiameterInMM { get { return GetDouble("OUTSIDE_DIAMETER"); } }
    }
    public partial class NonRoundGasPort : Port
    {
        public double WidthInMM { get { return GetDouble("WIDTH"); } }
        public double HeightInMM { get { return GetDouble("DEPTH"); } }
    }
    public partial class RectangularGasPort : NonRoundGasPort { }
    public partial class OvalGasPort : NonRoundGasPort { }

    public static partial class PortHelper
    {
        /// <summary>The port of that order (1 the first); null when none has it.</summary>
        public static Port GetPortBySequence(IList<Port> ports, int sequence)
        {
            foreach (Port port in ports)
                if (port.Order == sequence)
                    return port;
            return null;
        }
    }

    /// <summary>The shape and size of a component's end.</summary>
    public partial class BMechEndData
    {
        public BMdEndShape Shape;
        /// <summary>The end's discipline as the host's number (BMechDiscipline).</summary>
        public ushort Discipline;
        public double WidthInMM, DepthInMM;
        public double WidthInUors { get { return WidthInMM; } set { WidthInMM = value; } }
        public double DepthInUors { get { return DepthInMM; } set { DepthInMM = value; } }
        public double WidthInSpecUnits { get { return WidthInMM; } set { WidthInMM = value; } }
        public double DepthInSpecUnits { get { return DepthInMM; } set { DepthInMM = value; } }
    }

    public partial class ComponentException : Exception
    {
        public ComponentException(string message) : base(message) { }
    }

    /// <summary>A component's behaviour in the host: its ports and its setup from its instance.</summary>
    public partial interface IBMechComponent
    {
        IBMECObject BMECObject { get; set; }
        List<Port> Ports { get; }
        void Setup();
    }

    /// <summary>A tool that places components interactively.</summary>
    public partial interface IPlacementTool
    {
        object ECObject { get; set; }
        void CreateTool();
        void Exit();
    }

    /// <summary>The modeller's object over a component (implemented by the plant modeller API's BMECObject).</summary>
    public partial interface IBMECObject
    {
    }

    /// <summary>An element descriptor of the host's graphics (its address) with the symbology set on it by name.</summary>
    public partial class ElementHolder
    {
        long m_elementDescr;
        public string Symbology, Template;

        public ElementHolder(long elementDescr) { m_elementDescr = elementDescr; }

        public long GetElementDescr(bool release) { return m_elementDescr; }

        public void SetElementSymbology(string symbology, string template) { Symbology = symbology; Template = template; }
    }
}

namespace Bentley.Building.Mechanical
{
    /// <summary>The host's native listener on element agendas (selection, modification).</summary>
    public unsafe partial struct BMAgendaListener { public void* vtable; }
}

namespace Bentley.Building.Mechanical
{
    /// <summary>Native relationship data and agenda-manager handle of the plant core (opaque).</summary>
    public unsafe partial struct RelationshipInfo { public void* data; }
    public unsafe partial struct ap { public void* handle; }
}

namespace Bentley.Building.Mechanical.Components
{
    /// <summary>The plant core's native list of a component's drawing symbols (opaque).</summary>
    public unsafe partial struct opprojectionlist { public void* data; }
}
