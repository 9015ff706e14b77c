// The IFC 2x3 enumerations that the export writes as numbers (the position of the value in the EXPRESS
// enumeration, as the IFC EC schema keeps enumerations).
namespace Bentley.Structural.Ism.IfcIO
{
    internal enum IfcReinforcingBarRole { MAIN, SHEAR, LIGATURE, STUD, PUNCHING, EDGE, RING, USERDEFINED, NOTDEFINED }

    internal enum IfcReinforcingBarSurface { PLAIN, TEXTURED }

    internal enum IfcElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL }
}
