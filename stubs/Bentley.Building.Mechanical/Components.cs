// Stands in for the plant host's mechanical-component core (Bentley.Building.Mechanical.Components) that the plant
// modeller API (012) calls: the kinds of component, end, discipline and port, the port of a component (its EC
// instance, order and connection), the component and placement-tool interfaces, and the end data of a port. It draws
// nothing and computes no geometry.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Building.Mechanical.Components
{
    public enum BMdElementType
    {
        kUnknown, Component, Pipe, Fitting, Valve, Flexible, Linear, Equipment, Nozzle, Fastener, Seal, Tap, CustomItem,
        NetworkComponent, GraphicalArea, LINE, LINE_STRING, SHAPE, TEXT, BMdPipeSegment, BMdFitting, BMdBranchOulet,
        BMdEquipDatum, BMdEquipmentType, BMdNozzle, BMdSupport, BMdTextNote, BMdValveOperatingDevice, BMdHVAC_FlexibleDuct,
        BMdHVAC_Grille, BMdHVAC_SupplyDiffuser
    }

    public enum BMdDiscipline
    {
        BMdDiscipline_Unknown, BMdDiscipline_Piping, Piping, HVAC, CableTray, Electrical, Equipment, Gas, Instrument,
        Instrumentation, Plumbing, Support
    }

    public enum BMdEndShape { Undefined, Round, ROUND, Rectangle, Square }

    public enum BMdAllowedTypes { Bend, Branch, Transition, Cross, Reducer, Tee }

    public enum BMdAutoFittingType { AutoFitting, Bend, Branch, Cross, Transition }

    public enum BMdAutoFittingResult { Unknown, Bend, Branch, Flange }

    public enum BMdPersistChange { None, Write, Delete }

    public enum BMdJustification { Center, Top, Bottom, Left, Right }

    public enum BMdDrawingMode { Normal, SingleLine, DoubleLine }

    public enum BMErrorStatus { Success0, Error, ExceptionDeviceIndexOutOfRange }


    public enum PortType { Fluid, RoundGas, RectangularGas, SquareGas, Tray }

    public enum PortCompare { PortCompareOK, PortCompareMismatched, PortCompareError }

    public enum SelectionSetAction { Add, Remove, Clear, Replace }

}
