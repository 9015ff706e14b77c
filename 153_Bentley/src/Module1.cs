/*
 * Module1 is a static helper set that sits between the managed markup add-in and native host
 * structures. It does several jobs: it fills, checks and releases element handles, string and
 * vector structs by reading and writing raw fields at fixed byte offsets; it builds quoted
 * argument strings; it finds and checks markup models and names; it turns status codes into user
 * messages; and it applies command arguments to markup data. A struct must be set up by its Init
 * helper before its Get or Release helpers read the same offsets. The globals g_isActivatingModel,
 * g_needsMarkupRasterViewInfo and g_creatingMarkupViewGroup are shared with other code that reads
 * or sets them.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley;
using Bentley.Interop;
using Bentley.Markup;
using Bentley.Ustn.Element;

internal partial class Module1
{
	/// <summary>
	/// MdlMain checks this aspect id and registers the markup view element handler only when the
	/// aspect is not allowed.
	/// </summary>
	private const global::Bentley.PowerPlatform.AspectID MarkupViewAspect = (global::Bentley.PowerPlatform.AspectID)1350730582;

	/// <summary>
	/// OnViewGroupChanged reacts only to these two change types and ignores every other kind of
	/// view group change.
	/// </summary>
	private const VIEWGROUP_ChangeType ViewGroupActivated = (VIEWGROUP_ChangeType)2;

	private const VIEWGROUP_ChangeType ViewGroupViewsChanged = (VIEWGROUP_ChangeType)4;

	internal unsafe static void @delete(void* a, void* b)
	{
	}

	/// <summary>
	/// Only the node held 4 bytes into the handle is released; the handle's own memory stays with
	/// the caller.
	/// </summary>
	internal unsafe static void FreeXAttributeHandle(XAttributeHandle* a)
	{
		XAttributeHandle.Node* ptr = (XAttributeHandle.Node*)((byte*)a + 4);
		Module1.XAttributeNodeRelease(ptr);
	}

	/// <summary>
	/// The iterator is set up as a plain attribute handle, and the same pointer is returned so the
	/// call can be chained.
	/// </summary>
	internal unsafe static XAttributeIter* InitXAttributeIter(XAttributeIter* a, IElementRef* elRef, XAttributeHandlerId handler, uint id)
	{
		Module1.InitXAttributeHandle((XAttributeHandle*)a, elRef, handler, id);
		return a;
	}

	/// <summary>
	/// The descriptor pointer sits at offset 12 and the owned flag at offset 21. The descriptor is
	/// freed only when it is owned, but the pointer is cleared either way, so a borrowed descriptor
	/// is only detached. A second call does nothing because the pointer is already zero.
	/// </summary>
	internal unsafe static void FreeElementDescr(ElemHandle* a)
	{
		ElemHandle* ptr = (ElemHandle*)((byte*)a + 12);
		if (*(int*)ptr != 0)
		{
			if (*((byte*)a + 21) != 0)
			{
				Module1.mdlElmdscr_freeAll((msElementDescr**)ptr);
				*((sbyte*)a + 21) = 0;
			}
			*(int*)ptr = 0;
		}
	}

	/// <summary>
	/// Order matters: the descriptor goes first, then the field at offset 4 is released only if it
	/// is set, and the handle is destroyed last.
	/// </summary>
	internal unsafe static void ReleaseElemHandle(ElemHandle* a)
	{
		Module1.FreeElementDescr(a);
		if (*(int*)((byte*)a + 4) != 0)
		{
			Module1.ElemHandleRelease(a);
		}
		Module1.DestroyElemHandle(a);
	}

	/// <summary>
	/// Layout written here: 0 element ref, 4 zero, 8 model ref, 12 no descriptor, 16 zero, 20
	/// persistent flag, 21 owned flag cleared. Passing null for both refs gives an all-empty
	/// handle, which IsElemHandleValid then reports as invalid.
	/// </summary>
	internal unsafe static void InitElemHandle(ElemHandle* a, IElementRef* elRef, Bentley.Ustn.DgnModelRef* modelRef)
	{
		*(int*)a = (int)elRef;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = (int)modelRef;
		*(int*)((byte*)a + 12) = 0;
		sbyte b;
		// The persistent flag at offset 20 follows whether an element ref was given: 1 when one
		// was, 0 when it was null.
		if (elRef != null)
		{
			b = 1;
		}
		else
		{
			b = 0;
		}
		*((sbyte*)a + 20) = b;
		*((sbyte*)a + 21) = 0;
		*(int*)((byte*)a + 16) = 0;
	}

	/// <summary>
	/// The element ref and model ref are read from offsets 20 and 16 of the descriptor. The element
	/// ref is taken only when the handle is persistent; a null descriptor leaves both refs null.
	/// </summary>
	internal unsafe static void InitElemHandle(ElemHandle* a, msElementDescr* elDscr, [MarshalAs(UnmanagedType.U1)] bool owned, [MarshalAs(UnmanagedType.U1)] bool isPersistent)
	{
		*(int*)((byte*)a + 12) = (int)elDscr;
		*(bool*)((byte*)a + 20) = isPersistent;
		Bentley.Ustn.DgnModelRef* ptr;
		IElementRef* value;
		if (isPersistent && (elDscr != null))
		{
			value = (IElementRef*)(*(int*)((byte*)elDscr + 20));
		}
		else
		{
			value = null;
		}
		*(int*)a = (int)value;
		*(int*)((byte*)a + 4) = 0;
		if (elDscr != null)
		{
			ptr = (Bentley.Ustn.DgnModelRef*)(*(int*)((byte*)elDscr + 16));
		}
		else
		{
			ptr = null;
		}
		*(int*)((byte*)a + 8) = (int)ptr;
		*(bool*)((byte*)a + 21) = owned;
		*(int*)((byte*)a + 16) = 0;
	}

	/// <summary>
	/// Re-initialises the handle to empty without freeing anything, so an owned descriptor should
	/// be released before this call.
	/// </summary>
	internal unsafe static ElemHandle* ResetElemHandle(ElemHandle* a)
	{
		Module1.InitElemHandle(a, null, null);
		return a;
	}

	internal unsafe static void DisposeElemHandle(ElemHandle* a)
	{
		Module1.ReleaseElemHandle(a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsElemHandleValid(ElemHandle* a)
	{
		// A handle counts as valid when it holds either an element ref at offset 0 or a descriptor
		// at offset 12.
		return *(int*)a != 0 || *(int*)((byte*)a + 12) != 0;
	}

	internal unsafe static EditElemHandle* ResetEditElemHandle(EditElemHandle* a)
	{
		Module1.InitElemHandle((ElemHandle*)a, null, null);
		return a;
	}

	/// <summary>
	/// The isUnmodified argument is passed on as the isPersistent flag, so an unmodified edit
	/// handle also picks up the descriptor's element ref.
	/// </summary>
	internal unsafe static EditElemHandle* InitEditElemHandle(EditElemHandle* a, msElementDescr* descr, [MarshalAs(UnmanagedType.U1)] bool owned, [MarshalAs(UnmanagedType.U1)] bool isUnmodified)
	{
		Module1.InitElemHandle((ElemHandle*)a, descr, owned, isUnmodified);
		return a;
	}

	internal unsafe static void ReleaseEditElemHandle(EditElemHandle* a)
	{
		Module1.ReleaseElemHandle((ElemHandle*)a);
	}

	internal unsafe static WString* InitWString(WString* a)
	{
		Module1.InitStdWString((std.WideString*)a);
		return a;
	}

	internal unsafe static WString* InitWString(WString* a, char* @in)
	{
		Module1.InitStdWString((std.WideString*)a, @in);
		return a;
	}

	internal unsafe static char* GetWStringChars(WString* a)
	{
		return Module1.GetStringDataConst((std.WideString*)a);
	}

	internal unsafe static void ClearWString(WString* a)
	{
		// Clears the string through the same shrink call as ClearStdWString, with a requested size
		// of 0.
		Module1.ShrinkStringStorage((std.WideString*)a, true, 0U);
	}

	[SpecialName]
	internal unsafe static WString* InitWString(WString* a, WString* b)
	{
		Module1.InitStdWString((std.WideString*)a, (std.WideString*)b);
		return a;
	}

	internal unsafe static MSFileNameW* SetMSFileNameW(MSFileNameW* a, sbyte* name)
	{
		// Converts into the buffer at a with a limit of 256 units, so the buffer must hold at
		// least that many.
		Module1.CharToMSWChar((char*)a, name, 256U);
		return a;
	}

	internal unsafe static MSFileNameA* SetMSFileNameA(MSFileNameA* a, char* name)
	{
		Module1.MSWCharToChar((sbyte*)a, name, 256U);
		return a;
	}

	/// <summary>
	/// A nonzero byte at offset 4 makes this return zero. Otherwise, on first use, the managed
	/// string behind the GC handle at offset 8 is copied to unmanaged ANSI memory and cached at
	/// offset 12. Later calls return the cached pointer, and nothing here frees it.
	/// </summary>
	internal unsafe static IntPtr GetAnsiStringPointer(ScopedString* a)
	{
		if (*((byte*)a + 4) != 0)
		{
			return IntPtr.Zero;
		}
		if (0 == *(int*)((byte*)a + 12))
		{
			IntPtr intPtr = Marshal.StringToHGlobalAnsi(Module1.GetGcHandleTarget((NativeContext*)((byte*)a + 8)));
			*(int*)((byte*)a + 12) = (int)intPtr;
		}
		return (IntPtr)(*(int*)((byte*)a + 12));
	}

	internal unsafe static sbyte* GetAnsiString(ScopedString* a)
	{
		if (*((byte*)a + 4) != 0)
		{
			return null;
		}
		IntPtr intPtr = Module1.GetAnsiStringPointer(a);
		return (sbyte*)((void*)intPtr);
	}

	/// <summary>
	/// Same lazy caching as the ANSI getter, but for a Unicode copy kept at offset 16, and it
	/// returns null instead of zero when the offset 4 byte is set.
	/// </summary>
	internal unsafe static char* GetUnicodeStringPointer(ScopedString* a)
	{
		if (*((byte*)a + 4) != 0)
		{
			return null;
		}
		if (0 == *(int*)((byte*)a + 16))
		{
			IntPtr intPtr = Marshal.StringToHGlobalUni(Module1.GetGcHandleTarget((NativeContext*)((byte*)a + 8)));
			*(int*)((byte*)a + 16) = (int)intPtr;
		}
		return (char*)(*(int*)((byte*)a + 16));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsKeyPrefixMatch(KeyCompare* a, char* key1, char* key2)
	{
		bool result;
		// A null first key matches anything, and a null second key matches nothing.
		if (key1 == null)
		{
			result = true;
		}
		else if (key2 == null)
		{
			result = false;
		}
		else
		{
			char* ptr = key2;
			short num = *(short*)key1;
			short num2 = *(short*)key2;
			if ((int)num >= (int)num2)
			{
				do
				{
					if ((int)num > (int)num2 || num == 0)
					{
						return false;
					}
					ptr += 2 / 2;
					num = *(short*)(key1 + (ptr - key2));
					num2 = *(short*)ptr;
				}
				while ((int)num >= (int)num2);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Model flag 9 is queried, and the model is treated as usable only when the result is neither
	/// 0 nor 32768.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsModelUsable(Bentley.Ustn.DgnModelRef* modelRef)
	{
		int num = 9;
		int num2 = Module1.mdlModelRef_getModelFlag(modelRef, num);
		int num3 = num2;
		if (num3 != 0)
		{
			if (num3 != 32768)
			{
				return true;
			}
		}
		return false;
	}

	internal unsafe static Bentley.Ustn.DgnModelRef* getActiveModel(int viewIndex)
	{
		// An index of -1 means use the selected view; when no view is selected either, the active
		// model is returned instead of a view root.
		if (-1 == viewIndex)
		{
			viewIndex = Module1.mdlWindow_getSelectedViewIndex();
			if (-1 == viewIndex)
			{
				return Module1.mdlModelRef_getActive();
			}
		}
		return Module1.mdlView_getRootModel(viewIndex);
	}

	/// <summary>
	/// Writes each given string wrapped in double quotes, with a backslash before each embedded
	/// quote and a single space between strings. pString1 is always read; pString2 to pString4 are
	/// skipped when null. Each character is converted to at most 2 multibyte bytes, so the caller
	/// must size argString for the whole result. The return value is the length without the
	/// terminator. Example: a"b and c give "a\"b" "c", returning 10.
	/// </summary>
	internal unsafe static int BuildQuotedArgString(sbyte* argString, char* pString1, char* pString2, char* pString3, char* pString4)
	{
		char* ptr = pString1;
		if (*(short*)pString1 != 0)
		{
			do
			{
				ptr += 2 / 2;
			}
			while (*(short*)ptr != 0);
		}
		// The length is counted in wide characters by walking to the zero terminator.
		int num = (int)(ptr - pString1);
		*argString = 34;
		int num2 = 1;
		if (0 < num)
		{
			char* ptr2 = pString1;
			uint num3;
			for (uint num4 = (uint)num; num4 > 0U; num4 = num3)
			{
				// Character code 34 is a double quote, and code 92 written before it is a
				// backslash.
				if (*(ushort*)ptr2 == 34)
				{
					argString[num2] = 92;
					num2++;
				}
				// The running index grows by however many bytes the conversion produced for this
				// one character.
				num2 += Module1.mdlCnv_convertUnicodeToMultibyte(ptr2, 1, argString + num2, 2);
				ptr2 += 2 / 2;
				num3 = num4 - 1U;
			}
		}
		argString[num2] = 34;
		num2++;
		if (pString2 != null)
		{
			char* ptr3 = pString2;
			if (*(short*)pString2 != 0)
			{
				do
				{
					ptr3 += 2 / 2;
				}
				while (*(short*)ptr3 != 0);
			}
			num = (int)(ptr3 - pString2);
			argString[num2] = 32;
			num2++;
			argString[num2] = 34;
			num2++;
			if (0 < num)
			{
				char* ptr4 = pString2;
				uint num5;
				for (uint num4 = (uint)num; num4 > 0U; num4 = num5)
				{
					if (*(ushort*)ptr4 == 34)
					{
						argString[num2] = 92;
						num2++;
					}
					num2 += Module1.mdlCnv_convertUnicodeToMultibyte(ptr4, 1, argString + num2, 2);
					ptr4 += 2 / 2;
					num5 = num4 - 1U;
				}
			}
			argString[num2] = 34;
			num2++;
		}
		if (pString3 != null)
		{
			char* ptr5 = pString3;
			if (*(short*)pString3 != 0)
			{
				do
				{
					ptr5 += 2 / 2;
				}
				while (*(short*)ptr5 != 0);
			}
			num = (int)(ptr5 - pString3);
			argString[num2] = 32;
			num2++;
			argString[num2] = 34;
			num2++;
			if (0 < num)
			{
				char* ptr6 = pString3;
				uint num6;
				for (uint num4 = (uint)num; num4 > 0U; num4 = num6)
				{
					if (*(ushort*)ptr6 == 34)
					{
						argString[num2] = 92;
						num2++;
					}
					num2 += Module1.mdlCnv_convertUnicodeToMultibyte(ptr6, 1, argString + num2, 2);
					ptr6 += 2 / 2;
					num6 = num4 - 1U;
				}
			}
			argString[num2] = 34;
			num2++;
		}
		if (pString4 != null)
		{
			char* ptr7 = pString4;
			if (*(short*)pString4 != 0)
			{
				do
				{
					ptr7 += 2 / 2;
				}
				while (*(short*)ptr7 != 0);
			}
			num = (int)(ptr7 - pString4);
			argString[num2] = 32;
			num2++;
			argString[num2] = 34;
			num2++;
			if (0 < num)
			{
				char* ptr8 = pString4;
				uint num7;
				for (uint num4 = (uint)num; num4 > 0U; num4 = num7)
				{
					if (*(ushort*)ptr8 == 34)
					{
						argString[num2] = 92;
						num2++;
					}
					num2 += Module1.mdlCnv_convertUnicodeToMultibyte(ptr8, 1, argString + num2, 2);
					ptr8 += 2 / 2;
					num7 = num4 - 1U;
				}
			}
			argString[num2] = 34;
			num2++;
		}
		// The terminator is written at the returned length, so the result is also a
		// zero-terminated string.
		argString[num2] = 0;
		return num2;
	}

	internal static string getStringFromResourceList(uint messageId, params object[] args)
	{
		// The resource text is used as a string.Format pattern, so braces in it must match the
		// supplied args.
		return string.Format(Module1.getStringFromResourceList(messageId), args);
	}

	internal static int GetMarkupNameDigits()
	{
		// Settings are loaded from persistent settings on each call, so a change to the saved
		// digit count takes effect right away.
		global::Bentley.Markup.MarkupSettings markupSettings = new global::Bentley.Markup.MarkupSettings(MarkupAddin.PersistentSettings);
		return markupSettings.NameDigits;
	}

	/// <summary>
	/// The output pointer is cleared first, so it is null on any failure. A null dgnFile falls back
	/// to the master file.
	/// </summary>
	internal unsafe static int FindModelRefByName(Bentley.Ustn.DgnModelRef** pModelRef, char* name, DgnFile* dgnFile)
	{
		*(int*)pModelRef = 0;
		DgnFile* intPtr = Module1.mdlDgnFileObj_getMasterFile();
		if (dgnFile == null)
		{
			dgnFile = intPtr;
		}
		int num2 = Module1.msDgnFile_modelRefFromModelName(pModelRef, 0, dgnFile, name, null, 1, null);
		if (0 == num2)
		{
			// A lookup that reports success but returns no model is turned into status 32768, so
			// callers can trust that 0 means a model was found.
			if (0 == *(int*)pModelRef)
			{
				num2 = 32768;
			}
			else
			{
				num2 = 0;
			}
		}
		return num2;
	}

	/// <summary>
	/// Returns 0 only when the model exists and IsModelUsable accepts it; both failures return
	/// -126. The message id tells the user which failure happened, and a message is shown only when
	/// displayError is set.
	/// </summary>
	internal unsafe static int FindMarkupModelRef(char* name, Bentley.Ustn.DgnModelRef** pMarkupModelRef, DgnFile* dgnFile, [MarshalAs(UnmanagedType.U1)] bool displayError)
	{
		*(int*)pMarkupModelRef = 0;
		bool flag = 0 == Module1.FindModelRefByName(pMarkupModelRef, name, dgnFile);
		if (flag)
		{
			bool flag2 = !Module1.IsModelUsable(*pMarkupModelRef);
			if (flag2)
			{
				if (displayError)
				{
					Module1.DisplayNameError(name, 125U);
				}
				return -126;
			}
		}
		else
		{
			if (displayError)
			{
				Module1.DisplayNameError(name, 124U);
			}
			return -126;
		}
		return 0;
	}

	internal unsafe static void ActivateModelIfInactive(Bentley.Ustn.DgnModelRef* modelRef)
	{
		// g_isActivatingModel is true only for the length of activateAndDisplay, so code that
		// reads it during that call sees an activation in progress.
		if (0 == Module1.mdlModelRef_isActiveModel(modelRef))
		{
			Module1.g_isActivatingModel = true;
			Module1.mdlModelRef_activateAndDisplay(modelRef);
			Module1.g_isActivatingModel = false;
		}
	}

	internal unsafe static void turnOffHudMarkers()
	{
		// Only view 0 is used: when its view info exists, the HUD marker category is hidden in
		// that view's dynamic settings.
		Bentley.Ustn.ViewInfo* ptr = Module1.mdlView_getViewInfo(0);
		bool flag = ptr != null;
		if (flag)
		{
			Module1.HUDMarkerCategorySetVisible(*(HUDMarkerCategory**)Module1.MstnHudManagerInstance(), false, Module1.ViewInfoGetDynamicSettings(ptr));
		}
	}

	internal unsafe static string GetReviewerName()
	{
		// The user pointer is read from offset 32 of the document repository; when it is null, the
		// OS login name is used instead.
		DocumentRepositoryUser* ptr = (DocumentRepositoryUser*)(*(int*)((byte*)Module1.GetDocumentRepository() + 32));
		string result;
		if (ptr != null)
		{
			result = new string(Module1.GetStringDataConst((std.WideString*)ptr));
		}
		else
		{
			result = Environment.UserName;
		}
		return result;
	}

	/// <summary>
	/// Callback for named group traversal: it adds the last element of the display path (index -1)
	/// to the group that userArg points to. It keeps the source member's flags and the path root as
	/// model ref, and returns the add status.
	/// </summary>
	internal unsafe static int AddNamedGroupMember(DisplayPath* displayPath, NamedGroup* namedGroup, int memberIndex, void* userArg)
	{
		NamedGroupMember* ptr = Module1.mdlNamedGroup_getMember(namedGroup, (uint)memberIndex);
		Bentley.Ustn.DgnModelRef* pathRoot = Module1.mdlDisplayPath_getPathRoot(displayPath);
		int attributes = Module1.mdlNamedGroupMember_getFlags(ptr);
		ulong elementId = Module1.elementRef_getElemID(Module1.mdlDisplayPath_getElem(displayPath, -1));
		return Module1.mdlNamedGroup_addMember(*(NamedGroup**)userArg, elementId, pathRoot, attributes);
	}

	internal unsafe static void FreeXAttributeIter(XAttributeIter* a)
	{
		Module1.FreeXAttributeHandle((XAttributeHandle*)a);
	}

	internal unsafe static void DisposeCallbackData(MarkupCallbackData* pData)
	{
		// The block holds a context value at offset 0, a path at offset 4 and a name at offset
		// 1030.
		MarkupCallbackData* ptr = (MarkupCallbackData*)((byte*)pData + 1030);
		// The name is unregistered before it is released, and the block is freed last, so pData
		// must not be used after this call.
		Module1.UnregisterCallbackName(*(int*)pData, (char*)ptr);
		Module1.ReleaseCallbackName(*(int*)pData, (char*)ptr);
		Module1.ReleaseCallbackPath(*(int*)pData, (char*)((byte*)pData + 4));
		Module1.dlmSystem_mdlFree((void*)pData);
	}

	internal unsafe static int markup_getUniqueName(char* baseName, char* nameBuf, int bufLen)
	{
		// The digit count comes from saved settings, so generated names follow the configured
		// width.
		return Module1.markup_getUniqueName2(baseName, Module1.GetMarkupNameDigits(), nameBuf, bufLen);
	}

	internal unsafe static int markup_isUniqueName(char* name)
	{
		// Returns 1 only when no model uses the name and the named-view lookup returns nonzero;
		// otherwise the name error is shown and 0 is returned.
		bool flag = 0 == Module1.isModelNameInUse(name) && 0 != Module1.mdlView_findNamed(0, 0, name, null);
		int result;
		if (flag)
		{
			result = 1;
		}
		else
		{
			Module1.DisplayNameError(name, 100U);
			result = 0;
		}
		return result;
	}

	internal unsafe static int markup_isValidName(char* name)
	{
		char* ptr = name;
		short num = *(short*)name;
		if (num != 0)
		{
			do
			{
				ptr += 2 / 2;
			}
			while (*(short*)ptr != 0);
		}
		// An empty name fails at once. Otherwise the name must be shorter than 512 characters and
		// pass both the model-name and named-view-name checks.
		if ((int)(ptr - name) != 0)
		{
			char* ptr2 = name;
			if (num != 0)
			{
				do
				{
					ptr2 += 2 / 2;
				}
				while (*(short*)ptr2 != 0);
			}
			if ((ulong)(ptr2 - name) < 512UL && 0 != Module1.mdlModel_nameIsValid(name) && 0 != Module1.mdlView_isNamedViewNameValid(name))
			{
				return 1;
			}
		}
		// Every rejected name reaches this point, so one error message covers empty, too long and
		// invalid names.
		Module1.DisplayNameError(name, 108U);
		return 0;
	}

	internal unsafe static int markup_isActiveModelInOverlay()
	{
		// Model choice matches getActiveModel: the selected view's root, or the active model when
		// no view is selected.
		int num = Module1.mdlWindow_getSelectedViewIndex();
		Bentley.Ustn.DgnModelRef* ptr;
		if (-1 == num)
		{
			ptr = Module1.mdlModelRef_getActive();
		}
		else
		{
			ptr = Module1.mdlView_getRootModel(num);
		}
		// A missing model or file gives 0, which callers read as not in an overlay.
		bool flag = ptr == null;
		int result;
		if (flag)
		{
			result = 0;
		}
		else
		{
			DgnFile* ptr2 = Module1.mdlModelRef_getDgnFile(ptr);
			bool flag2 = ptr2 != null;
			if (flag2)
			{
				result = Module1.dgnFileObj_isOverlay(ptr2);
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	internal unsafe static WString* CopyWString(WString* a, WString* b)
	{
		// Assigns from position 0 with a count of uint.MaxValue, which copies the whole source
		// string into a.
		Module1.AssignStringSubstring((std.WideString*)a, (std.WideString*)b, 0U, uint.MaxValue);
		return a;
	}

	internal unsafe static void ResetStdCallback(std.Callback* a)
	{
		Module1.ResetCallbackBase((std.CallbackBase*)a);
	}

	internal static int validateMarkupViewResolution(int imageHeight)
	{
		// Built from default settings rather than persistent ones; the value read back after
		// assignment shows any change the PreviewSize setter made to imageHeight.
		global::Bentley.Markup.MarkupSettings markupSettings = new global::Bentley.Markup.MarkupSettings();
		markupSettings.PreviewSize = imageHeight;
		return markupSettings.PreviewSize;
	}

	internal static int getMarkupViewResolution()
	{
		global::Bentley.Markup.MarkupSettings markupSettings = new global::Bentley.Markup.MarkupSettings(MarkupAddin.PersistentSettings);
		return markupSettings.PreviewSize;
	}

	internal unsafe static int OnViewGroupChanged(viewGroup* currentViewGroupInfo, viewGroup* newViewGroupInfo, VIEWGROUP_ChangeType changeType)
	{
		bool flag = changeType == Module1.ViewGroupActivated || changeType == Module1.ViewGroupViewsChanged;
		if (flag)
		{
			// The capture runs only when it was requested and no markup view group is being
			// created. The flag is cleared before the capture, so the request is served once.
			bool flag2 = Module1.g_needsMarkupRasterViewInfo && !Module1.g_creatingMarkupViewGroup;
			if (flag2)
			{
				Module1.g_needsMarkupRasterViewInfo = false;
				Module1.captureViewInfoForMarkupRaster();
				Module1.renderMarkupRasterAndSaveToDgn(0);
			}
		}
		// Always returns 0, whatever branch was taken.
		return 0;
	}

	internal unsafe static void ReportMarkupCreationStatus(MarkupCreationStatus status, char* name)
	{
		switch (status)
		{
		case MarkupCreationStatus.Success:
			break;
		case MarkupCreationStatus.NotValidName:
			Module1.DisplayNameError(name, 108U);
			break;
		case MarkupCreationStatus.ViewNotUnique:
			Module1.DisplayNameError(name, 106U);
			break;
		case MarkupCreationStatus.FileReadOnly:
		// Read-only and overlay files share one message.
		case MarkupCreationStatus.FileOverlay:
			Module1.displayErrorMessage(121U);
			break;
		case MarkupCreationStatus.ModelNotUnique:
			Module1.DisplayNameError(name, 104U);
			break;
		case MarkupCreationStatus.DuplicateModelNameFound:
			Module1.DisplayNameError(name, 112U);
			break;
		case MarkupCreationStatus.NoSchemaFile:
			Module1.DisplayNameError(name, 103U);
			break;
		// Any status not listed gets a general message through displayErrorMessage, not a
		// name-specific one.
		default:
			Module1.displayErrorMessage(104U);
			break;
		}
	}

	internal static string GetArgOrEmpty(string[] args, int index)
	{
		// A negative or out-of-range index gives an empty string instead of throwing.
		if (args.Length > index && index >= 0)
		{
			return args[index];
		}
		return string.Empty;
	}

	internal static Orientation GetOrientation(double width, double height)
	{
		// Equal width and height count as Landscape, because only a strictly smaller width gives
		// Portrait.
		bool flag = width < height;
		Orientation result;
		if (flag)
		{
			result = Orientation.Portrait;
		}
		else
		{
			result = Orientation.Landscape;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AreDoublesEqual(double a, double b)
	{
		// The tolerance is absolute, not relative: 1.0 and 1.0 + 1e-13 are equal, but for large
		// values only near-identical numbers pass.
		double num = Math.Abs(a - b);
		return 1E-12 > num;
	}

	/// <summary>
	/// Accepts a null pointer or a null model. After freeing it clears the caller's pointer, so a
	/// repeated call does nothing.
	/// </summary>
	internal unsafe static void FreeWorkingModel(Bentley.Ustn.DgnModelRef** model)
	{
		bool flag = model != null;
		if (flag)
		{
			Bentley.Ustn.DgnModelRef* num = *model;
			bool flag2 = num != null;
			if (flag2)
			{
				Module1.mdlModelRef_freeWorking(num);
				*(int*)model = 0;
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SheetSizesDiffer(sheetSizeInfo* infoA, Orientation orientationA, sheetSizeInfo* infoB, Orientation orientationB)
	{
		bool flag = orientationA != orientationB;
		bool flag2;
		if (flag)
		{
			flag2 = true;
		}
		else
		{
			// Unit info sits at offset 560; any unit difference means the sheets differ, before
			// sizes are compared.
			bool flag3 = 0 != Module1.mdlUnits_compare((unitinfo*)((byte*)infoA + 560), (unitinfo*)((byte*)infoB + 560));
			if (flag3)
			{
				flag2 = true;
			}
			else
			{
				// The two dimensions at offsets 512 and 520 are compared first as they are and
				// then crossed. So 8.5 x 11 and 11 x 8.5 with the same orientation and units do
				// not differ.
				bool flag4 = Module1.AreDoublesEqual(*(double*)((byte*)infoA + 520), *(double*)((byte*)infoB + 520)) && Module1.AreDoublesEqual(*(double*)((byte*)infoA + 512), *(double*)((byte*)infoB + 512));
				if (flag4)
				{
					flag2 = false;
				}
				else
				{
					bool flag5 = Module1.AreDoublesEqual(*(double*)((byte*)infoA + 520), *(double*)((byte*)infoB + 512)) && Module1.AreDoublesEqual(*(double*)((byte*)infoA + 512), *(double*)((byte*)infoB + 520));
					flag2 = !flag5;
				}
			}
		}
		return flag2;
	}

	internal static void SetStringPropertyFromArgs(string ecPropertyName, string unparsed, [MarshalAs(UnmanagedType.U1)] bool mustBeLocal)
	{
		// A file that was read-only when opened blocks the change. When mustBeLocal is set, an
		// overlay file also blocks it.
		bool flag = Bentley.Markup.MarkupAddin.IsActiveFileOriginallyReadonly();
		if (flag)
		{
			Module1.displayErrorMessage(121U);
		}
		else
		{
			bool flag2 = mustBeLocal && 0 == Module1.markup_isActiveModelInOverlay();
			if (flag2)
			{
				Module1.displayErrorMessage(116U);
			}
			else
			{
				string[] stringArgs = global::Bentley.Markup.MarkupAddin.GetStringArgs(unparsed);
				// Exactly two arguments are expected, the markup name and the value; any other
				// count is ignored with no message.
				bool flag3 = 2 == stringArgs.Length;
				if (flag3)
				{
					global::Bentley.Markup.MarkupData markupData = new global::Bentley.Markup.MarkupData();
					markupData.SetStringProperty(ecPropertyName, stringArgs[1]);
					MarkupAddin.SetMarkupDataUI(null, stringArgs[0], markupData);
				}
			}
		}
	}

	internal static void SetConfiguredPropertyFromArgs(string ecPropertyName, string unparsed, [MarshalAs(UnmanagedType.U1)] bool mustBeLocal)
	{
		bool flag = Bentley.Markup.MarkupAddin.IsActiveFileOriginallyReadonly();
		if (flag)
		{
			Module1.displayErrorMessage(121U);
		}
		else
		{
			bool flag2 = mustBeLocal && 0 == Module1.markup_isActiveModelInOverlay();
			if (flag2)
			{
				Module1.displayErrorMessage(116U);
			}
			else
			{
				string[] stringArgs = global::Bentley.Markup.MarkupAddin.GetStringArgs(unparsed);
				bool flag3 = 2 == stringArgs.Length;
				if (flag3)
				{
					global::Bentley.Markup.MarkupData markupData = new global::Bentley.Markup.MarkupData();
					// Unlike SetStringPropertyFromArgs, the value is checked through the
					// configured setter, and a rejected value shows an error instead of updating
					// the UI.
					BentleyStatus bentleyStatus = markupData.SetConfiguredStringProperty(ecPropertyName, stringArgs[1]);
					bool flag4 = BentleyStatus.Success == bentleyStatus;
					if (flag4)
					{
						MarkupAddin.SetMarkupDataUI(null, stringArgs[0], markupData);
					}
					else
					{
						Module1.DisplayPropertyValueError(ecPropertyName, stringArgs[1]);
					}
				}
			}
		}
	}

	internal static global::Bentley.ECObjects.Instance.IECInstance CreateAuditCommentInstance(string comment)
	{
		global::Bentley.ECObjects.Instance.IECInstance iecinstance = MarkupECSchema.AuditCommentClass.CreateInstance();
		// Each comment gets a new GUID id and the current UTC time, so two comments with the same
		// text stay distinct.
		iecinstance.InstanceId = Guid.NewGuid().ToString();
		iecinstance["Comment"].StringValue = comment;
		iecinstance["Reviewer"].StringValue = Module1.GetReviewerName();
		DateTime utcNow = DateTime.UtcNow;
		iecinstance["Date"].NativeValue = utcNow;
		global::System.Collections.Generic.IEnumerator<global::Bentley.ECObjects.Instance.IECPropertyValue> enumerator = iecinstance.GetEnumerator();
		try
		{
			// After the values are set, IsReadOnly is set on every property of the instance.
			while (enumerator.MoveNext())
			{
				global::Bentley.ECObjects.Instance.IECPropertyValue iecpropertyValue = enumerator.Current;
				iecpropertyValue.Property.IsReadOnly = true;
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return iecinstance;
	}

	internal static string QuoteString(string str)
	{
		bool flag = null != str;
		string result;
		if (flag)
		{
			// The string is wrapped in quotes without escaping; null becomes an empty quoted pair.
			result = string.Format("\"{0}\"", str);
		}
		else
		{
			result = "\"\"";
		}
		return result;
	}

	internal static string GetPropertyDisplayLabel(string propertyName)
	{
		// "Name" takes its label from the resource list. Other properties are looked up in the
		// original markup class or the extension class, and null is returned when the class or
		// property is missing.
		bool flag = string.Equals(propertyName, "Name");
		string result;
		if (flag)
		{
			result = Module1.getStringFromResourceList(122U);
		}
		else
		{
			global::Bentley.ECObjects.Schema.IECClass iecclass;
			bool flag2 = MarkupECClass.IsOriginalProperty(propertyName);
			if (flag2)
			{
				iecclass = MarkupECSchema.MarkupClass;
			}
			else
			{
				iecclass = MarkupECSchema.MarkupExtensionClass;
			}
			bool flag3 = null == iecclass;
			if (flag3)
			{
				result = null;
			}
			else
			{
				global::Bentley.ECObjects.Schema.IECProperty iecproperty = iecclass[propertyName];
				bool flag4 = null == iecproperty;
				if (flag4)
				{
					result = null;
				}
				else
				{
					result = iecproperty.DisplayLabel;
				}
			}
		}
		return result;
	}

	internal static string FormatPropertyChangeMessage(string propertyName, string oldValue, string newValue)
	{
		string text = Module1.GetPropertyDisplayLabel(propertyName);
		// When a property has no label, no message is built and null is returned, so callers must
		// handle null.
		bool flag = string.IsNullOrEmpty(text);
		string result;
		if (flag)
		{
			result = null;
		}
		else
		{
			result = Module1.getStringFromResourceList(144U, new object[]
			{
				text,
				Module1.QuoteString(oldValue),
				Module1.QuoteString(newValue)
			});
		}
		return result;
	}

	internal static string FormatTemplateMessage(string templateName)
	{
		string stringFromResourceList = Module1.getStringFromResourceList(146U, new object[]
		{
			templateName
		});
		return stringFromResourceList;
	}

	internal unsafe static global::Bentley.ECObjects.Instance.ECInstanceList CollectModelComments(string file, string model, global::Bentley.Markup.CommentType commentType)
	{
		global::Bentley.ECObjects.Instance.ECInstanceList result;
		// The model is disposed when the using block ends, even on an early null result. The
		// returned list comes from the collector.
		using (global::Bentley.Markup.MarkupModel markupModel = new global::Bentley.Markup.MarkupModel(file, model, true, true))
		{
			bool flag = !markupModel.IsValid;
			if (flag)
			{
				result = null;
			}
			else
			{
				global::Bentley.Markup.CommentCollector commentCollector = new global::Bentley.Markup.CommentCollector(commentType);
				commentCollector.CollectFromModelHeader(markupModel.ModelRef);
				result = commentCollector.Comments;
			}
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldHideAuditComments()
	{
		// An unset variable gives false; "true" or "false" parse directly; a number gives nonzero
		// as true; any other text counts as true. For example, "0" is false and "yes" is true.
		string expandedConfigVar = global::Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("MS_MARKUP_HIDE_AUDIT_COMMENTS");
		bool flag = null == expandedConfigVar;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			bool flag2;
			if (bool.TryParse(expandedConfigVar, out flag2))
			{
				result = flag2;
			}
			else
			{
				ushort num;
				bool flag3 = ushort.TryParse(expandedConfigVar, out num);
				if (flag3)
				{
					result = (0 != num);
				}
				else
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Null-safe like FreeWorkingModel, but closes the work file and then clears the caller's
	/// pointer.
	/// </summary>
	internal unsafe static void CloseWorkingFile(Bentley.Ustn.DgnModelRef** model)
	{
		bool flag = model != null;
		if (flag)
		{
			Bentley.Ustn.DgnModelRef* num = *model;
			bool flag2 = num != null;
			if (flag2)
			{
				Module1.mdlWorkDgn_closeFile(num);
				*(int*)model = 0;
			}
		}
	}

	internal static int CompareExpressionLabels(global::Bentley.Markup.ExpressionInfo a, global::Bentley.Markup.ExpressionInfo b)
	{
		// The comparison ignores case, so it can serve as a Comparison delegate for sorting by
		// label.
		return string.Compare(a.Label, b.Label, true);
	}

	internal unsafe static int MdlMain(int argc, sbyte** argv)
	{
		// The handler is registered only when the aspect is not allowed; startup then always
		// passes to MarkupAddin.Main.
		if (!global::Bentley.PowerPlatform.FeatureAspects.IsAllowed(Module1.MarkupViewAspect))
		{
			Module1.markupViewElement_registerElementHandler();
		}
		return MarkupAddin.Main(argc, argv);
	}

	/// <summary>
	/// All three InitStdWString overloads write 7 into the field at offset 24, the one
	/// ReserveStdWString treats as capacity, and then set length 0 before any content is assigned.
	/// </summary>
	internal unsafe static std.WideString* InitStdWString(std.WideString* a)
	{
		*(int*)((byte*)a + 24) = 7;
		Module1.SetStdWStringLength(a, 0U);
		return a;
	}

	internal unsafe static std.WideString* InitStdWString(std.WideString* a, char* _Ptr)
	{
		*(int*)((byte*)a + 24) = 7;
		Module1.SetStdWStringLength(a, 0U);
		Module1.AssignStdWString(a, _Ptr);
		return a;
	}

	[SpecialName]
	internal unsafe static std.WideString* InitStdWString(std.WideString* a, std.WideString* _Right)
	{
		*(int*)((byte*)a + 24) = 7;
		Module1.SetStdWStringLength(a, 0U);
		Module1.AssignStringSubstring(a, _Right, 0U, uint.MaxValue);
		return a;
	}

	internal unsafe static void ClearStdWString(std.WideString* a)
	{
		Module1.ShrinkStringStorage(a, true, 0U);
	}

	internal unsafe static std.WideString* SetStdWString(std.WideString* a, char* _Ptr)
	{
		// Calls AppendCString, so the existing contents are kept rather than replaced.
		return Module1.AppendCString(a, _Ptr);
	}

	internal unsafe static std.WideString* AssignStdWString(std.WideString* a, char* _Ptr)
	{
		// The length is measured first so that exactly that many characters are assigned.
		return Module1.AssignStdWStringChars(a, _Ptr, Module1.WideStringLength(_Ptr));
	}

	internal unsafe static void ReserveStdWString(std.WideString* a, uint _Newcap)
	{
		// Offset 20 holds the length read here; the call does nothing when that length exceeds the
		// request or the offset 24 field already equals it.
		uint num = (uint)(*(int*)((byte*)a + 20));
		bool flag = num > _Newcap || *(int*)((byte*)a + 24) == (int)_Newcap;
		if (!flag)
		{
			uint num2 = num;
			bool flag2 = Module1.ReserveString(a, _Newcap, true);
			if (flag2)
			{
				// The length saved before reserving is restored only when ReserveString reports
				// true.
				Module1.SetStdWStringLength(a, num2);
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsStdWStringEmpty(std.WideString* a)
	{
		return *(int*)((byte*)a + 20) == 0;
	}

	internal unsafe static uint GetStdCharCount(std.CharVector* a)
	{
		// A null begin pointer at offset 4 means an empty vector; otherwise the count is (end at
		// offset 8 minus begin) / 4. For example, a span of 12 bytes gives 3.
		uint num = (uint)(*(int*)((byte*)a + 4));
		uint num2;
		if (num == 0U)
		{
			num2 = 0U;
		}
		else
		{
			num2 = (uint)((*(int*)((byte*)a + 8) - (int)num) >> 2);
		}
		return num2;
	}

	internal unsafe static std.NativeValueHolder* InitEntryVector(std.NativeValueHolder* a)
	{
		Module1.ReserveWStringVector(a, 0U);
		return a;
	}

	internal unsafe static void ClearEntryVector(std.NativeValueHolder* a)
	{
		Module1.ReleaseWStringVector(a);
	}

	internal unsafe static uint GetEntryCount(std.NativeValueHolder* a)
	{
		uint num = (uint)(*(int*)((byte*)a + 4));
		uint num2;
		if (num == 0U)
		{
			num2 = 0U;
		}
		else
		{
			// Entries are 28 bytes each, so a span of 56 bytes gives 2.
			num2 = (uint)((*(int*)((byte*)a + 8) - (int)num) / 28);
		}
		return num2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsHandleNull(Bentley.HandleHolder* a)
	{
		return *(int*)a == 0;
	}

	internal unsafe static uint GetCjCount(std.UserCollection* a)
	{
		uint num = (uint)(*(int*)((byte*)a + 4));
		uint num2;
		if (num == 0U)
		{
			num2 = 0U;
		}
		else
		{
			// Same 4-byte element count as GetStdCharCount.
			num2 = (uint)((*(int*)((byte*)a + 8) - (int)num) >> 2);
		}
		return num2;
	}

	[DebuggerStepThrough]
	internal unsafe static NativeContext* AllocGcHandle(NativeContext* a)
	{
		// Allocates a GC handle with no target and stores it in the first field; GetGcHandleTarget
		// later reads the target through this slot.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)intPtr;
		return a;
	}
}
