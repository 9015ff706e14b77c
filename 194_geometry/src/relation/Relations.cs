/*
 * Classifies EC classes as profile or alignment by comparing their upper-cased names with two
 * fixed constants, and accepts relationships that link one kind to the other in either direction.
 * createItem turns a relationship instance into an Item holding the relationship's instance id and
 * its source and target instance ids; getItem looks Items up by id.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections.Generic;

namespace relation
{
	/// <summary>
	/// Provide relation-ships between profile and alignment elements.
	/// </summary>
	public sealed partial class Relations
	{
		private const string profile = "PROFILE";
		private const string align = "ALIGNMENT";

		Dictionary<string, Item> dict_ = new Dictionary<string, Item>();

		/// <summary>
		/// constructor
		/// </summary>
		public Relations()
		{
		}

		public static string ProfileName
		{
			get
			{
				return profile;
			}
		}

		public static string AlignmentName
		{
			get
			{
				return align;
			}
		}

		/// <summary>
		/// create item
		/// </summary>
		/// <param name="ecRelInst">t3 domain</param>
		/// <returns>t4 domain</returns>
		public Item createItem(IECRelationshipInstance ecRelInst)
		{
			Item item = new Item(((IECInstance)ecRelInst).InstanceId);

			item.Source = ecRelInst.Source.InstanceId;
			item.Target = ecRelInst.Target.InstanceId;

			return item;
		}

		/// <summary>
		/// search Item from alignment id
		/// </summary>
		/// <param name="id">Id</param>
		/// <returns>Item</returns>
		public Item getItem(string id)
		{
			Item item = null;

			// TryGetValue leaves item null on a miss, so an unknown id returns null rather than
			// throwing.
			dict_.TryGetValue(id, out item);

			return item;
		}

		public static bool isProfile(IECClass ieclass)
		{
			string src = profile;

			// Upper-casing first makes the match case-insensitive, so a class named "Profile"
			// counts.
			return ieclass.Name.ToUpper() == src;
		}

		public static bool isAlignment(IECClass ieclass)
		{
			string src = align;

			return ieclass.Name.ToUpper() == src;
		}

		public static bool isAvailbeReleationShip(IECRelationshipInstance ecRelInst)
		{
			// Since && binds tighter than ||, either PROFILE→ALIGNMENT or ALIGNMENT→PROFILE
			// passes, while PROFILE→PROFILE does not.
			return ecRelInst.Source.ClassDefinition.Name.ToUpper() == profile && ecRelInst.Target.ClassDefinition.Name.ToUpper() == align ||
				ecRelInst.Source.ClassDefinition.Name.ToUpper() == align && ecRelInst.Target.ClassDefinition.Name.ToUpper() == profile;
		}

	}
}
