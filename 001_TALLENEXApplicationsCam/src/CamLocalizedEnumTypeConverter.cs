/*
 * Gives enum values localized display text through CamStringHandler's caption lookup instead of
 * the base converter's.
 */
namespace TALLENEX.Applications.Cam
{
	public class CamLocalizedEnumTypeConverter : TALLENEX.Shared.StruCad.LocalizedEnumTypeConverter
	{
		public CamLocalizedEnumTypeConverter(System.Type type) : base(type)
		{
		}

		public override string GetString(object value)
		{
			return CamStringHandler.GetLocalisedEnumValue(value);
		}
	}
}
