/*
 * Maps a BMSymbolBasisType to the name of the symbology used for a component's model, insulation
 * or centerline graphics. Each of the three static methods is a switch that returns a fixed name
 * built from the discipline, and each falls back to the piping name for any value it does not
 * list. GetModelSymbology covers twelve values, including area, reserved area, note and volume.
 * The insulation and centerline lookups cover only the eight disciplines from structural to arch,
 * so those other four fall back to the piping names there.
 */
namespace Bentley.OpenPlant.Modeler.Api
{
	//-----------------------------------------------------------------------
	public class SymbologyTypeLookup
	{
		//-----------------------------------------------------------------------
		public static string GetModelSymbology (BMSymbolBasisType componentType)
		{
			// Fallback returned for any value with no case below.
			string returnValue = "OP_SYMBOLOGY_PIPING";
			switch (componentType)
			{
			case BMSymbolBasisType.StructuralSymology:
			    return  "OP_SYMBOLOGY_STRUCTURAL";
			case BMSymbolBasisType.PipingSymbology:
			    return  "OP_SYMBOLOGY_PIPING";
			case BMSymbolBasisType.EquipmentSymbology:
			    return  "OP_SYMBOLOGY_EQUIPMENT";
			case BMSymbolBasisType.TraySymbology:
			    return  "OP_SYMBOLOGY_TRAY";
			case BMSymbolBasisType.ConduitSymbology:
			    return  "OP_SYMBOLOGY_CONDUIT";
			case BMSymbolBasisType.HvacSymbology:
			    return  "OP_SYMBOLOGY_HVAC";
			case BMSymbolBasisType.SupportSymbology:
			    return  "OP_SYMBOLOGY_SUPPORT";
			case BMSymbolBasisType.ArchSymbology:
			    return  "OP_SYMBOLOGY_ARCH";
			case BMSymbolBasisType.AreaSymbology:
			    return  "OP_SYMBOLOGY_AREA";
			case BMSymbolBasisType.ReservedAreaSymbology:
			    return  "OP_SYMBOLOGY_RESERVED_AREA";
			case BMSymbolBasisType.NoteSymbology:
			    return  "OP_SYMBOLOGY_NOTE";
			case BMSymbolBasisType.VolumeSymbology:
			    return  "OP_SYMBOLOGY_VOLUME";
			}
			// Reached only when no case matched, for example for a value outside the twelve
			// listed.
			return returnValue;
		}

		//-----------------------------------------------------------------------
		public static string GetInsulationSymbology (BMSymbolBasisType componentType)
		{
			// Example: AreaSymbology has no insulation case here, so it falls through and returns
			// OP_SYMBOLOGY_PIPING_INSULATION.
			string returnValue = "OP_SYMBOLOGY_PIPING_INSULATION";
			switch (componentType)
			{
			case BMSymbolBasisType.StructuralSymology:
			    return  "OP_SYMBOLOGY_STRUCTURAL_INSULATION";
			case BMSymbolBasisType.PipingSymbology:
			    // Piping returns the fallback value, which already holds the piping insulation
			    // name.
			    return returnValue;
			case BMSymbolBasisType.EquipmentSymbology:
			    return  "OP_SYMBOLOGY_EQUIPMENT_INSULATION";
			case BMSymbolBasisType.TraySymbology:
			    return  "OP_SYMBOLOGY_TRAY_INSULATION";
			case BMSymbolBasisType.ConduitSymbology:
			    return  "OP_SYMBOLOGY_CONDUIT_INSULATION";
			case BMSymbolBasisType.HvacSymbology:
			    return  "OP_SYMBOLOGY_HVAC_INSULATION";
			case BMSymbolBasisType.SupportSymbology:
			    return  "OP_SYMBOLOGY_SUPPORT_INSULATION";
			case BMSymbolBasisType.ArchSymbology:
			    return  "OP_SYMBOLOGY_ARCH_INSULATION";
			}
			// Reached for area, reserved area, note, volume and any other value not listed above.
			return returnValue;
		}

		//-----------------------------------------------------------------------
		public static string GetCenterLineSymbology (BMSymbolBasisType componentType)
		{
			// NoteSymbology, for one, has no case here, so it gets OP_SYMBOLOGY_PIPING_CENTERLINE.
			string returnValue = "OP_SYMBOLOGY_PIPING_CENTERLINE";
			switch (componentType)
			{
			case BMSymbolBasisType.StructuralSymology:
			    return  "OP_SYMBOLOGY_STRUCTURAL_CENTERLINE";
			case BMSymbolBasisType.PipingSymbology:
			    return  "OP_SYMBOLOGY_PIPING_CENTERLINE";
			case BMSymbolBasisType.EquipmentSymbology:
			    return  "OP_SYMBOLOGY_EQUIPMENT_CENTERLINE";
			case BMSymbolBasisType.TraySymbology:
			    return  "OP_SYMBOLOGY_TRAY_CENTERLINE";
			case BMSymbolBasisType.ConduitSymbology:
			    return  "OP_SYMBOLOGY_CONDUIT_CENTERLINE";
			case BMSymbolBasisType.HvacSymbology:
			    return  "OP_SYMBOLOGY_HVAC_CENTERLINE";
			case BMSymbolBasisType.SupportSymbology:
			    return  "OP_SYMBOLOGY_SUPPORT_CENTERLINE";
			case BMSymbolBasisType.ArchSymbology:
			    return  "OP_SYMBOLOGY_ARCH_CENTERLINE";
			}
			// Reached when no case matched, giving the piping centerline name.
			return returnValue;
		}
	}
}
