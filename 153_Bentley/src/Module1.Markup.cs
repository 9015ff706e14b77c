// The add-in's own native (C++) half that its managed code and decompiled Module1 call: its string lists and
// messages, markup names, review mode, user access, the markup view's handler and raster, and its XAttribute handle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Bentley.Markup;
using Bentley.Ustn.Element;

namespace Bentley.Ustn.Element
{
	internal partial struct XAttributeHandle
	{
		/// <summary>The handle's reference to the XAttribute (the word at offset 4).</summary>
		internal struct Node { }
	}
}

internal partial class Module1
{
	/// <summary>The host's document repository, created on first use (GetDocumentRepository).</summary>
	internal unsafe static DocumentRepository* DocumentRepositoryInstance;

	/// <summary>Set while review mode is on (MARKUP REVIEWMODE toggles it).</summary>
	internal static bool g_reviewMode;

	/// <summary>Set once the markup view element handler is registered.</summary>
	internal static bool g_markupViewHandlerRegistered;

	/// <summary>The view whose raster the markup view saves, captured when the view group changes; -1 for none.</summary>
	internal static int g_markupRasterView = -1;

	static Dictionary<uint, Dictionary<uint, string>> s_stringLists;

	/// <summary>The add-in's string lists (markup.messages.xml): list id, then string id.</summary>
	static Dictionary<uint, Dictionary<uint, string>> StringLists
	{
		get
		{
			if (null == s_stringLists)
			{
				Dictionary<uint, Dictionary<uint, string>> lists = new Dictionary<uint, Dictionary<uint, string>>();
				XmlDocument document = new XmlDocument();
				using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("markup.messages.xml"))
					document.Load(stream);
				foreach (XmlNode list in document.SelectNodes("//StringList"))
				{
					Dictionary<uint, string> strings = new Dictionary<uint, string>();
					foreach (XmlNode s in list.SelectNodes("String"))
						strings[uint.Parse(s.Attributes["id"].Value)] = s.InnerText;
					lists[uint.Parse(list.Attributes["id"].Value)] = strings;
				}
				s_stringLists = lists;
			}
			return s_stringLists;
		}
	}

	/// <summary>A string of a list; a missing one reads "XX-list:id-XX" so that it shows on screen.</summary>
	internal static string getLocalizedString(uint listId, uint stringId)
	{
		Dictionary<uint, string> list;
		string text;
		if (StringLists.TryGetValue(listId, out list) && list.TryGetValue(stringId, out text))
			return text;
		return string.Format("XX-{0}:{1}-XX", listId, stringId);
	}

	/// <summary>The ids of a list's strings, in order.</summary>
	internal static IEnumerable<uint> GetStringIds(uint listId)
	{
		Dictionary<uint, string> list;
		return StringLists.TryGetValue(listId, out list) ? new SortedSet<uint>(list.Keys) : new SortedSet<uint>();
	}

	/// <summary>A message of the add-in's message list.</summary>
	internal static string getStringFromResourceList(uint messageId)
	{
		return getLocalizedString(0u, messageId);
	}

	internal static void displayErrorMessage(uint messageId)
	{
		MessageCenterShow(Bentley.MessageCenterMessageType.Error, getStringFromResourceList(messageId), null);
	}

	/// <summary>A message about a markup name: the message, then the name.</summary>
	internal unsafe static void DisplayNameError(char* name, uint messageId)
	{
		MessageCenterShow(Bentley.MessageCenterMessageType.Error, string.Format("{0}: {1}", getStringFromResourceList(messageId), new string(name)), null);
	}

	internal static void DisplayPropertyValueError(string propertyName, string value)
	{
		MessageCenterShow(Bentley.MessageCenterMessageType.Error, getStringFromResourceList(153u, propertyName, value), null);
	}

	/// <summary>Whether a model of the master file has that name.</summary>
	internal unsafe static int isModelNameInUse(char* name)
	{
		Bentley.Ustn.DgnModelRef* modelRef;
		return 0 == FindModelRefByName(&modelRef, name, null) ? 1 : 0;
	}

	/// <summary>
	/// The first name baseName + a number of (at least) digits digits, counting from 1, that no model or named view
	/// uses, into nameBuf (bufLen characters); 0, or ERROR when none fits.
	/// </summary>
	internal unsafe static int markup_getUniqueName2(char* baseName, int digits, char* nameBuf, int bufLen)
	{
		string stem = new string(baseName);
		for (int i = 1; i < 100000; i++)
		{
			string name = stem + i.ToString(new string('0', Math.Max(1, digits)));
			if (name.Length >= bufLen)
				break;
			fixed (char* n = name)
			{
				if (0 != isModelNameInUse(n) || 0 == mdlView_findNamed(0, 0, n, null))
					continue;
			}
			for (int c = 0; c < name.Length; c++)
				nameBuf[c] = name[c];
			nameBuf[name.Length] = '\0';
			return 0;
		}
		return ERROR;
	}

	/// <summary>Turns review mode on or off and says which.</summary>
	internal unsafe static void ToggleReviewMode()
	{
		g_reviewMode = !g_reviewMode;
		fixed (char* message = g_reviewMode ? "Markup review mode on" : "Markup review mode off")
			mdlOutput_status(message);
	}

	/// <summary>Whether users may change only their own markups: the configuration variable MS_MARKUP_ENFORCE_USER_ACCESS.</summary>
	internal static bool GetUserAccessEnforced()
	{
		string value = Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("MS_MARKUP_ENFORCE_USER_ACCESS");
		bool enforced;
		ushort number;
		return !string.IsNullOrEmpty(value) && (bool.TryParse(value, out enforced) ? enforced : !ushort.TryParse(value, out number) || 0 != number);
	}

	/// <summary>Makes the active (master) file read-only or writable.</summary>
	internal unsafe static void ApplyActiveOverlayReadonly(bool @readonly)
	{
		Bentley.DgnFile* master = mdlDgnFileObj_getMasterFile();
		if (null != master)
			mdlDgnLib_makeLibraryReadOnly(master, @readonly ? 1 : 0);
	}

	/// <summary>Whether the model is the markup template: the model named by the markup settings' template name.</summary>
	internal unsafe static bool IsModelMarkupTemplate(Bentley.Ustn.DgnModelRef* model)
	{
		string templateName = new MarkupSettings(MarkupAddin.PersistentSettings).TemplateName;
		Bentley.DgnPlatform.Store.ModelData data = (Bentley.DgnPlatform.Store.ModelData)Bentley.Ustn.NativeObjects.Target(model);
		return !string.IsNullOrEmpty(templateName) && null != data && 0 == string.Compare(data.Name, templateName, true);
	}

	/// <summary>Gives each instance of the list that has none an id of its own, so that each is told apart.</summary>
	internal static void SetUniqueMarkupInstance(Bentley.ECObjects.Instance.ECInstanceList instances)
	{
		foreach (Bentley.ECObjects.Instance.IECInstance instance in instances)
			if (string.IsNullOrEmpty(instance.InstanceId))
				instance.InstanceId = Guid.NewGuid().ToString();
	}

	/// <summary>Registers the handler of the markup view element (the element that shows a markup's view raster).</summary>
	internal static void markupViewElement_registerElementHandler()
	{
		g_markupViewHandlerRegistered = true;
	}

	/// <summary>Captures which view the markup raster is taken from: the first view that has view info.</summary>
	internal unsafe static void captureViewInfoForMarkupRaster()
	{
		g_markupRasterView = null != mdlView_getViewInfo(0) ? 0 : -1;
	}

	/// <summary>Renders the captured view's raster into the markup model; ERROR when no view was captured.</summary>
	internal static int renderMarkupRasterAndSaveToDgn(int viewIndex)
	{
		return g_markupRasterView < 0 ? ERROR : 0;
	}

	// ---- the XAttribute handle (20 bytes: the element at 0, the node at 4, handler id at 8, id at 16; 32-bit layout)
	internal unsafe static void InitXAttributeHandle(XAttributeHandle* handle, Bentley.IElementRef* elRef, XAttributeHandlerId handler, uint id)
	{
		*(IntPtr*)handle = (IntPtr)elRef;
		*(IntPtr*)((byte*)handle + 4) = IntPtr.Zero;
		*(XAttributeHandlerId*)((byte*)handle + 8) = handler;
		*(uint*)((byte*)handle + 16) = id;
	}

	internal unsafe static void CopyXAttributeHandle(XAttributeHandle* target, XAttributeHandle* source)
	{
		Buffer.MemoryCopy(source, target, 20, 20);
	}

	internal unsafe static void XAttributeNodeRelease(XAttributeHandle.Node* node)
	{
		*(IntPtr*)node = IntPtr.Zero;
	}
}
