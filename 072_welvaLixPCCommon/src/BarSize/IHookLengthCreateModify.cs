/*
 * Declares a settable hook-length record: key and ID fields plus heavy and light pairs of length,
 * reference, schedule and pin-size integers, with a bool-returning Save.
 */
namespace welvaLix.PC.Common.BarSize
{
	internal interface IHookLengthCreateModify
	{
		int BarSzKey { get; set; }
		int BldgCodeKey { get; set; }
		int CtgKey { get; set; }
		string MatTypeID { get; set; }
		string StdUnitID { get; set; }
		int HookDegKey { get; set; }
		string HookDegID { get; set; }
		int HookLgthHvy { get; set; }
		int HookLgthLgt { get; set; }
		int HookJRefHvy { get; set; }
		int HookJRefLgt { get; set; }
		int HookHRefHvy { get; set; }
		int HookHRefLgt { get; set; }
		int HookSchedValueHvy { get; set; }
		int HookSchedValueLgt { get; set; }
		int PinSzHvy { get; set; }
		int PinSzLgt { get; set; }
		/// <summary>
		/// The result's meaning is left to each implementer.
		/// </summary>
		bool Save();
	}
}
