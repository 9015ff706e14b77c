/*
 * Builds the fixed navigation-node view. BuildNavNodeView overwrites a caller's ECView with an
 * empty label and description, a fixed id, and a new list that holds the single group from
 * BuildNavNodeContentGroup. That group uses the FlexibleList display type and has three fields in
 * order: the NavNode itself, an image field flagged as an image moniker, and a name field whose
 * label is localized for the session's UI culture.
 */
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;
using static Bentley.EC.Presentation.Resources;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Helper class providing functions for getting data for content view when node is selected.
	/// The views it provides are
	///    NavNode
	/// </summary>
	public static class ECViewHelper
	{
		public static ContentGroup BuildNavNodeContentGroup(ECSession session, IExtendedParameters extendedParameters)
		{
			ContentGroup contentGroup = new ContentGroup();

			contentGroup.Name = "Bentley.EC.Presentation:NavNodeContentGroup";
			contentGroup.DisplayType = "FlexibleList";
			contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();

			FieldDisplayInfo pNodeFieldInfo = new FieldDisplayInfo("NavNode", "NavNode", false, true, null, null, typeof(NavNode));
			FieldDisplayInfo imageFieldInfo = new FieldDisplayInfo("ImageField", "ImageField", false, true, null, null, typeof(string));
			imageFieldInfo.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";
			// This reads session.UICulture, so a null session fails here.
			FieldDisplayInfo nameFieldInfo = new FieldDisplayInfo("Name", LocalizedStrings.GetString(PresentationConstants.LSID_FIELDLABEL_NAME, session.UICulture), true, true, null, null, typeof(string));

			contentGroup.FieldDisplayInfos.Add(pNodeFieldInfo);
			contentGroup.FieldDisplayInfos.Add(imageFieldInfo);
			contentGroup.FieldDisplayInfos.Add(nameFieldInfo);

			return contentGroup;
		}

		public static void BuildNavNodeView(ECSession session, ECView view, IExtendedParameters extendedParameters)
		{
			view.Label = "";
			view.Description = "";
			view.Id = "Bentley.EC.Presentation:NavNodeView";

			// This replaces any content groups the view already had rather than appending to them.
			view.ContentGroups = new List<ContentGroup>();
			view.ContentGroups.Add(ECViewHelper.BuildNavNodeContentGroup(session, extendedParameters));
		}
	}
}
